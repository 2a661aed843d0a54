// Stand-in for the Unity engine: rendering and UI components, without pixels. Camera maps screen points
// to world points one to one in x and y; canvases, graphics and materials keep their settings for the
// EventSystem's raycasts and for readers; Animator keeps its triggers (no playback); AudioSource prints
// what it plays ("[audio] name").
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }
    public enum CameraClearFlags { Depth = 3 }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
        public RenderMode renderMode;
        public bool pixelPerfect;
        public Camera worldCamera;
    }

    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Math.Clamp(value, 0, 1); } }
    }

    public sealed class CanvasRenderer : Component
    {
        Mesh m_Mesh;
        public bool cull { get; set; }
        public void SetMesh(Mesh mesh) { m_Mesh = mesh; }
        public Mesh GetMesh() { return m_Mesh; }
    }

    public sealed class Camera : Behaviour
    {
        public CameraClearFlags clearFlags;
        public bool orthographic;
        public float nearClipPlane, farClipPlane;
        public int cullingMask;
        /// <summary>
        /// Both mappings give the point back unchanged. Unity projects it through the camera's view
        /// and projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public sealed class GUILayer : Behaviour { }

    public sealed class Material : Object
    {
        internal Material() { }
        public Texture mainTexture { get; set; }
    }

    public sealed class Mesh : Object { }

    /// <summary>Named by the DragonBones runtime's types; nothing reads its members.</summary>
    public struct CombineInstance { }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // The camera is ignored and the result is always true. Unity casts a ray into the
            // rectangle's plane and returns false when the ray misses it.
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }

    public sealed class Animator : Behaviour
    {
        readonly HashSet<string> triggers = new HashSet<string>();
        public void SetTrigger(string name) { triggers.Add(name); }
        /// <summary>A trigger stays set until a transition uses it, and nothing plays here to use it.</summary>
        public bool GetBool(string name) { return triggers.Contains(name); }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that does not loop. In Unity it turns
        /// false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; if (clip != null) Console.WriteLine("[audio] " + clip.name); }
        public void Stop() { if (isPlaying) Console.WriteLine("[audio] stop " + clip.name); isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { Console.WriteLine("[audio] " + oneShot.name); }
    }
}

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout, Layout, PostLayout, PreRender, LatePreRender }

    /// <summary>Holds no vertices: nothing is drawn here.</summary>
    public class VertexHelper
    {
        public void Clear() { }
    }

    public class Graphic : MonoBehaviour
    {
        static Material s_DefaultMaterial;
        public static Material defaultGraphicMaterial { get { return s_DefaultMaterial ?? (s_DefaultMaterial = new Material()); } }

        Material m_Material;
        public Color color = Color.white;
        public bool raycastTarget = true;
        public virtual Material material { get { return m_Material ?? defaultGraphicMaterial; } set { m_Material = value; } }
        public virtual Texture mainTexture { get { return null; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>() ?? go.AddComponent<CanvasRenderer>(); } }

        /// <summary>Nothing is rendered, so there is no material to rebuild.</summary>
        public virtual void SetMaterialDirty() { }
        public virtual void Rebuild(CanvasUpdate update) { if (update == CanvasUpdate.PreRender) OnPopulateMesh(new VertexHelper()); }
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1;
        public Sprite sprite;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Math.Clamp(value, 0, 1); } }
        public override Texture mainTexture { get { return sprite == null ? null : sprite.texture; } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public override Texture mainTexture { get { return texture; } }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        float m_Value;
        public float minValue = 0;
        public float maxValue = 1;
        public float value { get { return m_Value; } set { m_Value = Math.Clamp(value, minValue, maxValue); } }
    }

    public class GraphicRaycaster : Behaviour { }

    public class CanvasScaler : Behaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution;
        public ScreenMatchMode screenMatchMode;
    }
}
