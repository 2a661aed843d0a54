/*
 * Wraps a diamond game object and forwards named animations to its UIAnimator. When destroyed, it
 * runs the base cleanup and then returns the object to the diamond pool.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class DiamondCtrl : BaseCtrl, IUIAnimator
{
    UIAnimator uIAnimator;

    public DiamondCtrl(GameObject _go) : base(_go) {
        this.uIAnimator = this.transform.GetComponent<UIAnimator>();
    }

    public void RunAnimation(string _name, Action _action = null) {
        this.uIAnimator.RunAnimation(_name, _action);
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        // 回收到缓存池
        GamePoolManager.RecoverDiamond(this.gameobject);
    }
}
