/*
 * Controls a draggable number card in a merge game. It shows the sprite for its number and follows
 * the pointer during a drag. It highlights the merge target under it and, on release, either
 * slides back or flies into that target. A DragComponent added in the constructor delivers pointer
 * events, and SetDrag routes them to this card's handlers along with a merge callback. Each
 * handler first checks the shared GameManager pause, finish and drag flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CardCtrl : BaseCtrl, IUIAnimator {
    public const string numberName = "Num_{0}";

    static Vector2 m_size = new Vector2(200, 200);
    public static Vector2 size { get { return m_size; } }

    public const float MergeTimes = 0.3f;  // 合成动画时间

    /// <summary>
    /// Added to the pointer's world position in OnDrag, so the card sits one unit above the finger.
    /// </summary>
    static Vector2 deviation = new Vector2(0, 1);   // 手指偏移值
    public static Vector2 Deviation { get { return deviation; } }

    public const float MergeScale = 0.5f;  // 被合成时被掩盖的倍率

    Image image;    // 图片实例
    DragComponent cardDragComponent = null; // 卡片拖拽组件
    UIAnimator uIAnimator;  // 卡片合成的动画

    public int Number { get; private set; }
    public System.Action<MergeItemCtrl> MergeAction { get; private set; }

    MergeRaycast curMerge = null;   // 当前触碰的合成物体

    public CardCtrl(GameObject _go, int _num) : base(_go) {
        this.Number = _num;

        // Positive numbers get a plus sign, so 3 looks up sprite Num_+3, -2 looks up Num_-2 and 0
        // looks up Num_0.
        string name = this.Number > 0 ? string.Format("+{0}", this.Number) : this.Number.ToString();

        this.image = this.transform.GetComponent<Image>();
        this.uIAnimator = this.transform.GetComponent<UIAnimator>();

        this.image.sprite = DynamicUISpriteManager.Instance.BaseNameAndTypeGetSprite(DynamicUISpriteManager.NumberIcon, string.Format(CardCtrl.numberName, name));

        // Drag events do nothing until SetDrag assigns handlers to this component.
        this.cardDragComponent = this.AddTriggerComponent<DragComponent>(this);

        this.RunAnimation("Init");
    }

    /// <summary>
    /// Drops the drag component and returns the game object to the card pool.
    /// </summary>
    protected override void OnDestroy() {
        this.RemoveComponent<DragComponent>();

        GamePoolManager.RecoverCard(this.gameobject);
    }

    // 增加组件
    T AddTriggerComponent<T>(CardCtrl _ctrl) where T : DragComponent {
        return this.gameobject.AddComponent<T>();
    }

    // 移除组件
    void RemoveComponent<T>() where T : DragComponent {
        T component = this.gameobject.GetComponent<T>();
        if (component != null) {
            GameObject.Destroy(component);
        }
    }

    // 拖拽中
    void OnDrag(PointerEventData eventData) {
        if (Singletion<GameManager>.Instance.isPause) {
            return;
        }
        if (Singletion<GameManager>.Instance.isFinish) {
            return;
        }
        if (Singletion<GameManager>.Instance.isDrag == false) {
            return;
        }

        var position = UIManager.Instance.uiCamera.ScreenToWorldPoint(eventData.position);
        this.transform.position = new Vector2(position.x, position.y) + deviation;

        // Raycasts at the card's own screen position, offset included, rather than at the pointer.
        var collider = CardCtrl.GetRaycastLine(UIManager.Instance.uiCamera.WorldToScreenPoint(this.transform.position));
        // Work happens only when the target changes. The old target loses its highlight, and the
        // new one is kept only if DetectionCourse accepts it and its number is below
        // GameStaticData.MaxNumber.
        if (this.curMerge != collider) {
            if (this.curMerge != null) {
                this.curMerge.mergeItem.SetHighLight(false);
            }

            if (Singletion<GameManager>.Instance.DetectionCourse(collider) == false) {
                this.curMerge = null;
                return;
            }

            this.curMerge = collider;
            if (this.curMerge == null) {
                return;
            }
            if (this.curMerge.mergeItem.Number >= GameStaticData.MaxNumber) {
                this.curMerge = null;
                return;
            }
            this.curMerge.mergeItem.SetHighLight(true);
        }
    }

    // 按下
    void OnPointerDown(PointerEventData eventData) {
        if (Singletion<GameManager>.Instance.isPause) {
            return;
        }
        if (Singletion<GameManager>.Instance.isFinish) {
            return;
        }
        if (Singletion<GameManager>.Instance.isDrag == false) {
            return;
        }
    }

    // 拖拽结束
    void OnPointerUp(PointerEventData eventData) {
        if (Singletion<GameManager>.Instance.isPause) {
            return;
        }
        if (Singletion<GameManager>.Instance.isFinish) {
            return;
        }
        if (Singletion<GameManager>.Instance.isDrag == false) {
            return;
        }

        if (this.curMerge == null) {
            // With no valid target, the card tweens back to the first drag slot over MergeTimes
            // seconds.
            this.transform.DOLocalMove(UIGameRun.DragCardPosition[0], CardCtrl.MergeTimes);
            return;
        }

        // 删除新手引导
        if (Singletion<GameManager>.Instance.isCourse) {
            UIManager.Instance.ClosePage<UIGameCourse>();
        }

        // 增加步数
        if (Singletion<GameManager>.Instance.isHaveDiamond == false) {
            Singletion<GameManager>.Instance.mergeStep++;
        }

        // Clearing isDrag makes every card's handlers return early until something sets it again.
        Singletion<GameManager>.Instance.isDrag = false;

        // 卡片的生命周期以及其他相关逻辑
        Singletion<GameManager>.Instance.cardCtrls.Remove(this);
        this.curMerge.mergeItem.SetHighLight(false);
        Singleton<SoundManage>.Instance.PlayMusic(SoundManage.CardMerge);

        // 动画相关
        this.transform.DOMove(this.curMerge.transform.position, CardCtrl.MergeTimes);
        this.RunAnimation("Merge", () => {
            Singletion<GameEntityManager>.Instance.RecoveryCard(this);
        });

        // 委托相关
        if (this.MergeAction != null) {
            // The callback runs at once, while the move tween and the Merge animation are still
            // playing.
            this.MergeAction(this.curMerge.mergeItem);
        }
    }

    // 获取碰撞的体素块
    static MergeRaycast GetRaycastLine(Vector2 position) {
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        pointer.position = position;

        List<RaycastResult> raycastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointer, raycastResults);
        if (raycastResults.Count > 0) {
            for (int i = 0; i < raycastResults.Count; i++) {
                var collider = raycastResults[i].gameObject.GetComponent<MergeRaycast>();
                if (collider != null) {
                    return collider;
                }
            }
        }
        return null;
    }

    // 设置拖拽
    public void SetDrag(System.Action<MergeItemCtrl> _action, System.Action<PointerEventData> _onDrag, System.Action<PointerEventData> _onPointerDown, System.Action<PointerEventData> _onPointerUp) {
        this.MergeAction = _action;
        this.cardDragComponent.SetEventDataAction(_onDrag, _onPointerDown, _onPointerUp);
    }
    /// <summary>
    /// Wires the card's own drag handlers, so a drop on a valid target calls _action with that
    /// target's merge item.
    /// </summary>
    public void SetDrag(System.Action<MergeItemCtrl> _action) {
        this.SetDrag(_action, this.OnDrag, this.OnPointerDown, this.OnPointerUp);
    }

    public void RunAnimation(string _name, Action _action = null) {
        this.uIAnimator.RunAnimation(_name, _action);
    }
}
