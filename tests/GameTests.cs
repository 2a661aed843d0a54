/*
 * Plays the game the way a player does, through Play scripts of taps, drags, waits, key presses
 * and screen dumps, and then checks the board, the hand of cards, texts on screen and the values
 * written to the save. Every test begins with Fresh.Outside(this), which runs the same method
 * again inside a freshly loaded copy of the game and returns true to the outer call, so the body
 * runs only once, with its own singletons, scene and save. Play.Playing starts a game in progress
 * from a board, an optional hand and an optional edit of the save, while new Play(...) is followed
 * by a tap on the menu's Start button. Waits give timed animations and popups time to run before
 * the checks. ServiceTests stands in for the Android SDK by sending answer strings to the game and
 * reads the bridge calls back from play.Printed.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game, played as the Player plays it: touches on the screen.</summary>
public class GameTests
{
    /// <summary>
    /// With no save given, Start opens the tutorial: the board is GameStaticData.CourseNumbers, the
    /// hand is five +1 cards, and the first finger is shown at (-200, 100).
    /// </summary>
    [Fact]
    public void TutorialTakesTwoCardsOnTheCellsTheFingerShows()
    {
        if (Fresh.Outside(this)) return;
        Play play = new Play();
        play.Do("wait 1", "tap " + Play.Menu + "Anchors_Down/Button_Start", "wait 1");
        Assert.Equal(GameStaticData.CourseNumbers.Select(c => c.ToArray()), Play.Board());
        Assert.Equal(Enumerable.Repeat("Num_+1", 5), Play.Cards());
        Assert.Equal(new Vector3(-200, 100), Play.Find("FixedRoot/UIGameCourse/Image_Finger01").position);
        Assert.True(Play.Shown("FixedRoot/UIGameCourse/Image_Finger01"));

        // After a tutorial drop the hand is still five, so each used tutorial card is replaced.
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(0, 2), "wait 1");
        Assert.Equal(3, Play.Board()[0][2]);
        Assert.Equal(5, Play.Cards().Length);

        play.Do("drag " + Play.FrontCard + " " + Play.Cell(1, 2), "wait 1");
        Assert.Equal(2, Play.Board()[1][2]);
        Assert.True(Play.Shown("FixedRoot/UIGameCourse/Image_Finger02"));
        // The second finger appears after the second drop, but GameCourse is still saved as 0, so
        // the tutorial counts as finished only after the third drop.
        Assert.Equal(0, play.Saved("GameCourse"));

        play.Do("drag " + Play.FrontCard + " " + Play.Cell(2, 2), "wait 3");
        // After the third drop and 3 s, the course overlay is hidden, a tips popup shows the
        // expected text, and the score is no longer 0.
        Assert.Equal(1, play.Saved("GameCourse"));
        Assert.False(Play.Shown("FixedRoot/UIGameCourse"));
        Assert.StartsWith("你已经知道游戏规则了吧", Play.Text("PopupRoot/UIGameTips/Text/Text_Tips"));
        Assert.NotEqual("0", Play.Text(Play.Run + "Anchors_Up/Text_Score"));
    }
}

public class PlayTests
{
    [Fact]
    public void CardChangesTheTileItIsDroppedOn()
    {
        if (Fresh.Outside(this)) return;
        int[][] board = Play.Calm();
        board[4][4] = 50;
        Play play = Play.Playing(board, new[] { 1, -1, 2, 1, 1 });
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(0, 0), "wait 1");
        // The front +1 card turns the corner tile into 2. With a hand given to Playing the used
        // card is not replaced, so four cards remain.
        Assert.Equal(2, Play.Board()[0][0]);
        Assert.Equal(new[] { "Num_-1", "Num_+2", "Num_+1", "Num_+1" }, Play.Cards());

        // 600,-600 is a raw screen point and not a cell. The -1 card dropped there is not used,
        // and neither is the drop on the 50, so the hand stays at four.
        play.Do("drag " + Play.FrontCard + " 600,-600", "wait 1");
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(4, 4), "wait 1");
        Assert.Equal(50, Play.Board()[4][4]);
        Assert.Equal(4, Play.Cards().Length);
        // In the screen dump, Card(Clone) at 250,-804 and 400x400 is the front card. Its sprite
        // Num_-1 shows the same card came back to the front after both drops.
        Assert.Contains("Card(Clone) 250,-804 400x400 sprite Num_-1", play.Do("screen"));
    }

    [Fact]
    public void ThreeAlikeMergeIntoTheDroppedOnTileAndChain()
    {
        if (Fresh.Outside(this)) return;
        // A 2 and a 3 are placed next to the corner before the +1 drop on (0,0), which sets off a
        // merge and then a chain.
        int[][] board = Play.Calm();
        board[1][0] = 2;
        board[1][1] = 3;
        Play play = Play.Playing(board);
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(0, 0));
        // The three +20 texts belong to the merge effect, so they are read at once, before the 3 s
        // wait lets the effect and the chain finish.
        Assert.Equal(new[] { "+20", "+20", "+20" }, Play.Texts(Play.Run + "Anchors_Center/MergeEffectFrame"));
        play.Do("wait 3");
        Assert.Equal(new[] { 4, 4, 5 }, Play.Board()[0].Take(3));
        Assert.Equal("150", Play.Text(Play.Run + "Anchors_Up/Text_Score"));
        Assert.Equal(150, play.Saved("PlayerExp"));
        // The last argument is the number of decimal places xUnit compares, because fillAmount is
        // a float. 150 experience leaves the bar at 0.3.
        Assert.Equal(0.3f, Play.Find(Play.Run + "Anchors_Up/Level/Image_ProgressBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
        Assert.Equal(5, Play.Cards().Length);
        // No 0 anywhere means every place emptied by the merge was refilled.
        Assert.DoesNotContain(0, Play.Board().SelectMany(c => c));
    }

    [Fact]
    public void TileAtZeroIsRemovedAndItsColumnRefills()
    {
        if (Fresh.Outside(this)) return;
        // The -1 card brings the corner tile from 1 to 0 (1 − 1 = 0), so that tile is removed.
        // After 2 s column 0 starts 2, 3, 4, 5 and holds no 0, which shows the column closed up
        // and refilled.
        Play play = Play.Playing(Play.Calm(), new[] { -1, 1, 1, 1, 1 });
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(0, 0), "wait 2");
        Assert.Equal(new[] { 2, 3, 4, 5 }, Play.Board()[0].Take(4));
        Assert.DoesNotContain(0, Play.Board().SelectMany(c => c));
    }

    /// <summary>
    /// Returns the one active MergeFrame child whose Image_Diamond is active. SingleOrDefault gives
    /// null when there is none and throws when there are two, so the tests that use it expect at
    /// most one diamond.
    /// </summary>
    static Transform DiamondTile()
    {
        Transform frame = Play.Find(Play.Run + "Anchors_Center/MergeFrame");
        return Enumerable.Range(0, frame.childCount).Select(frame.GetChild)
            .SingleOrDefault(t => t.gameObject.activeSelf && t.Find("Image_Diamond").gameObject.activeSelf);
    }

    [Fact]
    public void DiamondAppearsAfterItsDropsAndUsingItFliesAGemToTheCounter()
    {
        if (Fresh.Outside(this)) return;
        int[][] board = Play.Calm();
        board[1][0] = 2;
        Play play = Play.Playing(board);
        // mergeStep is set two short of diamondNeedStep. For example, with a need of 30 it starts
        // at 28, and the two drops below reach 30. There is no diamond after the first drop and
        // there is one after the second.
        int need = Singletion<GameManager>.Instance.diamondNeedStep;
        // Only the range 25 to 35 is checked, so the test does not depend on the exact value.
        Assert.InRange(need, 25, 35);
        Singletion<GameManager>.Instance.mergeStep = need - 2;
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(4, 4), "wait 1");
        Assert.Null(DiamondTile());
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(0, 0), "wait 3");
        Transform diamond = DiamondTile();
        Assert.NotNull(diamond);
        // The save holds exactly one diamond entry for the new diamond.
        Assert.Single(Singleton<GamePlayerPrefsManager>.Instance.GetDiamondMergeData());

        // The hammer is armed and then the diamond tile's own position is tapped. From the 40 gems
        // of the default save, the hammer takes 10 and the diamond gives 1: 40 − 10 + 1 = 31, both
        // on screen and in PlayerToken, and RewardDiamond counts it.
        play.Do("tap " + Play.Run + "Anchors_Right/Button_Hammer", "tap " + diamond.position.x + "," + diamond.position.y, "wait 3");
        Assert.Null(DiamondTile());
        Assert.Equal("31", Play.Text(Play.Run + "Anchors_UpRight/Diamond/Text_Num"));
        Assert.Equal(31, play.Saved("PlayerToken"));
        Assert.Equal(1, play.Saved("RewardDiamond"));
    }

    [Fact]
    public void ExperiencePastTheLevelsNeedRaisesTheLevel()
    {
        if (Fresh.Outside(this)) return;
        int[][] board = Play.Calm();
        board[1][0] = 2;
        // The save starts at 450 experience, so the merge from one drop carries it past the
        // level-1 need. The popup and both ends of the level bar then show 2 and 3, the save holds
        // level 2, and experience is back at 0.
        Play play = Play.Playing(board, null, save => save["PlayerExp"] = 450);
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(0, 0), "wait 1");
        Assert.Equal("2", Play.Text("PopupRoot/UIGameLevelUp/Level/Text_Level"));
        Assert.Equal("2", Play.Text(Play.Run + "Anchors_Up/Level/Text_LevelNow"));
        Assert.Equal("3", Play.Text(Play.Run + "Anchors_Up/Level/Text_LevelNext"));
        Assert.Equal(2, play.Saved("PlayerLevel"));
        Assert.Equal(0, play.Saved("PlayerExp"));
    }

    [Fact]
    public void HammerRemovesTheTappedTileForTenGems()
    {
        if (Fresh.Outside(this)) return;
        Play play = Play.Playing(Play.Calm(), null, save => save["PlayerToken"] = 15);
        string hammer = "tap " + Play.Run + "Anchors_Right/Button_Hammer";
        play.Do(hammer);
        Assert.True(Play.Shown("FixedRoot/UIGameMask"));
        play.Do(hammer);
        Assert.False(Play.Shown("FixedRoot/UIGameMask"));
        // Gems are checked after 0.5 s, but column 2 is read only after 2 more seconds, so the
        // removed tile has been replaced.
        play.Do(hammer, "tap " + Play.Cell(2, 0), "wait 0.5");
        Assert.Equal(5, play.Saved("PlayerToken"));
        play.Do("wait 2");
        Assert.Equal(new[] { 1, 2, 3, 4 }, Play.Board()[2].Take(4));
        Assert.False(Play.Shown("FixedRoot/UIGameMask"));
        // With 5 gems, fewer than the 10 a hammer costs, the hammer button opens the shop and no
        // mask appears.
        play.Do(hammer);
        Assert.True(Play.Shown("NormalRoot/UIGameShop"));
        Assert.False(Play.Shown("FixedRoot/UIGameMask"));
    }

    [Fact]
    public void RainbowRemovesEveryTileOfTheTappedNumberForTwentyGems()
    {
        if (Fresh.Outside(this)) return;
        // The rainbow takes 20 of the default 40 gems. Every 1 is removed, and after 1.1 s the
        // five removed places still read 0, so the test counts five zeros and no 1.
        Play play = Play.Playing(Play.Calm());
        play.Do("tap " + Play.Run + "Anchors_Right/Button_Rainbow", "tap " + Play.Cell(0, 0), "wait 1.1");
        Assert.Equal(20, play.Saved("PlayerToken"));
        int[] shown = Play.Board().SelectMany(c => c).ToArray();
        Assert.DoesNotContain(1, shown);
        Assert.Equal(5, shown.Count(n => n == 0));
    }

    [Fact]
    public void PausePageContinuesRestartsAndGoesHome()
    {
        if (Fresh.Outside(this)) return;
        // The game in progress has a score of 120. Continue leaves the board as it was. Reset ends
        // the game, so 120 is written to PlayerScore and the new board starts at 0, and Home shows
        // that 120 on the menu.
        Play play = Play.Playing(Play.Calm(), null, save => save["GameScore"] = 120);
        string pause = "tap " + Play.Run + "Anchors_Up/Button_Pause";
        play.Do(pause);
        Assert.True(Play.Shown("NormalRoot/UIGamePause"));
        play.Do("tap NormalRoot/UIGamePause/Button_Continue");
        Assert.False(Play.Shown("NormalRoot/UIGamePause"));
        // Calm() is compared with the live board, which requires it to give the same layout on
        // every call.
        Assert.Equal(Play.Calm(), Play.Board());

        play.Do(pause, "tap NormalRoot/UIGamePause/Button_Reset", "wait 1");
        Assert.Equal(120, play.Saved("PlayerScore"));
        Assert.Equal("0", Play.Text(Play.Run + "Anchors_Up/Text_Score"));
        Assert.NotEqual(Play.Calm(), Play.Board());

        play.Do(pause, "tap NormalRoot/UIGamePause/Button_Home", "wait 0.5");
        Assert.False(Play.Shown("NormalRoot/UIGamePause"));
        Assert.False(Play.Shown("NormalRoot/UIGameRun"));
        Assert.Equal("120", Play.Text(Play.Menu + "Anchors_Up/Score/Text_Score"));
    }

    [Fact]
    public void NoCardLeftOffersARevive()
    {
        if (Fresh.Outside(this)) return;
        // A hand of one card runs out on the first drop, which ends the game: HaveGame is saved as
        // 0 and the revive page opens. Its close button shows only after a further 1.1 s.
        Play play = Play.Playing(Play.Calm(), new[] { 1 });
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(0, 0), "wait 1");
        Assert.Equal(0, play.Saved("HaveGame"));
        string page = "NormalRoot/UIGameResurrection/Static_Image_Bg/";
        Assert.True(Play.Shown(page + "Button_WatchAds"));
        Assert.True(Play.Shown(page + "Button_FirstBuyRes"));
        Assert.False(Play.Shown(page + "Button_SecondBuyRes"));
        Assert.False(Play.Shown(page + "Button_Close"));
        play.Do("wait 1.1");
        Assert.True(Play.Shown(page + "Button_Close"));

        // The first-buy revive costs 15 of the default 40 gems (40 − 15 = 25) and is counted in
        // PlayerRevive. It deals a new hand of five, which then drops by one with each card used.
        play.Do("tap " + page + "Button_FirstBuyRes", "wait 1");
        Assert.False(Play.Shown("NormalRoot/UIGameResurrection"));
        Assert.Equal(25, play.Saved("PlayerToken"));
        Assert.Equal(1, play.Saved("PlayerRevive"));
        Assert.Equal(5, Play.Cards().Length);
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(4, 4), "wait 1");
        Assert.Equal(4, Play.Cards().Length);
    }

    [Fact]
    public void DecliningLeadsThroughMoreGemsAndNewRecordToTheResult()
    {
        if (Fresh.Outside(this)) return;
        // The save is edited before the game starts: two reward diamonds, a score of 300 and no
        // revives. With these values, running out of cards opens the More Gems popup rather than
        // the revive page of the previous test.
        Play play = Play.Playing(Play.Calm(), new[] { 1 }, save => { save["RewardDiamond"] = 2; save["GameScore"] = 300; save["PlayerRevive"] = 0; });
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(0, 0), "wait 1");
        Assert.True(Play.Shown("PopupRoot/UIGameMoreGems"));
        play.Do("tap PopupRoot/UIGameMoreGems/Static_Image_Bg/Button_Close", "wait 0.5");
        Assert.False(Play.Shown("PopupRoot/UIGameMoreGems"));
        // Closing More Gems brings up the new-record popup at once. After 3.5 s the result page
        // replaces it, showing 300 and the biggest number, and 300 is saved to PlayerScore.
        Assert.Equal("300", Play.Text("PopupRoot/UIGameNewRecord/Text/Text_Score"));
        play.Do("wait 3.5");
        string result = "NormalRoot/UIGameResult/Static_Image_Bg/";
        Assert.Equal("300", Play.Text(result + "Text_Score"));
        Assert.Equal("Num_05", Play.Sprite(result + "Image_BiggestNumber"));
        Assert.False(Play.Shown("PopupRoot/UIGameNewRecord"));
        Assert.Equal(300, play.Saved("PlayerScore"));

        play.Do("tap " + result + "Button_Like");
        // Like only calls the store through the Android bridge, as the printed log shows. Continue
        // then starts a fresh board with a full hand.
        Assert.Contains("[android] OnGoAppStore()", play.Printed);
        play.Do("tap " + result + "Button_Continue", "wait 1");
        Assert.False(Play.Shown("NormalRoot/UIGameResult"));
        Assert.Equal(5, Play.Cards().Length);
        Assert.NotEqual(Play.Calm(), Play.Board());
    }

    /// <summary>
    /// Builds a DiamondList value for the save: a one-entry array holding the column and line keys,
    /// so a game can start with a diamond on a chosen tile.
    /// </summary>
    static object DiamondAt(int column, int line)
    {
        return new[] { new System.Collections.Generic.Dictionary<string, int> { ["DiamondColumnIndex"] = column, ["DiamondLineIndex"] = line } };
    }

    [Fact]
    public void LeavingAndRelaunchingRestoreTheGame()
    {
        if (Fresh.Outside(this)) return;
        Play play = Play.Playing(Play.Calm(), new[] { 1, -1, 2, 1, 1 }, save =>
        {
            save["GameScore"] = 70;
            save["DiamondList"] = DiamondAt(2, 2);
        });
        Assert.Equal(new Vector3(0, 100), DiamondTile().position);
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(0, 0), "wait 1", "drag " + Play.FrontCard + " " + Play.Cell(2, 1), "wait 2");
        Assert.Equal(new Vector3(0, -100), DiamondTile().position);
        int[][] board = Play.Board();
        string[] cards = Play.Cards();
        string score = Play.Text(Play.Run + "Anchors_Up/Text_Score");
        play.Do("tap " + Play.Run + "Anchors_Up/Button_Pause", "tap NormalRoot/UIGamePause/Button_Home", "wait 0.5");
        play.Do("tap " + Play.Menu + "Anchors_Down/Button_Start", "wait 1");
        // This check makes sure the board captured for comparison is the changed one and not the
        // starting layout.
        Assert.Equal(2, board[0][0]);
        Assert.Equal(board, Play.Board());
        Assert.Equal(cards, Play.Cards());
        Assert.Equal(new Vector3(0, -100), DiamondTile().position);
        Assert.Equal(score, Play.Text(Play.Run + "Anchors_Up/Text_Score"));

        // Play.Launch starts a second run from play.Data and returns its screen dump, so these
        // checks cover what was written to storage and not what stayed in memory. The tile at
        // -400,-300 is the 2 made by the first drop.
        string relaunch = Play.Launch(play.Data, "wait 1", "tap " + Play.Menu + "Anchors_Down/Button_Start", "wait 1", "screen");
        Assert.Contains("MergeItem(Clone) -400,-300 200x200 sprite Num_02", relaunch);
        Assert.Contains("MergeItem(Clone)/Image_Diamond 60,-40 ", relaunch);
        Assert.Contains("Card(Clone) 250,-804 400x400 sprite " + cards[0], relaunch);
        Assert.Contains("Text_Score 0,780 400x100 text \"" + score + "\"", relaunch);
    }

    [Fact]
    public void ReviveAndRestartSaveTheBoardWithItsDiamonds()
    {
        if (Fresh.Outside(this)) return;
        // After the revive, leaving and starting again keeps the 2 and the diamond, so the revive
        // saved the board. After Reset the diamond is gone and stays gone across another leave and
        // start, so the restart saved a board without it.
        Play play = Play.Playing(Play.Calm(), new[] { 1 }, save => save["DiamondList"] = DiamondAt(2, 2));
        string pause = "tap " + Play.Run + "Anchors_Up/Button_Pause";
        string[] leaveAndPlay = { pause, "tap NormalRoot/UIGamePause/Button_Home", "wait 0.5", "tap " + Play.Menu + "Anchors_Down/Button_Start", "wait 1" };
        play.Do("drag " + Play.FrontCard + " " + Play.Cell(0, 0), "wait 1", "tap NormalRoot/UIGameResurrection/Static_Image_Bg/Button_FirstBuyRes", "wait 1");
        play.Do(leaveAndPlay);
        Assert.Equal(2, Play.Board()[0][0]);
        Assert.Equal(new Vector3(0, 100), DiamondTile().position);

        play.Do(pause, "tap NormalRoot/UIGamePause/Button_Reset", "wait 1");
        Assert.Null(DiamondTile());
        play.Do(leaveAndPlay);
        Assert.Null(DiamondTile());
    }
}

public class ServiceTests
{
    /// <summary>
    /// Acts as the Android SDK by sending an answer string to the SDKCallBack of the PlatformUtil
    /// object.
    /// </summary>
    static void Android(string answer) { GameObject.Find("PlatformUtil").SendMessage("SDKCallBack", answer); }
    const string Shop = "NormalRoot/UIGameShop/Static_Image_Bg/";

    [Fact]
    public void ShopSendsPurchasesToBillingAndCreditsOnlyWhatIsPaid()
    {
        if (Fresh.Outside(this)) return;
        // Until AnswerPaid is set, buying gems1 only logs the billing call: gems stay at 40 and
        // the shop stays open over the menu.
        Play play = new Play(Play.Save());
        play.Do("tap " + Play.Menu + "Anchors_UpLeft/Button_Shop", "tap " + Shop + "Scroll View/Grid/ShopItem1/Button_Buy", "wait 2");
        Assert.Contains("[android] OnBuyGoogs(gems1, 0.99, 0)", play.Printed);
        Assert.Equal(40, play.Saved("PlayerToken"));
        Assert.True(Play.Shown("NormalRoot/UIGameShop"));
        Assert.True(Play.Shown(Play.Menu));

        // Once purchases are answered as paid, ShopItem2 closes the shop within 1.5 s, and a
        // second later 200 gems are credited (40 → 240).
        AndroidJavaObject.AnswerPaid = true;
        play.Do("tap " + Shop + "Scroll View/Grid/ShopItem2/Button_Buy", "wait 1.5");
        Assert.False(Play.Shown("NormalRoot/UIGameShop"));
        play.Do("wait 1");
        Assert.Equal(240, play.Saved("PlayerToken"));
        Assert.Equal("240", Play.Text(Play.Menu + "Anchors_UpRight/Diamond/Text_Num"));

        play.Do("tap " + Play.Menu + "Anchors_UpLeft/Button_Shop", "tap " + Shop + "Scroll View/Grid/NoAds/Button_Buy");
        // Remove-ads is saved as NotAds = 1 and closes the banner, and a relaunch no longer shows
        // the no-ads button.
        Assert.Equal(1, play.Saved("NotAds"));
        Assert.Contains("[android] OnCloseAdBanner()", play.Printed);
        Assert.DoesNotContain("Button_ExemptAdvertising", Play.Launch(play.Data, "wait 1", "screen"));
    }

    [Fact]
    public void FreeGemButtonComesAliveWhenTheCountdownEnds()
    {
        if (Fresh.Outside(this)) return;
        Play play = new Play(Play.Save());
        string free = Play.Menu + "Anchors_UpRight/Button_FreeDiamond";
        // At launch the free-gem button is drawn with "(off)" while its countdown runs.
        Assert.Contains(free + " 450,820 160x160 image button (off)", play.Do("screen"));
        Singletion<GameManager>.Instance.nextFreeDate = DateTime.Now;
        play.Do("wait 0.1");
        // The regex requires the line to end right after "button", which rules out the "(off)"
        // flag. The \r characters are removed so that $ also matches Windows line ends.
        Assert.Matches("(?m)^" + free + " 450,820 160x160 image button$", play.Do("screen").Replace("\r", ""));
        Assert.Equal("", Play.Text(free + "/Text_Time"));
        // Outside debug mode the tap only asks for a video, so the event is logged and gems stay
        // at 40.
        play.Do("tap " + free);
        Assert.Contains("[android] OnTDEvent(观看赠送钻石视频)", play.Printed);
        Assert.Equal(40, play.Saved("PlayerToken"));

        // With isDebug the tap pays at once (40 → 41) and restarts a ten-minute countdown, read as
        // 9:59 or 10:00 depending on whether a second has already passed.
        GameLogic.isDebug = true;
        play.Do("tap " + free, "wait 1");
        Assert.Equal(41, play.Saved("PlayerToken"));
        Assert.Equal("41", Play.Text(Play.Menu + "Anchors_UpRight/Diamond/Text_Num"));
        Assert.Matches("^(9:59|10:00)$", Play.Text(free + "/Text_Time"));
    }

    [Fact]
    public void SettingsSwitchSoundMusicAndVibration()
    {
        if (Fresh.Outside(this)) return;
        Play play = new Play(Play.Save());
        play.Do("tap " + Play.Menu + "Anchors_Down/Button_Settings");
        Assert.False(Play.Shown(Play.Menu));
        // Each switch is turned off and saved as 0. Turning the music off logs the stop of the
        // background track.
        foreach (string setting in new[] { "Music", "Sound", "Shock" })
        {
            play.Do("tap NormalRoot/UIGameSetting/Button_" + setting + "Open");
            Assert.True(Play.Shown("NormalRoot/UIGameSetting/Button_" + setting + "Close"));
            Assert.Equal(0, play.Saved(setting + "Open"));
        }
        Assert.Contains("[audio] stop Background", play.Printed);
        // Splitting on the marker gives one more piece than there are occurrences, so equal counts
        // before and after the tap mean Synchronize played no button sound.
        int sounds = play.Printed.Split("[audio] Button").Length;
        play.Do("tap NormalRoot/UIGameSetting/Button_Synchronize");
        Assert.Equal(sounds, play.Printed.Split("[audio] Button").Length);
        Assert.Contains("[android] OnRestoreIAP(mp_removeads)", play.Printed);
        play.Do("tap NormalRoot/UIGameSetting/BG/Button_Black");
        Assert.True(Play.Shown(Play.Menu));
        Assert.False(Play.Shown("NormalRoot/UIGameSetting"));
        // A relaunch with everything switched off prints no audio line, even when the settings
        // button is tapped.
        Assert.DoesNotContain("[audio]", Play.Launch(play.Data, "wait 1", "tap " + Play.Menu + "Anchors_Down/Button_Settings"));
    }

    [Fact]
    public void NoAdsButtonOpensTheRemoveAdsPage()
    {
        if (Fresh.Outside(this)) return;
        Play play = new Play(Play.Save());
        // The log length at launch is recorded so that only output from the tap is searched for
        // the button sound. The bridge's OnCloseElect must be the last line printed.
        int launched = play.Printed.Length;
        play.Do("tap " + Play.Menu + "Anchors_Right/Button_ExemptAdvertising");
        Assert.Contains("[audio] Button", play.Printed.Substring(launched));
        Assert.EndsWith("[android] OnCloseElect()", play.Printed.Trim());
        string page = "NormalRoot/UIGameNotAds/Request/Static_Image_Bg/";
        Assert.True(Play.Shown(page + "Button_Buy"));
        play.Do("tap " + page + "Button_Buy");
        Assert.Contains("[android] OnBuyGoogs(mp_removeads, 3.99, 0)", play.Printed);
        // Buy only sends the remove-ads product at 3.99 to billing. NotAds stays 0 because the
        // purchase is never answered as paid. Refuse returns to the menu.
        Assert.Equal(0, play.Saved("NotAds"));
        play.Do("tap " + page + "Button_Refuse");
        Assert.False(Play.Shown("NormalRoot/UIGameNotAds"));
        Assert.True(Play.Shown(Play.Menu));
    }

    [Fact]
    public void ResumeStampsTheInterstitialOnlyOutsideItsCoolDown()
    {
        if (Fresh.Outside(this)) return;
        Play play = new Play(Play.Save());
        GameManager game = Singletion<GameManager>.Instance;
        DateTime launch = game.lastInterstitialDate;
        play.Do("pause");
        // A pause alone leaves the launch stamp as it was, and a resume after it stamps now.
        Assert.Equal(launch, game.lastInterstitialDate);
        play.Do("resume");
        Assert.InRange((DateTime.Now - game.lastInterstitialDate).TotalSeconds, 0, 5);

        // 100 s back is inside the cool-down, so pause and resume keep the stamp.
        DateTime recent = game.lastInterstitialDate = DateTime.Now.AddSeconds(-100);
        play.Do("pause", "resume");
        Assert.Equal(recent, game.lastInterstitialDate);

        // At 200 s back, a FromType answer received first makes the resume skip the stamp, and the
        // resume sets fromType back to None.
        DateTime old = game.lastInterstitialDate = DateTime.Now.AddSeconds(-200);
        Android("FromType");
        play.Do("pause", "resume");
        Assert.Equal(old, game.lastInterstitialDate);
        Assert.Equal(FromType.None, GameLogic.fromType);
    }

    [Fact]
    public void AndroidBridgeTakesItsSwitchesOrdersAndDebugKeys()
    {
        if (Fresh.Outside(this)) return;
        // PlayerPrefs are pointed at a new temporary folder before any of them is set. After
        // launch HeiBao is gone and AllDay holds today's long date.
        Application.persistentDataPath = System.IO.Directory.CreateTempSubdirectory("game").FullName;
        PlayerPrefs.SetInt("HeiBao", 10);
        PlayerPrefs.SetInt("UnlockBX", 1);
        Play play = new Play(Play.Save());
        Assert.False(PlayerPrefs.HasKey("HeiBao"));
        Assert.Contains(DateTime.Now.ToLongDateString(), PlayerPrefs.GetString("AllDay"));

        GameObject bridge = GameObject.Find("AndroidCall");
        AndroidCall call = bridge.GetComponent<AndroidCall>();
        // SwitchPay and BlackPay set KeyAd and KeyHb2 from their string answers. RangeAd is then
        // called 30 times, and the test expects endPushAd among the calls printed.
        bridge.SendMessage("SwitchPay", "1");
        bridge.SendMessage("BlackPay", "3");
        Assert.Equal(1, call.KeyAd);
        Assert.Equal(3, call.KeyHb2);
        for (int i = 0; i < 30; i++) call.RangeAd();
        Assert.Contains("[android] endPushAd()", play.Printed);

        call.m_payCode = ItemId_a.item2;
        // For item2 the bridge orders YOUR_PAY_CODE_2. The delivery message is printed only once
        // the order is answered as paid, and OnOrderSuccess with a code logs it as a lost order.
        call.mmHandle();
        Assert.Contains("[android] order_pay(YOUR_PAY_CODE_2)", play.Printed);
        Assert.DoesNotContain("给屏息", play.Printed);
        AndroidJavaObject.AnswerPaid = true;
        call.mmHandle();
        Assert.Contains("========给屏息", play.Printed);
        bridge.SendMessage("OnOrderSuccess", "LOST");
        Assert.Contains("=======掉单 LOST", play.Printed);

        // Two presses of O set TOTAL_CASH to 10000, and P deletes SaveData and AllDay.
        play.Do("key O", "key O");
        Assert.Equal(10000, PlayerPrefs.GetInt("TOTAL_CASH"));
        play.Do("key P");
        Assert.False(PlayerPrefs.HasKey("SaveData"));
        Assert.False(PlayerPrefs.HasKey("AllDay"));
    }

    [Fact]
    public void SdkAnswersRewardPauseBuyAndEndTheGame()
    {
        if (Fresh.Outside(this)) return;
        // The board is given in full to Play.Save. Of the two Rewarded answers, one gem is
        // credited in all (40 → 41) after a wait, and the next free gem is set 590 to 600 s ahead.
        Play play = new Play(Play.Save(new[] { new[] { 1, 2, 3, 4, 5 }, new[] { 3, 4, 5, 1, 2 }, new[] { 5, 1, 2, 3, 4 }, new[] { 2, 3, 4, 5, 1 }, new[] { 4, 5, 1, 2, 3 } }));
        Android("Rewarded 0 TokenReward");
        Android("Rewarded 1 TokenReward");
        Assert.InRange((Singletion<GameManager>.Instance.nextFreeDate - DateTime.Now).TotalSeconds, 590, 600);
        play.Do("wait 1");
        Assert.Equal(41, play.Saved("PlayerToken"));

        // BuyGoods sets NotAds at once, and FromType marks the game as reached from the SDK.
        Android("BuyGoods mp_removeads");
        Assert.Equal(1, play.Saved("NotAds"));
        Android("FromType");
        Assert.Equal(FromType.SDK, GameLogic.fromType);
        play.Do("tap " + Play.Menu + "Anchors_Down/Button_Start", "wait 1");
        // During a game, Interstitial Pause opens the pause page and calls ADxianshi(0). After
        // Continue, Interstitial Result ends the game: the result page shows and isFinish is true.
        Android("Interstitial Pause");
        Assert.True(Play.Shown("NormalRoot/UIGamePause"));
        Assert.Contains("[android] ADxianshi(0)", play.Printed);
        play.Do("tap NormalRoot/UIGamePause/Button_Continue");
        Android("Interstitial Result");
        play.Do("wait 0.5");
        Assert.True(Play.Shown("NormalRoot/UIGameResult"));
        Assert.True(Singletion<GameManager>.Instance.isFinish);
    }
}
