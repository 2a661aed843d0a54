/*
 * Holds one lazily created manager that owns the Start, Run and Over states, keyed by enum value,
 * and forwards frame updates and app pause events to the current one. Init must run first: it
 * builds the states and enters Start, and EnterNextState reads the dictionary with no null check.
 * A switch calls ExitState on the old state before EnterState on the new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameStateManager
{
    private static GameStateManager instance;
    private Dictionary<int, BaseGameState> stateDic;
    private BaseGameState curGameState;

    /// <summary>
    /// Created on first read; the constructor is private, so this property is the only way to get
    /// an instance.
    /// </summary>
    public static GameStateManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameStateManager();
            }
            return instance;
        }
    }

    private GameStateManager()
    {

    }

    public void Init()
    {
        stateDic = new Dictionary<int, BaseGameState>();
        stateDic.Add((int)GameStateEnum.Start, new GameStateStart());
        stateDic.Add((int)GameStateEnum.Run, new GameStateRun());
        stateDic.Add((int)GameStateEnum.Over, new GameStateOver());
        curGameState = stateDic[(int)GameStateEnum.Start];
        curGameState.EnterState();
    }

    public void Update()
    {
        if (curGameState != null)
            curGameState.UpdateState();
    }

    public void EnterNextState(GameStateEnum _nextState)
    {
        if (!stateDic.ContainsKey((int)_nextState))
            return;
        curGameState.ExitState();
        curGameState = stateDic[(int)_nextState];
        curGameState.EnterState();

    }

    public void OnApplicationPause(bool pauseStatus)
    {
        if (curGameState != null)
            curGameState.OnApplicationPause(pauseStatus);
        // On resume, any of these skips the stamp: a debug build, an SDK return, under 180 seconds
        // since the last interstitial stamp, or a NotAds flag of 1. Resuming 100 s after the stamp
        // skips it; resuming 200 s after resets it to now. Both paths clear fromType.
        if (!pauseStatus)
        {
            if (GameLogic.isDebug || GameLogic.fromType == FromType.SDK || (System.DateTime.Now - 
                Singletion<GameManager>.Instance.lastInterstitialDate).TotalSeconds < GameStaticData.AgainInterstitialInterval
                 || Singleton<GamePlayerPrefsManager>.Instance.GetIntData("NotAds") == 1)
            {
                GameLogic.fromType = FromType.None;
                return;
            }
            Singletion<GameManager>.Instance.lastInterstitialDate = System.DateTime.Now;
            GameLogic.fromType = FromType.None;
        }
    }
} 
