/*
 * Unity entry component that boots the game in Start. It caps the frame rate and loads static
 * data, prefabs and sprites. It then initialises prefs and the SDK, seeds first-run player values
 * and copies saved data into GameData. Finally it initialises sound and the game state. Its
 * per-frame callbacks forward to GameStateManager and GameEntityManager. Application pause events
 * go on to GameStateManager, except the first one, which is dropped.
 */
using UnityEngine;

public class GameLogic : MonoBehaviour
{
    public static bool isDebug;
    public static FromType fromType;
    /// <summary>
    /// Static counter. Only its zero value matters: it makes OnApplicationPause swallow the first
    /// callback of the process.
    /// </summary>
    static int isStart;

    /// <summary>
    /// 开始游戏
    /// </summary>
    void Start()
    {
        Application.targetFrameRate = 60;
        GameStaticDataManager.LoadData();
        GamePoolManager.LoadAllPrefabs();
        DynamicUISpriteManager.Instance.LoadSprite();
        Singleton<GamePlayerPrefsManager>.Instance.Init();
        Singleton<GameSdkManager>.Instance.Init();
        // When FirstLogin reads 1, the default player values are written and the flag is set to 0,
        // so this block does not run again.
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("FirstLogin") == 1)
        {
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("FirstLogin", 0);
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerCode", SystemInfo.deviceUniqueIdentifier); //玩家唯一标识
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", 40); //玩家的Token
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("GiveToken", 1);//第一次赠送Token
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerLevel", 1);//玩家当前的等级
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerExp", 0);//玩家当前的经验
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerMaxNumber", 5);//玩家当前的最大数值

        }
        // Grants the 40 starting tokens whenever GiveToken reads 0, even once FirstLogin has been
        // cleared, then sets the flag to 1.
        if(Singleton<GamePlayerPrefsManager>.Instance.GetIntData("GiveToken") == 0)
        {
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", 40); //玩家的Token
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("GiveToken", 1);//第一次赠送Token
        }

        // Must come after the prefs writes above so that GameData picks up the seeded values.
        Singletion<GameManager>.Instance.GetGameData();
        Singleton<SoundManage>.Instance.Init();
        InitLoad();
    }

    private void Update()
    {
        GameStateManager.Instance.Update();
        Singletion<GameEntityManager>.Instance.Update();
    }

    void FixedUpdate()
    {
        Singletion<GameEntityManager>.Instance.FixedUpdate();
    }

    private void LateUpdate()
    {
        Singletion<GameEntityManager>.Instance.LateUpdate();
    }

    void InitLoad()
    {
        GameStateManager.Instance.Init();
        // Level and the two high values are reported through PlatformUtil only outside debug;
        // GameData already holds them from GetGameData.
        if (!isDebug)
        {
            PlatformUtil.Instance().OnTDLevel(GameData.Level);
            PlatformUtil.Instance().OnUploadGameCenter("torvedor_mergeplus_highscore", GameData.MaxGameScore);//发送最高分
            PlatformUtil.Instance().OnUploadGameCenter("torvedor_mergeplus_highnumber", GameData.MaxNumber);//发送最高数值
        }
        isLoading = false;
    }

    bool isLoading;
    float loadingValue;

    /// <summary>
    /// 应用程序暂停事件
    /// </summary>
    /// <param name="pauseStatus"></param>
    public void OnApplicationPause(bool pauseStatus)
    {
        if (isStart == 0)
        {
            isStart++;
            return;
        }
        GameStateManager.Instance.OnApplicationPause(pauseStatus);
    }

}
