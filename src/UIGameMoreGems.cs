/*
 * Popup offering extra gems for watching an ad, with a watch button and a close button that decide
 * what happens next.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIGameMoreGems : BaseUIPage
{
    private Button revive1Btn;
    private Button refuseBtn;
    private Image reciveCountDownImage;

    public UIGameMoreGems() : base(UIPageType.PopUp, UIPageMode.NeedBack, UIPageCollider.None) { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameMoreGems";
    }

    protected override void Awake()
    {
        base.Awake();

        // Find
        revive1Btn = transform.Find("Static_Image_Bg/Button_WatchAds").GetComponent<Button>();
        revive1Btn.onClick.AddListener(() =>
        {
            revive1Btn.PlayAudio();
            // In debug mode, or with Subscribe saved as 1, the reward callback "Rewarded 1
            // DoubleToken" is sent at once. Otherwise only an event is reported through
            // PlatformUtil.
            if (GameLogic.isDebug || Singleton<GamePlayerPrefsManager>.Instance.GetIntData("Subscribe") == 1)
            { 
                Singleton<GameSdkManager>.Instance.SDKCallBack(string.Format("{0} 1 {1}", "Rewarded", "DoubleToken"));
                return;
            }

            PlatformUtil.Instance().OnTDEvent("观看双倍钻石视频");
        });

        refuseBtn = transform.Find("Static_Image_Bg/Button_Close").GetComponent<Button>();
        refuseBtn.onClick.AddListener(() => 
        {
            refuseBtn.PlayAudio();
            // Refusing sets the pending rewardDiamond to 0 before the page closes and the game
            // moves to the Over state.
            Singletion<GameManager>.Instance.rewardDiamond = 0;
            UIManager.Instance.ClosePage<UIGameMoreGems>();
            GameStateManager.Instance.EnterNextState(GameStateEnum.Over);
        });
    }
}
