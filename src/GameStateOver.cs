/*
 * Ends a run. It marks the game finished, saves any new best score or highest number and uploads
 * it to the leaderboard, then shows either the new-record page or the result page.
 */
using DG.Tweening;
using UnityEngine;

public class GameStateOver:BaseGameState
{
    public GameStateOver()
    {
        state = GameStateEnum.Over;
    }

    public override void EnterState()
    {
        Singletion<GameManager>.Instance.isFinish = true;
        Singletion<GameManager>.Instance.isRun = false;
        // A pending diamond reward first offers UIGameMoreGems; both its ends zero the reward and
        // enter Over again, which then goes on to the records and the result page.
        if(Singletion<GameManager>.Instance.rewardDiamond > 0)
        {
            UIManager.Instance.ShowPage<UIGameMoreGems>();
            return;
        }
        bool isNewRecord = false;
        // The check is strictly greater, so tying the best does not count. A score of 120 over a
        // best of 100 saves 120 and opens the new-record page instead of the result page.
        if(Singletion<GameManager>.Instance.curScore> GameData.MaxGameScore)
        {
            GameData.MaxGameScore = Singletion<GameManager>.Instance.curScore;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerScore", GameData.MaxGameScore);
            PlatformUtil.Instance().OnUploadGameCenter(GameStaticData.ScoreGameCenter, GameData.MaxGameScore);
            UIManager.Instance.ShowPage<UIGameNewRecord>();
            isNewRecord = true;
        }
        // The highest number is tracked on its own and never changes which page opens.
        if (Singletion<GameManager>.Instance.curMaxNumber>GameData.MaxNumber)
        {
            GameData.MaxNumber = Singletion<GameManager>.Instance.curMaxNumber;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerMaxNumber", GameData.MaxNumber);
            PlatformUtil.Instance().OnUploadGameCenter(GameStaticData.NumberGameCenter, GameData.MaxNumber);
        }
        if (isNewRecord)
            return;
        UIManager.Instance.ShowPage<UIGameResult>();
        AndroidCall.s_jo.CallStatic("ADchuxian", new object[] {"0"});
    }

    public override void ExitState()
    {
        
    }

    /// <summary>
    /// True when the stored best is below _score and the current score has reached it; with a best
    /// of 100 and a score of 150, this gives true for 120 and false for 160.
    /// </summary>
    private bool IsFirstScore(int _score)
    {
        return GameData.MaxGameScore < _score && Singletion<GameManager>.Instance.curScore >= _score;
    }
}
