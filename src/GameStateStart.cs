/*
 * Entering Start builds the scene and shows the start page. Two private checks read the saved
 * sign-in time and count, then either show the daily reward page with a new count or return
 * without showing it.
 */
using UnityEngine;

public class GameStateStart:BaseGameState
{
    public GameStateStart()
    {
        state = GameStateEnum.Start;
    }

    public override void EnterState()
    {
        Singletion<GameEntityManager>.Instance.InitScene();
        UIManager.Instance.ShowPage<UIGameStart>();
    }

    private void DetectionSignIn_Gap()
    {
        string time = string.Empty;
        int count = 0;
        Singleton<GamePlayerPrefsManager>.Instance.GetSignInData(out time, out count);
        System.DateTime curTime = System.DateTime.Now;
        System.DateTime oldTime;
        if(time== string.Empty)
        {
            count = 1;
        }
        else
        {
            oldTime = System.Convert.ToDateTime(time);
            // Any gap of 24 hours or more adds one, so 25 hours after a count of 3 shows 4; a
            // shorter gap shows nothing.
            if((curTime-oldTime).TotalDays>=1)
            {
                count += 1;
            }
            else
            {
                return;
            }
        }
        UIManager.Instance.ShowPage<UIGameDailyReward>(count);
    }

    private void DetectionSignIn_Continuous()
    {
        string time = string.Empty;
        int count = 0;
        Singleton<GamePlayerPrefsManager>.Instance.GetSignInData(out time, out count);
        System.DateTime curTime = System.DateTime.Now;
        System.DateTime oldTime;
        if (time == string.Empty)
        {
            count = 1;
        }
        else
        {
            oldTime = System.Convert.ToDateTime(time);
            // Days truncates to whole days: 30 hours gives 1 and adds one, 49 hours gives 2 and
            // resets the count to 1, and under 24 hours returns.
            int days = (curTime - oldTime).Days;
            if (days > 1)
            {
                count = 1;
            }
            else if(days==1)
            {
                count += 1;
            }
            else
            {
                return;
            }
        }
        UIManager.Instance.ShowPage<UIGameDailyReward>(count);
    }
}
