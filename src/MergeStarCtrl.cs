using System;
using UnityEngine;

/// <summary>
/// 合成星星：从合成的块飞出，飞完后回调（由页面回收）
/// </summary>
public class MergeStarCtrl : BaseCtrl
{
    UIAnimator uIAnimator;

    public MergeStarCtrl(GameObject _go, Transform _effParent) : base(_go)
    {
        // Made on the merged tile, it flies in the effect frame, so it stays when the tile is recycled.
        this.transform.SetParent(_effParent);
        this.uIAnimator = this.transform.GetComponent<UIAnimator>();
    }

    public void RunAnimation(Action _action)
    {
        this.uIAnimator.RunAnimation("Fly", _action);
    }

    protected override void OnDestroy()
    {
        GamePoolManager.RecoverMergeStar(this.gameobject);
    }
}
