/*
 * Sets a pooled text object to show "+12" for a score of 12 and starts its Appear animation at
 * once. When the animation ends, the text hands itself to GameEntityManager; OnDestroy returns it
 * to the pool.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 合成得分：显示"+分数"，动画结束后回收自己
/// </summary>
public class MergeScoreCtrl : BaseCtrl
{
    UIAnimator uIAnimator;

    public MergeScoreCtrl(GameObject _go, int _score) : base(_go)
    {
        this.transform.GetComponent<Text>().text = string.Format("+{0}", _score);
        this.uIAnimator = this.transform.GetComponent<UIAnimator>();
        this.uIAnimator.RunAnimation("Appear", delegate ()
        {
            Singletion<GameEntityManager>.Instance.RecoveryScore(this);
        });
    }

    protected override void OnDestroy()
    {
        // 回收到缓存池
        GamePoolManager.RecoverScore(this.gameobject);
    }
}
