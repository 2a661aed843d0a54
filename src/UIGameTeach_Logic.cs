/*
 * Handles dragging the front card onto a merge item and the chain merge that follows. OnDrag moves
 * the card and raycasts under it, letting only the column allowed for the current step become the
 * target; OnPointerUp either sends the card back to its slot or takes it out of play and calls its
 * MergeAction. GetMergeItemsBaseTarget then walks outward from a column through neighbours with
 * equal numbers, recording each link with its depth. MergeAnimation slides each linked item onto
 * the item it was reached from, then refills the board or, on step 3, finishes the tutorial.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class UIGameTeach : BaseUIPage
{
    /// <summary>
    /// Gates all three pointer handlers; cleared when a card is dropped on a target and set again
    /// once dropped items have landed.
    /// </summary>
    bool isDrag = false;

    /// <summary>
    /// 上一个碰撞
    /// </summary>
    MergeRaycast curMerge;
    /// <summary>
    /// Runs from 1 to 3; selects the allowed target column, the hints and the refill numbers, and
    /// is advanced by SupplyMergeItem.
    /// </summary>
    int stepNumber = 0;

    /// <summary>
    /// 拖动卡片中
    /// </summary>
    /// <param name="eventData"></param>
    void OnDrag(PointerEventData eventData)
    {
        if (!isDrag)
            return;

        CardCtrl cc = cardCtrls[0];
        Vector3 pos = UIManager.Instance.uiCamera.ScreenToWorldPoint(eventData.position);
        cc.transform.position = new Vector2(pos.x, pos.y) + Deviation;

        // The raycast uses the card's offset position, not the pointer's, so the hit is whatever
        // lies under the card.
        MergeRaycast mr = GetRaycastLine(UIManager.Instance.uiCamera.WorldToScreenPoint(cc.transform.position));
        // Same target as the last frame, so there is no highlight to toggle.
        if (curMerge == mr) return;
        if (curMerge != null)
        {
            curMerge.mergeItem.SetHighLight(false);
        }
        curMerge = mr;
        if (curMerge == null)
            return;

        // Only column 1 may be targeted in steps 1 and 2, and column 2 in step 3; a rejected item
        // is not kept, so releasing over it counts as no target.
        if (stepNumber == 1 || stepNumber == 2)
        {
            if (mr.mergeItem.ColumnIndex != 1)
            {
                curMerge = null;
                return;
            }
        }
        else if (stepNumber == 3)
        {
            if (mr.mergeItem.ColumnIndex != 2)
            {
                curMerge = null;
                return;
            }
        }

        curMerge.mergeItem.SetHighLight(true);
    }

    void OnPointerDown(PointerEventData eventData)
    {
        if (!isDrag)
            return;
        teachAni.SetTrigger("Hide");
    }

    /// <summary>
    /// 拖动卡算结束
    /// </summary>
    /// <param name="eventData"></param>
    void OnPointerUp(PointerEventData eventData)
    {
        if (!isDrag)
            return;
        CardCtrl cardCtrl = cardCtrls[0];

        // 没有投入
        if (curMerge == null)
        {

            // Returns the card to slot 0 and replays the finger hint that pointer-down hid, for
            // the current step.
            cardCtrl.transform.DOLocalMove(DragCardPosition[0], MergeTimes);

            if (stepNumber == 2 || stepNumber == 1)
            {
                teachAni.SetTrigger("1");
            }
            else if (stepNumber == 3)
            {
                teachAni.SetTrigger("2");
            }

            return;
        }

        // Input stays off until SupplyMergeItem's timer sets it again.
        isDrag = false;

        // 卡片合成操作
        cardCtrls.RemoveAt(0);
        // 关闭目标高亮
        curMerge.mergeItem.SetHighLight(false);

        Singleton<SoundManage>.Instance.PlayMusic(SoundManage.CardMerge);

        // 执行进入后的动画
        cardCtrl.transform.DOMove(curMerge.transform.position, MergeTimes);
        // The card is recycled only when its Merge animation ends; by then it has already left the
        // list.
        cardCtrl.RunAnimation("Merge", () =>
        {
            Singletion<GameEntityManager>.Instance.RecoveryCard(cardCtrl);
        });
        if (cardCtrl.MergeAction != null)
        {
            cardCtrl.MergeAction(curMerge.mergeItem);
        }
        // Cleared so the next drag starts with no highlighted target.
        curMerge = null;
    }

    /// <summary>
    /// 在指定位置射线检测UI物体
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    static private MergeRaycast GetRaycastLine(Vector2 position)
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = position;
        List<RaycastResult> results = new List<RaycastResult>();
        // EventSystem sorts the results, so the first MergeRaycast found is the topmost one; hits
        // without that component are skipped.
        EventSystem.current.RaycastAll(eventData, results);
        if (results.Count > 0)
        {
            for (int i = 0; i < results.Count; i++)
            {
                MergeRaycast mr = results[i].gameObject.GetComponent<MergeRaycast>();
                if (mr != null)
                {
                    return mr;
                }
            }
        }
        return null;
    }

    int stepCount = 0;
    /// <summary>
    /// Always starts MergeAnimation and returns true. Because Count-1 is treated as the last
    /// column, all three columns must be present. With numbers 2,2,2 and column 1, columns 2 and 0
    /// are each linked at depth 1, and stepCount ends at 2 because the matches back onto column 1
    /// still raise it.
    /// </summary>
    public bool GetMergeItemsBaseTarget(int _column = 0)
    {
        mergetStepDataList.Clear();
        detectionMergeList.Clear();
        stepCount = 0;

        int step = 0;

        MergeItemCtrl mergeItem = mergeItemCtrls[_column];
        detectionMergeList.Add(mergeItem);

        if (_column < mergeItemCtrls.Count - 1)
        {
            GetNextMergeBaseTarget(mergeItem, step + 1, _column + 1);
        }
        if (_column > 0)
        {
            GetNextMergeBaseTarget(mergeItem, step + 1, _column - 1);
        }

        MergeAnimation(mergeItem);
        return true;
    }

    void GetNextMergeBaseTarget(MergeItemCtrl _last, int _step, int _column = 0)
    {
        MergeItemCtrl mergeItem = mergeItemCtrls[_column];
        // Only an equal number links. stepCount is raised before the visited check, so a match
        // back onto an already visited item still counts toward the depth.
        if (mergeItem.Number == _last.Number)
        {
            if (_step > stepCount)
            {
                stepCount = _step;
            }

            if (!detectionMergeList.Contains(mergeItem))
            {
                detectionMergeList.Add(mergeItem);
                mergetStepDataList.Add(new MergeStepData(_last, mergeItem, _step));
                // Continues the walk from the newly linked item at the next depth.
                GetMergeItemsBaseTarget(mergeItem, _step + 1, _column);
            }
        }
    }

    /// <summary>
    /// This overload adds the neighbours with _last's number; detectionMergeList stops columns
    /// from being visited twice.
    /// </summary>
    void GetMergeItemsBaseTarget(MergeItemCtrl _last, int _step, int _column = 0)
    {
        if (_column < mergeItemCtrls.Count - 1 && mergeItemCtrls[_column + 1].Number == _last.Number)
        {
            MergeItemCtrl mergeNextColumn = mergeItemCtrls[_column + 1];


            if (_step > stepCount)
            {
                stepCount = _step;
            }

            if (!detectionMergeList.Contains(mergeNextColumn))
            {
                detectionMergeList.Add(mergeNextColumn);
                mergetStepDataList.Add(new MergeStepData(_last, mergeNextColumn, _step));
                GetMergeItemsBaseTarget(mergeNextColumn, _step + 1, _column + 1);
            }
        }
        if (_column > 0 && mergeItemCtrls[_column - 1].Number == _last.Number)
        {
            MergeItemCtrl mergeLastColumn = mergeItemCtrls[_column - 1];


            if (_step > stepCount)
            {
                stepCount = _step;
            }

            if (!detectionMergeList.Contains(mergeLastColumn))
            {
                detectionMergeList.Add(mergeLastColumn);
                mergetStepDataList.Add(new MergeStepData(_last, mergeLastColumn, _step));
                GetMergeItemsBaseTarget(mergeLastColumn, _step + 1, _column - 1);
            }
        }
    }

    /// <summary>
    /// 合成动画
    /// </summary>
    /// <param name="_target"></param>
    void MergeAnimation(MergeItemCtrl _target)
    {
        Singleton<SoundManage>.Instance.PlayMusic(SoundManage.Merge);

        foreach (var item in mergetStepDataList)
        {
            // Passes stepCount minus the link's depth, so the deepest links get 0 and the links
            // next to the start item get the largest value.
            item.RunAnimation(stepCount - item.StepNumber, () =>
            {
                // Placed just below the target's sibling index, clamped at 0, so the moving item
                // is drawn behind its target.
                int i = item.target.transform.GetSiblingIndex() - 1 < 0 ? 0 : item.target.transform.GetSiblingIndex() - 1;
                item.merge.transform.SetSiblingIndex(i);
                // Removing its column leaves a gap that SupplyMergeItem later refills.
                mergeItemCtrls.Remove(item.merge.ColumnIndex);

                item.merge.transform.DOLocalMove(item.target.transform.localPosition, MergeStepData.MergeTime).onComplete = () =>
                {
                    item.merge.MergeRecovery();
                };
            });
        }

        // Waits one MergeTime per depth plus CardMoveTimes: with stepCount 2 that is 2 × MergeTime
        // + 0.1 s.
        Singletion<TimeReckonManager>.Instance.CreateTimeReckon("MergeAnimationTime", gameobject).StartTimerForSecond(stepCount * MergeStepData.MergeTime + CardMoveTimes, () =>
        {
            _target.MergeNumber(null);
            Singletion<GameEntityManager>.Instance.CreateMergeEffect(MergeEffectFrame, _target.Number, _target.transform.position).RunAnimation("Eliminate");

            // The step-3 merge ends the tutorial instead of refilling: the card area is hidden and
            // the continue button is shown.
            if (stepNumber == 3)
            {
                continueBtn.SetActive(true);
                teachAni.SetTrigger("3");

                RunAnimation(arrow2.transform, "箭头02结束", () => { arrow2.SetActive(false); });
                RunAnimation(tips2.transform, "文字02结束", () => { tips2.SetActive(false); });
                tips3.SetActive(true);
                RunAnimation(tips3.transform, "文字03起始");

                dragCardBg.SetActive(false);
                CardFrame.gameObject.SetActive(false);
            }
            else
                SupplyMergeItem();
        });
    }

    /// <summary>
    /// Reached from both the continue and skip buttons; recycles everything before switching to
    /// normal play and entering the Run state.
    /// </summary>
    private void TeachOver()
    {
        ClearCards();
        ClearMergeItems();

        Singletion<GameManager>.Instance.gameType = GameType.Normal;
        GameStateManager.Instance.EnterNextState(GameStateEnum.Run);
    }

}
