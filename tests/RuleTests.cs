/*
 * Covers the edge cases behind the features: prices that fall short, the ends of the character
 * list and the shop pages, and the swipe thresholds. It also checks raising the best score, the
 * score band where the time scale climbs, and which deaths bring up a prompt. Some tests set saved
 * prefs or Main's score directly mid-run to reach a branch without playing up to it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests : Game {

    [Fact]
    public void AnUnlockShortOfEitherPriceTakesNothing() {
        // First 99 coins is one short of Wormy's 100, then 9 gems is one short of 10. Each failure
        // leaves both balances, ownership and the buttons as they were, plays Error.mp3 once and
        // starts no run.
        Start("Level", "coins\t99", "gems\t20");
        Run("swipe left", "click UnlockNow");
        Assert.Equal(99, PlayerPrefs.GetInt("coins"));
        Assert.Equal(20, PlayerPrefs.GetInt("gems"));
        PlayerPrefs.SetInt("coins", 100);
        PlayerPrefs.SetInt("gems", 9);
        Run("click UnlockNow");
        Assert.Equal(100, PlayerPrefs.GetInt("coins"));
        Assert.Equal(9, PlayerPrefs.GetInt("gems"));
        Assert.Equal("", PlayerPrefs.GetString("Wormy"));
        Assert.True(Shown("UnlockNow") && !Shown("PlayNow"));
        Assert.Equal(2, output.ToString().Split('\n').Count(l => l == "sound: Resources/Audio/Error.mp3"));
        Assert.False(Main.Play);
    }

    [Fact]
    public void BrowsingStopsAtBothEndsAndIgnoresShortDrags() {
        Start("Level");
        // On the first character a right swipe does nothing, not even the swipe sound.
        Run("swipe right");
        Assert.Equal("1 / 3  Sheepy", Text("CharacterName"));
        Assert.DoesNotContain("Swipe2.mp3", output.ToString());
        // A 150-unit drag is too short to count as a swipe.
        Run("swipe left 150");
        Assert.Equal("1 / 3  Sheepy", Text("CharacterName"));
        // Three left swipes from the first of three stop at Chicky, saved as index 2.
        Run("swipe left", "swipe left", "swipe left");
        Assert.Equal("3 / 3  Chicky", Text("CharacterName"));
        Assert.Equal(2, PlayerPrefs.GetInt("Character"));
    }

    [Theory]
    [InlineData(-300f, 0f, ESwipeDirection.Left)]
    [InlineData(300f, 0f, ESwipeDirection.Right)]
    [InlineData(-150f, 0f, ESwipeDirection.Tap)]
    [InlineData(-50f, 300f, ESwipeDirection.Up)]
    public void SwipeControllerTellsTheDragApart(float x, float y, ESwipeDirection direction) {
        Start("shop");
        // The pointer is pressed, then released at the offset a frame later. A 300 horizontal move
        // reads as Left or Right, 150 only as Tap, and a mostly vertical 300 as Up even with 50
        // sideways. The direction lasts one frame, then returns to None.
        Engine.Press(540f, 960f);
        Engine.Frame();
        Engine.Release(540f + x, 960f + y);
        Engine.Frame();
        Assert.Equal(direction, SwipeController.swipeDirection);
        Assert.Equal(direction == ESwipeDirection.Left, SwipeController.isLeft());
        Assert.Equal(direction == ESwipeDirection.Right, SwipeController.isRight());
        Engine.Frame();
        Assert.Equal(ESwipeDirection.None, SwipeController.swipeDirection);
    }

    [Fact]
    public void BestIsRaisedWhenBeaten() {
        Start("Level", "Best\t4");
        Run("click PlayNow");
        // Forcing a score of 7 above the seeded best of 4 makes the death save 7 as the new best.
        Main.instance.CurrentScoreInt = 7;
        Run("hit enemy", "wait 1");
        Assert.Equal("BEST: 7", Text("BestScore"));
        Assert.Equal(7, PlayerPrefs.GetInt("Best"));
    }

    [Fact]
    public void TheSpeedUpRunsFromElevenToThirtyNine() {
        Start("Level");
        Run("click PlayNow");
        // Each probe sets the score, calls AddToScore once and records the change in time scale.
        // With the score set to 10 or 38 it rises 0.07, and with 9 or 39 it does not move.
        float[] rises = new[] { 9, 10, 38, 39 }.Select(score => {
            Main.instance.CurrentScoreInt = score;
            float before = Time.timeScale;
            Main.instance.AddToScore();
            return Time.timeScale - before;
        }).ToArray();
        Assert.Equal(0f, rises[0]);
        // Compared to four decimal places, since the time scale is a float.
        Assert.Equal(0.07f, rises[1], 4);
        Assert.Equal(0.07f, rises[2], 4);
        Assert.Equal(0f, rises[3]);
    }

    [Fact]
    public void TheFifthAndEleventhDeathsPrompt() {
        Start("Level", "DeathCount\t4");
        Run("click PlayNow", "hit enemy", "wait 1");
        Assert.True(Shown("WatchVideo") && !Shown("FollowTwitter"));
        // The fifth death also plays MagicalNotification.mp3, and WatchVideoClose hides the panel.
        Assert.Contains("sound: Resources/Audio/MagicalNotification.mp3", output.ToString());
        Run("click WatchVideoClose");
        Assert.False(Shown("WatchVideo"));
        // Setting DeathCount to 10 makes the next death the eleventh, which shows the other prompt
        // in place of WatchVideo.
        PlayerPrefs.SetInt("DeathCount", 10);
        Run("click PlayAgainButton", "wait 0.1", "hit enemy", "wait 1");
        Assert.True(Shown("FollowTwitter") && !Shown("WatchVideo"));
        Run("click FollowTwitterClose");
        Assert.False(Shown("FollowTwitter"));
    }

    [Fact]
    public void TheShopStopsAtItsLastAndFirstPanels() {
        Start("shop");
        // A right swipe on the first panel neither moves the strip nor plays a sound.
        Run("swipe right", "wait 0.2");
        Assert.Equal(-1080f, Panel());
        Assert.DoesNotContain("swipe.mp3", output.ToString());
        // Fifteen left swipes from the first page reach the sixteenth at -16 × 1080. There the
        // right arrow dims and a further swipe is ignored.
        for (int page = 1; page < 16; page++) Run("swipe left", "wait 0.2");
        Assert.Equal(-16 * 1080f, Panel());
        Assert.Equal(0.2f, Alpha("RightArrow"));
        Run("swipe left", "wait 0.2");
        Assert.Equal(-16 * 1080f, Panel());
    }

    [Fact]
    public void ALaserShortOfGemsShowsNotEnough() {
        // 99 gems fall short of Rainbow's price, so NotEnoughModal opens, the gems stay and the
        // label still reads BUY. After the modal is closed, DefaultBuy still buys Default.
        Start("shop", "gems\t99");
        Run("click RainbowBuy");
        Assert.True(Shown("NotEnoughModal"));
        Assert.Equal(99, PlayerPrefs.GetInt("gems"));
        Assert.Equal("B U Y", Text("RainbowBuyLabel"));
        Run("click NotEnoughModalClose", "click DefaultBuy");
        Assert.False(Shown("NotEnoughModal"));
        Assert.Equal("purchased", PlayerPrefs.GetString("LaserDefault"));
    }
}
