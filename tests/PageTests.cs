/*
 * Opens pages directly through UIManager.ShowPage, drives them with typed tap, drag and wait
 * commands through Play, and checks what they show, print and save. Each test seeds a save past
 * the tutorial with Play.Save, which starts the player at 40 tokens. The gem and money checks rely
 * on that. The pages share the UIManager and GamePlayerPrefsManager singletons, so a page's effect
 * shows up in saved keys and in the start menu's texts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Pages nothing in the game opens: other callers open them with ShowPage.</summary>
public class PageTests
{
    /// <summary>
    /// True only when the day's stamp image exists and it and all its ancestors are active, as
    /// Play.Shown requires.
    /// </summary>
    static bool Marked(int day) { return Play.Shown("NormalRoot/UIGameDailyReward/Content/Day" + day + "/Static_Image"); }

    [Fact]
    public void DailyRewardMarksPastDaysAndClaimsTodaysGems()
    {
        if (Fresh.Outside(this)) return;
        Play play = new Play(Play.Save());
        // Opened with 7, the page is expected to show days 1 to 6 already stamped and day 7 open
        // with its +50 reward.
        UIManager.Instance.ShowPage<UIGameDailyReward>(7);
        play.Do("wait 0.1");
        Assert.Equal(new[] { "7 Day", "+50" }, Play.Texts("NormalRoot/UIGameDailyReward/Content/Day7"));
        Assert.All(Enumerable.Range(1, 6), day => Assert.True(Marked(day)));
        Assert.False(Marked(7));

        play.Do("tap NormalRoot/UIGameDailyReward/Button", "wait 2");
        Assert.True(Marked(7));
        // 40 tokens from Play.Save plus the 50 of day 7 gives 90, and the menu's diamond text
        // follows the saved count.
        Assert.Equal(90, play.Saved("PlayerToken"));
        Assert.Equal("90", Play.Text(Play.Menu + "Anchors_UpRight/Diamond/Text_Num"));
        // The sign-in record holds the claimed day as its count and a non-empty time string.
        Singleton<GamePlayerPrefsManager>.Instance.GetSignInData(out string time, out int count);
        Assert.Equal(7, count);
        Assert.NotEmpty(time);
    }

    [Fact]
    public void EvaluateSubscriptionAndTipsPagesDoTheirButtons()
    {
        if (Fresh.Outside(this)) return;
        Play play = new Play(Play.Save());
        UIManager.Instance.ShowPage<UIGameEvaluate>();
        play.Do("tap NormalRoot/UIGameEvaluate/Static_Image_Bg/Star/Button_Ok");
        Assert.False(Play.Shown("NormalRoot/UIGameEvaluate"));
        Assert.Contains("[android] OnGoAppStore()", play.Printed);

        // With NotAds saved as 1, the subscription page is expected to hide its no-ads button.
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("NotAds", 1);
        UIManager.Instance.ShowPage<UIGameSubscription>();
        play.Do("wait 0.1");
        Assert.False(Play.Shown("NormalRoot/UIGameSubscription/Button_OnlyNoAds"));
        // Until AnswerPaid is set, the buy only prints its store request, and the page stays shown
        // with Subscribe still 0.
        play.Do("tap NormalRoot/UIGameSubscription/Image_Right/Button_Buy", "tap NormalRoot/UIGameSubscription/Button_Close");
        Assert.Contains("[android] OnBuySubscribe(cb_subscribe, 6.99, 0)", play.Printed);
        Assert.True(Play.Shown("NormalRoot/UIGameSubscription"));
        Assert.Equal(0, play.Saved("Subscribe"));
        // AnswerPaid makes the next buy succeed, after which Subscribe is 1 and a reopened page
        // hides its buy button.
        AndroidJavaObject.AnswerPaid = true;
        play.Do("tap NormalRoot/UIGameSubscription/Image_Right/Button_Buy");
        Assert.Equal(1, play.Saved("Subscribe"));
        UIManager.Instance.ShowPage<UIGameSubscription>();
        Assert.False(Play.Shown("NormalRoot/UIGameSubscription/Image_Right/Button_Buy"));

        // The tips page takes its text as the ShowPage argument, and a tap anywhere, here at 0,0,
        // closes it.
        UIManager.Instance.ShowPage<UIGameTips>("Tap to continue");
        Assert.Equal("Tap to continue", Play.Text("PopupRoot/UIGameTips/Text/Text_Tips"));
        play.Do("tap 0,0");
        Assert.False(Play.Shown("PopupRoot/UIGameTips"));
    }

    [Fact]
    public void PlayerLoadingAndMaskPages()
    {
        if (Fresh.Outside(this)) return;
        Play play = new Play(Play.Save());
        UIManager.Instance.ShowPage<UIGameMask>();
        // With the mask page open, the start-button tap is expected to leave the menu showing.
        play.Do("tap " + Play.Menu + "Anchors_Down/Button_Start");
        Assert.True(Play.Shown(Play.Menu));
        UIManager.Instance.ClosePage<UIGameMask>();

        UIManager.Instance.ShowPage<UIGameLoading>();
        // The slider is expected to show 1 for a value of 2, so values above its top are held
        // there.
        UIManager.Instance.GetPage<UIGameLoading>().SetSliderValue(2);
        Assert.Equal(1, Play.Find("NormalRoot/UIGameLoading/Slider").GetComponent<Slider>().value);

        UIManager.Instance.ShowPage<UIGamePlayer>();
        Assert.False(Play.Shown(Play.Menu));
        Assert.Equal("40", Play.Text("NormalRoot/UIGamePlayer/GoldPanel/Text_Money"));
        // Giving money starts a countdown that reads 07:59:59 after half a second and hides the
        // give button.
        play.Do("tap NormalRoot/UIGamePlayer/Button_GiveMoney", "wait 0.5");
        Assert.Equal("07:59:59", Play.Text("NormalRoot/UIGamePlayer/Image_Received/Text_Time"));
        Assert.False(Play.Shown("NormalRoot/UIGamePlayer/Button_GiveMoney"));
        play.Do("tap NormalRoot/UIGamePlayer/Button_StartGame", "wait 1");
        Assert.True(Play.Shown(Play.Run));
        Assert.False(Play.Shown("NormalRoot/UIGamePlayer"));
    }

    [Fact]
    public void TeachTakesThreeCardsThenContinuesIntoAGame()
    {
        if (Fresh.Outside(this)) return;
        Play play = new Play(Play.Save());
        // Each tutorial stage sets the finger animator's bool named by its number and shows the
        // matching Static_Text.
        UIManager.Instance.ShowPage<UIGameTeach>();
        play.Do("wait 1");
        Animator finger = Play.Find("NormalRoot/UIGameTeach/Image_Finger").GetComponent<Animator>();
        Assert.True(finger.GetBool("1"));
        Assert.True(Play.Shown("NormalRoot/UIGameTeach/Static_Text_01"));
        play.Do("drag " + Play.FrontCard + " 0,-300", "wait 1");
        Assert.False(Play.Shown("NormalRoot/UIGameTeach/Button_Continue"));
        play.Do("drag " + Play.FrontCard + " -200,-300", "wait 1.5");
        play.Do("tap " + Play.FrontCard, "wait 1.5");
        Transform hand = Play.Find("NormalRoot/UIGameTeach/Anchors_Center/CardFrame");
        // After two drags and a tap, four cards are expected to remain active in the teaching
        // hand.
        Assert.Equal(4, Enumerable.Range(0, hand.childCount).Count(i => hand.GetChild(i).gameObject.activeSelf));
        play.Do("drag " + Play.FrontCard + " -200,-300", "wait 1.5");
        Assert.True(finger.GetBool("2"));
        Assert.True(Play.Shown("NormalRoot/UIGameTeach/Static_Text_02"));
        play.Do("drag " + Play.FrontCard + " 0,-300", "wait 1.5");
        Assert.True(finger.GetBool("3"));
        Assert.True(Play.Shown("NormalRoot/UIGameTeach/Static_Text_03"));
        // After the third stage the card frame hides, and Continue leads into a run with a
        // five-card hand.
        Assert.False(Play.Shown("NormalRoot/UIGameTeach/Anchors_Center/CardFrame"));

        play.Do("tap NormalRoot/UIGameTeach/Button_Continue", "wait 1");
        Assert.False(Play.Shown("NormalRoot/UIGameTeach"));
        Assert.True(Play.Shown(Play.Run));
        Assert.Equal(5, Play.Cards().Length);
    }
}
