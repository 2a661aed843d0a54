/*
 * Runs the start screen. Awake looks up its widgets and binds each button to a game-state change,
 * another page or a platform call, then schedules a screenshot into the photo image after 0.3 s.
 * Start fills in the best score, the best-number sprite, the token count and the free-diamond
 * countdown, and asks the platform to show its panel at the right edge. Every frame, Update steps
 * the token display toward the stored total and refreshes the countdown. Hide and OnDestroy close
 * that platform panel again outside debug builds.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGameStart : BaseUIPage
{
    private RawImage photoRaw;
    private Button playBtn;
    private Button challengeBtn;
    private Button likeBtn;
    private Button shareBtn;
    private Button notAdsBtn;
    private Button rankBtn;
    private Button setBtn;
    private Button shopBtn;
    private Button tokenBtn;
    private Button freeBtn;

    private Image background;
    private Image maxNumber;
    private Text maxScoreText;
    private Text tokenText;
    private Text freeTimeText;
    private Animator freeAni;

    private Texture2D sharePhoto;

    public UIGameStart() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameStart";
    }

    protected override void Awake()
    {
        photoRaw = transform.Find("Photo").GetComponent<RawImage>();
        maxNumber = transform.Find("Anchors_Up/MAX_Box/Image_Box").GetComponent<Image>();
        maxScoreText = transform.Find("Anchors_Up/Score/Text_Score").GetComponent<Text>();
        tokenText = transform.Find("Anchors_UpRight/Diamond/Text_Num").GetComponent<Text>();
        freeTimeText = transform.Find("Anchors_UpRight/Button_FreeDiamond/Text_Time").GetComponent<Text>();

        playBtn = transform.Find("Anchors_Down/Button_Start").GetComponent<Button>();
        playBtn.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(playBtn);
            // The mode is set before the transition, so the Run state starts with Normal already
            // selected.
            Singletion<GameManager>.Instance.gameType = GameType.Normal;
            GameStateManager.Instance.EnterNextState(GameStateEnum.Run);
        });

        setBtn = transform.Find("Anchors_Down/Button_Settings").GetComponent<Button>();
        setBtn.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(setBtn);
            UIManager.Instance.ShowPage<UIGameSetting>();
        });

        rankBtn = transform.Find("Anchors_UpLeft/Button_Rank").GetComponent<Button>();
        rankBtn.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(rankBtn);
            if (GameLogic.isDebug)
                return;
            PlatformUtil.Instance().OnShowRanking();
        });
        likeBtn = transform.Find("Anchors_Down/Button_Praise").GetComponent<Button>();
        likeBtn.onClick.AddListener(() => {
            ComponentExtend.PlayAudio(likeBtn);
            if (GameLogic.isDebug)
                return;
            PlatformUtil.Instance().OnGoAppStore();
        });
        shareBtn = transform.Find("Anchors_Down/Button_Share").GetComponent<Button>();
        shareBtn.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(shareBtn);
            if (GameLogic.isDebug)
                return;
            int ran = UnityEngine.Random.Range(0, GameStaticData.msgArr.Length);
        });
        notAdsBtn = transform.Find("Anchors_Right/Button_ExemptAdvertising").GetComponent<Button>();
        notAdsBtn.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(notAdsBtn);
            // The platform panel is closed before another page opens over this one; the shop and
            // token buttons below do the same.
            PlatformUtil.Instance().OnCloseElect();
            UIManager.Instance.ShowPage<UIGameNotAds>();
        });
        shopBtn = transform.Find("Anchors_UpLeft/Button_Shop").GetComponent<Button>();
        shopBtn.onClick.AddListener(() => {
            ComponentExtend.PlayAudio(shopBtn);
            PlatformUtil.Instance().OnCloseElect();
            UIManager.Instance.ShowPage<UIGameShop>();
        });

        tokenBtn = transform.Find("Anchors_UpRight/Diamond/Button_Buy").GetComponent<Button>();
        tokenBtn.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(tokenBtn);
            PlatformUtil.Instance().OnCloseElect();
            UIManager.Instance.ShowPage<UIGameShop>();
        });

        freeBtn = transform.Find("Anchors_UpRight/Button_FreeDiamond").GetComponent<Button>();
        freeBtn.onClick.AddListener(() =>
        {
            ComponentExtend.PlayAudio(freeBtn);
            if (GameLogic.isDebug)
            {
                // Debug builds skip the video and pass GameSdkManager the reward callback string
                // "Rewarded 1 TokenReward" directly.
                Singleton<GameSdkManager>.Instance.SDKCallBack(string.Format("{0} {1} {2}", "Rewarded", 1, "TokenReward"));
                return;
            }
            PlatformUtil.Instance().OnTDEvent("观看赠送钻石视频");
        });
        freeAni = transform.Find("Anchors_UpRight/Button_FreeDiamond/Button_Image").GetComponent<Animator>();
        background = transform.GetComponent<Image>();
        // Delays the screenshot 0.3 s after Awake; SetTakePhoto passes the result on to
        // SetRawimage.
        Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject).StartTimerForSecond(0.3f, () =>
        {
            SetTakePhoto();
        });
    }

    /// <summary>
    /// Shows the platform panel again when the page is refreshed, using the same rectangle as
    /// Start.
    /// </summary>
    public override void Refresh()
    {
        if (!GameLogic.isDebug) {
            int width = Screen.width;
            int height = Screen.height;
            PlatformUtil.Instance().OnShowElect(width - 400, height / 2 - 200, 400, 400);
        }
    }

    protected override void Start()
    {
        maxScoreText.text = GameData.MaxGameScore.ToString();
        // MaxNumber is padded to two digits, so 7 selects the sprite Num_07 from the NumberIcon
        // set.
        maxNumber.sprite = DynamicUISpriteManager.Instance.BaseNameAndTypeGetSprite("NumberIcon", string.Format("Num_{0}", GameData.MaxNumber.ToString("00")));
        tokenText.text = GameData.GameToken.ToString();
        TimeSpan tStart = Singletion<GameManager>.Instance.nextFreeDate - DateTime.Now;
        if (tStart.TotalSeconds > 0)
        {
            // Disabling the Button component blocks clicks while the button stays visible. The
            // countdown shows whole minutes and zero-padded seconds, so 125.7 s left shows 2:05.
            // The animator is stopped, and the image is reset to white and unit scale, clearing
            // whatever state the animation left on it.
            freeBtn.enabled = false;
            freeTimeText.text = string.Format("{0}:{1}", (int)tStart.TotalSeconds / 60, ((int)tStart.TotalSeconds % 60).ToString("00"));
            freeAni.enabled = false;
            freeBtn.transform.Find("Button_Image").GetComponent<Image>().color = Color.white;
            freeBtn.transform.Find("Button_Image").localScale = Vector3.one;
        }
        else
        {
            freeBtn.enabled = true;
            freeTimeText.text = string.Empty;
            freeAni.enabled = true;
        }
        // The rank button is hidden on every start, whether or not the build is in debug mode.
        ComponentExtend.SetActive(rankBtn, false);
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("NotAds") == 1)
        {
            notAdsBtn.gameObject.SetActive(false);
        }
        if (!GameLogic.isDebug) {
            // A 400×400 rectangle at the right edge, with its y set half its height above the
            // screen's midline. On a 1080×1920 screen that gives x 680 and y 760.
            int width = Screen.width;
            int height = Screen.height;
            PlatformUtil.Instance().OnShowElect(width - 400, height / 2 - 200, 400, 400);
        }
    }

    public override void Update()
    {
        base.Update();
        UpdateToken();
        UpdateTime();
    }

    public override void Hide()
    {
        if (!GameLogic.isDebug) {
            PlatformUtil.Instance().OnCloseElect();
        }
        base.Hide();

    }

    protected override void OnDestroy()
    {
        if (!GameLogic.isDebug) {
            PlatformUtil.Instance().OnCloseElect();
        }
        base.OnDestroy();
    
    }

    /// <summary>
    /// Runs every frame. The text and the button's enabled state are written on each call. The
    /// animator's enabled flag records which branch ran last, so the early returns let the animator
    /// switch, and the image reset, happen only once per change between ready and counting down.
    /// </summary>
    void UpdateTime()
    {
        TimeSpan tStart = Singletion<GameManager>.Instance.nextFreeDate - DateTime.Now; //获取时间差
        if (tStart.TotalSeconds <= 0)
        {
            freeTimeText.text = string.Empty;
            freeBtn.enabled = true;
            if (freeAni.enabled)
                return;
            freeAni.enabled = true;
        }
        else
        {
            freeBtn.enabled = false;
            freeTimeText.text = string.Format("{0}:{1}", (int)tStart.TotalSeconds / 60, ((int)tStart.TotalSeconds % 60).ToString("00"));
            if (!freeAni.enabled)
                return;
            freeAni.enabled = false;
            freeBtn.transform.Find("Button_Image").GetComponent<Image>().color = Color.white;
            freeBtn.transform.Find("Button_Image").localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Moves curToken by interval each frame until it equals GameToken. When the remaining gap is
    /// smaller than the step, interval is replaced by the exact gap so the last step lands on the
    /// total; the absolute values let this work when counting down too. For example, with curToken
    /// 10, interval 3 and a total of 14, it shows 13, then interval becomes 1 and reaching 14 ends
    /// the update. The shortened interval stays on GameManager.
    /// </summary>
    void UpdateToken()
    {
        if (Singletion<GameManager>.Instance.isUpdateToken)
        {
            if (Mathf.Abs(GameData.GameToken - Singletion<GameManager>.Instance.curToken) < Mathf.Abs(Singletion<GameManager>.Instance.interval))
            {
                Singletion<GameManager>.Instance.interval = GameData.GameToken - Singletion<GameManager>.Instance.curToken;
            }
            Singletion<GameManager>.Instance.curToken += Singletion<GameManager>.Instance.interval;
            if (Singletion<GameManager>.Instance.curToken == GameData.GameToken)
            {
                Singletion<GameManager>.Instance.curToken = GameData.GameToken;
                Singletion<GameManager>.Instance.isUpdateToken = false;
            }
            tokenText.text = Mathf.FloorToInt(Singletion<GameManager>.Instance.curToken).ToString();
        }
    }

    /// <summary>
    /// Keeps the texture in sharePhoto as well as showing it in the photo image.
    /// </summary>
    public void SetRawimage(Texture2D _t)
    {
        sharePhoto = _t;
        photoRaw.texture = _t;
    }

    public void SetTakePhoto()
    {
        // Asks TakePhoto for a shot using photoRaw's RectTransform and the UI camera; the
        // resulting texture arrives in the callback.
        Singleton<TakePhoto>.Instance.Shoot(photoRaw.GetComponent<RectTransform>(), UIManager.Instance.uiCamera,
            (Texture2D _t) =>
            {
                SetRawimage(_t);
            });
    }
}
