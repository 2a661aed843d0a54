/*
 * Level-up popup. Start plays the level-up sound and shows GameData.Level, then runs the Enable
 * animation and waits DelayTimes seconds on a TimeReckon timer. After that it sends the
 * interstitial callback, runs Disable and closes the page.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIGameLevelUp : BaseUIPage 
{
    /// <summary>
    /// Seconds the popup stays up between the end of Enable and the start of Disable.
    /// </summary>
    public const float DelayTimes = 3f;
    public Text levelText;

    public UIGameLevelUp() : base(UIPageType.PopUp, UIPageMode.NeedBack, UIPageCollider.None) { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameLevelUp";
    }

    protected override void Awake()
    {
        base.Awake();

        // Find
        levelText = transform.Find("Level/Text_Level").GetComponent<Text>();
    }

    protected override void Start()
    {
        base.Start();

        Singleton<SoundManage>.Instance.PlayMusic(SoundManage.LevelUp);
        levelText.text = GameData.Level.ToString();
        RunAnimation(gameobject, "Enable", () => 
        {
            TimeReckon tTR = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject);
            tTR.StartTimerForSecond(DelayTimes, () => 
            {
                // 插屏广告
                if (GameLogic.isDebug ||
                    (DateTime.Now - Singletion<GameManager>.Instance.levelUpInterstitialDate).TotalSeconds < GameStaticData.LevelUpInterstitialInterval ||
                    Singleton<GamePlayerPrefsManager>.Instance.GetIntData("NotAds") == 1 ||
                    GameData.Level < GameStaticData.InterstitialLevel)
                {
                    Singleton<GameSdkManager>.Instance.SDKCallBack(string.Format("{0} {1}", "Interstitial", "LevelUp"));
                }
                else
                {
                    Singletion<GameManager>.Instance.levelUpInterstitialDate = DateTime.Now;
                    Singleton<GameSdkManager>.Instance.SDKCallBack(string.Format("{0} {1}", "Interstitial", "LevelUp"));
                }


                RunAnimation(gameobject, "Disable", () => 
                {
                    UIManager.Instance.ClosePage<UIGameLevelUp>();
                });
            });
        });
    }
}
