/*
 * Sends a UI pointer click on one object to a single onClick delegate that can be replaced; Get
 * reuses the object's listener component if it has one, so repeated Get calls on one object share
 * it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 点击事件监听，一个物体只添加一次
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    public delegate void VoidDelegate(GameObject go, BaseEventData eventData);
    public VoidDelegate onClick;

    public static EventTriggerListener Get(GameObject _go)
    {
        EventTriggerListener listener = _go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = _go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // With no delegate set, a click is ignored.
        if (onClick != null)
        {
            onClick(gameObject, eventData);
        }
    }
}
