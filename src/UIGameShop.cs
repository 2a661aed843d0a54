/*
 * Drives the shop page. Awake binds the close, restore and purchase buttons to IAPManager calls
 * and looks up the anchor the diamond effect flies to. SetToken plays the reward effect for a
 * bought package, then credits and saves the tokens and closes the page, each step on its own
 * timer. UpdateToken steps a displayed token count toward the stored total, using the counter and
 * step kept on GameManager.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIGameShop : BaseUIPage
{
    private Button backBtn;
    private Text tokenText;
    private Transform contentTrans;
    private Transform tokenPos;
    Dictionary<int, Transform> shopDic = new Dictionary<int, Transform>();

    /// <summary>
    /// Durations and spacing for the diamond effect, in seconds; SetToken uses DiamondMoveTime and
    /// DiamondDelayTime.
    /// </summary>
    public const float DiamondAppterTime = 0.5f;
    public const float DiamondMoveTime = 0.5f;
    public const float DiamondDelayTime = 0.1f;

    public UIGameShop() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameShop";
    }

    protected override void Awake()
    {
        backBtn = transform.Find("Static_Image_Bg/Button_Close").GetComponent<Button>();
        backBtn.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(transform);
            UIManager.Instance.ClosePage(this);
        });

        Button noAads = transform.Find("Static_Image_Bg/Scroll View/Grid/NoAds/Button_Buy").GetComponent<Button>();
        noAads.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(transform);
            IAPManager.Instance.BuyPackageNoAds();
        });

        Button restoreBtn = transform.Find("Static_Image_Bg/Button_Restore").GetComponent<Button>();
        restoreBtn.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(transform);
            IAPManager.Instance.RestorePurchases();
        });

        Button iap1 = transform.Find("Static_Image_Bg/Scroll View/Grid/ShopItem1/Button_Buy").GetComponent<Button>();
        iap1.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(transform);
            IAPManager.Instance.BuyPackageGems1();
        });

        Button iap2 = transform.Find("Static_Image_Bg/Scroll View/Grid/ShopItem2/Button_Buy").GetComponent<Button>();
        iap2.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(transform);
            IAPManager.Instance.BuyPackageGems2();
        });

        Button iap3 = transform.Find("Static_Image_Bg/Scroll View/Grid/ShopItem3/Button_Buy").GetComponent<Button>();
        iap3.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(transform);
            IAPManager.Instance.BuyPackageGems3();
        });
        // Both the start of each diamond's flight and its target come from this anchor, so
        // SetToken relies on it being found here.
        tokenPos = transform.Find("Anchors_UpRight/TokenPos");
    }

    protected override void Start()
    {
    }

    /// <summary>
    /// _index picks the package slot whose item image is passed to CreateDiamond with tokenPos; an
    /// index outside 1–3 passes the world origin instead. The four diamonds start at i *
    /// DiamondDelayTime, i.e. 0, 0.1, 0.2 and 0.3 s. Each plays Appear, moves to tokenPos over
    /// DiamondMoveTime and is handed back to GameEntityManager.
    /// </summary>
    public void SetToken(int _index, int _tokenCount)
    {
        Vector3 itemPos = Vector3.zero;
        if (_index == 1)
            itemPos = transform.Find("Static_Image_Bg/Scroll View/Grid/ShopItem1/Image_Item").transform.position;
        else if (_index == 2)
            itemPos = transform.Find("Static_Image_Bg/Scroll View/Grid/ShopItem2/Image_Item").transform.position;
        else if (_index == 3)
            itemPos = transform.Find("Static_Image_Bg/Scroll View/Grid/ShopItem3/Image_Item").transform.position;
        for (int i = 0; i < 4; i++)
        {
            DiamondCtrl dc = Singletion<GameEntityManager>.Instance.CreateDiamond(tokenPos, itemPos);
            Singletion<TimeReckonManager>.Instance.CreateTimeReckon(dc.gameobject)
            .StartTimerForSecond(i * DiamondDelayTime, () =>
            {
                dc.RunAnimation("Appear", () =>
                {
                    dc.transform.DOMove(tokenPos.position, DiamondMoveTime).onComplete = () =>
                    {
                        Singletion<GameEntityManager>.Instance.RecoveryDiamond(dc);
                    };
                });
            });
        }

        // After 1 s the total is raised and saved, while GameManager receives the count from
        // before the purchase. For example, 50 held plus 100 bought saves 150 but passes 50.
        Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject).StartTimerForSecond(1f, () =>
        {
            int tCount = GameData.GameToken;
            GameData.GameToken += _tokenCount;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken);
            Singletion<GameManager>.Instance.SetCurToken(tCount);
        });
        // The page closes 0.4 s after the tokens are credited.
        Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject).StartTimerForSecond(1.4f, () =>
        {
            UIManager.Instance.ClosePage(this);
        });
    }

    /// <summary>
    /// Each call adds interval to curToken and shows the floored value. Once curToken reaches or
    /// passes GameToken, it is clamped there and updating stops. For example, with curToken 10,
    /// interval 3 and a total of 15, it shows 13, then 16 is clamped to 15.
    /// </summary>
    void UpdateToken()
    {
        if (Singletion<GameManager>.Instance.isUpdateToken)
        {
            Singletion<GameManager>.Instance.curToken += Singletion<GameManager>.Instance.interval;
            if (Singletion<GameManager>.Instance.curToken >= GameData.GameToken)
            {
                Singletion<GameManager>.Instance.curToken = GameData.GameToken;
                Singletion<GameManager>.Instance.isUpdateToken = false;
            }
            tokenText.text = Mathf.FloorToInt(Singletion<GameManager>.Instance.curToken).ToString();
        }
    }

}
