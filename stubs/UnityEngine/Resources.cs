// Stand-in for the Unity engine: Resources and the asset types, read from the "Resources" folder beside
// the program. A path names a file without its extension:
//   .json, .txt          a TextAsset
//   .png, .jpg           a Sprite (Load<Sprite>, LoadAll<Sprite>) or a Texture2D, named by the file
//   .wav, .ogg, .mp3     an AudioClip named by the file
//   .prefab              a GameObject asset: not live (no Awake, no Update) until instantiated
// A prefab file is a JSON tree of objects:
//   { "name": "Button_Start", "active": true, "position": [x, y, z], "scale": [x, y, z], "size": [w, h],
//     "components": [ "Image", { "type": "Text", "text": "0" }, ... ], "children": [ ... ] }
// Every object is a RectTransform; "position" is its localPosition and "size" its sizeDelta. A component
// is a type name, or an object whose other members set that component's fields or properties: numbers,
// strings, booleans, enum names, arrays for vectors and colours ([x, y, z], [r, g, b, a]) and for lists,
// and objects for serializable classes. A string given to an asset field is a Resources path.
// Loaded assets are kept, so loading a path twice gives the same object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> found = new Dictionary<string, Object>();
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            // A path found once is not looked up on disk again.
            string key = type.Name + ":" + path;
            if (found.TryGetValue(key, out Object known)) return known;
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(path)) continue;
                Object asset = Asset(file, type);
                if (asset != null) return found[key] = asset;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Asset(f, typeof(T)) as T).Where(a => a != null).ToArray();
        }

        static Object Asset(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
            Type kind = ext == ".json" || ext == ".txt" ? typeof(TextAsset)
                : ext == ".prefab" ? typeof(GameObject)
                : ext == ".wav" || ext == ".ogg" || ext == ".mp3" ? typeof(AudioClip)
                : ext == ".png" || ext == ".jpg" ? (type == typeof(Sprite) ? typeof(Sprite) : typeof(Texture2D))
                : null;
            if (kind == null || !type.IsAssignableFrom(kind)) return null;
            string key = kind.Name + ":" + file;
            if (loaded.TryGetValue(key, out Object asset)) return asset;
            if (kind == typeof(TextAsset)) asset = new TextAsset(File.ReadAllText(file));
            else if (kind == typeof(GameObject)) asset = Prefab.Read(JsonDocument.Parse(File.ReadAllText(file)).RootElement, null);
            else if (kind == typeof(AudioClip)) asset = new AudioClip();
            else if (kind == typeof(Sprite)) asset = new Sprite { texture = (Texture2D)Asset(file, typeof(Texture2D)) };
            else asset = new Texture2D(1, 1);
            if (!(asset is GameObject)) asset.name = name;
            return loaded[key] = asset;
        }
    }

    static class Prefab
    {
        internal static GameObject Read(JsonElement node, Transform parent)
        {
            GameObject go = new GameObject(node.GetProperty("name").GetString(), true);
            RectTransform t = go.transform.BecomeRect();
            if (parent != null) { t.m_Parent = parent; parent.children.Add(t); }
            if (node.TryGetProperty("active", out JsonElement active)) go.activeSelfFlag = active.GetBoolean();
            if (node.TryGetProperty("position", out JsonElement p)) t.localPosition = (Vector3)Value(p, typeof(Vector3));
            if (node.TryGetProperty("scale", out JsonElement s)) t.localScale = (Vector3)Value(s, typeof(Vector3));
            if (node.TryGetProperty("size", out JsonElement size)) t.sizeDelta = (Vector2)Value(size, typeof(Vector2));
            if (node.TryGetProperty("components", out JsonElement components))
                foreach (JsonElement c in components.EnumerateArray())
                {
                    string typeName = c.ValueKind == JsonValueKind.String ? c.GetString() : c.GetProperty("type").GetString();
                    Component component = go.AddComponent(FindType(typeName));
                    if (c.ValueKind == JsonValueKind.Object) Fill(component, c);
                }
            if (node.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray()) Read(child, t);
            return go;
        }

        /// <summary>A type by its name: the engine's, then the other assemblies loaded beside it.</summary>
        static Type FindType(string name)
        {
            AssemblyLoadContext context = AssemblyLoadContext.GetLoadContext(typeof(Object).Assembly);
            foreach (Assembly a in new[] { typeof(Object).Assembly }.Concat(context.Assemblies))
                foreach (string ns in new[] { "UnityEngine.", "UnityEngine.UI.", "UnityEngine.EventSystems.", "" })
                {
                    Type t = a.GetType(ns + name);
                    if (t != null) return t;
                }
            throw new ArgumentException("Prefab component type not found: " + name);
        }

        static void Fill(object target, JsonElement values)
        {
            foreach (JsonProperty p in values.EnumerateObject())
            {
                if (p.Name == "type") continue;
                MemberInfo m = Member(target.GetType(), p.Name) ?? throw new ArgumentException(target.GetType().Name + " has no member " + p.Name);
                if (m is FieldInfo f) f.SetValue(target, Value(p.Value, f.FieldType));
                else ((PropertyInfo)m).SetValue(target, Value(p.Value, ((PropertyInfo)m).PropertyType));
            }
        }

        static MemberInfo Member(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                MemberInfo m = (MemberInfo)type.GetField(name, flags) ?? type.GetProperty(name, flags);
                if (m != null) return m;
            }
            return null;
        }

        static object Value(JsonElement v, Type type)
        {
            if (type == typeof(string)) return v.GetString();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
            if (type.IsPrimitive) return Convert.ChangeType(v.GetDouble(), type);
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(v.GetString(), type);
            float[] n = v.ValueKind == JsonValueKind.Array && v.EnumerateArray().All(e => e.ValueKind == JsonValueKind.Number)
                ? v.EnumerateArray().Select(e => e.GetSingle()).ToArray() : null;
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            if (typeof(IList).IsAssignableFrom(type))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement e in v.EnumerateArray()) list.Add(Value(e, type.GetGenericArguments()[0]));
                return list;
            }
            object o = Activator.CreateInstance(type, true);
            Fill(o, v);
            return o;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>A texture without pixels: ReadPixels and Apply keep nothing.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
    }

    public class AudioClip : Object { }
}
