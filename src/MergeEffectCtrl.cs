/*
 * Shows a two-digit number sprite on a pooled merge effect and plays its animation. When the
 * animation ends, the caller's action runs first and then GameEntityManager recycles the effect;
 * OnDestroy returns the object to the pool.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 合成特效：显示合成后的新数字，动画结束后回收自己
/// </summary>
public class MergeEffectCtrl : BaseCtrl, IUIAnimator
{
    UIAnimator uIAnimator;

    public MergeEffectCtrl(GameObject _go, int _num) : base(_go)
    {
        // The sprite name uses two digits, so 7 becomes Num_07.
        this.transform.GetComponent<Image>().sprite = DynamicUISpriteManager.Instance.BaseNameAndTypeGetSprite(DynamicUISpriteManager.NumberIcon, string.Format(MergeItemCtrl.numberName, _num.ToString("00")));
        this.uIAnimator = this.transform.GetComponent<UIAnimator>();
    }

    public void RunAnimation(string _name, Action _action = null)
    {
        this.uIAnimator.RunAnimation(_name, delegate ()
        {
            if (_action != null)
                _action();
            Singletion<GameEntityManager>.Instance.RecoveryMergeEffect(this);
        });
    }

    protected override void OnDestroy()
    {
        GamePoolManager.RecoverMergeEffect(this.gameobject);
    }
}
