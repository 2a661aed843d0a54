/*
 * Shows the subscription offer. Awake binds the subscribe, remove-ads and close buttons, and Start
 * hides the offers the saved flags mark as already owned.
 */
using System.Globalization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGameSubscription : BaseUIPage
{
    private Button subscriptionBtn;
    private Button notAdsBtn;
    private Button closeBtn;

    public UIGameSubscription() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameSubscription";
    }

    protected override void Awake()
    {
        base.Awake();
        subscriptionBtn = transform.Find("Image_Right/Button_Buy").GetComponent<Button>();
        subscriptionBtn.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(subscriptionBtn);
            if (GameLogic.isDebug)
                return;
            // Prices are parsed with the invariant culture, so "6.99" becomes 6.99 even where the
            // locale uses a comma as its decimal separator.
            PlatformUtil.Instance().OnBuySubscribe("cb_subscribe", double.Parse("6.99", CultureInfo.InvariantCulture), 0);
        });

        notAdsBtn = transform.Find("Button_OnlyNoAds").GetComponent<Button>();
        notAdsBtn.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(notAdsBtn);
            if (GameLogic.isDebug)
                return;
            // Outside debug builds, requests the one-off remove-ads product at its parsed price.
            PlatformUtil.Instance().OnBuyGoogs("mp_removeads", double.Parse("3.99", CultureInfo.InvariantCulture), 0);
        });

        closeBtn = transform.Find("Button_Close").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(closeBtn);
            if (!GameLogic.isDebug)
                return;
            UIManager.Instance.ClosePage<UIGameSubscription>();
        });
    }

    protected override void Start()
    {
        base.Start();
        // Both buttons are activated first, so the checks below only ever hide them. NotAds 1
        // hides the remove-ads button, and Subscribe 1 hides both buttons.
        ComponentExtend.SetActive(notAdsBtn, true);
        ComponentExtend.SetActive(subscriptionBtn, true);
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("NotAds") == 1)
        {
            ComponentExtend.SetActive(notAdsBtn, false);
        }
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("Subscribe") == 1)
        {
            notAdsBtn.gameObject.SetActive(false);
            ComponentExtend.SetActive(subscriptionBtn, false);
        }
    }
}
