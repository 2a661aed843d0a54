/*
 * Runs the play screen of a merge-number puzzle. It builds the board from a fresh random fill, a
 * saved state or the tutorial layout, deals a queue of number cards, and chains the animations
 * that follow each move. Dropping the front card on a cell calls that cell's MergeNumber. Its
 * callback re-checks the cell with GetMergeItemsBaseTarget, which flood-fills equal neighbours
 * and, with three or more, calls MergeAnimation to slide them into the target, add score and
 * experience, and refill cards. Removed cells trigger SurplusMergeItemsDrop and SupplyMergeItem to
 * close gaps and add new cells, then GetMergeItemsBaseStart rescans the board, so cascades repeat.
 * Board lists, cards, and the isDrag, isHammer and isRainbow flags live in the GameManager
 * singleton, and a settled chain saves the board and cards and sets isDrag to true.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using System;
using DG.Tweening;


/// <summary>
/// Main play page. The board is a 5x5 grid held as mergeItemCtrls[column][line], and each column
/// list runs bottom to top. Only the card at index 0 of cardCtrls is draggable. The board loops, the
/// &lt;4 and &gt;0 neighbour bounds and the DragCardPosition table all assume that size.
/// </summary>
public class UIGameRun : BaseUIPage
{
    /// <summary>
    /// Seconds each cell takes to fall in MergeItemsDrop, SurplusMergeItemsDrop and
    /// SupplyMergeItem; it is also added to the last stagger delay so the follow-up timers fire
    /// only once every fall has finished.
    /// </summary>
    public const float MergeItemDropTimes = 0.3f;

    public const float SurplusDropTimes = 0.3f;

    /// <summary>
    /// Seconds for a card to slide into its slot and scale; MergeAnimation also adds it to its wait
    /// before upgrading the target cell.
    /// </summary>
    public const float CardMoveTimes = 0.1f;

    public const float MergeDropColumnInterval = 0.025f;

    /// <summary>
    /// Per-line stagger, added to the column stagger above so higher cells in a column start
    /// falling slightly later.
    /// </summary>
    public const float MergeDropLineInterval = 0.025f;

    /// <summary>
    /// Wait after a rainbow removal before the surviving cells drop; one timer covers all removed
    /// cells.
    /// </summary>
    public const float EliminateTime = 0.3f;

    /// <summary>
    /// Duration of both hammer flights: from its button to the tapped cell, and off to the left
    /// before it goes back to the pool.
    /// </summary>
    public const float HammerMoveTime = 0.3f;

    /// <summary>
    /// Delay from the hammer tap until the hammer flies away; it is longer than HammerMergeTime, so
    /// the cell is removed while the hammer is still over it.
    /// </summary>
    public const float HammerAniTime = 1.1f;

    /// <summary>
    /// Delay from the hammer tap until the tapped cell is removed and the refill chain starts.
    /// </summary>
    public const float HammerMergeTime = 0.8f;

    /// <summary>
    /// How long the rainbow effect object lives before it is returned to the pool.
    /// </summary>
    public const float RainbowTime = 1.4f;

    /// <summary>
    /// Delay from the rainbow tap until every cell with the tapped number is removed.
    /// </summary>
    public const float RainbowEliminateTime = 1f;

    /// <summary>
    /// Seconds the collected diamond takes to fly from its cell to the token icon, where the token
    /// is credited.
    /// </summary>
    public const float DiamondMoveTime = 0.5f;

    /// <summary>
    /// Pool of numbers the random opening board draws from; CreateInitMergeItems fills it with 1 to
    /// 5 when it is empty.
    /// </summary>
    private List<int> initMergeNumberList = new List<int>();

    private Text countDownText;

    private Text curLevelText;

    private Text nextLevelText;

    private Text maxScoreText;

    private Text curScoreText;

    /// <summary>
    /// Shows the token balance; UpdateToken rewrites it each frame while a token change is
    /// counting.
    /// </summary>
    private Text tokenText;

    /// <summary>
    /// Shows the free-diamond cooldown as minutes:seconds, or nothing once the cooldown has run
    /// out.
    /// </summary>
    private Text freeTimeText;

    private Image background;

    /// <summary>
    /// Experience progress for the current level, driven by SetUpdataLevel, UpdateLevel and
    /// SetLevelInfo.
    /// </summary>
    private Image levelBar;

    private Button pauseBtn;

    private Button deleteBtn;

    private Button fillBtn;

    private Button tokenBtn;

    private Button hammerBtn;

    private Button rainbowBtn;

    private Button freeBtn;

    /// <summary>
    /// Parent of every board cell; its sizeDelta sets the cell coordinates, and it gets a temporary
    /// Canvas while the hammer or rainbow is armed so taps reach the cells above the mask page.
    /// </summary>
    private RectTransform MergeFrame;

    private Transform CardFrame;

    /// <summary>
    /// Parent for score pop-ups, eliminate effects, diamonds, stars, hammer and rainbow objects,
    /// and it is passed to each new board cell.
    /// </summary>
    private Transform MergeEffectFrame;

    /// <summary>
    /// Target position for a collected diamond's flight.
    /// </summary>
    private Transform diamondIcon;

    /// <summary>
    /// Pulse animation on the free-diamond button, on only while the cooldown has run out.
    /// </summary>
    private Animator freeAni;

    private Animator hammerAni;

    private Animator rainbowAni;

    /// <summary>
    /// Cells found by the current flood fill, the seed first; it is cleared on each search, its
    /// Contains check stops a cell being visited twice, and three or more entries start a merge.
    /// </summary>
    private List<MergeItemCtrl> detectionMergeList = new List<MergeItemCtrl>();

    /// <summary>
    /// One entry per link found by the flood fill (parent cell, matched cell, depth), so it always
    /// holds one fewer entry than detectionMergeList; MergeAnimation uses it for ordering and
    /// scoring.
    /// </summary>
    private List<MergeStepData> mergetStepDataList = new List<MergeStepData>();

    /// <summary>
    /// Centre of a column-0 cell placed one row above the top edge of the frame: with a 500x500
    /// frame and 100x100 cells this is (-200, 300), while the top row's centre is at y = 200. New
    /// cells are placed from here and then fall.
    /// </summary>
    private Vector2 MergeFrameLeftTop
    {
        get
        {
            return new Vector2((-MergeFrame.sizeDelta.x + MergeItemCtrl.size.x) / 2, (MergeFrame.sizeDelta.y + MergeItemCtrl.size.y) / 2);
        }
    }

    /// <summary>
    /// Card slot positions, with a new list built on every read. Slot 0 is the raised front card,
    /// and each later slot sits 121 units further left. Cards are placed at index cardCtrls.Count,
    /// so the queue may never hold more than these five entries.
    /// </summary>
    public static List<Vector2> DragCardPosition
    {
        get
        {
            List<Vector2> _pos = new List<Vector2>();
            _pos.Add(new Vector2(0, 46));
            _pos.Add(new Vector2(-166, 0));
            _pos.Add(new Vector2(-287, 0));
            _pos.Add(new Vector2(-408, 0));
            _pos.Add(new Vector2(-529, 0));
            return _pos;
        }
    }

    /// <summary>
    /// Depth of the deepest link in the last flood fill; MergeAnimation uses it for each link's
    /// animation argument and for how long to wait before upgrading the target.
    /// </summary>
    public int stepCount = 0;

    /// <summary>
    /// Seconds the level bar takes to reach a new fill, and also the wait before the level-up page
    /// opens, so the bar can reach full first.
    /// </summary>
    private float UpdateLevelTimes = 0.5f;

    /// <summary>
    /// True while UpdateLevel is still moving the bar toward targetValue.
    /// </summary>
    private bool isUpdateLevel = false;

    /// <summary>
    /// Fill the bar is currently showing while it animates; it is taken from levelBar.fillAmount
    /// when a new target is set.
    /// </summary>
    private float curValue;

    private float targetValue;

    /// <summary>
    /// Fill added per second, chosen so the bar covers the gap in UpdateLevelTimes.
    /// </summary>
    private float increaseValue;

    public UIGameRun() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None) { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameRun";
    }

    /// <summary>
    /// Resolves the UI children by their hierarchy paths and wires the button listeners; the
    /// listeners read MergeFrame only when clicked, so assigning it at the end is early enough.
    /// </summary>
    protected override void Awake()
    {
        curLevelText = transform.Find("Anchors_Up/Level/Text_LevelNow").GetComponent<Text>();
        nextLevelText = transform.Find("Anchors_Up/Level/Text_LevelNext").GetComponent<Text>();
        levelBar = transform.Find("Anchors_Up/Level/Image_ProgressBar").GetComponent<Image>();
        maxScoreText = transform.Find("Anchors_Up/Text_MaxScore").GetComponent<Text>();
        curScoreText = transform.Find("Anchors_Up/Text_Score").GetComponent<Text>();
        tokenText = transform.Find("Anchors_UpRight/Diamond/Text_Num").GetComponent<Text>();
        freeTimeText = transform.Find("Anchors_UpRight/Button_FreeDiamond/Text_Time").GetComponent<Text>();
        pauseBtn = transform.Find("Anchors_Up/Button_Pause").GetComponent<Button>();
        // Does nothing during the tutorial. Both branches send the same SDK message; the else
        // branch also restarts the interstitial interval, which happens only outside debug, with
        // ads allowed, once AgainInterstitialInterval seconds have passed.
        pauseBtn.onClick.AddListener(delegate ()
        {
            ComponentExtend.PlayAudio(pauseBtn);
            if (Singletion<GameManager>.Instance.isCourse)
                return;
            if (GameLogic.isDebug || (System.DateTime.Now - Singletion<GameManager>.Instance.lastInterstitialDate).TotalSeconds < GameStaticData.AgainInterstitialInterval || Singleton<GamePlayerPrefsManager>.Instance.GetIntData("NotAds") == 1)
            {
                Singleton<GameSdkManager>.Instance.SDKCallBack("Interstitial" + " " + "Pause");
            }
            else
            {
                Singletion<GameManager>.Instance.lastInterstitialDate = DateTime.Now;
                Singleton<GameSdkManager>.Instance.SDKCallBack("Interstitial" + " " + "Pause");
            }
        });
        // Debug-only discard of the front card; the button is hidden in Start. The list is changed
        // and saved before the card is pooled, SurplusCardReplace then promotes the next card, and
        // an empty queue ends the run.
        deleteBtn = transform.Find("Anchors_Center/Button_Delect").GetComponent<Button>();
        deleteBtn.onClick.AddListener(delegate ()
        {
            ComponentExtend.PlayAudio(deleteBtn);
            if (Singletion<GameManager>.Instance.isCourse)
                return;
            if (GameLogic.isDebug == false)
                return;
            CardCtrl _cc = Singletion<GameManager>.Instance.cardCtrls[0];
            Singletion<GameManager>.Instance.cardCtrls.Remove(_cc);
            Singletion<GameManager>.Instance.SaveCardNumber();
            Singletion<GameEntityManager>.Instance.RecoveryCard(_cc);
            SurplusCardReplace();
            if (Singletion<GameManager>.Instance.cardCtrls.Count == 0)
            {
                OpenRevive();
                return;
            }
        });
        // Ignored during the tutorial, while input is locked, or when FillCount is negative; a
        // full queue shows a tip instead. Outside debug mode the click adds no cards here, and
        // FillCallback does the refill.
        fillBtn = transform.Find("Anchors_Right/Button_FillUp").GetComponent<Button>();
        fillBtn.onClick.AddListener(delegate ()
        {
            ComponentExtend.PlayAudio(fillBtn);
            if (Singletion<GameManager>.Instance.isCourse)
                return;
            if (Singletion<GameManager>.Instance.isDrag == false)
                return;
            if (Singletion<GameManager>.Instance.FillCount < 0)
                return;
            if (Singletion<GameManager>.Instance.cardCtrls.Count >= GameStaticData.CardCount)
            {
                UIManager.Instance.ShowPage<UIGameTips>("Your number blocks are full\n\n\n\nTap to continue");
                return;
            }
            if (GameLogic.isDebug)
            {
                SupplyCardFull();
            }
        });
        tokenBtn = transform.Find("Anchors_UpRight/Diamond/Button_Buy").GetComponent<Button>();
        tokenBtn.onClick.AddListener(delegate ()
        {
            ComponentExtend.PlayAudio(tokenBtn);
            UIManager.Instance.ShowPage<UIGameShop>();
        });
        // Toggles the hammer. The guard lets the click through when a card drag is allowed
        // (arming) or the hammer is already armed (cancelling). Because arming clears isDrag, the
        // rainbow button is blocked until the hammer is used or cancelled. Tokens are checked here
        // but charged only when a cell is tapped in MergeClick.
        hammerBtn = transform.Find("Anchors_Right/Button_Hammer").GetComponent<Button>();
        hammerBtn.onClick.AddListener(delegate ()
        {
            ComponentExtend.PlayAudio(hammerBtn);
            if ((!Singletion<GameManager>.Instance.isDrag) && (!Singletion<GameManager>.Instance.isHammer))
                return;
            if (GameData.GameToken < GameStaticData.HammerPrice)
            {
                UIManager.Instance.ShowPage<UIGameShop>();
                return;
            }
            Singletion<GameManager>.Instance.isHammer = !Singletion<GameManager>.Instance.isHammer;
            Singletion<GameManager>.Instance.isDrag = !Singletion<GameManager>.Instance.isDrag;
            if (Singletion<GameManager>.Instance.isHammer)
            {
                UIManager.Instance.ShowPage<UIGameMask>();
                // A Canvas with overrideSorting at order 2, plus a GraphicRaycaster so it still
                // receives clicks, lifts the button and the board above the mask page; both are
                // removed when the hammer is cancelled or used.
                Canvas canvas1 = hammerBtn.gameObject.AddComponent<Canvas>();
                canvas1.overrideSorting = true;
                canvas1.sortingOrder = 2;
                hammerBtn.gameObject.AddComponent<GraphicRaycaster>();
                Canvas canvas2 = MergeFrame.gameObject.AddComponent<Canvas>();
                canvas2.overrideSorting = true;
                canvas2.sortingOrder = 2;
                MergeFrame.gameObject.AddComponent<GraphicRaycaster>();
            }
            else
            {
                UIManager.Instance.ClosePage<UIGameMask>();
                Destroy(hammerBtn.gameObject.GetComponent<GraphicRaycaster>());
                Destroy(hammerBtn.gameObject.GetComponent<Canvas>());
                Destroy(MergeFrame.gameObject.GetComponent<GraphicRaycaster>());
                Destroy(MergeFrame.gameObject.GetComponent<Canvas>());
            }
        });
        // Pulses while two or fewer cards remain, to point at the tool; the same on/off rule is
        // repeated after every card change.
        hammerAni = hammerBtn.transform.Find("Button_Image").GetComponent<Animator>();
        rainbowBtn = transform.Find("Anchors_Right/Button_Rainbow").GetComponent<Button>();
        // Arms or cancels the rainbow with the same rules and layering as the hammer button;
        // arming it blocks the hammer in turn.
        rainbowBtn.onClick.AddListener(delegate ()
        {
            ComponentExtend.PlayAudio(rainbowBtn);
            if ((!Singletion<GameManager>.Instance.isDrag) && (!Singletion<GameManager>.Instance.isRainbow))
                return;
            if (GameData.GameToken < GameStaticData.RainbowPrice)
            {
                UIManager.Instance.ShowPage<UIGameShop>();
                return;
            }
            Singletion<GameManager>.Instance.isRainbow = !Singletion<GameManager>.Instance.isRainbow;
            Singletion<GameManager>.Instance.isDrag = !Singletion<GameManager>.Instance.isDrag;
            if (Singletion<GameManager>.Instance.isRainbow)
            {
                UIManager.Instance.ShowPage<UIGameMask>();
                Canvas canvas1 = rainbowBtn.gameObject.AddComponent<Canvas>();
                canvas1.overrideSorting = true;
                canvas1.sortingOrder = 2;
                rainbowBtn.gameObject.AddComponent<GraphicRaycaster>();
                Canvas canvas2 = MergeFrame.gameObject.AddComponent<Canvas>();
                canvas2.overrideSorting = true;
                canvas2.sortingOrder = 2;
                MergeFrame.gameObject.AddComponent<GraphicRaycaster>();
            }
            else
            {
                UIManager.Instance.ClosePage<UIGameMask>();
                Destroy(rainbowBtn.gameObject.GetComponent<GraphicRaycaster>());
                Destroy(rainbowBtn.gameObject.GetComponent<Canvas>());
                Destroy(MergeFrame.gameObject.GetComponent<GraphicRaycaster>());
                Destroy(MergeFrame.gameObject.GetComponent<Canvas>());
            }
        });
        rainbowAni = rainbowBtn.transform.Find("Button_Image").GetComponent<Animator>();
        freeBtn = transform.Find("Anchors_UpRight/Button_FreeDiamond").GetComponent<Button>();
        // In debug mode it sends the rewarded-video result message straight to the SDK manager;
        // otherwise it only reports an analytics event through PlatformUtil here.
        freeBtn.onClick.AddListener(delegate ()
        {
            ComponentExtend.PlayAudio(freeBtn);
            if (GameLogic.isDebug)
            {
                Singleton<GameSdkManager>.Instance.SDKCallBack("Rewarded" + " " + "1" + " " + "TokenReward");
            }
            else
            {
                PlatformUtil.Instance().OnTDEvent("观看赠送钻石视频");
            }
        });
        freeAni = transform.Find("Anchors_UpRight/Button_FreeDiamond/Button_Image").GetComponent<Animator>();
        background = transform.GetComponent<Image>();
        diamondIcon = transform.Find("Anchors_UpRight/Diamond/Static_Image_Diamond");
        MergeFrame = transform.Find("Anchors_Center/MergeFrame").GetComponent<RectTransform>();
        CardFrame = transform.Find("Anchors_Center/CardFrame");
        MergeEffectFrame = transform.Find("Anchors_Center/MergeEffectFrame");
    }

    /// <summary>
    /// Fills the score, best score, token and level texts, hides the debug delete button, applies
    /// the free-diamond cooldown, and finally builds the board and cards.
    /// </summary>
    protected override void Start()
    {
        maxScoreText.text = GameData.MaxGameScore.ToString();
        curScoreText.text = Singletion<GameManager>.Instance.curScore.ToString();
        tokenText.text = GameData.GameToken.ToString();
        ComponentExtend.SetActive(deleteBtn, false);
        SetLevelInfo();
        // Remaining cooldown; 125 seconds left shows as "2:05". When the animator is switched off,
        // colour and scale are reset so the button does not keep whatever its pulse last set.
        TimeSpan _timeSpan = Singletion<GameManager>.Instance.nextFreeDate - DateTime.Now;
        if (_timeSpan.TotalSeconds <= 0)
        {
            freeTimeText.text = string.Empty;
            freeBtn.enabled = true;
            freeAni.enabled = true;
        }
        else
        {
            freeBtn.enabled = false;
            freeTimeText.text = string.Format("{0}:{1}", (int)_timeSpan.TotalSeconds / 60, ((int)_timeSpan.TotalSeconds % 60).ToString("00"));
            freeAni.enabled = false;
            freeAni.GetComponent<Image>().color = Color.white;
            freeAni.transform.localScale = Vector3.one;
        }
        SetMergeAndCardInfo();
    }

    /// <summary>
    /// Each frame it advances the counting score, the level bar, the free-diamond timer and the
    /// counting token display.
    /// </summary>
    public override void Update()
    {
        UpdateScore();
        UpdateLevel();
        UpdateTime();
        UpdateToken();
    }

    /// <summary>
    /// Clears any previous cells and cards, then builds them. HaveGame 0 means no run is saved, so
    /// a tutorial or random board is made, and the flag and both layouts are saved at once so a
    /// restart resumes this run; OpenRevive sets the flag back to 0.
    /// </summary>
    private void SetMergeAndCardInfo()
    {
        Singletion<GameManager>.Instance.ClearMergeItems();
        Singletion<GameManager>.Instance.ClearCards();
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("HaveGame") == 0)
        {
            if (Singletion<GameManager>.Instance.isCourse)
            {
                CreateCourseMergeItems();
                CreateCourseCards();
            }
            else
            {
                CreateInitMergeItems();
                CreateInitCards();
            }
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("HaveGame", 1);
            Singletion<GameManager>.Instance.SaveMergeNumber();
            Singletion<GameManager>.Instance.SaveCardNumber();
        }
        else
        {
            CreateMergeItemsBaseInfo();
            CreateCardsBaseInfo();
        }
        // Tool buttons pulse only while the card queue is down to two or fewer.
        if (Singletion<GameManager>.Instance.cardCtrls.Count <= 2)
        {
            hammerAni.enabled = true;
            rainbowAni.enabled = true;
        }
        else
        {
            hammerAni.enabled = false;
            rainbowAni.enabled = false;
            hammerAni.transform.localScale = Vector3.one;
            rainbowAni.transform.localScale = Vector3.one;
        }
        // The board appears through the drop animation, and the first match check runs after it
        // finishes.
        MergeItemsDrop();
    }

    //生成初始全随机矩阵
    private void CreateInitMergeItems()
    {
        // Fills the pool with 1 to 5 (i from 1 while below 6).
        if (initMergeNumberList.Count == 0 || initMergeNumberList == null)
        {
            initMergeNumberList = new List<int>();
            for (int i = 1; i < 6; i++)
            {
                initMergeNumberList.Add(i);
            }
        }
        List<int> _numberList = new List<int>();
        // Columns are built outer and lines inner, so when a cell is checked only earlier columns
        // and lower lines of its own column exist in mergeItemCtrls.
        Singletion<GameManager>.Instance.mergeItemCtrls = new List<List<MergeItemCtrl>>(GameStaticData.MergeColumn);
        for (int i = 0; i < GameStaticData.MergeColumn; i++)
        {
            Singletion<GameManager>.Instance.mergeItemCtrls.Add(new List<MergeItemCtrl>(GameStaticData.MergeLine));
            for (int j = 0; j < GameStaticData.MergeLine; j++)
            {
                _numberList.Clear();
                _numberList.AddRange(initMergeNumberList);
                int _number = 0;
                // Draws without replacement from a fresh copy of the pool, so each number is tried
                // at most once per cell; drawing repeats while GameManager's check returns true
                // for that number at this column and line.
                do
                {
                    int _index = RandomTool.RandomRange(0, _numberList.Count);
                    _number = _numberList[_index];
                    _numberList.RemoveAt(_index);
                } while (Singletion<GameManager>.Instance.GetMergeItemsBaseTarget(_number, i, j));
                MergeItemCtrl _mic = Singletion<GameEntityManager>.Instance.CreateMergeItem(this.MergeFrame, _number, MergeEffectFrame);
                _mic.SetButtonClick(delegate ()
                {
                    MergeClick(_mic);
                });
                _mic.ColumnIndex = i;
                _mic.LineIndex = j;
                // The start is above the frame, with higher lines further up: the start y is
                // (H+h)/2 + h*j and the end is (-H+h)/2 + h*j, so every cell falls exactly the
                // frame height H and keeps its order.
                _mic.transform.localPosition = MergeFrameLeftTop + new Vector2(MergeItemCtrl.size.x * i, MergeItemCtrl.size.y * j);
                Singletion<GameManager>.Instance.mergeItemCtrls[i].Add(_mic);
            }
        }
    }

    //生成提前保存好的矩阵
    private void CreateMergeItemsBaseInfo()
    {
        List<List<int>> _minfo = Singleton<GamePlayerPrefsManager>.Instance.GetMergeNumberInfo();
        Singletion<GameManager>.Instance.mergeItemCtrls = new List<List<MergeItemCtrl>>(GameStaticData.MergeColumn);
        for (int i = 0; i < GameStaticData.MergeColumn; i++)
        {
            Singletion<GameManager>.Instance.mergeItemCtrls.Add(new List<MergeItemCtrl>(GameStaticData.MergeLine));
            for (int j = 0; j < GameStaticData.MergeLine; j++)
            {
                MergeItemCtrl _mic = Singletion<GameEntityManager>.Instance.CreateMergeItem(this.MergeFrame, _minfo[i][j], MergeEffectFrame);
                _mic.SetButtonClick(delegate ()
                {
                    MergeClick(_mic);
                });
                _mic.ColumnIndex = i;
                _mic.LineIndex = j;
                _mic.transform.localPosition = MergeFrameLeftTop + new Vector2(MergeItemCtrl.size.x * i, MergeItemCtrl.size.y * j);
                Singletion<GameManager>.Instance.mergeItemCtrls[i].Add(_mic);
            }
        }
        List<DiamondMergeData> _mddList = Singleton<GamePlayerPrefsManager>.Instance.GetDiamondMergeData();
        for (int i = 0; i < _mddList.Count; i++)
        {
            Singletion<GameManager>.Instance.mergeItemCtrls[_mddList[i].ColumnIndex][_mddList[i].LineIndex].SetDiamond(true);
        }
    }

    //生成新手引导矩阵
    private void CreateCourseMergeItems()
    {
        List<List<int>> _minfo = GameStaticData.CourseNumbers;
        Singletion<GameManager>.Instance.mergeItemCtrls = new List<List<MergeItemCtrl>>(GameStaticData.MergeColumn);
        for (int i = 0; i < GameStaticData.MergeColumn; i++)
        {
            Singletion<GameManager>.Instance.mergeItemCtrls.Add(new List<MergeItemCtrl>(GameStaticData.MergeLine));
            for (int j = 0; j < GameStaticData.MergeLine; j++)
            {
                MergeItemCtrl _mic = Singletion<GameEntityManager>.Instance.CreateMergeItem(this.MergeFrame, _minfo[i][j], MergeEffectFrame);
                _mic.SetButtonClick(delegate ()
                {
                    MergeClick(_mic);
                });
                _mic.ColumnIndex = i;
                _mic.LineIndex = j;
                _mic.transform.localPosition = MergeFrameLeftTop + new Vector2(MergeItemCtrl.size.x * i, MergeItemCtrl.size.y * j);
                Singletion<GameManager>.Instance.mergeItemCtrls[i].Add(_mic);
            }
        }
    }

    //生成动画
    private void MergeItemsDrop()
    {
        float _interval = 0;
        for (int i = 0; i < GameStaticData.MergeColumn; i++)
        {
            for (int j = 0; j < GameStaticData.MergeLine; j++)
            {
                MergeItemCtrl _mic = Singletion<GameManager>.Instance.mergeItemCtrls[i][j];
                float _posY = (-MergeFrame.sizeDelta.y + MergeItemCtrl.size.y) / 2 + MergeItemCtrl.size.y * j;
                _interval = MergeDropColumnInterval * i + MergeDropLineInterval * j;
                Singletion<TimeReckonManager>.Instance.CreateTimeReckon(_mic.gameobject).StartTimerForSecond(_interval, delegate ()
                {
                    _mic.transform.DOLocalMoveY(_posY, MergeItemDropTimes);
                });
            }
        }
        Singletion<TimeReckonManager>.Instance.CreateTimeReckon("InitDetectionTime", this.gameobject).StartTimerForSecond(_interval + MergeItemDropTimes, delegate ()
        {
            // When the full scan starts a merge or removal, that chain saves the board and unlocks
            // input at its end, so nothing more is done here.
            if (GetMergeItemsBaseStart())
                return;
            if (Singletion<GameManager>.Instance.isCourse)
            {
                // The tutorial page stays up for steps 0 to 2; at step 3 the tutorial ends and a
                // closing tip is shown.
                if (Singletion<GameManager>.Instance.CourseStep < 3)
                {
                    UIManager.Instance.ShowPage<UIGameCourse>();
                }
                else
                {
                    Singletion<GameManager>.Instance.isCourse = false;
                    UIManager.Instance.ShowPage<UIGameTips>("你已经知道游戏规则了吧? \n试着达到更高的记录吧!\n\n\n\n点击继续");
                }
            }
            if (Singletion<GameManager>.Instance.cardCtrls.Count == 0)
            {
                OpenRevive();
                return;
            }
            Singletion<GameManager>.Instance.SaveMergeNumber();
            Singletion<GameManager>.Instance.SaveCardNumber();
            Singletion<GameManager>.Instance.isDrag = true;
        });
    }

    private void SurplusMergeItemsDrop()
    {
        for (int i = 0; i < GameStaticData.MergeColumn; i++)
        {
            if (Singletion<GameManager>.Instance.mergeItemCtrls[i].Count != GameStaticData.MergeLine)
            {
                for (int j = 0; j < Singletion<GameManager>.Instance.mergeItemCtrls[i].Count; j++)
                {
                    MergeItemCtrl _cc = Singletion<GameManager>.Instance.mergeItemCtrls[i][j];
                    _cc.LineIndex = j;
                    _cc.transform.DOLocalMoveY((-MergeFrame.sizeDelta.y + MergeItemCtrl.size.y) / 2 + MergeItemCtrl.size.y * j, MergeItemDropTimes);
                }
            }
        }
        // Refilling waits until these falls have finished.
        Singletion<TimeReckonManager>.Instance.CreateTimeReckon(this.gameobject).StartTimerForSecond(MergeItemDropTimes, delegate ()
        {
            SupplyMergeItem();
        });
    }

    /// <summary>
    /// Tops every short column up to MergeLine with new cells that fall in from above, may place a
    /// new diamond, and after the last fall rescans the whole board so cascades continue.
    /// </summary>
    private void SupplyMergeItem()
    {
        float _interval = 0;
        int _columnIndex = 0;
        List<MergeItemCtrl> _diamondList = new List<MergeItemCtrl>();
        for (int i = 0; i < GameStaticData.MergeColumn; i++)
        {
            if (Singletion<GameManager>.Instance.mergeItemCtrls[i].Count != GameStaticData.MergeLine)
            {
                // Counts only the columns that need cells, so the stagger follows refill order
                // rather than board column: refilling columns 1 and 3 gives column 3 a base delay
                // of 0.05 s, not 0.075 s.
                _columnIndex++;
                for (int _missing = GameStaticData.MergeLine - Singletion<GameManager>.Instance.mergeItemCtrls[i].Count, j = 0; j < _missing; j++)
                {
                    int _number = Singletion<GameManager>.Instance.GetMergeNumber();
                    // The new cell goes on top of the column stack, at the next list index.
                    int _index = Singletion<GameManager>.Instance.mergeItemCtrls[i].Count;
                    MergeItemCtrl _mic = Singletion<GameEntityManager>.Instance.CreateMergeItem(this.MergeFrame, _number, MergeEffectFrame);
                    _mic.SetButtonClick(delegate ()
                    {
                        MergeClick(_mic);
                    });
                    _mic.ColumnIndex = i;
                    _mic.LineIndex = _index;
                    _mic.transform.localPosition = MergeFrameLeftTop + new Vector2(MergeItemCtrl.size.x * i, MergeItemCtrl.size.y * j);
                    Singletion<GameManager>.Instance.mergeItemCtrls[i].Add(_mic);
                    _diamondList.Add(_mic);
                    float _posY = (-MergeFrame.sizeDelta.y + MergeItemCtrl.size.y) / 2 + MergeItemCtrl.size.y * _index;
                    float _time = MergeDropColumnInterval * _columnIndex + MergeDropLineInterval * j;
                    // Keeps the longest delay so the final timer waits for the last fall.
                    if (_time > _interval)
                        _interval = _time;
                    Singletion<TimeReckonManager>.Instance.CreateTimeReckon(_mic.gameobject).StartTimerForSecond(_time, delegate ()
                    {
                        _mic.transform.DOLocalMoveY(_posY, MergeItemDropTimes);
                    });
                }
            }
        }
        // When no diamond is on the board and mergeStep has reached diamondNeedStep, one random
        // cell from this refill becomes a diamond; a new threshold is drawn and the state is
        // saved.
        if (Singletion<GameManager>.Instance.isHaveDiamond == false && Singletion<GameManager>.Instance.mergeStep >= Singletion<GameManager>.Instance.diamondNeedStep)
        {
            int _index = UnityEngine.Random.Range(0, _diamondList.Count);
            _diamondList[_index].SetDiamond(true);
            Singletion<GameManager>.Instance.diamondNeedStep = RandomTool.RandomRange(GameStaticData.DiamondMinStep, GameStaticData.DiamondMaxStep);
            Singletion<GameManager>.Instance.isHaveDiamond = true;
            Singletion<GameManager>.Instance.SaveDiamondMerge();
        }
        // Same settle sequence as the opening drop: rescan, tutorial step, end of run when no
        // cards remain, otherwise save and unlock input.
        Singletion<TimeReckonManager>.Instance.CreateTimeReckon(this.gameobject).StartTimerForSecond(_interval + MergeItemDropTimes, delegate ()
        {
            if (GetMergeItemsBaseStart())
                return;
            if (Singletion<GameManager>.Instance.isCourse)
            {
                if (Singletion<GameManager>.Instance.CourseStep < 3)
                {
                    UIManager.Instance.ShowPage<UIGameCourse>();
                }
                else
                {
                    Singletion<GameManager>.Instance.isCourse = false;
                    UIManager.Instance.ShowPage<UIGameTips>("你已经知道游戏规则了吧? \n试着达到更高的记录吧!\n\n\n\n点击继续");
                }
            }
            if (Singletion<GameManager>.Instance.cardCtrls.Count == 0)
            {
                OpenRevive();
                return;
            }
            Singletion<GameManager>.Instance.SaveCardNumber();
            Singletion<GameManager>.Instance.SaveMergeNumber();
            Singletion<GameManager>.Instance.isDrag = true;
        });
    }

    //生成卡片
    private void CreateInitCards()
    {
        for (int i = 0; i < GameStaticData.CardCount; i++)
        {
            CreateCard();
        }
    }

    //生成提前保存好的卡片
    private void CreateCardsBaseInfo()
    {
        List<int> _cellist = Singleton<GamePlayerPrefsManager>.Instance.GetCardNumberInfo();
        for (int i = 0; i < _cellist.Count; i++)
        {
            int _index = Singletion<GameManager>.Instance.cardCtrls.Count;
            int _number = _cellist[i];
            CardCtrl _cc = Singletion<GameEntityManager>.Instance.CreateCard(CardFrame, _number);
            _cc.transform.localPosition = DragCardPosition[_index];
            Singletion<GameManager>.Instance.cardCtrls.Add(_cc);
            if (_index == 0)
            {
                _cc.transform.localScale = Vector3.one * 2;
                // Handler for a drop on a board cell. Any diamond there is paid out first, then
                // the cell takes the card's number; afterwards the queue is re-laid out and the
                // cell re-checked. The same handler is built in CreateCourseCards,
                // SurplusCardReplace, CardAppear and CreateCard, so the post-drop flow must be
                // changed in each copy.
                _cc.SetDrag(delegate (MergeItemCtrl _merge)
                {
                    DetectionDiamond(_merge);
                    _merge.MergeNumber(_cc.Number, delegate ()
                    {
                        if (Singletion<GameManager>.Instance.cardCtrls.Count <= 2)
                        {
                            hammerAni.enabled = true;
                            rainbowAni.enabled = true;
                        }
                        else
                        {
                            hammerAni.enabled = false;
                            rainbowAni.enabled = false;
                            hammerAni.transform.localScale = Vector3.one;
                            rainbowAni.transform.localScale = Vector3.one;
                        }
                        SurplusCardReplace();
                        // True when the cell was removed (number 0 or less) or a merge of three or
                        // more started; that chain finishes the move, so saving and unlocking are
                        // skipped here.
                        if (GetMergeItemsBaseTarget(_merge.ColumnIndex, _merge.LineIndex))
                            return;
                        if (Singletion<GameManager>.Instance.cardCtrls.Count == 0)
                        {
                            OpenRevive();
                            return;
                        }
                        Singletion<GameManager>.Instance.SaveMergeNumber();
                        Singletion<GameManager>.Instance.SaveCardNumber();
                        Singletion<GameManager>.Instance.isDrag = true;
                    });
                });
            }
        }
    }

    //生成新手引导需要的卡片
    private void CreateCourseCards()
    {
        // Tutorial cards come from GameStaticData.CourseCards; this handler copy also advances the
        // tutorial page after a drop that causes no merge.
        List<int> _clist = GameStaticData.CourseCards;
        for (int i = 0; i < _clist.Count; i++)
        {
            int _index = Singletion<GameManager>.Instance.cardCtrls.Count;
            int _number = _clist[i];
            CardCtrl _cc = Singletion<GameEntityManager>.Instance.CreateCard(CardFrame, _number);
            _cc.transform.localPosition = DragCardPosition[_index];
            Singletion<GameManager>.Instance.cardCtrls.Add(_cc);
            if (_index == 0)
            {
                _cc.transform.localScale = Vector3.one * 2;
                _cc.SetDrag(delegate (MergeItemCtrl _merge)
                {
                    DetectionDiamond(_merge);
                    _merge.MergeNumber(_cc.Number, delegate ()
                    {
                        if (Singletion<GameManager>.Instance.cardCtrls.Count <= 2)
                        {
                            hammerAni.enabled = true;
                            rainbowAni.enabled = true;
                        }
                        else
                        {
                            hammerAni.enabled = false;
                            rainbowAni.enabled = false;
                            hammerAni.transform.localScale = Vector3.one;
                            rainbowAni.transform.localScale = Vector3.one;
                        }
                        SurplusCardReplace();
                        if (GetMergeItemsBaseTarget(_merge.ColumnIndex, _merge.LineIndex))
                            return;
                        if (Singletion<GameManager>.Instance.isCourse)
                        {
                            if (Singletion<GameManager>.Instance.CourseStep < 3)
                            {
                                UIManager.Instance.ShowPage<UIGameCourse>();
                            }
                            else
                            {
                                Singletion<GameManager>.Instance.isCourse = false;
                                UIManager.Instance.ShowPage<UIGameTips>("你已经知道游戏规则了吧? \n试着达到更高的记录吧!\n\n\n\n点击继续");
                            }
                        }
                        if (Singletion<GameManager>.Instance.cardCtrls.Count == 0)
                        {
                            OpenRevive();
                            return;
                        }
                        Singletion<GameManager>.Instance.SaveMergeNumber();
                        Singletion<GameManager>.Instance.SaveCardNumber();
                        Singletion<GameManager>.Instance.isDrag = true;
                    });
                });
            }
        }
    }

    /// <summary>
    /// Slides each card to the slot matching its list index and makes the front one large and
    /// draggable. It stops at the first hidden card, leaving that card and any after it for
    /// CardAppear.
    /// </summary>
    private void SurplusCardReplace()
    {
        for (int i = 0; i < Singletion<GameManager>.Instance.cardCtrls.Count; i++)
        {
            CardCtrl _cc = Singletion<GameManager>.Instance.cardCtrls[i];
            if (_cc.gameobject.activeSelf == false)
                return;
            _cc.transform.DOLocalMove(DragCardPosition[i], CardMoveTimes);
            if (i == 0)
            {
                _cc.transform.DOScale(new Vector3(2, 2, 1), CardMoveTimes);
                _cc.SetDrag(delegate (MergeItemCtrl _merge)
                {
                    DetectionDiamond(_merge);
                    _merge.MergeNumber(_cc.Number, delegate ()
                    {
                        if (Singletion<GameManager>.Instance.cardCtrls.Count <= 2)
                        {
                            hammerAni.enabled = true;
                            rainbowAni.enabled = true;
                        }
                        else
                        {
                            hammerAni.enabled = false;
                            rainbowAni.enabled = false;
                            hammerAni.transform.localScale = Vector3.one;
                            rainbowAni.transform.localScale = Vector3.one;
                        }
                        SurplusCardReplace();
                        if (GetMergeItemsBaseTarget(_merge.ColumnIndex, _merge.LineIndex))
                            return;
                        if (Singletion<GameManager>.Instance.isCourse)
                        {
                            if (Singletion<GameManager>.Instance.CourseStep < 3)
                            {
                                UIManager.Instance.ShowPage<UIGameCourse>();
                            }
                            else
                            {
                                Singletion<GameManager>.Instance.isCourse = false;
                                UIManager.Instance.ShowPage<UIGameTips>("你已经知道游戏规则了吧? \n试着达到更高的记录吧!\n\n\n\n点击继续");
                            }
                        }
                        if (Singletion<GameManager>.Instance.cardCtrls.Count == 0)
                        {
                            OpenRevive();
                            return;
                        }
                        Singletion<GameManager>.Instance.SaveMergeNumber();
                        Singletion<GameManager>.Instance.SaveCardNumber();
                        Singletion<GameManager>.Instance.isDrag = true;
                    });
                });
            }
        }
    }

    /// <summary>
    /// Reveals only the first hidden card (the break follows it); after its Appear animation it
    /// slides to its slot and, if it is now first, becomes the draggable front card. _index is
    /// copied so the callback keeps this pass's value.
    /// </summary>
    private void CardAppear()
    {
        for (int i = 0; i < Singletion<GameManager>.Instance.cardCtrls.Count; i++)
        {
            CardCtrl _cc = Singletion<GameManager>.Instance.cardCtrls[i];
            int _index = i;
            if (_cc.gameobject.activeSelf)
                continue;
            _cc.gameobject.SetActive(true);
            _cc.RunAnimation("Appear", delegate ()
            {
                _cc.transform.DOLocalMove(DragCardPosition[_index], CardMoveTimes);
                if (_index == 0)
                {
                    _cc.transform.DOScale(new Vector3(2, 2, 1), CardMoveTimes);
                    _cc.SetDrag(delegate (MergeItemCtrl _merge)
                    {
                        DetectionDiamond(_merge);
                        _merge.MergeNumber(_cc.Number, delegate ()
                        {
                            if (Singletion<GameManager>.Instance.cardCtrls.Count <= 2)
                            {
                                hammerAni.enabled = true;
                                rainbowAni.enabled = true;
                            }
                            else
                            {
                                hammerAni.enabled = false;
                                rainbowAni.enabled = false;
                                hammerAni.transform.localScale = Vector3.one;
                                rainbowAni.transform.localScale = Vector3.one;
                            }
                            SurplusCardReplace();
                            if (GetMergeItemsBaseTarget(_merge.ColumnIndex, _merge.LineIndex))
                                return;
                            if (Singletion<GameManager>.Instance.cardCtrls.Count == 0)
                            {
                                OpenRevive();
                                return;
                            }
                            Singletion<GameManager>.Instance.SaveMergeNumber();
                            Singletion<GameManager>.Instance.SaveCardNumber();
                            Singletion<GameManager>.Instance.isDrag = true;
                        });
                    });
                }
            });
            break;
        }
    }

    /// <summary>
    /// Adds a card at the last slot but hides it once AppearInit finishes; CardAppear shows it
    /// later, after the merge star lands. No drag handler is set here; the card gets one only on
    /// reaching index 0. A full queue adds nothing.
    /// </summary>
    private void SupplyCard()
    {
        if (Singletion<GameManager>.Instance.cardCtrls.Count >= GameStaticData.CardCount)
            return;
        int _number = Singletion<GameManager>.Instance.GetCardNumber();
        CardCtrl _cc = Singletion<GameEntityManager>.Instance.CreateCard(CardFrame, _number);
        _cc.transform.localPosition = DragCardPosition[DragCardPosition.Count - 1];
        Singletion<GameManager>.Instance.cardCtrls.Add(_cc);
        _cc.RunAnimation("AppearInit", delegate ()
        {
            _cc.gameobject.SetActive(false);
        });
    }

    /// <summary>
    /// Adds a visible card at the next free slot straight away; only a card created into an empty
    /// queue gets the drag handler.
    /// </summary>
    private void CreateCard()
    {
        if (Singletion<GameManager>.Instance.cardCtrls.Count >= GameStaticData.CardCount)
            return;
        int _index = Singletion<GameManager>.Instance.cardCtrls.Count;
        int _number = Singletion<GameManager>.Instance.GetCardNumber();
        CardCtrl _cc = Singletion<GameEntityManager>.Instance.CreateCard(CardFrame, _number);
        _cc.transform.localPosition = DragCardPosition[_index];
        Singletion<GameManager>.Instance.cardCtrls.Add(_cc);
        if (_index == 0)
        {
            _cc.transform.localScale = Vector3.one * 2;
            _cc.SetDrag(delegate (MergeItemCtrl _merge)
            {
                DetectionDiamond(_merge);
                _merge.MergeNumber(_cc.Number, delegate ()
                {
                    if (Singletion<GameManager>.Instance.cardCtrls.Count <= 2)
                    {
                        hammerAni.enabled = true;
                        rainbowAni.enabled = true;
                    }
                    else
                    {
                        hammerAni.enabled = false;
                        rainbowAni.enabled = false;
                        hammerAni.transform.localScale = Vector3.one;
                        rainbowAni.transform.localScale = Vector3.one;
                    }
                    SurplusCardReplace();
                    if (GetMergeItemsBaseTarget(_merge.ColumnIndex, _merge.LineIndex))
                        return;
                    if (Singletion<GameManager>.Instance.cardCtrls.Count == 0)
                    {
                        OpenRevive();
                        return;
                    }
                    Singletion<GameManager>.Instance.SaveMergeNumber();
                    Singletion<GameManager>.Instance.SaveCardNumber();
                    Singletion<GameManager>.Instance.isDrag = true;
                });
            });
        }
    }

    /// <summary>
    /// Tops the queue up to CardCount; for example, with 2 cards and CardCount 5 it creates three
    /// cards in slots 2 to 4. The queue is full afterwards, so the tool pulses stop.
    /// </summary>
    public void SupplyCardFull()
    {
        Singleton<SoundManage>.Instance.PlayMusic(SoundManage.Fill);
        int _missing = GameStaticData.CardCount - Singletion<GameManager>.Instance.cardCtrls.Count;
        for (int i = 0; i < _missing; i++)
        {
            CreateCard();
        }
        Singletion<GameManager>.Instance.SaveCardNumber();
        hammerAni.enabled = false;
        rainbowAni.enabled = false;
        hammerAni.transform.localScale = Vector3.one;
        rainbowAni.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Handles a tap on a board cell; it acts only while the hammer or rainbow is armed and the run
    /// is not finished, and ordinary moves go through card drags.
    /// </summary>
    private void MergeClick(MergeItemCtrl _merge)
    {
        if (Singletion<GameManager>.Instance.isFinish)
            return;
        if (Singletion<GameManager>.Instance.isHammer)
        {
            if (!GameLogic.isDebug)
            {
                PlatformUtil.Instance().OnTDEvent("使用锤子道具");
            }
            // The balance from before the charge is passed to SetCurToken; UpdateToken then counts
            // the shown value from curToken toward GameData.GameToken.
            int _lastToken = GameData.GameToken;
            GameData.GameToken -= GameStaticData.HammerPrice;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken);
            Singletion<GameManager>.Instance.SetCurToken(_lastToken);
            // Input stays locked; it is unlocked only when the refill chain started by the removal
            // settles.
            Singletion<GameManager>.Instance.isDrag = false;
            Singletion<GameManager>.Instance.isHammer = false;
            UIManager.Instance.ClosePage<UIGameMask>();
            Destroy(hammerBtn.gameObject.GetComponent<GraphicRaycaster>());
            Destroy(hammerBtn.gameObject.GetComponent<Canvas>());
            Destroy(MergeFrame.gameObject.GetComponent<GraphicRaycaster>());
            Destroy(MergeFrame.gameObject.GetComponent<Canvas>());
            // The hammer flies from its button to the cell, the cell is removed at 0.8 s, and at
            // 1.1 s the hammer slides to local x -700 before returning to the pool.
            GameObject _hammer = GamePoolManager.CreateHammer(MergeEffectFrame);
            _hammer.transform.localScale = Vector3.one;
            _hammer.transform.position = hammerBtn.transform.position;
            _hammer.transform.DOMove(_merge.transform.position, HammerMoveTime);
            Singletion<TimeReckonManager>.Instance.CreateTimeReckon(_hammer).StartTimerForSecond(HammerAniTime, delegate ()
            {
                _hammer.transform.DOLocalMoveX(-7 * 100, HammerMoveTime).onComplete = delegate ()
                {
                    GamePoolManager.RecoverHammer(_hammer);
                };
            });
            Singletion<TimeReckonManager>.Instance.CreateTimeReckon(_merge.gameobject).StartTimerForSecond(HammerMergeTime, delegate ()
            {
                Singleton<SoundManage>.Instance.PlayMusic(SoundManage.Hammer);
                Singletion<GameEntityManager>.Instance.CreateEliminate(MergeEffectFrame, _merge.transform.position);
                EliminateMerge(_merge);
            });
            return;
        }
        if (Singletion<GameManager>.Instance.isRainbow)
        {
            if (!GameLogic.isDebug)
            {
                PlatformUtil.Instance().OnTDEvent("使用彩虹道具");
            }
            int _lastToken = GameData.GameToken;
            GameData.GameToken -= GameStaticData.RainbowPrice;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken);
            Singletion<GameManager>.Instance.SetCurToken(_lastToken);
            Singletion<GameManager>.Instance.isDrag = false;
            Singletion<GameManager>.Instance.isRainbow = false;
            UIManager.Instance.ClosePage<UIGameMask>();
            Destroy(rainbowBtn.gameObject.GetComponent<GraphicRaycaster>());
            Destroy(rainbowBtn.gameObject.GetComponent<Canvas>());
            Destroy(MergeFrame.gameObject.GetComponent<GraphicRaycaster>());
            Destroy(MergeFrame.gameObject.GetComponent<Canvas>());
            // The rainbow effect plays at the page centre; at 1 s every cell with the tapped
            // number is removed, and the effect is pooled at 1.4 s.
            GameObject _rainbow = GamePoolManager.CreateRainbow(MergeEffectFrame);
            _rainbow.transform.localScale = Vector3.one;
            _rainbow.transform.position = this.transform.position;
            Singletion<TimeReckonManager>.Instance.CreateTimeReckon(_rainbow).StartTimerForSecond(RainbowTime, delegate ()
            {
                GamePoolManager.RecoverRainbow(_rainbow);
            });
            Singletion<TimeReckonManager>.Instance.CreateTimeReckon(_merge.gameobject).StartTimerForSecond(RainbowEliminateTime, delegate ()
            {
                Singleton<SoundManage>.Instance.PlayMusic(SoundManage.Rainbow);
                EliminateMergesBaseNumber(_merge.Number);
            });
        }
    }

    //点击看视频免费获得填充方块
    public void FillCallback()
    {
        Singletion<GameManager>.Instance.FillCount -= 1;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerFill", Singletion<GameManager>.Instance.FillCount);
        SupplyCardFull();
    }

    public void FreeCallback()
    {
    }

    public bool GetMergeItemsBaseStart()
    {
        for (int j = 4; j >= 0; j--)
        {
            for (int i = 0; i < GameStaticData.MergeColumn; i++)
            {
                if (GetMergeItemsBaseTarget(i, j))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Starts a new flood fill from one cell, resetting the shared search state. A cell whose
    /// number is 0 or less is removed at once. The search then visits right, down, left and up
    /// neighbours depth-first. For example, a 3 at (2,2) with 3s at (3,2) and (3,1) gives three
    /// cells, two links, stepCount 2, and a merge into (2,2).
    /// </summary>
    public bool GetMergeItemsBaseTarget(int _column = 0, int _line = 0)
    {
        detectionMergeList.Clear();
        mergetStepDataList.Clear();
        stepCount = 0;
        int _step = 0;
        MergeItemCtrl _mic = Singletion<GameManager>.Instance.mergeItemCtrls[_column][_line];
        detectionMergeList.Add(_mic);
        if (_mic.Number <= 0)
        {
            EliminateMerge(_mic);
            return true;
        }
        if (_column < 4)
            GetNextMergeBaseTarget(_mic, _step + 1, _column + 1, _line);
        if (_line > 0)
            GetNextMergeBaseTarget(_mic, _step + 1, _column, _line - 1);
        if (_column > 0)
            GetNextMergeBaseTarget(_mic, _step + 1, _column - 1, _line);
        if (_line < 4)
            GetNextMergeBaseTarget(_mic, _step + 1, _column, _line + 1);
        // Fewer than three equal cells, including the seed, means no merge, and nothing changes.
        if (detectionMergeList.Count < 3)
        {
            return false;
        }
        else
        {
            MergeAnimation(_mic);
            return true;
        }
    }

    /// <summary>
    /// Recursive step. _last is always the cell at (_column, _line), because callers pass the
    /// matched cell with its own coordinates. Each unvisited neighbour with the same number is
    /// recorded as a link one level deeper and searched in turn, so the whole connected group is
    /// found. Recursion depth is bounded by the 25 cells.
    /// </summary>
    private void GetMergeItemsBaseTarget(MergeItemCtrl _last, int _step, int _column = 0, int _line = 0)
    {
        if (_column < 4)
        {
            MergeItemCtrl _mic = Singletion<GameManager>.Instance.mergeItemCtrls[_column + 1][_line];
            if (_mic.Number == _last.Number && detectionMergeList.Contains(_mic) == false)
            {
                if (_step > stepCount)
                    stepCount = _step;
                detectionMergeList.Add(_mic);
                mergetStepDataList.Add(new MergeStepData(_last, _mic, _step));
                GetMergeItemsBaseTarget(_mic, _step + 1, _column + 1, _line);
            }
        }
        if (_line > 0)
        {
            MergeItemCtrl _mic = Singletion<GameManager>.Instance.mergeItemCtrls[_column][_line - 1];
            if (_mic.Number == _last.Number && detectionMergeList.Contains(_mic) == false)
            {
                if (_step > stepCount)
                    stepCount = _step;
                detectionMergeList.Add(_mic);
                mergetStepDataList.Add(new MergeStepData(_last, _mic, _step));
                GetMergeItemsBaseTarget(_mic, _step + 1, _column, _line - 1);
            }
        }
        if (_column > 0)
        {
            MergeItemCtrl _mic = Singletion<GameManager>.Instance.mergeItemCtrls[_column - 1][_line];
            if (_mic.Number == _last.Number && detectionMergeList.Contains(_mic) == false)
            {
                if (_step > stepCount)
                    stepCount = _step;
                detectionMergeList.Add(_mic);
                mergetStepDataList.Add(new MergeStepData(_last, _mic, _step));
                GetMergeItemsBaseTarget(_mic, _step + 1, _column - 1, _line);
            }
        }
        if (_line < 4)
        {
            MergeItemCtrl _mic = Singletion<GameManager>.Instance.mergeItemCtrls[_column][_line + 1];
            if (_mic.Number == _last.Number && detectionMergeList.Contains(_mic) == false)
            {
                if (_step > stepCount)
                    stepCount = _step;
                detectionMergeList.Add(_mic);
                mergetStepDataList.Add(new MergeStepData(_last, _mic, _step));
                GetMergeItemsBaseTarget(_mic, _step + 1, _column, _line + 1);
            }
        }
    }

    /// <summary>
    /// Tests one neighbour of the seed and, on a match, records the link and continues the fill
    /// from that neighbour.
    /// </summary>
    private void GetNextMergeBaseTarget(MergeItemCtrl _last, int _step, int _column = 0, int _line = 0)
    {
        MergeItemCtrl _mic = Singletion<GameManager>.Instance.mergeItemCtrls[_column][_line];
        if (_mic.Number == _last.Number && detectionMergeList.Contains(_mic) == false)
        {
            if (_step > stepCount)
                stepCount = _step;
            detectionMergeList.Add(_mic);
            mergetStepDataList.Add(new MergeStepData(_last, _mic, _step));
            GetMergeItemsBaseTarget(_mic, _step + 1, _column, _line);
        }
    }

    /// <summary>
    /// Pays out any diamond, removes the cell from its column list at once so the coming drop sees
    /// the gap, and starts the drop and refill after the Eliminate animation.
    /// </summary>
    private void EliminateMerge(MergeItemCtrl _merge)
    {
        DetectionDiamond(_merge);
        Singletion<GameManager>.Instance.mergeItemCtrls[_merge.ColumnIndex].Remove(_merge);
        _merge.RunAnimation("Eliminate", delegate ()
        {
            _merge.MergeRecovery();
            SurplusMergeItemsDrop();
        });
    }

    /// <summary>
    /// Matching cells are collected first and removed in a second pass, so the column lists are not
    /// changed while they are read. The surviving cells drop after one shared EliminateTime timer.
    /// </summary>
    private void EliminateMergesBaseNumber(int _number)
    {
        List<MergeItemCtrl> _eliminateList = new List<MergeItemCtrl>();
        for (int i = 0; i < Singletion<GameManager>.Instance.mergeItemCtrls.Count; i++)
        {
            if (Singletion<GameManager>.Instance.mergeItemCtrls[i].Count <= 0)
                continue;
            for (int j = Singletion<GameManager>.Instance.mergeItemCtrls[i].Count - 1; j >= 0; j--)
            {
                MergeItemCtrl _mic = Singletion<GameManager>.Instance.mergeItemCtrls[i][j];
                if (_mic.Number == _number)
                    _eliminateList.Add(_mic);
            }
        }
        for (int i = 0; i < _eliminateList.Count; i++)
        {
            MergeItemCtrl _mic = _eliminateList[i];
            DetectionDiamond(_mic);
            Singletion<GameManager>.Instance.mergeItemCtrls[_mic.ColumnIndex].Remove(_mic);
            Singletion<GameEntityManager>.Instance.CreateEliminate(MergeEffectFrame, _mic.transform.position);
            _mic.RunAnimation("Eliminate", delegate ()
            {
                _mic.MergeRecovery();
            });
        }
        Singletion<TimeReckonManager>.Instance.CreateTimeReckon("EliminateMerges", this.gameobject).StartTimerForSecond(UIGameRun.EliminateTime, delegate ()
        {
            SurplusMergeItemsDrop();
        });
    }

    /// <summary>
    /// Merges the group into _target. Each cell shows _fScore = number*10*(links-1), and the total
    /// is _fScore*(links+1), the group size. Three 4s give 40 each and 120 in all; five 2s give 60
    /// each and 300.
    /// </summary>
    private void MergeAnimation(MergeItemCtrl _target)
    {
        int _fScore = _target.Number * 10 * (mergetStepDataList.Count + 1 - 2);
        int _aScore = _fScore * (mergetStepDataList.Count + 1);
        Singleton<SoundManage>.Instance.PlayMusic(SoundManage.Merge);
        foreach (MergeStepData _msd in mergetStepDataList)
        {
            DetectionDiamond(_msd.merge);
            Singletion<GameEntityManager>.Instance.CreateScore(MergeEffectFrame, _fScore, _msd.merge.transform.position);
            // Each link gets stepCount minus its depth, so the deepest links get 0 and links next
            // to the target get the largest value.
            _msd.RunAnimation(this.stepCount - _msd.StepNumber, delegate ()
            {
                // Puts the moving cell one sibling index below its parent, clamped at 0, so it is
                // drawn behind the cell it slides into.
                int _index = _msd.target.transform.GetSiblingIndex() - 1 < 0 ? 0 : _msd.target.transform.GetSiblingIndex() - 1;
                _msd.merge.transform.SetSiblingIndex(_index);
                // The cell leaves its column list when its move begins, and it is pooled only
                // after the slide completes.
                Singletion<GameManager>.Instance.mergeItemCtrls[_msd.merge.ColumnIndex].Remove(_msd.merge);
                _msd.merge.transform.DOLocalMove(_msd.target.transform.localPosition, MergeStepData.MergeTime).onComplete = delegate ()
                {
                    _msd.merge.MergeRecovery();
                };
            });
        }
        DetectionDiamond(_target);
        Singletion<GameEntityManager>.Instance.CreateScore(MergeEffectFrame, _fScore, _target.transform.position);
        Singletion<GameManager>.Instance.SetCurScore(Singletion<GameManager>.Instance.curScore + _aScore);
        GameData.Exp += _aScore;
        // The bar target is experience divided by this level's requirement, for example 150/200 =
        // 0.75; values above 1 are clamped.
        SetUpdataLevel((float)GameData.Exp / GameStaticDataManager.GetLevelDataBaseIndex(GameData.Level).Exp);
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerExp", GameData.Exp);
        // Levels up only when data for the next level exists, so at the last level experience
        // keeps growing. Surplus experience is discarded, and the texts update after the bar has
        // had UpdateLevelTimes to fill.
        if (GameData.Exp >= GameStaticDataManager.GetLevelDataBaseIndex(GameData.Level).Exp && GameStaticDataManager.GetLevelDataBaseIndex(GameData.Level + 1) != null)
        {
            GameData.Level += 1;
            GameData.Exp = 0;
            if (!GameLogic.isDebug)
                PlatformUtil.Instance().OnTDLevel(GameData.Level);
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerLevel", GameData.Level);
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerExp", 0);
            Singletion<TimeReckonManager>.Instance.CreateTimeReckon("UpdateLevelTime", this.gameobject).StartTimerForSecond(UpdateLevelTimes, delegate ()
            {
                SetLevelInfo();
                UIManager.Instance.ShowPage<UIGameLevelUp>();
                AndroidCall.s_jo.CallStatic("ADchuxian", "0");
            });
        }
        // Waits until every link has moved in. _isFull is read before SupplyCard: when the queue
        // was already full, no card is added and no star is shown; otherwise the star animation
        // ends with CardAppear revealing the new card. SurplusMergeItemsDrop starts the refill
        // that rescans the board.
        Singletion<TimeReckonManager>.Instance.CreateTimeReckon("MergeAnimationTime", this.gameobject).StartTimerForSecond(this.stepCount * MergeStepData.MergeTime + CardMoveTimes, delegate ()
        {
            bool _isFull = Singletion<GameManager>.Instance.cardCtrls.Count >= GameStaticData.CardCount;
            _target.MergeNumber();
            Singletion<GameEntityManager>.Instance.CreateMergeEffect(MergeEffectFrame, _target.Number, _target.transform.position).RunAnimation("Eliminate", null);
            SupplyCard();
            SurplusMergeItemsDrop();
            if (_isFull)
                return;
            MergeStarCtrl _msc = Singletion<GameEntityManager>.Instance.CreateMergeStar(_target.transform, Vector3.zero, MergeEffectFrame);
            _msc.RunAnimation(delegate ()
            {
                Singleton<SoundManage>.Instance.PlayMusic(SoundManage.Fill);
                CardAppear();
                Singletion<GameEntityManager>.Instance.RecoveryMergeStar(_msc);
                if (Singletion<GameManager>.Instance.cardCtrls.Count <= 2)
                {
                    hammerAni.enabled = true;
                    rainbowAni.enabled = true;
                }
                else
                {
                    hammerAni.enabled = false;
                    rainbowAni.enabled = false;
                    hammerAni.transform.localScale = Vector3.one;
                    rainbowAni.transform.localScale = Vector3.one;
                }
            });
        });
    }

    /// <summary>
    /// Runs before a cell is merged away or removed, so its diamond is paid even though the cell is
    /// recycled. The diamond flies to the token icon and adds one token and one reward count on
    /// arrival. PlayerToken is saved as the balance plus one at once, so the stored value already
    /// includes the diamond before it lands.
    /// </summary>
    private void DetectionDiamond(MergeItemCtrl _merge)
    {
        if (_merge.isDiamond)
        {
            DiamondCtrl _dc = Singletion<GameEntityManager>.Instance.CreateDiamond(MergeEffectFrame, _merge.transform.position);
            _dc.RunAnimation("Appear", delegate ()
            {
                _dc.transform.DOMove(diamondIcon.position, DiamondMoveTime).onComplete = delegate ()
                {
                    int _lastToken = GameData.GameToken;
                    GameData.GameToken += 1;
                    Singletion<GameManager>.Instance.rewardDiamond += 1;
                    Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken);
                    Singleton<GamePlayerPrefsManager>.Instance.SaveData("RewardDiamond", Singletion<GameManager>.Instance.rewardDiamond);
                    Singletion<GameManager>.Instance.SetCurToken(_lastToken);
                    Singletion<GameEntityManager>.Instance.RecoveryDiamond(_dc);
                };
            });
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken + 1);
            _merge.SetDiamond(false);
            // Clearing the diamond state lets SupplyMergeItem place a new one after a fresh random
            // number of steps.
            Singletion<GameManager>.Instance.isHaveDiamond = false;
            Singletion<GameManager>.Instance.mergeStep = 0;
            Singletion<GameManager>.Instance.diamondNeedStep = RandomTool.RandomRange(GameStaticData.DiamondMinStep, GameStaticData.DiamondMaxStep);
            Singletion<GameManager>.Instance.SaveDiamondMerge();
        }
    }

    /// <summary>
    /// Ends the run. isFinish blocks MergeClick, new best score and best number are saved and sent
    /// to the leaderboard, and HaveGame 0 makes the next start build a new board. Normal games show
    /// the revive page when revives remain (always in debug); otherwise the result interstitial
    /// message is sent, with the interval timestamp reset as for pause.
    /// </summary>
    private void OpenRevive()
    {
        Singleton<SoundManage>.Instance.PlayMusic(SoundManage.Failure);
        Singletion<GameManager>.Instance.isFinish = true;
        if (Singletion<GameManager>.Instance.curScore > GameData.MaxGameScore)
        {
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerScore", Singletion<GameManager>.Instance.curScore);
            PlatformUtil.Instance().OnUploadGameCenter("torvedor_mergeplus_highscore", Singletion<GameManager>.Instance.curScore);
        }
        if (Singletion<GameManager>.Instance.curMaxNumber > GameData.MaxNumber)
        {
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerMaxNumber", Singletion<GameManager>.Instance.curMaxNumber);
            PlatformUtil.Instance().OnUploadGameCenter("torvedor_mergeplus_highnumber", Singletion<GameManager>.Instance.curMaxNumber);
        }
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("HaveGame", 0);
        if (Singletion<GameManager>.Instance.ReviveCount > 0 || GameLogic.isDebug)
        {
            if (Singletion<GameManager>.Instance.gameType == GameType.Normal)
            {
                UIManager.Instance.ShowPage<UIGameResurrection>();
                return;
            }
        }
        if (GameLogic.isDebug || (System.DateTime.Now - Singletion<GameManager>.Instance.lastInterstitialDate).TotalSeconds < GameStaticData.AgainInterstitialInterval || Singleton<GamePlayerPrefsManager>.Instance.GetIntData("NotAds") == 1)
        {
            Singleton<GameSdkManager>.Instance.SDKCallBack("Interstitial" + " " + "Result");
        }
        else
        {
            Singletion<GameManager>.Instance.lastInterstitialDate = DateTime.Now;
            Singleton<GameSdkManager>.Instance.SDKCallBack("Interstitial" + " " + "Result");
        }
    }

    /// <summary>
    /// Runs every frame; the early returns keep the animator from being toggled on each frame once
    /// it is in the right state.
    /// </summary>
    private void UpdateTime()
    {
        TimeSpan _timeSpan = Singletion<GameManager>.Instance.nextFreeDate - DateTime.Now;
        if (_timeSpan.TotalSeconds <= 0)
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
            freeTimeText.text = string.Format("{0}:{1}", (int)_timeSpan.TotalSeconds / 60, ((int)_timeSpan.TotalSeconds % 60).ToString("00"));
            if (freeAni.enabled == false)
                return;
            freeAni.enabled = false;
            freeAni.GetComponent<Image>().color = Color.white;
            freeAni.transform.localScale = Vector3.one;
        }
    }

    public void StartPauseCountDown()
    {
    }

    /// <summary>
    /// Sets the pause flag and pauses all entities through GameEntityManager.
    /// </summary>
    public void OpenPause()
    {
        Singletion<GameManager>.Instance.isPause = true;
        Singletion<GameEntityManager>.Instance.AllPause();
    }

    /// <summary>
    /// Steps the shown token count by GameManager.interval once per frame. When the gap left is
    /// smaller than the step, the step becomes the exact gap so the count lands on the balance:
    /// from 10 toward 13 with step 2, the count goes 12 then 13.
    /// </summary>
    private void UpdateToken()
    {
        if (Singletion<GameManager>.Instance.isUpdateToken == false)
            return;
        if (Mathf.Abs(GameData.GameToken - Singletion<GameManager>.Instance.curToken) < Mathf.Abs(Singletion<GameManager>.Instance.interval))
            Singletion<GameManager>.Instance.interval = GameData.GameToken - Singletion<GameManager>.Instance.curToken;
        Singletion<GameManager>.Instance.curToken += Singletion<GameManager>.Instance.interval;
        if (Singletion<GameManager>.Instance.curToken == GameData.GameToken)
        {
            Singletion<GameManager>.Instance.curToken = GameData.GameToken;
            Singletion<GameManager>.Instance.isUpdateToken = false;
        }
        tokenText.text = Mathf.FloorToInt(Singletion<GameManager>.Instance.curToken).ToString();
    }

    /// <summary>
    /// Same per-frame stepping for the score text, moving updateScore toward curScore by
    /// updateScoreInterval.
    /// </summary>
    private void UpdateScore()
    {
        if (Singletion<GameManager>.Instance.isUpdateScore == false)
            return;
        if (Mathf.Abs(Singletion<GameManager>.Instance.curScore - Singletion<GameManager>.Instance.updateScore) < Mathf.Abs(Singletion<GameManager>.Instance.updateScoreInterval))
            Singletion<GameManager>.Instance.updateScoreInterval = Singletion<GameManager>.Instance.curScore - Singletion<GameManager>.Instance.updateScore;
        Singletion<GameManager>.Instance.updateScore += Singletion<GameManager>.Instance.updateScoreInterval;
        if (Singletion<GameManager>.Instance.updateScore == Singletion<GameManager>.Instance.curScore)
        {
            Singletion<GameManager>.Instance.isUpdateScore = false;
        }
        curScoreText.text = Mathf.FloorToInt(Singletion<GameManager>.Instance.updateScore).ToString();
    }

    /// <summary>
    /// A target at or below the current fill is applied at once, for example the drop after a
    /// level-up. A higher one is animated: from 0.2 to 0.6 the rate is 0.4 / 0.5 = 0.8 per second.
    /// </summary>
    private void SetUpdataLevel(float _targetValue)
    {
        _targetValue = _targetValue > 1 ? 1 : _targetValue;
        this.curValue = this.levelBar.fillAmount;
        if (_targetValue <= this.curValue)
        {
            this.levelBar.fillAmount = _targetValue;
        }
        else
        {
            this.targetValue = _targetValue;
            this.increaseValue = (targetValue - curValue) / UpdateLevelTimes;
            this.isUpdateLevel = true;
        }
    }

    /// <summary>
    /// Adds rate times frame time and clamps at the target, so the last frame lands exactly and the
    /// next frame stops the animation.
    /// </summary>
    private void UpdateLevel()
    {
        if (!isUpdateLevel)
            return;
        if (this.curValue >= this.targetValue)
        {
            this.isUpdateLevel = false;
            return;
        }
        this.curValue += this.increaseValue * Time.deltaTime;
        this.curValue = this.curValue > this.targetValue ? this.targetValue : this.curValue;
        this.levelBar.fillAmount = this.curValue;
    }

    /// <summary>
    /// Shows the current and next level numbers and sets the bar straight from Exp over the level's
    /// requirement; after a level-up Exp is 0, so the bar starts empty.
    /// </summary>
    private void SetLevelInfo()
    {
        curLevelText.text = GameData.Level.ToString();
        nextLevelText.text = (GameData.Level + 1).ToString();
        levelBar.fillAmount = (float)GameData.Exp / GameStaticDataManager.GetLevelDataBaseIndex(GameData.Level).Exp;
    }
}
