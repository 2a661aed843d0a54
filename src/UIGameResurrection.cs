/*
 * Offers the player ways to continue after losing: watching a video, or paying tokens at a first
 * or a second price. Start chooses which offers are visible and hides Close. Update drives a timer
 * that shows Close once GameStaticData.ReviceCloseTimes seconds have passed. Every successful
 * revive goes through ReviveCallback, which closes the page, uses up one revive and resumes play.
 * Refusing closes the page and always sends an "Interstitial Result" callback to GameSdkManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIGameResurrection : BaseUIPage
{
    private Button revive1Btn;
    private Button revive2Btn;
    private Button refuseBtn;
    private Button revive3Btn;
    private Image reciveCountDownImage;
    /// <summary>
    /// reviceCountdown is the total duration in seconds, and curCountdown falls from 1 to 0 as a
    /// fraction of it. With ReviceTimes 10 and a deltaTime of 0.02, curCountdown drops by 0.002
    /// each frame and reaches 0 after 10 seconds. curTime counts elapsed seconds.
    /// </summary>
    private float reviceCountdown, curCountdown;
    private float curTime;
    public UIGameResurrection() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    {
    }
    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameResurrection";
    }
    protected override void Awake()
    {
        base.Awake();
        revive1Btn = transform.Find("Static_Image_Bg/Button_WatchAds").GetComponent<Button>();
        revive1Btn.onClick.AddListener(delegate ()
        {
            ComponentExtend.PlayAudio(revive1Btn);
            // In debug builds, or when "Subscribe" is 1, the revive happens immediately; otherwise
            // this handler only reports the event and does not revive.
            if (GameLogic.isDebug || Singleton<GamePlayerPrefsManager>.Instance.GetIntData("Subscribe") == 1)
            {
                ReviveCallback();
                return;
            }
            PlatformUtil.Instance().OnTDEvent("观看视频复活");
        });
        revive2Btn = transform.Find("Static_Image_Bg/Button_FirstBuyRes").GetComponent<Button>();
        revive2Btn.onClick.AddListener(delegate ()
        {
            ComponentExtend.PlayAudio(revive2Btn);
            // Too few tokens opens the shop and leaves this page open without charging.
            if (GameData.GameToken < GameStaticData.FirstRevivePrice)
            {
                UIManager.Instance.ShowPage<UIGameShop>();
            }
            else
            {
                if (!GameLogic.isDebug)
                {
                    PlatformUtil.Instance().OnTDEvent("使用15钻石复活");
                }
                // Keeps the balance from before the charge for SetCurToken. For example, 40 tokens
                // at a price of 20 saves 20 under "PlayerToken" and passes 40.
                int _lastToken = GameData.GameToken;
                GameData.GameToken -= GameStaticData.FirstRevivePrice;
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken);
                Singletion<GameManager>.Instance.SetCurToken(_lastToken);
                ReviveCallback();
            }
        });

        revive3Btn = transform.Find("Static_Image_Bg/Button_SecondBuyRes").GetComponent<Button>();
        revive3Btn.onClick.AddListener(delegate ()
        {
            ComponentExtend.PlayAudio(revive3Btn);
            // Same charge-and-revive flow as the first-price button, but using SecondRevivePrice.
            if (GameData.GameToken < GameStaticData.SecondRevivePrice)
            {
                UIManager.Instance.ShowPage<UIGameShop>();
                return;
            }
            if (!GameLogic.isDebug)
            {
                PlatformUtil.Instance().OnTDEvent("使用25钻石复活");
            }
            int _lastToken = GameData.GameToken;
            GameData.GameToken -= GameStaticData.SecondRevivePrice;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken);
            Singletion<GameManager>.Instance.SetCurToken(_lastToken);
            ReviveCallback();
        });

        refuseBtn = transform.Find("Static_Image_Bg/Button_Close").GetComponent<Button>();
        refuseBtn.onClick.AddListener(delegate ()
        {
            ComponentExtend.PlayAudio(refuseBtn);
            UIManager.Instance.ClosePage<UIGameResurrection>();

            //没有插屏广告不拉插屏
            if (GameLogic.isDebug || ((DateTime.Now - Singletion<GameManager>.Instance.lastInterstitialDate).TotalSeconds < GameStaticData.AgainInterstitialInterval) || Singleton<GamePlayerPrefsManager>.Instance.GetIntData("NotAds") == 1)
            {
                // Both branches send the same callback; the else branch also stamps
                // lastInterstitialDate, so the interval check measures from the last time that
                // branch ran.
                Singleton<GameSdkManager>.Instance.SDKCallBack(string.Format("{0} {1}", "Interstitial", "Result"));
                return;
            }
            else
            {
                Singletion<GameManager>.Instance.lastInterstitialDate = DateTime.Now;
                Singleton<GameSdkManager>.Instance.SDKCallBack(string.Format("{0} {1}", "Interstitial", "Result"));
            }
        });
    }

    protected override void Start()
    {
        base.Start();
        // Close stays hidden until ReviceCountdown re-enables it.
        refuseBtn.gameObject.SetActive(false);
        reviceCountdown = GameStaticData.ReviceTimes;
        curCountdown = 1;
        curTime = 0;
        ComponentExtend.SetActive(revive1Btn, false);
        ComponentExtend.SetActive(revive2Btn, false);
        ComponentExtend.SetActive(revive3Btn, false);
        // While ReviveCount still equals the configured total, so no revive has been used yet, the
        // video and first-price offers show; after that, only the second-price offer shows.
        if (Singletion<GameManager>.Instance.ReviveCount == GameStaticData.ReviveCount)
        {
            ComponentExtend.SetActive(revive1Btn, true);
            ComponentExtend.SetActive(revive2Btn, true);
        }
        else
        {
            ComponentExtend.SetActive(revive3Btn, true);
        }
        
        // ReviceCountdown does nothing until this flag is set.
        Singletion<GameManager>.Instance.isRevice = true;
    }

    public override void Update()
    {
        base.Update();
        ReviceCountdown();
    }

    private void ReviceCountdown()
    {
        if (!Singletion<GameManager>.Instance.isRevice || curCountdown <= 0)
        {
            return;
        }
        // curTime stops advancing once curCountdown reaches 0, so Close appears only if
        // ReviceCloseTimes is reached within ReviceTimes seconds.
        curCountdown = curCountdown - Time.deltaTime / reviceCountdown;
        curTime += Time.deltaTime;
        if (curTime >= GameStaticData.ReviceCloseTimes)
        {
            // Called again on every frame after the threshold until the countdown ends.
            ComponentExtend.SetActive(refuseBtn, true);
        }
    }

    /// <summary>
    /// Order matters: the decremented ReviveCount is saved as "PlayerRevive", and because it no
    /// longer equals GameStaticData.ReviveCount, the next opening of this page shows only the
    /// second-price offer.
    /// </summary>
    public void ReviveCallback()
    {
        UIManager.Instance.ClosePage<UIGameResurrection>();
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("HaveGame", 1);
        Singletion<GameManager>.Instance.ReviveCount--;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerRevive", Singletion<GameManager>.Instance.ReviveCount);
        Singletion<GameManager>.Instance.isFinish = false;
        // Refills the run page's cards before saving merge numbers and enabling dragging again.
        UIManager.Instance.GetPage<UIGameRun>().SupplyCardFull();
        Singletion<GameManager>.Instance.SaveMergeNumber();
        
        Singletion<GameManager>.Instance.isDrag = true;
    }
}
