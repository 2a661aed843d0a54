/*
 * Turns horizontal pointer motion during a drag into a stream of pixel deltas for a rotation
 * callback, and sends zero when the drag stops.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 转体元素的拖动组件
/// </summary>
public class DrawCompoment : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    public System.Action<float> OnAngleChangle;     // 旋转转体的角度赋值

    private Vector3 lastPos;    // 最后的坐标
    private Vector3 curPos;     // 当前的坐标

    public void OnBeginDrag(PointerEventData eventData) {
        lastPos = Input.mousePosition;
    }

    public void OnDrag(PointerEventData eventData) {
        curPos = Input.mousePosition;
        // Only x counts, measured since the previous drag event, so moving from x 300 to 312
        // reports 12 and 312 becomes the new base.
        var distance = curPos.x - lastPos.x;

        if (this.OnAngleChangle != null) {
            this.OnAngleChangle(distance);
        }

        lastPos = curPos;
    }

    public void OnEndDrag(PointerEventData eventData) {
        // 取消转动
        var distance = 0f;

        if (this.OnAngleChangle != null) {
            this.OnAngleChangle(distance);
        }
    }
}
