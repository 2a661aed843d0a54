/*
 * Holds the game's fixed tuning values and identifiers as compile-time constants, plus read-only
 * tables for the tutorial board and share messages. Other classes read them directly. For example,
 * the Run state seeds a new run from ReviveCount, FillCount and InitNumberMax, and the manager
 * compares the seconds since the last interstitial with AgainInterstitialInterval.
 */
using System.Collections.Generic;

public class GameStaticData
{
    public const int NormalSkin = 1;
    
    public const int ReviveCount = 2;

    public const string Notads = "mp_removeads";
    public const string Subscribe = "cb_subscribe";

    public const string LevelGameCenter = "torvedor_mergeplus_highlevel";
    public const string ScoreGameCenter = "torvedor_mergeplus_highscore";
    public const string NumberGameCenter = "torvedor_mergeplus_highnumber";

    public const float ReviceTimes = 6;
    public const float ReviceCloseTimes = 2;

    public const int GiveToken = 20;

    public const int FirstRevivePrice = 15;
    public const int SecondRevivePrice = 25;
    public const int HammerPrice = 10;
    public const int RainbowPrice = 20;

    public const int InterstitialLevel = 5;

    public const string ShopItem01 = "gems1";
    public const string ShopItem02 = "gems2";
    public const string ShopItem03 = "gems3";

    public const int ShopItemDiamond01 = 80;
    public const int ShopItemDiamond02 = 200;
    public const int ShopItemDiamond03 = 400;

    /// <summary>
    /// msgArr[1] holds a {0} placeholder for string.Format; the other entries have none.
    /// </summary>
    public static readonly string[] msgArr = new string[]{
        "I am playing Merge Plus Now,Join us!",
        "WOW,I Got {0} Scores,Come to Play with me!",
        "I am the high ranking on the leaderboard of this,Let's play together!" };

    public const string CourseTips = "You know how to play,right? \nTry to get 20!\n\n\n\nTap to continue";
    public const string FillTips = "Your number blocks are full\n\n\n\nTap to continue";
    /// <summary>
    /// The manager compares this with elapsed TotalSeconds, so it means 180 seconds.
    /// </summary>
    public const int AgainInterstitialInterval = 180;
    public const int LevelUpInterstitialInterval = 600;

    public const int FreeInterval = 600;
    public const int FreeReward = 1;
    public const int MergeReward = 1;

    public const int FillCount = 1;

    public const int MergeColumn = 5;
    public const int MergeLine = 5;
    public const int CardCount = 5;

    public const int MaxNumber = 50;
    public const int MinMergeCount = 3;

    public const int InitNumberMin = 1;
    public const int InitNumberMax = 5;

    /// <summary>
    /// The four proportions sum to 100 (80 + 10 + 5 + 5).
    /// </summary>
    public const int Proportion01 = 80;
    public const int CardNumber01 = 1;
    public const int Proportion02 = 10;
    public const int CardNumber02 = -1;
    public const int Proportion03 = 5;
    public const int CardNumber03 = 2;
    public const int Proportion04 = 5;
    public const int CardNumber04 = -2;

    
    /// <summary>
    /// Five rows of five values, matching MergeColumn and MergeLine. readonly fixes only the
    /// reference, so the lists' contents can still change at runtime.
    /// </summary>
    public static readonly List<List<int>> CourseNumbers = new List<List<int>>()
    {
       new List<int>{3,2,3,1,2},
       new List<int>{2,5,1,4,5},
       new List<int>{5,3,1,3,1},
       new List<int>{1,4,2,1,5},
       new List<int>{4,2,4,2,4}
    };

    /// <summary>
    /// Five entries, the same as CardCount.
    /// </summary>
    public static readonly List<int> CourseCards = new List<int>() { 1, 1, 1, 1, 1 };


    public const int AdButtonShowScore = 1000;

    /// <summary>
    /// Bounds for diamondNeedStep, drawn by RandomTool.RandomRange (upper bound excluded) on every
    /// run entry and after each diamond.
    /// </summary>
    public const int DiamondMinStep = 25;
    public const int DiamondMaxStep = 35;
}
