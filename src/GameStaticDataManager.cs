/*
 * Holds the static game tables in three static dictionaries filled by LoadData, and finds rows by
 * a field other than the dictionary key. LoadData must run before either lookup, because both read
 * their dictionary without a null check.
 */
using System.Collections.Generic;

/// <summary>
/// 静态表数据：游戏开始时加载一次
/// </summary>
public class GameStaticDataManager
{
    public static Dictionary<int, GameDailyReward> dailyRewardDataDic;
    public static Dictionary<int, EffectData> effectDataDic;
    public static Dictionary<int, GameLevelData> levelDataDic;

    public static void LoadData()
    {
        dailyRewardDataDic = GameDailyRewardLoad.LoadAll();
        effectDataDic = EffectDataLoad.LoadAll();
        levelDataDic = GameLevelDataLoad.LoadAll();
    }

    /// <summary>
    /// 第几天的签到奖励，没有则为null
    /// </summary>
    public static GameDailyReward GetDailyRewardBaseDays(int _days)
    {
        // Scans every row because the table is keyed by ID, not by day; if two rows share a day,
        // the one enumerated first is returned.
        foreach (GameDailyReward data in dailyRewardDataDic.Values)
        {
            if (data.Days == _days)
                return data;
        }
        return null;
    }

    /// <summary>
    /// 等级数据，Exp是该等级升级需要的经验；超过最高等级为null
    /// </summary>
    public static GameLevelData GetLevelDataBaseIndex(int _level)
    {
        // This is the same scan, by Index instead of ID: level 3 finds the row whose Index is 3,
        // whatever its ID.
        foreach (GameLevelData data in levelDataDic.Values)
        {
            if (data.Index == _level)
                return data;
        }
        return null;
    }
}
