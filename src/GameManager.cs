/*
 * Holds game-session state as a singleton. This covers the run, pause, revive and tutorial flags,
 * the board of merge items stored as columns of lines, the row of number cards, and counters for
 * animating the token and score displays. GetGameData copies saved player values into GameData at
 * startup. SetCurToken and SetCurScore only compute a per-frame step and raise a flag. The board
 * helpers draw random numbers, collect matching cells near a position into detectionMergeList, and
 * save board, card and diamond layouts through GamePlayerPrefsManager.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class GameManager : Singletion<GameManager>
{
    #region 游戏类型

    public GameType gameType;

    #endregion

    /// <summary>
    /// 游戏是否开始
    /// </summary>
    public bool isRun = false;
    /// <summary>
    /// 是否已复活
    /// </summary>
    public bool isRevice = false;
    /// <summary>
    /// 游戏是否暂停
    /// </summary>
    public bool isPause = false;
    /// <summary>
    /// 游戏是否结束
    /// </summary>
    public bool isFinish = false;
    /// <summary>
    /// 复活次数
    /// </summary>
    public int ReviveCount = 0;
    /// <summary>
    /// 能量值续满次数
    /// </summary>
    public int FillCount = 0;

    #region 新手引导
    /// <summary>
    /// 是否是新手引导
    /// </summary>
    public bool isCourse = false;
    /// <summary>
    /// 步骤
    /// </summary>
    public int CourseStep = 0;

    #endregion

    #region 更新Token


    /// <summary>
    /// 当前Token
    /// </summary>
    public float curToken = 0;
    /// <summary>
    /// 增长间隔
    /// </summary>
    public float interval = 0;
    /// <summary>
    /// 是否更新Token
    /// </summary>
    public bool isUpdateToken = false;

    #endregion

    #region 更新分数

    /// <summary>
    /// 上一次游戏显示分数
    /// </summary>
    public int curScore = 0;
    /// <summary>
    /// 是否更新游戏分数
    /// </summary>
    public bool isUpdateScore = false;
    /// <summary>
    /// 增长标签
    /// </summary>
    public float updateScore = 0;
    /// <summary>
    /// 增长间隔
    /// </summary>
    public float updateScoreInterval = 0;
    #endregion

    #region 最新用户数据
    /// <summary>
    /// Set by GetGameData to five minutes after the moment it runs.
    /// </summary>
    public DateTime nextFreeDate;
    /// <summary>
    /// Backdated by the configured interval, so at startup that interval has already elapsed when
    /// measured from this date.
    /// </summary>
    public DateTime lastInterstitialDate;
    public DateTime levelUpInterstitialDate;
    #endregion

    #region 更新数值

    /// <summary>
    /// 当前最大数值
    /// </summary>
    public int curMaxNumber = 0;


    #endregion


    /// <summary>
    ///多合一列表
    /// </summary>
    public List<List<MergeItemCtrl>> mergeItemCtrls = new List<List<MergeItemCtrl>>();

    /// <summary>
    /// 数值卡片列表
    /// </summary>
    public List<CardCtrl> cardCtrls = new List<CardCtrl>(); 

    /// <summary>
    /// 是否可移动
    /// </summary>
    public bool isDrag = false;

    /// <summary>
    /// 是否是锤子
    /// </summary>
    public bool isHammer = false;

    /// <summary>
    /// 是否是彩虹
    /// </summary>
    public bool isRainbow = false;

    /// <summary>
    /// 计步器
    /// </summary>
    public int mergeStep = 0;

    /// <summary>
    /// 是否有钻石
    /// </summary>
    public bool isHaveDiamond = false;

    /// <summary>
    /// 钻石生成步骤
    /// </summary>
    public int diamondNeedStep = 0;

    /// <summary>
    /// 奖励钻石
    /// </summary>
    public int rewardDiamond = 0;





    #region 游戏数据处理

    /// <summary>
    /// 获得游戏数据
    /// </summary>
    public void GetGameData()
    {
        // Score and max number come from PlayerScore and PlayerMaxNumber. SetCurScore writes to
        // the separate GameScore key.
        GameData.MaxGameScore = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerScore");
        GameData.MaxNumber = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerMaxNumber");
        GameData.GameToken = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerToken");
        GameData.Level = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerLevel");
        GameData.Exp = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerExp");
        nextFreeDate = System.DateTime.Now.AddSeconds(300);//添加300秒
        lastInterstitialDate = System.DateTime.Now.AddSeconds(-GameStaticData.AgainInterstitialInterval);//减去180秒
        levelUpInterstitialDate = System.DateTime.Now.AddSeconds(-GameStaticData.LevelUpInterstitialInterval);//减去600秒
    }

    #endregion


    /// <summary>
    /// 设置当前显示的Token
    /// </summary>
    public void SetCurToken(int _curToken)
    {
        // curToken is the shown value. isUpdateToken is cleared first, so it stays false when the
        // shown value already equals GameData.GameToken.
        curToken = _curToken;
        isUpdateToken = false;

        if (curToken == GameData.GameToken)//如果当前的Token与上一次显示分数相同的话，就直接退出
        {
            return;
        }

        // The step is the gap times deltaTime, with its magnitude raised to at least 1 and its
        // sign kept. At deltaTime 0.016, going from 40 to 100 gives 0.96, which becomes 1. Going
        // from 100 to 40 gives -1, and going from 0 to 1000 gives 16.
        interval = (GameData.GameToken - curToken) * Time.deltaTime;//获得变化差值速度
        int num = interval < 0 ? -1 : 1;
        interval = Mathf.Abs(interval) < 1 ? 1 : Mathf.Abs(interval);
        interval = interval * num;
        isUpdateToken = true;//准备变化Token
    }
 
    /// <summary>
    /// 设置当前分数
    /// </summary>
    public void SetCurScore(int _curScore)
    {
        // updateScore is the running shown score and curScore is the last target. A zero
        // updateScore restarts from curScore, but a zero curScore forces it back to 0.
        if (updateScore == 0)
        {
            updateScore = curScore;
        }

        if(curScore == 0)
        {
            updateScore = 0;
        }

        isUpdateScore = false;

        if (updateScore == _curScore)//如果当前的分数与上一次显示分数相同的话，就直接退出
        {
            return;
        }

        // Example: with updateScore 250, a new score of 300 and deltaTime 0.02, the step is 50 ×
        // 0.02 = 1.0. A drop to 200 gives -1.0.
        updateScoreInterval = (_curScore - updateScore) * Time.deltaTime;//获得变化差值速度
        int num = updateScoreInterval < 0 ? -1 : 1;
        updateScoreInterval = Mathf.Abs(updateScoreInterval) < 1 ? 1 : Mathf.Abs(updateScoreInterval);
        updateScoreInterval = updateScoreInterval * num;
        // curScore and the saved GameScore change only when the new score differs from the shown
        // one, because the equal case returned above.
        curScore = _curScore;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("GameScore", curScore);
        isUpdateScore = true;//准备变化分数
    }

    /// <summary>
    /// 清理多合一列表
    /// </summary>
    public void ClearMergeItems()
    {
        // Every item in every column goes back through the entity manager before each column and
        // then the outer list are emptied. Null columns are skipped.
        for (int i = 0; i < Singletion<GameManager>.Instance.mergeItemCtrls.Count; i++)
        {
            if (Singletion<GameManager>.Instance.mergeItemCtrls[i] != null)
            {
                for (int j = 0; j < Singletion<GameManager>.Instance.mergeItemCtrls[i].Count; j++)
                {
                    Singletion<GameEntityManager>.Instance.RecoveryMergeItem(Singletion<GameManager>.Instance.mergeItemCtrls[i][j]);
                }
                Singletion<GameManager>.Instance.mergeItemCtrls[i].Clear();
            }
        }
        Singletion<GameManager>.Instance.mergeItemCtrls.Clear();
    }


    /// <summary>
    /// 清理数值卡片
    /// </summary>
    public void ClearCards()
    {
        // Each card is recovered in list order, then the list is emptied so no destroyed
        // controller stays referenced.
        for (int i = 0; i < Singletion<GameManager>.Instance.cardCtrls.Count; i++)
        {
            Singletion<GameEntityManager>.Instance.RecoveryCard(Singletion<GameManager>.Instance.cardCtrls[i]);
        }
        Singletion<GameManager>.Instance.cardCtrls.Clear();
    }

    /// <summary>
    /// Weighted pool that is built once and then reused. Each CardNumber appears as many times as
    /// its Proportion, so a uniform index pick follows those weights. For example, proportions 5,
    /// 3, 1 and 1 give CardNumber01 a 5-in-10 chance.
    /// </summary>
    private List<int> numberList = new List<int>();

    /// <summary>
    /// 获得数值卡片数字
    /// </summary>
    public int GetCardNumber()
    {
        if (numberList.Count == 0 || numberList == null)
        {
            numberList = new List<int>();
            // At least one proportion must be positive; otherwise the pool stays empty and there
            // is no element to return.
            for (int i = 0; i < GameStaticData.Proportion01; i++)
            {
                numberList.Add(GameStaticData.CardNumber01);
            }

            for (int i = 0; i < GameStaticData.Proportion02; i++)
            {
                numberList.Add(GameStaticData.CardNumber02);
            }

            for (int i = 0; i < GameStaticData.Proportion03; i++)
            {
                numberList.Add(GameStaticData.CardNumber03);
            }

            for (int i = 0; i < GameStaticData.Proportion04; i++)
            {
                numberList.Add(GameStaticData.CardNumber04);
            }
        }
        int index = RandomTool.RandomRange(0, numberList.Count);

        return numberList[index];
    }

    /// <summary>
    /// 获得多合一数字
    /// </summary>
    public int GetMergeNumber()
    {
        int minMul = 1;//最低乘数为1
        // Example: curMaxNumber 6 gives 6 - 3 = 3, which is raised to 5. curMaxNumber 12 gives 9.
        int maxMul = Singletion<GameManager>.Instance.curMaxNumber - 3 < 5 ? 5 : Singletion<GameManager>.Instance.curMaxNumber - 3;//最高乘数为(当前最大数值 - 3)，最少为5
        return RandomTool.RandomRangeContainMax(minMul, maxMul);
    }

    /// <summary>
    /// 检测符合条件的多合一列表
    /// </summary>
    private List<MergeItemCtrl> detectionMergeList = new List<MergeItemCtrl>();
    /// <summary>
    /// 检测符合靶子的多合一
    /// </summary>
    /// <param name="_targetNumber">_targetNumber数字</param>
    public bool GetMergeItemsBaseTarget(int _targetNumber, int _column = 0, int _line = 0)
    {
        detectionMergeList.Clear();
        if (_line > 0)
        {
            GetNextMergeBaseTarget(_targetNumber, _column, _line - 1);
        }

        if (_column > 0)
        {
            GetNextMergeBaseTarget(_targetNumber, _column - 1, _line);
        }

        // The matches stay in detectionMergeList until the next call clears it.
        return detectionMergeList.Count >= 1;
    }

    /// <summary>
    /// 下一个多合一检测
    /// </summary>
    private void GetNextMergeBaseTarget(int _targetNumber, int _column = 0, int _line = 0)
    {
        // The caller must pass a cell that exists in mergeItemCtrls, because this lookup has no
        // length check.
        MergeItemCtrl curCtrl = Singletion<GameManager>.Instance.mergeItemCtrls[_column][_line];
        // The Contains check keeps each controller in the list only once, even when both seeds
        // reach it.
        if (curCtrl.Number == _targetNumber && !detectionMergeList.Contains(curCtrl))
        {
            detectionMergeList.Add(curCtrl);
            GetMergeOthreItemsBaseTarget(_targetNumber, _column, _line);
        }
    }

    private void GetMergeOthreItemsBaseTarget(int _targetNumber, int _column = 0, int _line = 0)
    {

        // The next column is checked only below column index 4, only when that column exists, and
        // only when it is long enough to hold this line, since columns can differ in length.
        if (_column < 4 && _column < Singletion<GameManager>.Instance.mergeItemCtrls.Count - 1 && _line < Singletion<GameManager>.Instance.mergeItemCtrls[_column + 1].Count)
        {
            Debug.Log(_column);
            Debug.Log(_line);
            MergeItemCtrl curCtrl = Singletion<GameManager>.Instance.mergeItemCtrls[_column + 1][_line];
            if (curCtrl.Number == _targetNumber && !detectionMergeList.Contains(curCtrl))
            {
                detectionMergeList.Add(curCtrl);
            }
        }

        // Stepping back to the previous line or column only requires an index above zero.
        if (_line > 0)
        {
            MergeItemCtrl curCtrl = Singletion<GameManager>.Instance.mergeItemCtrls[_column][_line - 1];
            if (curCtrl.Number == _targetNumber && !detectionMergeList.Contains(curCtrl))
            {
                detectionMergeList.Add(curCtrl);
            }
        }

        if (_column > 0)
        {
            MergeItemCtrl curCtrl = Singletion<GameManager>.Instance.mergeItemCtrls[_column - 1][_line];
            if (curCtrl.Number == _targetNumber && !detectionMergeList.Contains(curCtrl))
            {
                detectionMergeList.Add(curCtrl);
            }
        }

        // The next line is limited to index 4 and to this column's length.
        if (_line < 4 && _line < Singletion<GameManager>.Instance.mergeItemCtrls[_column].Count - 1)
        {
            MergeItemCtrl curCtrl = Singletion<GameManager>.Instance.mergeItemCtrls[_column][_line + 1];
            if (curCtrl.Number == _targetNumber && !detectionMergeList.Contains(curCtrl))
            {
                detectionMergeList.Add(curCtrl);
            }

        }
    }
    /// <summary>
    /// 保存合成块数值
    /// </summary>
    public void SaveMergeNumber()
    {
        // Snapshots the board as columns of numbers in mergeItemCtrls order, with each inner list
        // sized to its column. Diamond positions are saved right after, so both are written
        // together.
        List<List<int>> mergeNumberList = new List<List<int>>();

        for (int i = 0; i < mergeItemCtrls.Count; i++)
        {
            mergeNumberList.Add(new List<int>(mergeItemCtrls[i].Count));
            for (int j = 0; j < mergeItemCtrls[i].Count; j++)
            {
                mergeNumberList[i].Add(mergeItemCtrls[i][j].Number);
            }
        }

        Singleton<GamePlayerPrefsManager>.Instance.SaveMergeNumberInfo(mergeNumberList);
        SaveDiamondMerge();
    }
    /// <summary>
    /// 保存大小卡片数值
    /// </summary>
    public void SaveCardNumber()
    {
        // Card numbers are saved in cardCtrls order.
        List<int> cardNumberList = new List<int>();

        for (int i = 0; i < cardCtrls.Count; i++)
        {
            cardNumberList.Add(cardCtrls[i].Number);
        }

        Singleton<GamePlayerPrefsManager>.Instance.SaveCardNumberInfo(cardNumberList);
    }
    /// <summary>
    /// 保存钻石合成块数值
    /// </summary>
    public void SaveDiamondMerge()
    {
        // Only items flagged isDiamond are recorded, using each item's own ColumnIndex and
        // LineIndex rather than the loop indices i and j.
        List<DiamondMergeData> diamondMerges = new List<DiamondMergeData>();
        for (int i = 0; i < mergeItemCtrls.Count; i++)
        {
            for (int j = 0; j < mergeItemCtrls[i].Count; j++)
            {
                if (mergeItemCtrls[i][j].isDiamond)
                {
                    DiamondMergeData diamondMerge = new DiamondMergeData
                    {
                        ColumnIndex = mergeItemCtrls[i][j].ColumnIndex,
                        LineIndex = mergeItemCtrls[i][j].LineIndex
                    };
                    diamondMerges.Add(diamondMerge);
                }
            }
        }

        Singleton<GamePlayerPrefsManager>.Instance.SaveDiamondInfo(diamondMerges);
    }

    /// <summary>
    /// 检测是否符合条件
    /// </summary>
    public bool DetectionCourse(MergeRaycast _merge)
    {
        // A null raycast result is accepted, and so is any input while the tutorial is off.
        if (_merge == null)
        {
            return true;
        }
        if (!isCourse)
        {
            return true;
        }

        if (CourseStep == 1)
        {
            if (_merge.mergeItem.ColumnIndex == 1 && _merge.mergeItem.LineIndex == 2)
            {
                return true;
            }
        }
        else if (CourseStep == 2)
        {
            if (_merge.mergeItem.ColumnIndex == 2 && _merge.mergeItem.LineIndex == 2)
            {
                return true;
            }
        }


        return false;
    }


}
