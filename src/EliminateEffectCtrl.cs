/*
 * Runs a short-lived elimination effect. Start sets a timer on the effect's GameObject that hands
 * this controller to GameEntityManager.RecoveryEliminate after EliminateTime seconds. OnDestroy
 * returns the GameObject to GamePoolManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EliminateEffectCtrl : BaseCtrl
{
    public const float EliminateTime = 0.9f;

    #region 元素
    private Image image;
    #endregion

    #region 参数
    private UIAnimator uIAnimator;

    #endregion

    public EliminateEffectCtrl(GameObject _go) : base(_go)
    {
    }
    protected override void Start()
    {
        base.Start();
        Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject).StartTimerForSecond(EliminateTime, delegate()
        {
            Singletion<GameEntityManager>.Instance.RecoveryEliminate(this);
        });
    }
    protected override void OnDestroy()
    {
        GamePoolManager.RecoverEliminate(gameobject);
    }

}
