/*
 * Animates diamonds flying to the top-right counter and adds tokens, using the page's data as the
 * amount. With an amount of 1, a single diamond is credited and the page closes only when it
 * arrives. Any other amount shows four staggered diamonds, credits the full amount after one
 * second and closes the page at 1.4 seconds, regardless of where the diamonds are.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGameReward : BaseUIPage
{
    /// <summary>
    /// DiamondAppterTime is used only doubled, giving the 1.0-second crediting delay;
    /// DiamondDelayTime spaces the four diamonds' starts.
    /// </summary>
    public const float DiamondAppterTime = 0.5f;
    public const float DiamondMoveTime = 0.5f;
    public const float DiamondDelayTime = 0.1f;
    public Transform diamondTrans;

    public UIGameReward() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    { }
    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameReward";
    }
    protected override void Awake()
    {
        base.Awake();
        diamondTrans = transform.Find("Anchors_UpRight/Diamond");
    }

    protected override void Start()
    {
        base.Start();

        // Unboxing data as int throws if it holds anything other than a boxed int.
        int num = (int)data;
        if (num == 1)
        {
            var diamond = Singletion<GameEntityManager>.Instance.CreateDiamond(transform, transform.position);
            diamond.RunAnimation("Appear", delegate ()
            {
                diamond.transform.DOMove(diamondTrans.position, DiamondMoveTime).onComplete = delegate ()
                {
                    var oldtoken = GameData.GameToken;
                    GameData.GameToken += 1;
                    Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken);
                    Singletion<GameManager>.Instance.SetCurToken(oldtoken);
                    Singletion<GameEntityManager>.Instance.RecoveryDiamond(diamond);
                    UIManager.Instance.ClosePage(this);
                };
            });
            return;
        }
        // Always four diamonds whatever the amount, starting at 0, 0.1, 0.2 and 0.3 seconds; each
        // timer is created on its own diamond's gameobject.
        for (int i = 0; i < 4; i++)
        {
            var diamond = Singletion<GameEntityManager>.Instance.CreateDiamond(transform, transform.position);
            Singletion<TimeReckonManager>.Instance.CreateTimeReckon(diamond.gameobject).
                StartTimerForSecond(i * DiamondDelayTime, delegate ()
                {
                    diamond.RunAnimation("Appear", delegate ()
                    {
                        diamond.transform.DOMove(diamondTrans.position, DiamondMoveTime).onComplete = delegate ()
                        {
                            Singletion<GameEntityManager>.Instance.RecoveryDiamond(diamond);
                        };
                    });
                });
        }
        // Crediting is timed independently of the diamond animations, and SetCurToken receives the
        // balance from before the addition.
        Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject).
            StartTimerForSecond(DiamondAppterTime * 2, delegate ()
            {
                var oldtoken = GameData.GameToken;
                GameData.GameToken += num;
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken);
                Singletion<GameManager>.Instance.SetCurToken(oldtoken);
            });
        // Closes on a fixed timer, not on animation completion.
        Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject).
            StartTimerForSecond(1.4f, delegate ()
            {
                UIManager.Instance.ClosePage(this);
            });
    }
}
