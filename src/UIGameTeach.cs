/*
 * Runs a scripted merge tutorial page: three merge items are created above a board and dropped
 * into its bottom row, while five preset cards wait in a row of slots, and only the enlarged card
 * in the front slot can be dragged. Merge items are kept in a dictionary keyed by column and cards
 * in a list whose index matches their slot, and both are handed back to GameEntityManager on Hide,
 * OnDestroy or a rebuild. stepNumber decides which hints, finger animation triggers and refill
 * numbers are used. After each merge before the last, SupplyMergeItem fills the empty columns,
 * advances the step and re-enables dragging once the drop has finished.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIGameTeach : BaseUIPage
{
    /// <summary>
    /// Parent of the merge items; its sizeDelta sets both the spawn row above it and the bottom row
    /// they drop to.
    /// </summary>
    private RectTransform MergeFrame;
    private Transform CardFrame;
    private Transform MergeEffectFrame;
    private Button continueBtn;
    private Button skipBtn;

    /// <summary>
    /// Finger hint animator, driven by the triggers "1", "2", "3" and "Hide" as the steps progress.
    /// </summary>
    private Animator teachAni;

    private GameObject arrow1;
    private GameObject arrow2;
    private GameObject tips1;
    private GameObject tips2;
    private GameObject tips3;

    private GameObject dragCardBg;

    #region Banner

    /// <summary>
    ///  房间左上角位置
    /// </summary>
    Vector2 MergeFrameLeftTop
    {
        get
        {
            // Centre of the leftmost cell, half an item above the frame's top edge, taking the
            // frame's pivot as centred. A 600x400 frame with 200x100 items gives (-200, 250), so
            // the item spans y 200 to 300, just outside the top.
            return new Vector2((-MergeFrame.sizeDelta.x + MergeItemCtrl.size.x) / 2f, (MergeFrame.sizeDelta.y + MergeItemCtrl.size.y) / 2f);
        }
    }

    /// <summary>
    /// 卡片待机位置
    /// </summary>
    public static List<Vector2> DragCardPosition
    {
        get
        {
            // Slot 0 is the drag slot, raised 46 and holding the enlarged card; slots 1 to 4 step
            // 121 units leftward. A new list is built on each read, and an index of 5 or more
            // would throw, so at most five cards fit.
            List<Vector2> list = new List<Vector2>();
            list.Add(new Vector2(0, 46));
            list.Add(new Vector2(-166, 0));
            list.Add(new Vector2(-287, 0));
            list.Add(new Vector2(-408, 0));
            list.Add(new Vector2(-529, 0));
            return list;
        }
    }
    /// <summary>
    /// Added to the pointer's world position in OnDrag, so the dragged card sits one world unit
    /// above the finger.
    /// </summary>
    public static Vector2 Deviation { get { return new Vector2(0, 1f); } }

    /// <summary>
    /// Keyed by column 0 to 2. Several loops index it with 0 to Count-1, so the keys must stay
    /// contiguous whenever those loops run.
    /// </summary>
    Dictionary<int, MergeItemCtrl> mergeItemCtrls = new Dictionary<int, MergeItemCtrl>();
    #endregion

    #region Card
    /// <summary>
    /// 棋盘卡牌控制器
    /// </summary>
    List<CardCtrl> cardCtrls = new List<CardCtrl>();
    #endregion

    /// <summary>
    /// Links found by the last chain search, each with the item it was reached from and its depth;
    /// rebuilt on every search.
    /// </summary>
    List<MergeStepData> mergetStepDataList = new List<MergeStepData>();
    /// <summary>
    /// Items already visited in the current search, so no column is linked twice.
    /// </summary>
    List<MergeItemCtrl> detectionMergeList = new List<MergeItemCtrl>();

    /// <summary>
    /// 合成物品下落每一列间隔时间
    /// </summary>
    public const float MergeDropColumnInterval = 0.025f;
    public const float MergeDropLineInterval = 0.025f;
    /// <summary>
    /// 合成物品下落时间
    /// </summary>
    public const float MergeItemDropTimes = 0.3f;
    /// <summary>
    /// 多余卡牌下落时间
    /// </summary>
    public const float SurplusDropTimes = 0.3f;
    /// <summary>
    /// 卡牌过渡动画时长
    /// </summary>
    public const float CardMoveTimes = 0.1f;
    /// <summary>
    /// 消除时间
    /// </summary>
    public const float EliminateTime = 0.3F;
    /// <summary>
    /// 合成时间
    /// </summary>
    public const float MergeTimes = 0.3F;
    /// <summary>
    /// 合成缩放比
    /// </summary>
    public const float MergeScale = 0.5F;

    public UIGameTeach() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None) { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameTeach";
    }

    protected override void Awake()
    {
        base.Awake();

        MergeFrame = transform.Find("Anchors_Center/MergeFrame").GetComponent<RectTransform>();
        CardFrame = transform.Find("Anchors_Center/CardFrame");
        MergeEffectFrame = transform.Find("Anchors_Center/MergeEffectFrame");

        continueBtn = transform.Find("Button_Continue").GetComponent<Button>();
        continueBtn.onClick.AddListener(() => { continueBtn.PlayAudio();TeachOver(); });

        skipBtn = transform.Find("Anchors_UpRight/Button_Skip").GetComponent<Button>();
        skipBtn.onClick.AddListener(() => { skipBtn.PlayAudio(); TeachOver(); });

        teachAni = transform.Find("Image_Finger").GetComponent<Animator>();

        arrow1 = transform.Find("Anchors_Center/Image_Arrow01").gameObject;
        arrow2 = transform.Find("Anchors_Center/Image_Arrow02").gameObject;
        tips1 = transform.Find("Static_Text_01").gameObject;
        tips2 = transform.Find("Static_Text_02").gameObject;
        tips3 = transform.Find("Static_Text_03").gameObject;

        dragCardBg = transform.Find("Anchors_Center/DragCard").gameObject;
    }

    void HideTips()
    {
        arrow1.SetActive(false);
        arrow2.SetActive(false);
        tips1.SetActive(false);
        tips2.SetActive(false);
        tips3.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();

        dragCardBg.SetActive(true);
        CardFrame.gameObject.SetActive(true);

        continueBtn.SetActive(false);

        // Must be set before the drop timer fires, since that timer only shows the first hints
        // when stepNumber is 1.
        stepNumber = 1;
        SetMergeAndCardInfo();
    }

    public override void Hide()
    {
        base.Hide();

        ClearCards();
        ClearMergeItems();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        ClearCards();
        ClearMergeItems();
    }

    /// <summary>
    /// 设置关卡中基本卡片和合成物品信息
    /// </summary>
    void SetMergeAndCardInfo()
    {
        CreateCourseMergeItems();
        CreateCourseCards();

        MergeItemsDrop();
    }

    /// <summary>
    /// 清除合成物品
    /// </summary>
    public void ClearMergeItems()
    {
        if (mergeItemCtrls == null)
            return;
        foreach (int key in mergeItemCtrls.Keys)
        {
            Singletion<GameEntityManager>.Instance.RecoveryMergeItem(mergeItemCtrls[key]);
        }
        mergeItemCtrls.Clear();
    }

    /// <summary>
    /// 清除卡牌
    /// </summary>
    public void ClearCards()
    {
        if (cardCtrls == null)
            return;
        for (int i = 0; i < cardCtrls.Count; i++)
        {
            Singletion<GameEntityManager>.Instance.RecoveryCard(cardCtrls[i]);
        }
        cardCtrls.Clear();
    }

    /// <summary>
    /// 创建教学关合成物品
    /// </summary>
    void CreateCourseMergeItems()
    {
        ClearMergeItems();

        // Top-row numbers for columns 0 to 2; the middle column is the only drop target steps 1
        // and 2 accept.
        List<int> tempNumber = new List<int>() { 2, 1, 2 };
        for (int i = 0; i < tempNumber.Count; i++)
        {
            MergeItemCtrl merge = Singletion<GameEntityManager>.Instance.CreateMergeItem(MergeFrame, tempNumber[i], MergeEffectFrame);
            merge.ColumnIndex = i;
            merge.LineIndex = 0;
            // LineIndex is 0, so only the column offset applies: column i sits i item widths right
            // of MergeFrameLeftTop, above the frame.
            merge.transform.localPosition = MergeFrameLeftTop + new Vector2(MergeItemCtrl.size.x * i, MergeItemCtrl.size.y * merge.LineIndex);

            mergeItemCtrls.Add(i, merge);
        }
    }

    /// <summary>
    /// 创建教学关的卡片信息
    /// </summary>
    void CreateCourseCards()
    {
        ClearCards();

        List<int> tempCard = new List<int>() { 1, 2, -1, 1, 1 };

        for (int i = 0; i < tempCard.Count; i++)
        {
            // cardCtrls is cleared above, so count equals i and is the card's slot index.
            int count = cardCtrls.Count;
            int number = tempCard[i];
            CardCtrl cc = Singletion<GameEntityManager>.Instance.CreateCard(CardFrame, number);
            cc.transform.localPosition = DragCardPosition[count];

            cardCtrls.Add(cc);

            // Only the slot-0 card gets drag handlers and double scale here; the others receive
            // them in SurplusCardReplace when they reach slot 0.
            if (count == 0)
            {
                cc.transform.localScale = Vector3.one * 2F;
                cc.SetDrag((_merge) =>
                {
                    // On a drop, passes the card's number to MergeNumber on the target item, whose
                    // callback moves the card queue forward and starts the chain search from that
                    // item's column.
                    _merge.MergeNumber(cc.Number, () => { SurplusCardReplace(); if (GetMergeItemsBaseTarget(_merge.ColumnIndex)) return; isDrag = true; });
                }, OnDrag, OnPointerDown, OnPointerUp);
            }
        }
    }

    /// <summary>
    /// 下落合成物品
    /// </summary>
    void MergeItemsDrop()
    {
        float maxTimes = 0;
        for (int i = 0; i < mergeItemCtrls.Count; i++)
        {
            MergeItemCtrl mic = mergeItemCtrls[i];
            // Bottom-row centre: for a 400-high frame and 100-high items this is -150, so the
            // item's lower edge meets the frame's bottom.
            float posY = (-MergeFrame.sizeDelta.y + MergeItemCtrl.size.y) / 2f;
            float times = MergeDropColumnInterval * i;
            // Delays grow with the column, so the last value set is the largest: with three items
            // the delays are 0, 0.025 and 0.05 s, and the follow-up timer fires at 0.35 s.
            maxTimes = times;

            Singletion<TimeReckonManager>.Instance.CreateTimeReckon(mic.gameobject).StartTimerForSecond(times, () =>
            {
                mic.transform.DOLocalMoveY(posY, MergeItemDropTimes);
            });
        }
        // The hints and isDrag wait until every item has landed, so no card can be dropped while
        // items are still falling.
        Singletion<TimeReckonManager>.Instance.CreateTimeReckon("InitDetectionTime", gameobject).StartTimerForSecond(maxTimes + MergeItemDropTimes, () =>
        {
            if (stepNumber == 1)
            {
                HideTips();

                teachAni.SetTrigger("1");
                arrow1.SetActive(true);
                RunAnimation(arrow1.transform, "箭头01起始");
                tips1.SetActive(true);
                RunAnimation(tips1.transform, "文字01起始");
            }
            isDrag = true;
        });
    }

    /// <summary>
    /// 剩余没有拖动的卡片替换
    /// </summary>
    void SurplusCardReplace()
    {
        for (int i = 0; i < cardCtrls.Count; i++)
        {
            CardCtrl cc = cardCtrls[i];
            // Stops at the first inactive card, leaving it and any later cards where they are.
            if (!cc.gameobject.activeSelf)
                return;
            // OnPointerUp has already removed the used card, so each remaining card's index is one
            // less than its old slot and it slides one slot toward slot 0.
            cc.transform.DOLocalMove(DragCardPosition[i], CardMoveTimes);
            if (i == 0)
            {
                cc.transform.DOScale(new Vector3(2, 2, 1), CardMoveTimes);
                cc.SetDrag((_merge) =>
                {
                    _merge.MergeNumber(cc.Number, () => { SurplusCardReplace(); if (GetMergeItemsBaseTarget(_merge.ColumnIndex)) return; isDrag = true; });
                }, OnDrag, OnPointerDown, OnPointerUp);
            }
        }
    }

    /// <summary>
    /// 补给合成物品
    /// </summary>
    void SupplyMergeItem()
    {
        float maxTimes = 0;
        List<MergeItemCtrl> dropList = new List<MergeItemCtrl>();
        int drop = 0;
        // Only columns emptied by the last merge are refilled, so the dictionary again holds keys
        // 0 to 2 for the next search.
        for (int i = 0; i < 3; i++)
        {
            if (!mergeItemCtrls.ContainsKey(i))
            {
                // Refill numbers: 5 after the first merge; after the second, 6 in column 0 and 7
                // in the others.
                int _number = 5;
                if (stepNumber == 1)
                    _number = 5;
                else if (stepNumber == 2)
                {
                    if (i == 0)
                        _number = 6;
                    else
                        _number = 7;
                }

                MergeItemCtrl mic = Singletion<GameEntityManager>.Instance.CreateMergeItem(MergeFrame, _number, MergeEffectFrame);
                mic.ColumnIndex = i;
                mic.LineIndex = 0;
                mic.transform.localPosition = MergeFrameLeftTop + new Vector2(MergeItemCtrl.size.x * i, 0);
                mergeItemCtrls.Add(i, mic);
                dropList.Add(mic);

                float posY = (-MergeFrame.sizeDelta.y + MergeItemCtrl.size.y) / 2f;
                // drop counts only refilled columns, so the delays have no gaps: refilling columns
                // 0 and 2 gives 0 and 0.025 s, and the final timer fires at 0.325 s.
                float times = MergeDropColumnInterval * drop;
                if (times > maxTimes)
                {
                    maxTimes = times;
                }
                // maxTimes equals this item's own delay here, since the delays only grow.
                Singletion<TimeReckonManager>.Instance.CreateTimeReckon(mic.gameobject).StartTimerForSecond(maxTimes, () =>
                {
                    mic.transform.DOLocalMoveY(posY, MergeItemDropTimes);
                });
                drop += 1;
            }
        }
        // Incremented before the timer starts, so its callback sees the new step: 2 after the
        // first merge, 3 after the second.
        stepNumber += 1;
        Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject).StartTimerForSecond(maxTimes + MergeItemDropTimes, () =>
        {
            if (stepNumber == 2)
            {
                teachAni.SetTrigger("1");
            }
            else if (stepNumber == 3)
            {
                teachAni.SetTrigger("2");

                RunAnimation(arrow1.transform, "箭头01结束", () => { arrow1.SetActive(false); });
                arrow2.SetActive(true);
                RunAnimation(arrow2.transform, "箭头02起始");

                RunAnimation(tips1.transform, "文字01结束", () => { tips1.SetActive(false); });
                tips2.SetActive(true);
                RunAnimation(tips2.transform, "文字02起始");
            }
            isDrag = true;
        });
    }
}
