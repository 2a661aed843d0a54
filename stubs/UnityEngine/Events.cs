// Stand-in for the Unity engine: UnityEvents and the EventSystem. RaycastAll returns the graphics under a
// screen point, topmost first: a graphic counts when it is active and enabled, a raycast target, its
// rectangle holds the point, and its nearest Canvas has a GraphicRaycaster. Canvases with
// overrideSorting come above by sortingOrder; otherwise what is drawn later (later in the hierarchy)
// comes first. StandaloneInputModule routes the host's pointer as Unity does: down to the first
// IPointerDownHandler up from the top hit, drag and up to the pressed object's handlers, click to its
// IPointerClickHandler when released over it, drop to the IDropHandler under the release point after a
// drag.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
        public RaycastResult pointerCurrentRaycast;
        public GameObject pointerPress, pointerDrag;
        public bool dragging, eligibleForClick;
        public Camera enterEventCamera;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void Awake() { current = this; }
        void OnDestroy() { if (current == this) current = null; }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<(int order, int drawn, GameObject go)> hits = new List<(int, int, GameObject)>();
            int drawn = 0;
            Engine.Walk(go =>
            {
                drawn++;
                foreach (Component c in go.components)
                {
                    if (!(c is Graphic g) || !g.isActiveAndEnabled || !g.raycastTarget || g.rectTransform == null) continue;
                    if (!g.rectTransform.WorldRect.Contains(eventData.position)) continue;
                    Canvas canvas = NearestCanvas(go.transform);
                    if (canvas == null || canvas.GetComponent<GraphicRaycaster>() == null) continue;
                    hits.Add((SortingOrder(canvas), drawn, go));
                }
            });
            hits.Sort((a, b) => a.order != b.order ? b.order.CompareTo(a.order) : b.drawn.CompareTo(a.drawn));
            foreach (var hit in hits) raycastResults.Add(new RaycastResult { gameObject = hit.go });
        }

        static Canvas NearestCanvas(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && c.enabled) return c;
            }
            return null;
        }

        static int SortingOrder(Canvas canvas)
        {
            for (Canvas c = canvas; c != null; c = NearestCanvas(c.transform.parent))
                if (c.overrideSorting || NearestCanvas(c.transform.parent) == null) return c.sortingOrder;
            return 0;
        }
    }

    public class StandaloneInputModule : MonoBehaviour
    {
        PointerEventData pointer;

        PointerEventData At(Vector2 screenPoint)
        {
            pointer.position = screenPoint;
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointer, results);
            pointer.pointerCurrentRaycast = results.Count > 0 ? results[0] : new RaycastResult();
            return pointer;
        }

        internal void Press(Vector2 screenPoint)
        {
            pointer = new PointerEventData(EventSystem.current);
            GameObject over = At(screenPoint).pointerCurrentRaycast.gameObject;
            pointer.pointerPress = ExecuteEvents.ExecuteHierarchy(over, pointer, ExecuteEvents.pointerDownHandler)
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            pointer.eligibleForClick = true;
            pointer.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
        }

        internal void Move(Vector2 screenPoint)
        {
            if (pointer == null) return;
            At(screenPoint);
            if (pointer.pointerDrag == null) return;
            if (!pointer.dragging)
            {
                ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.beginDragHandler);
                pointer.dragging = true;
                if (pointer.pointerPress != pointer.pointerDrag)
                {
                    ExecuteEvents.Execute(pointer.pointerPress, pointer, ExecuteEvents.pointerUpHandler);
                    pointer.eligibleForClick = false;
                    pointer.pointerPress = null;
                }
            }
            ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.dragHandler);
        }

        internal void Release(Vector2 screenPoint)
        {
            if (pointer == null) return;
            GameObject over = At(screenPoint).pointerCurrentRaycast.gameObject;
            ExecuteEvents.Execute(pointer.pointerPress, pointer, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (pointer.pointerPress != null && pointer.pointerPress == clickHandler && pointer.eligibleForClick)
                ExecuteEvents.Execute(pointer.pointerPress, pointer, ExecuteEvents.pointerClickHandler);
            if (pointer.dragging) ExecuteEvents.ExecuteHierarchy(over, pointer, ExecuteEvents.dropHandler);
            if (pointer.dragging) ExecuteEvents.Execute(pointer.pointerDrag, pointer, ExecuteEvents.endDragHandler);
            pointer = null;
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, d) => h.OnPointerDown((PointerEventData)d); } }
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return (h, d) => h.OnPointerUp((PointerEventData)d); } }
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, d) => h.OnPointerClick((PointerEventData)d); } }
        public static EventFunction<IBeginDragHandler> beginDragHandler { get { return (h, d) => h.OnBeginDrag((PointerEventData)d); } }
        public static EventFunction<IDragHandler> dragHandler { get { return (h, d) => h.OnDrag((PointerEventData)d); } }
        public static EventFunction<IEndDragHandler> endDragHandler { get { return (h, d) => h.OnEndDrag((PointerEventData)d); } }
        public static EventFunction<IDropHandler> dropHandler { get { return (h, d) => h.OnDrop((PointerEventData)d); } }

        static List<T> Handlers<T>(GameObject target)
        {
            List<T> handlers = new List<T>();
            if (target != null && target.activeInHierarchy)
                foreach (Component c in target.components)
                    if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) handlers.Add(h);
            return handlers;
        }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = Handlers<T>(target);
            foreach (T h in handlers) functor(h, eventData);
            return handlers.Count > 0;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(root);
            if (handler != null) Execute(handler, eventData, callbackFunction);
            return handler;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }
    }
}
