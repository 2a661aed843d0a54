using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Tap detector: fires the callback when the pointer is released within 0.2 world units of where it
/// went down.
/// </summary>
public class UISamsungTouch : MonoBehaviour, IPointerUpHandler,IPointerDownHandler
{
    protected Vector3 m_StartDrag;
    protected Vector3 m_EndDrag;

    private Action _cb;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Both points are projected onto this RectTransform's plane, so the distance is in world
        // units, not pixels.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, eventData.position, eventData.enterEventCamera, out m_StartDrag);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, eventData.position, eventData.enterEventCamera, out m_EndDrag);
        if (Vector3.Distance(m_StartDrag, m_EndDrag) < 0.2f)
        {
            if(_cb!=null)
                _cb();
        }
    }

    public void SetTouchCallback(Action callback)
    {
        _cb = callback;
    }
}
