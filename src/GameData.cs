using System.Collections.Generic;

/// <summary>
/// Process-wide static values, filled from device prefs by GameManager.GetGameData and read from
/// anywhere without an instance.
/// </summary>
public class GameData
{

/// <summary>
        /// 当前的皮肤
        /// </summary>
        public static int SkinIndex = 0;

/// <summary>
        /// 获取皮肤数据
        /// </summary>
        public static List<int> SkinIndexs = new List<int>();

/// <summary>
        /// 玩家等级
        /// </summary>
        public static int Level;

/// <summary>
        /// 玩家经验
        /// </summary>
        public static int Exp = 0;


/// <summary>
        /// 历史最高分数
        /// </summary>
        public static int MaxGameScore = 0;

/// <summary>
        /// 玩家的 Token值
        /// </summary>
        public static int GameToken = 0;

		

/// <summary>
        /// 历史最高数值
        /// </summary>
        public static int MaxNumber = 0;

}
