/*
 * Drives the game's rules end to end through the Play helper, reading back board values, UI texts
 * and saved values after each step. Each test first returns early when Fresh.Outside reports true.
 * Most tests then build a board from Play.Calm, change a few cells and start a game with
 * Play.Playing, sending input as drag, tap and wait commands. Waits matter because merges, refills
 * and counters animate, so checks made before and after a wait see different stages. The last
 * tests call the page stack, save manager and data loaders directly instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths the game rests on.</summary>
public class RuleTests
{
    /// <summary>
    /// Read as text rather than from saved data, so a test can see the counter while it is still
    /// stepping.
    /// </summary>
    static string Score { get { return Play.Text(Play.Run + "Anchors_Up/Text_Score"); } }
    /// <summary>
    /// Gem counter label; like Score, it shows intermediate values during its animation.
    /// </summary>
    static string Gems { get { return Play.Text(Play.Run + "Anchors_UpRight/Diamond/Text_Num"); } }

    [Fact]
    public void GroupSpreadsEveryWayAndScoresByItsSize()
    {
        if (Fresh.Outside(this)) return;
        int[][] board = Play.Calm();
        // The 3 here joins the tile that the dragged card lands next to, so the group reaches
        // beyond one line.
        board[3][2] = 3;
        Play play = Play.Playing(board);
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(2, 2));
        // Four "+60" labels mean four tiles joined, and the saved score of 240 is 4 × 60.
        Assert.Equal(Enumerable.Repeat("+60", 4), Play.Texts(Play.Run + "Anchors_Center/MergeEffectFrame"));
        play.Do("wait 0.5");
        // The merged group collapses into the target cell, which ends as 4.
        Assert.Equal(4, Play.Board()[2][2]);
        // The values in column 3 after the group's tiles are removed and the column closes up.
        Assert.Equal(new[] { 2, 5, 1 }, Play.Board()[3].Take(3));
        Assert.Equal(240, play.Saved("GameScore"));
    }

    [Fact]
    public void NewBestTileOfTenShowsTheMaxBoxOnce()
    {
        if (Fresh.Outside(this)) return;
        int[][] board = Play.Calm();
        // An 8 with 9s on two sides; the drop at (0,0) climbs the chain to 10, which beats the
        // saved best.
        board[0][0] = 8;
        board[0][1] = 9;
        board[1][0] = 9;
        Play play = Play.Playing(board);
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(0, 0), "wait 1");
        Assert.Equal("Num_10", Play.Sprite("PopupRoot/UIGameMaxBox/MaxBox/Image_Box"));
        Assert.Equal(10, play.Saved("GameMaxNumber"));
        // After 3.5 more seconds the box hides on its own.
        play.Do("wait 3.5");
        Assert.False(Play.Shown("PopupRoot/UIGameMaxBox"));
        // A later move must not show the box again, because 10 is already the saved best.
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(4, 4), "wait 1");
        Assert.False(Play.Shown("PopupRoot/UIGameMaxBox"));
    }

    [Fact]
    public void TilesBelowZeroAndZerosOfASavedBoardAreRemoved()
    {
        if (Fresh.Outside(this)) return;
        int[][] board = Play.Calm();
        // A zero and a -2 card are both values that must not survive loading.
        board[4][0] = 0;
        Play play = Play.Playing(board, new[] { -2, 1, 1, 1, 1 });
        // Column 4 is checked with the zero gone and the remaining values in order.
        Assert.Equal(new[] { 5, 1, 2, 3 }, Play.Board()[4].Take(4));
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(3, 4), "wait 1.5");
        Assert.Equal(new[] { 2, 3, 4, 5 }, Play.Board()[3].Take(4));
        // No value at or below zero may remain anywhere, including the -2 card.
        Assert.DoesNotContain(Play.Board().SelectMany(c => c), n => n <= 0);
    }

    [Fact]
    public void RefillsDropIntoTheGapsWithNumbersBelowTheBest()
    {
        if (Fresh.Outside(this)) return;
        // A best of 30 is saved so the refill range can be told apart from the board's small
        // values.
        Play play = Play.Playing(Play.Calm(), null, save => save["GameMaxNumber"] = 30);
        // The rainbow tool on (0,0) clears tiles, which leaves gaps to refill.
        play.Do("tap " + Play.Run + "Anchors_Right/Button_Rainbow", "tap " + Play.Cell(0, 0), "wait 3");
        int[][] after = Play.Board();
        Assert.All(after, column => Assert.DoesNotContain(0, column));
        Assert.Equal(new[] { 2, 3, 4, 5 }, after[0].Take(4));
        Assert.Equal(new[] { 3, 4, 5, 2 }, after[1].Take(4));
        // The refilled values end up at index 4 of each column, after the older tiles close up.
        int[] refills = after.Select(c => c[4]).ToArray();
        // Every refill stays between 1 and 27, below the best of 30.
        Assert.All(refills, n => Assert.InRange(n, 1, 27));
        // At least one refill above 5 shows that the saved best sets the range, not the board.
        Assert.Contains(refills, n => n > 5);
    }

    [Fact]
    public void DiamondInAMergeGivesAGemAndStopsTheDropCount()
    {
        if (Fresh.Outside(this)) return;
        int[][] board = Play.Calm();
        board[1][0] = 2;
        Play play = Play.Playing(board, null, save =>
            save["DiamondList"] = new[] { new Dictionary<string, int> { ["DiamondColumnIndex"] = 1, ["DiamondLineIndex"] = 0 } });
        // While the diamond is on the board, an unrelated move leaves mergeStep at 0.
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(4, 4), "wait 1");
        Assert.Equal(0, Singletion<GameManager>.Instance.mergeStep);
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(0, 0), "wait 3");
        // Merging the diamond tile raises the gem label and PlayerToken to 41, sets RewardDiamond
        // to 1 and clears the diamond list.
        Assert.Equal("41", Gems);
        Assert.Equal(41, play.Saved("PlayerToken"));
        Assert.Equal(1, play.Saved("RewardDiamond"));
        Assert.Empty(Singleton<GamePlayerPrefsManager>.Instance.GetDiamondMergeData());
        // With the diamond gone, the next move counts again and mergeStep becomes 1.
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(4, 3), "wait 1");
        Assert.Equal(1, Singletion<GameManager>.Instance.mergeStep);
    }

    [Fact]
    public void LastLevelKeepsGrowingExperienceWithoutALevelUp()
    {
        if (Fresh.Outside(this)) return;
        int[][] board = Play.Calm();
        board[1][0] = 2;
        Play play = Play.Playing(board, null, save => { save["PlayerLevel"] = 30; save["PlayerExp"] = 14990; });
        // No level 31 exists, so level 30 has no next level to step up to.
        Assert.Null(GameStaticDataManager.GetLevelDataBaseIndex(31));
        Assert.Equal(15000, GameStaticDataManager.GetLevelDataBaseIndex(30).Exp);
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(0, 0), "wait 1.5");
        Assert.Equal(30, play.Saved("PlayerLevel"));
        // The merge adds 60 experience, 14990 + 60 = 15050, past the 15000 cap, with no level-up
        // popup.
        Assert.Equal(15050, play.Saved("PlayerExp"));
        Assert.False(Play.Shown("PopupRoot/UIGameLevelUp"));
        // The bar is full at 1 rather than past it.
        Assert.Equal(1, Play.Find(Play.Run + "Anchors_Up/Level/Image_ProgressBar").GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void CountersStepToTheirNewValuesAndStop()
    {
        if (Fresh.Outside(this)) return;
        int[][] board = Play.Calm();
        board[1][0] = 2;
        Play play = Play.Playing(board);
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(0, 0), "wait 0.5");
        // Halfway through the animation the label lies strictly between 0 and the final 60.
        Assert.InRange(int.Parse(Score), 1, 59);
        play.Do("wait 1");
        Assert.Equal("60", Score);
        // The hammer tool spends gems, and the label steps down through 39 and 33 before settling
        // at 30.
        play.Do("tap " + Play.Run + "Anchors_Right/Button_Hammer", "tap " + Play.Cell(4, 4));
        Assert.Equal("39", Gems);
        play.Do("wait 0.1");
        Assert.Equal("33", Gems);
        play.Do("wait 1");
        Assert.Equal("30", Gems);
    }

    [Fact]
    public void LaterRevivesCostTwentyFiveAndTheAdRevivesToo()
    {
        if (Fresh.Outside(this)) return;
        // One revive already used, only 20 tokens and a single card left, so the drop ends the
        // game.
        Play play = Play.Playing(Play.Calm(), new[] { 1 }, save => { save["PlayerRevive"] = 1; save["PlayerToken"] = 20; });
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(0, 0), "wait 1");
        string page = "NormalRoot/UIGameResurrection/Static_Image_Bg/";
        // After a first revive, the ad and first-buy buttons stay hidden.
        Assert.False(Play.Shown(page + "Button_WatchAds"));
        Assert.False(Play.Shown(page + "Button_FirstBuyRes"));
        // The second buy costs 25 and only 20 tokens are held, so the shop opens and no tokens are
        // spent.
        play.Do("tap " + page + "Button_SecondBuyRes");
        Assert.True(Play.Shown("NormalRoot/UIGameShop"));
        Assert.Equal(20, play.Saved("PlayerToken"));
        play.Do("tap NormalRoot/UIGameShop/Static_Image_Bg/Button_Close");
        Assert.True(Play.Shown("NormalRoot/UIGameResurrection"));

        // Simulates the ad SDK reporting a rewarded revive, which also revives the game.
        GameObject.Find("PlatformUtil").SendMessage("SDKCallBack", "Rewarded 1 ReviveReward");
        play.Do("wait 1");
        Assert.False(Play.Shown("NormalRoot/UIGameResurrection"));
        Assert.Equal(0, play.Saved("PlayerRevive"));
        Assert.Equal(1, play.Saved("HaveGame"));
        // The revived game is dealt a fresh hand of five cards.
        Assert.Equal(5, Play.Cards().Length);
    }

    [Fact]
    public void InterstitialsKeepTheirCoolDowns()
    {
        if (Fresh.Outside(this)) return;
        int[][] board = Play.Calm();
        board[1][0] = 2;
        Play play = Play.Playing(board, null, save => { save["PlayerLevel"] = 5; save["PlayerExp"] = 2490; });
        GameManager game = Singletion<GameManager>.Instance;
        string pause = "tap " + Play.Run + "Anchors_Up/Button_Pause";
        // Pausing and continuing shows an interstitial, which stamps lastInterstitialDate with the
        // current time.
        play.Do(pause, "tap NormalRoot/UIGamePause/Button_Continue");
        DateTime shown = game.lastInterstitialDate;
        Assert.InRange((DateTime.Now - shown).TotalSeconds, 0, 5);
        // 179 seconds back still lies inside the cool-down, so a second pause leaves the date
        // unchanged.
        game.lastInterstitialDate = shown = DateTime.Now.AddSeconds(-179);
        play.Do(pause, "tap NormalRoot/UIGamePause/Button_Continue");
        Assert.Equal(shown, game.lastInterstitialDate);

        DateTime levelUp = game.levelUpInterstitialDate;
        // 2490 + 60 experience lifts level 5 to 6, and that level-up stamps its own interstitial
        // date.
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(0, 0), "wait 4");
        Assert.Equal(6, play.Saved("PlayerLevel"));
        Assert.InRange((DateTime.Now - game.levelUpInterstitialDate).TotalSeconds, 0, 5);

        // With NotAds set, even a date 1000 seconds back brings no interstitial on pause,
        // continue, app pause or resume.
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("NotAds", 1);
        game.lastInterstitialDate = shown = DateTime.Now.AddSeconds(-1000);
        play.Do(pause, "tap NormalRoot/UIGamePause/Button_Continue", "pause", "resume");
        Assert.Equal(shown, game.lastInterstitialDate);
    }

    [Fact]
    public void PageStackHidesRestoresAndRefreshes()
    {
        if (Fresh.Outside(this)) return;
        // Starts at the menu with a default save and no game running.
        Play play = new Play(Play.Save());
        UIManager ui = UIManager.Instance;
        // Closing with only the menu open leaves the menu shown.
        ui.ClosePage();
        Assert.True(Play.Shown(Play.Menu));
        // The shop opens over the menu without hiding it and without becoming the top page.
        ui.ShowPage<UIGameShop>();
        Assert.True(Play.Shown(Play.Menu));
        Assert.IsType<UIGameStart>(ui.GetTopPage());
        // Counts OnShowElect in the log; closing the shop must print it exactly once more.
        int panels = play.Printed.Split("OnShowElect").Length;
        ui.ClosePage<UIGameShop>();
        Assert.Equal(panels + 1, play.Printed.Split("OnShowElect").Length);
        Assert.False(Play.Shown("NormalRoot/UIGameShop"));

        // The settings page hides the menu, and closing it shows the menu again.
        ui.ShowPage<UIGameSetting>();
        Assert.False(Play.Shown(Play.Menu));
        ui.ClosePage();
        Assert.True(Play.Shown(Play.Menu));
        Assert.False(Play.Shown("NormalRoot/UIGameSetting"));

        ui.ShowPage<UIGameSetting>();
        // Closing the menu beneath settings leaves settings on top, so closing settings has
        // nothing to return to.
        ui.ClosePage<UIGameStart>();
        Assert.IsType<UIGameSetting>(ui.GetTopPage());
        ui.ClosePage();
        Assert.True(Play.Shown("NormalRoot/UIGameSetting"));
        Assert.False(Play.Shown(Play.Menu));

        // The day 3 state shows day 2 as claimed and day 3 not, and it must come back after
        // settings closes.
        ui.ShowPage<UIGameDailyReward>(3);
        ui.ShowPage<UIGameSetting>();
        ui.ClosePage();
        Assert.True(Play.Shown("NormalRoot/UIGameDailyReward/Content/Day2/Static_Image"));
        Assert.False(Play.Shown("NormalRoot/UIGameDailyReward/Content/Day3/Static_Image"));

        // ClearList empties the stack, so the popup tips page is closed on its own.
        ui.ClearList();
        ui.ShowPage<UIGameTips>("Tap to continue");
        ui.ClosePage<UIGameTips>();
        Assert.False(Play.Shown("PopupRoot/UIGameTips"));

        // Entering the Pause state hides the in-game root.
        GameStateManager.Instance.EnterNextState(GameStateEnum.Pause);
        Assert.False(Play.Shown(Play.Run));
    }

    [Fact]
    public void DailyRewardCountsRoundTheWeek()
    {
        if (Fresh.Outside(this)) return;
        Play play = new Play(Play.Save());
        UIManager.Instance.ShowPage<UIGameDailyReward>(8);
        // Claiming the reward at step 8 brings PlayerToken to 45.
        play.Do("tap NormalRoot/UIGameDailyReward/Button", "wait 1");
        Assert.Equal(45, play.Saved("PlayerToken"));
        // Step 10 marks days 1 and 2 as claimed but not day 3, the same as step 3, one week on.
        UIManager.Instance.ShowPage<UIGameDailyReward>(10);
        Assert.Equal(new[] { true, true, false }, Enumerable.Range(1, 3).Select(d => Play.Shown("NormalRoot/UIGameDailyReward/Content/Day" + d + "/Static_Image")));
    }

    [Fact]
    public void SaveManagerFallsBackOnWhatIsMissing()
    {
        if (Fresh.Outside(this)) return;
        // A new temp folder keeps the saved files of one run apart from another.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
        // The stored data holds only SoundOpen and a card list, so every other key must fall back.
        PlayerPrefs.SetString("SaveData", "{\"SoundOpen\":0,\"CardNumberList\":[1]}");
        GamePlayerPrefsManager prefs = Singleton<GamePlayerPrefsManager>.Instance;
        prefs.Init();
        // Missing MusicOpen and FirstLogin read as 1, while the stored SoundOpen keeps its 0.
        Assert.Equal((0, 1, 1), (prefs.GetIntData("SoundOpen"), prefs.GetIntData("MusicOpen"), prefs.GetIntData("FirstLogin")));
        // Unknown keys read as 0, 0f and an empty string.
        Assert.Equal((0, 0f, ""), (prefs.GetIntData("Nothing"), prefs.GetFloatData("Nothing"), prefs.GetStringData("Nothing")));
        Assert.Null(prefs.GetData("Nothing"));
        Assert.Equal((0, 0, 0), (prefs.GetShopGoodsData("gems1"), prefs.GetTaskData("1"), prefs.GetSingleSignInData("1")));
        prefs.GetSignInData(out string time, out int count);
        Assert.Equal(("", 0), (time, count));
        Assert.Empty(prefs.GetDiamondMergeData());
        prefs.DelectData("Nothing");
        // Saving an empty card list deletes the key instead of storing an empty list.
        prefs.SaveCardNumberInfo(new List<int>());
        Assert.Null(prefs.GetData("CardNumberList"));
        Assert.Empty(prefs.GetCardNumberInfo());
        Assert.Empty(prefs.GetMergeNumberInfo());
        prefs.SaveDiamondInfo(new List<DiamondMergeData> { new DiamondMergeData() });
        // An empty diamond list also deletes its key, even right after a non-empty one was saved.
        prefs.SaveDiamondInfo(new List<DiamondMergeData>());
        Assert.Null(prefs.GetData("DiamondList"));
        Assert.DoesNotContain("CardNumberList", PlayerPrefs.GetString("SaveData"));
    }

    [Fact]
    public void LoadersRefuseEmptyRepeatedAndMissingTables()
    {
        if (Fresh.Outside(this)) return;
        string data = Path.Combine(AppContext.BaseDirectory, "Resources", "Data");
        // Keeps every data file's text so the finally block can restore them after the tables are
        // damaged.
        Dictionary<string, string> kept = Directory.GetFiles(data).ToDictionary(f => f, File.ReadAllText);
        try
        {
            // A table that parses but holds no rows makes its loader return null.
            foreach (string table in new[] { "GameDailyReward", "AudioData", "EffectData" })
                File.WriteAllText(Path.Combine(data, table + ".json"), "[]");
            Assert.Null(GameDailyRewardLoad.LoadAll());
            Assert.Null(AudioDataLoad.LoadAll());
            Assert.Null(EffectDataLoad.LoadAll());
            string shop = Path.Combine(data, "GameShopData.json");
            // Changing ID 2 to 1 repeats an ID, and the loader throws ArgumentException.
            File.WriteAllText(shop, kept[shop].Replace("\"ID\": 2,", "\"ID\": 1,"));
            Assert.Throws<ArgumentException>(() => GameShopDataLoad.LoadAll());
            // A deleted table makes the loader throw NullReferenceException.
            File.Delete(Path.Combine(data, "CheckpointData.json"));
            Assert.Throws<NullReferenceException>(() => CheckpointDataLoad.LoadAll());
            // A non-numeric ID makes the loader throw FormatException.
            File.WriteAllText(Path.Combine(data, "CreateZombieData.json"), "[{\"ID\": \"one\"}]");
            Assert.Throws<FormatException>(() => CreateZombieDataLoad.LoadAll());
        }
        finally
        {
            // Writes back every file even when an assertion failed, so later tests see the real
            // tables.
            foreach (var file in kept) File.WriteAllText(file.Key, file.Value);
        }
    }
}
