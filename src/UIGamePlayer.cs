/*
 * Role selection page that shows the token balance and a timed free-token reward. Start reads the
 * saved TokenReward time to choose between the watch button and a countdown panel. The watch
 * button stores a new time and starts an 8-hour countdown. Each frame, Update steps GameManager's
 * shared token counter toward GameData.GameToken and ticks the countdown. isUpdateTime and
 * surplusTime are shared by Start, the watch handler and UpdateTime.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using System;

public class UIGamePlayer : BaseUIPage
{
    private Button backBtn;
    private Button watchBtn;
    private Button playBtn;
    // 购买角色按钮
    private Button buyBtn;
    // 观看获取
    private Button getBtn;
    private Text desText;
    private Text tokenText;
    private Text priceText;
    private Text dailyText;
    private Text receiveText;
    private UIPageView pageView;

    private GameObject receivedPanel;

    private int selectIndex;
    private Transform curSelect;

    /// <summary>
    /// Seconds left on the reward cooldown, reduced by frame time; it is read only while
    /// isUpdateTime is true.
    /// </summary>
    private double surplusTime;
    private bool isUpdateTime;

    public UIGamePlayer() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None) { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGamePlayer";
    }

    protected override void Awake()
    {
        // Find
        backBtn = transform.Find("Button_Black").GetComponent<Button>();
        backBtn.onClick.AddListener(() =>
        {
            transform.PlayAudio();
            UIManager.Instance.ClosePage();
        });

        watchBtn = transform.Find("Button_GiveMoney").GetComponent<Button>();
        watchBtn.onClick.AddListener(() =>
        {
            watchBtn.PlayAudio();

            Singleton<GamePlayerPrefsManager>.Instance.SaveData("TokenReward", DateTime.Now.ToString());
            receivedPanel.SetActive(true);
            watchBtn.SetActive(false);

            isUpdateTime = true;
            // 28800 is 8 hours times 3600 seconds, the same cooldown Start checks with TotalHours
            // >= 8.
            surplusTime = 28800;
            TimeSpan t = new TimeSpan(0, 0, (int)surplusTime);
            receiveText.text = t.ToString();
        });
        // 开始游戏
        playBtn = transform.Find("Button_StartGame").GetComponent<Button>();
        playBtn.onClick.AddListener(() => 
        {
            playBtn.PlayAudio();
            GameStateManager.Instance.EnterNextState(GameStateEnum.Run);
        });

        buyBtn = transform.Find("Button_BuyPlayer").GetComponent<Button>();
        buyBtn.onClick.AddListener(() => 
        {
        });

        getBtn = transform.Find("Button_GetPlayer").GetComponent<Button>();
        getBtn.onClick.AddListener(() => 
        {
        });

        receivedPanel = transform.Find("Image_Received").gameObject;
        desText = transform.Find("Des").GetComponent<Text>();
        tokenText = transform.Find("GoldPanel/Text_Money").GetComponent<Text>();
        priceText = transform.Find("Button_BuyPlayer/Text").GetComponent<Text>();
        dailyText = transform.Find("Button_GetPlayer/Text").GetComponent<Text>();
        receiveText = transform.Find("Image_Received/Text_Time").GetComponent<Text>();
        pageView = transform.Find("RoleScroll").GetComponent<UIPageView>();
        pageView.OnPageChanged = (index) => 
        { 
        };
    }

    protected override void Start()
    {
        // Set Data
        tokenText.text = GameData.GameToken.ToString();
        // 如果有记录 
        string t = Singleton<GamePlayerPrefsManager>.Instance.GetStringData("TokenReward");
        DateTime curDT = DateTime.Now;
        isUpdateTime = false;
        // No saved time means the reward was never taken, so the watch button shows.
        if (t == string.Empty)
        {
            receivedPanel.SetActive(false);
            watchBtn.SetActive(true);
        }
        else 
        {
            DateTime previousDT = Convert.ToDateTime(t);
            TimeSpan sp = curDT - previousDT;
            if (sp.TotalHours >= 8)
            {
                receivedPanel.SetActive(false);
                watchBtn.SetActive(true);
            }
            else 
            {
                isUpdateTime = true;
                // Example: a reward taken 3 hours ago gives 10800 elapsed seconds, so surplusTime
                // is 18000 and the panel shows 05:00:00.
                surplusTime = 28800 - sp.TotalSeconds;
                receivedPanel.SetActive(true);
                watchBtn.SetActive(false);
                TimeSpan lsp = new TimeSpan(0, 0, (int)surplusTime);
                receiveText.text = lsp.ToString();
            }
        }
    }

    public override void Update()
    {
        base.Update();

        UpdateToken();
        UpdateTime();
    }

    private void SetCurRole() 
    {
    }

    private void UpdateToken() 
    {
        if (Singletion<GameManager>.Instance.isUpdateToken)
        {
            // 防止错乱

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
            // The shown balance is floored to a whole number while it counts.
            tokenText.text = Mathf.FloorToInt(Singletion<GameManager>.Instance.curToken).ToString();
        }
    }

    private void UpdateTime()
    {
        if (!isUpdateTime)
            return;
        surplusTime -= Time.deltaTime;
        // With under one second left the countdown ends and the watch button returns; otherwise
        // the remaining whole seconds are shown as hh:mm:ss.
        if (surplusTime < 1)
        {
            isUpdateTime = false;
            receivedPanel.SetActive(false);
            watchBtn.SetActive(true);
            return;
        }
        TimeSpan t = new TimeSpan(0, 0, (int)surplusTime);
        receiveText.text = t.ToString();
    }
}
