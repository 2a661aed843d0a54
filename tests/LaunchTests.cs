/*
 * Starts a game with no save, checks the menu's starting diamonds, score, box sprite, timer and
 * saved level, then relaunches a separate Player process on the same data folder.
 */
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FreshSaveShowsMenuAndLaterLaunchKeepsIt()
    {
        if (Fresh.Outside(this)) return;
        Play play = new Play();
        play.Do("wait 1");
        Assert.Equal("40", Play.Text(Play.Menu + "Anchors_UpRight/Diamond/Text_Num"));
        Assert.Equal("0", Play.Text(Play.Menu + "Anchors_Up/Score/Text_Score"));
        Assert.Equal("Num_05", Play.Sprite(Play.Menu + "Anchors_Up/MAX_Box/Image_Box"));
        // The timer may tick once before this check, so either value passes.
        Assert.Matches("^(5:00|4:59)$", Play.Text(Play.Menu + "Anchors_UpRight/Button_FreeDiamond/Text_Time"));
        Assert.Equal(1, play.Saved("PlayerLevel"));

        string relaunch = Play.Launch(play.Data, "wait 1", "screen");
        // The relaunch is expected to keep 40 diamonds and print no FirstLogin.
        Assert.Contains("Diamond/Text_Num 450,1000 150x80 text \"40\"", relaunch);
        Assert.DoesNotContain("FirstLogin", relaunch);
    }
}
