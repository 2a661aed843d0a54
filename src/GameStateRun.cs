/*
 * Starts or resumes a run by putting the shared GameManager flags into play mode. It then either
 * resets the run counters to their starting constants and saves them, or restores them from saved
 * preferences. The tutorial and a saved HaveGame flag of 0 both force the reset path. On either
 * path, the per-run tool flags and the diamond step counter are reset before the run page is
 * shown.
 */
using UnityEngine;

public class GameStateRun:BaseGameState
{
    public GameStateRun()
    {
        state = GameStateEnum.Run;
    }

    public override void EnterState()
    {
        if(!GameLogic.isDebug)
            PlatformUtil.Instance().OnTDEvent("开始游戏");
        Singletion<GameManager>.Instance.isFinish = false;
        Singletion<GameManager>.Instance.isRun = true;
        Singletion<GameManager>.Instance.isDrag = false;
        Singletion<GameManager>.Instance.isCourse = false;
        // A GameCourse value of 0 turns the tutorial on at its first step.
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("GameCourse") == 0)
        {
            Singletion<GameManager>.Instance.isCourse = true;
            Singletion<GameManager>.Instance.CourseStep = 1;
        }

        // On a fresh run, the counters become the constants (2 revives, 1 fill, score 0, highest
        // number 5, no reward), and each is written back so that a later resume reads these
        // values.
        if(Singletion<GameManager>.Instance.isCourse ||
            Singleton<GamePlayerPrefsManager>.Instance.GetIntData("HaveGame") == 0)
        {
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("HaveGame", 0);
            Singletion<GameManager>.Instance.ReviveCount = GameStaticData.ReviveCount;
            Singletion<GameManager>.Instance.FillCount = GameStaticData.FillCount;
            Singletion<GameManager>.Instance.curScore = 0;
            Singletion<GameManager>.Instance.curMaxNumber = GameStaticData.InitNumberMax;
            Singletion<GameManager>.Instance.rewardDiamond = 0;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerRevive", 
                Singletion<GameManager>.Instance.ReviveCount);
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerFill",
                Singletion<GameManager>.Instance.FillCount);
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("GameScore",
                Singletion<GameManager>.Instance.curScore);
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("GameMaxNumber",
                Singletion<GameManager>.Instance.curMaxNumber);
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("RewardDiamond",
                Singletion<GameManager>.Instance.rewardDiamond);
            Singletion<GameManager>.Instance.isHaveDiamond = false;
        }
        else
        {
            Singletion<GameManager>.Instance.ReviveCount =
                Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerRevive");
            Singletion<GameManager>.Instance.FillCount =
                Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerFill");
            Singletion<GameManager>.Instance.curScore =
                Singleton<GamePlayerPrefsManager>.Instance.GetIntData("GameScore");
            Singletion<GameManager>.Instance.curMaxNumber =
                Singleton<GamePlayerPrefsManager>.Instance.GetIntData("GameMaxNumber");
            Singletion<GameManager>.Instance.rewardDiamond =
                Singleton<GamePlayerPrefsManager>.Instance.GetIntData("RewardDiamond");
            // isHaveDiamond is set here only when saved diamond merge data exists; an empty list
            // leaves its current value as it was.
            if (Singleton<GamePlayerPrefsManager>.Instance.GetDiamondMergeData().Count > 0)
            {
                Singletion<GameManager>.Instance.isHaveDiamond = true;
            }
        }
        Singletion<GameManager>.Instance.isHammer = false;
        Singletion<GameManager>.Instance.isRainbow = false;
        Singletion<GameManager>.Instance.mergeStep = 0;
        // Draws the number of merges before the next diamond, 25 to 34 with these bounds.
        Singletion<GameManager>.Instance.diamondNeedStep = RandomTool.RandomRange(GameStaticData.DiamondMinStep,
            GameStaticData.DiamondMaxStep);
        UIManager.Instance.ShowPage<UIGameRun>();
    }

    public override void UpdateState()
    {
        // The method does nothing beyond this check, so per-frame calls from the manager have no
        // effect in this state.
        if (Singletion<GameManager>.Instance.isPause)
            return;
    }

    /// <summary>
    /// Empty, so during a run the manager's pause forwarding reaches only its own resume check.
    /// </summary>
    public override void OnApplicationPause(bool pauseStatus)
    {
    }
}
