// Stand-in for the Unity engine: the deep copy behind Object.Instantiate.
// Like Unity it copies serialized state: every field of the engine's own components, and the public or
// [SerializeField] fields of the game's. Each copy gets its own lists, arrays, serializable objects and
// UnityEvents (runtime listeners are not copied, as in Unity); references to objects inside the copied
// tree point into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Clone
    {
        internal static GameObject Tree(GameObject source, Dictionary<object, object> map)
        {
            List<Component> sources = new List<Component>();
            GameObject copy = Node(source, map, sources);
            copy.transform.m_LocalPosition = source.transform.position;
            foreach (Component c in sources)
                CopyFields(c, map[c], c.GetType(), map);
            return copy;
        }

        static GameObject Node(GameObject source, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.layer = source.layer;
            if (source.transform is RectTransform) copy.transform.BecomeRect();
            copy.transform.CopyFrom(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            for (int i = 1; i < source.components.Count; i++)
            {
                Component c = (Component)Activator.CreateInstance(source.components[i].GetType(), true);
                c.go = copy;
                copy.components.Add(c);
                map[source.components[i]] = c;
                sources.Add(source.components[i]);
            }
            foreach (Transform child in source.transform.children)
            {
                Transform t = Node(child.gameObject, map, sources).transform;
                t.m_Parent = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (; type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Value(f.GetValue(from), map));
                }
            }
        }

        static object Value(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (v is UnityEventBase) return Activator.CreateInstance(v.GetType());
            if (v is Array array)
            {
                Array a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < a.Length; i++) a.SetValue(Value(array.GetValue(i), map), i);
                return a;
            }
            if (v is IList list)
            {
                IList l = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) l.Add(Value(item, map));
                return l;
            }
            if (v.GetType().IsValueType || v.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = v.GetType().IsValueType ? v : Activator.CreateInstance(v.GetType(), true);
                foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly) f.SetValue(copy, Value(f.GetValue(v), map));
                return copy;
            }
            return v;
        }
    }
}
