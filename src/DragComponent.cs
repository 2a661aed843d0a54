/*
 * Relays Unity's drag, pointer-down and pointer-up events to three assignable delegates, so a
 * plain controller class can react to input on a game object. An unset delegate turns its event
 * into a no-op.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 拖拽组件
/// </summary>
public class DragComponent : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler {
    public System.Action<PointerEventData> DragAction;
    public System.Action<PointerEventData> PointerDownAction;
    public System.Action<PointerEventData> PointerUpAction;

    public void OnDrag(PointerEventData eventData) {
        if (this.DragAction == null) {
            return;
        }

        this.DragAction(eventData);
    }

    public void OnPointerDown(PointerEventData eventData) {
        if (this.PointerDownAction == null) {
            return;
        }

        this.PointerDownAction(eventData);
    }

    public void OnPointerUp(PointerEventData eventData) {
        if (this.PointerUpAction == null) {
            return;
        }

        this.PointerUpAction(eventData);
    }

    /// <summary>
    /// Replaces all three delegates at once; any argument left out sets that delegate to null
    /// rather than keeping the old one.
    /// </summary>
    public void SetEventDataAction(System.Action<PointerEventData> _dragAction = null, System.Action<PointerEventData> _pointerDownAction = null, System.Action<PointerEventData> _pointerUpAction = null) {
        this.DragAction = _dragAction;
        this.PointerDownAction = _pointerDownAction;
        this.PointerUpAction = _pointerUpAction;
    }
}
