/*
 * Drives each player-facing feature end to end through the Game base. Start opens a scene and
 * seeds saved prefs from tab-separated key and value strings, and Run feeds scripted steps such as
 * waits, taps, swipes, clicks, collisions and messages. The asserts then read saved prefs, UI text
 * and visibility, engine state and the captured output log. Within a test the steps run in order,
 * and later asserts depend on what earlier steps left behind.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// One test for each job of shared/jobs.md, played as a user would.
public class JobTests : Game {

    [Fact]
    public void IntroLoadsTheLevelAfterFifteenSeconds() {
        // The fifteen seconds are bracketed: at 14.5 s only intro is loaded, and one second later
        // the Level and UI scenes have replaced it.
        Start("intro");
        Run("wait 14.5");
        Assert.Equal(new[] { "intro" }, Engine.loadedScenes);
        Run("wait 1");
        Assert.Equal(new[] { "Level", "UI" }, Engine.loadedScenes);
    }

    [Fact]
    public void GameStartSeedsSheepyAndShowsTheMenu() {
        // A first launch with 5 coins and 3 gems must select Sheepy and mark it purchased, load
        // Level plus UI, and log a session line and a screen line built from best, coins, gems and
        // character. It also leaves the time scale at 7 on the menu.
        Start("Level", "coins\t5", "gems\t3");
        Assert.Equal("Sheepy", PlayerPrefs.GetString("CharacterName"));
        Assert.Equal("purchased", PlayerPrefs.GetString("Sheepy"));
        Assert.Equal(new[] { "Level", "UI" }, Engine.loadedScenes);
        Assert.Contains("analytics: session started", output.ToString());
        Assert.Contains("analytics: screen Best: 0 | Coins: 5 | Gems: 3 | Character: Sheepy", output.ToString());
        Assert.Equal("5", Text("CoinCount"));
        Assert.Equal("3", Text("GemCount"));
        Assert.True(Shown("UIStart"));
        Assert.False(Shown("HomeButton"));
        // Before any run there is exactly one track section, at z = -30.
        Assert.Equal(-30f, Copies("Section").Single().transform.position.z);
        Assert.Equal(7f, Time.timeScale);
        // Restarting with init set to false opens the menu on the second of three characters,
        // Wormy, already playable.
        Start("Level", "init\tfalse");
        Assert.Equal("2 / 3  Wormy", Text("CharacterName"));
        Assert.True(Shown("PlayNow") && !Shown("UnlockNow"));
    }

    [Fact]
    public void EscapeQuitsAndTheSaveStays() {
        Start("Level", "coins\t5");
        // Touching a coin raises the 5 coins to 6 before escape quits, and the Host.Start reload
        // from SaveFile shows that the 6 was kept.
        Run("touch coin", "key escape");
        Assert.True(Engine.quit);
        Host.Start("Level", SaveFile);
        Assert.Equal("6", Text("CoinCount"));
    }

    [Fact]
    public void SwipesBrowseTheCharacters() {
        Start("Level");
        // A left swipe moves to the next character and saves its name. Wormy is locked, so the
        // price panel shows 100 coins and 10 gems in place of PlayNow, and the Swipe2 sound plays.
        Run("swipe left");
        Assert.Equal("2 / 3  Wormy", Text("CharacterName"));
        Assert.Equal("Wormy", PlayerPrefs.GetString("CharacterName"));
        Assert.Equal("100", Text("CoinPrice"));
        Assert.Equal("10", Text("GemPrice"));
        Assert.True(Shown("UnlockNow") && Shown("Price") && !Shown("PlayNow"));
        Assert.Contains("sound: Resources/Audio/Swipe2.mp3", output.ToString());
        // Swiping right returns to Sheepy, owned since game start, so the price is hidden again.
        Run("swipe right");
        Assert.Equal("1 / 3  Sheepy", Text("CharacterName"));
        Assert.True(Shown("PlayNow") && !Shown("UnlockNow") && !Shown("Price"));
    }

    [Fact]
    public void UnlockTakesBothPrices() {
        Start("Level", "coins\t150", "gems\t20");
        // With 150 coins and 20 gems, unlocking Wormy takes both prices at once: 150 - 100 = 50
        // coins and 20 - 10 = 10 gems, and the coin label follows.
        Run("swipe left", "click UnlockNow");
        Assert.Equal(50, PlayerPrefs.GetInt("coins"));
        Assert.Equal(10, PlayerPrefs.GetInt("gems"));
        Assert.Equal("50", Text("CoinCount"));
        Assert.Equal("purchased", PlayerPrefs.GetString("Wormy"));
        Assert.True(Shown("PlayNow") && !Shown("UnlockNow"));
        Assert.Contains("sound: Resources/Audio/Notification.mp3", output.ToString());
    }

    [Fact]
    public void PlayNowStartsARun() {
        Start("Level");
        // PlayNow swaps the menu for the HomeButton, launches the character with velocity (-3.5,
        // 6, 0) and moves the camera to its run position.
        Run("click PlayNow");
        Assert.True(Shown("HomeButton"));
        Assert.False(Shown("UIStart"));
        Assert.Equal(new Vector3(-3.5f, 6f, 0f), Velocity());
        Assert.Equal(new Vector3(-12f, 10.7f, -5f), Camera.main.transform.position);
    }

    [Fact]
    public void LandingSetsTheLaneAndATapHops() {
        Start("Level");
        // Hitting the down platform snaps x to -2.5 and sets a bounce of (0, 4, -2). A tap from
        // that lane hops toward +x with 3.5.
        Run("click PlayNow", "hit down");
        Assert.Equal(-2.5f, Character.instance.transform.position.x);
        Assert.Equal(new Vector3(0f, 4f, -2f), Velocity());
        Run("tap");
        Assert.Equal(new Vector3(3.5f, 6f, -2f), Velocity());
        // From the up platform at x = 2, the tap hops the other way, -3.5, and keeps the -2
        // forward speed.
        Run("hit up", "tap");
        Assert.Equal(2f, Character.instance.transform.position.x);
        Assert.Equal(new Vector3(-3.5f, 6f, -2f), Velocity());
        // With the body at rest, a tap leaves the zero velocity unchanged.
        Character.instance.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Run("tap");
        Assert.Equal(Vector3.zero, Velocity());
    }

    [Fact]
    public void PickupsCountAndMarkersPlaceTrack() {
        Start("Level");
        // Each pickup adds one to its saved count and its label. The SpawnTrack marker places a
        // second section 30 units further on, at z = -60.
        Run("click PlayNow", "touch coin", "touch gem", "touch SpawnTrack");
        Assert.Equal(1, PlayerPrefs.GetInt("coins"));
        Assert.Equal("1", Text("CoinCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("gems"));
        Assert.Equal("1", Text("GemCount"));
        Assert.Equal(new[] { -30f, -60f }, Copies("Section").Select(s => s.transform.position.z));
    }

    [Fact]
    public void ScoreRisesOnlyDuringALiveRun() {
        Start("Level");
        // Two seconds on the menu score nothing. Once a run starts the score gains one per second,
        // and after an enemy hit three more seconds leave it at 2.
        Run("wait 2");
        Assert.Equal("0", Text("CurrentScore"));
        Run("click PlayNow", "wait 1");
        Assert.Equal("1", Text("CurrentScore"));
        Run("wait 1");
        Assert.Equal("2", Text("CurrentScore"));
        Run("hit enemy", "wait 3");
        Assert.Equal("2", Text("CurrentScore"));
    }

    [Fact]
    public void CameraAndColliderTrackFollowThePlayer() {
        Start("Level");
        // With the player moved to z = -40, after 0.1 s the camera sits at the same z, offset
        // -4.74 in x and +2.5 in y, and ColliderTrack shares that z.
        Character.instance.transform.position = new Vector3(2f, 4f, -40f);
        Run("wait 0.1");
        Assert.Equal(new Vector3(-2.74f, 6.5f, -40f), Camera.main.transform.position);
        Assert.Equal(-40f, GameObject.Find("ColliderTrack").transform.position.z);
    }

    [Fact]
    public void CloudsComeEveryNinetySeconds() {
        Start("Level");
        GameObject cloud = Copies("Cloud").Single();
        // The one cloud present at start is parented under CloudBackground and placed at one of
        // two x positions.
        Assert.Equal("CloudBackground", cloud.transform.parent.gameObject.name);
        Assert.Contains(cloud.transform.position.x, new[] { 1615f, 184.4f });
        // There is still one cloud at 12.5 s and a second one by 13 s.
        Run("wait 12.5");
        Assert.Single(Copies("Cloud"));
        Run("wait 0.5");
        Assert.Equal(2, Copies("Cloud").Length);
    }

    [Fact]
    public void AnEnemyKillsAndPlayAgainShowsTheScore() {
        Start("Level", "Best\t4");
        // An enemy hit removes the object tagged Character and spawns one Shatter. It also drops
        // the time scale to 3, counts the death and freezes the character's position.
        Run("click PlayNow", "hit enemy");
        Assert.Null(GameObject.FindWithTag("Character"));
        Assert.Single(Copies("Shatter"));
        Assert.Equal(3f, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("DeathCount"));
        Assert.True(Character.instance.GetComponent<Rigidbody>().constraints.HasFlag(RigidbodyConstraints.FreezePosition));
        // The score screen is still hidden at 0.6 s and shown by 0.7 s, with the run's 0 beside
        // the seeded best of 4.
        Run("wait 0.6");
        Assert.False(Shown("PlayAgain"));
        Run("wait 0.1");
        Assert.Equal("SCORE: 0", Text("LastScore"));
        Assert.Equal("BEST: 4", Text("BestScore"));
    }

    [Fact]
    public void PlayAgainStartsANewRunAtOnce() {
        Start("Level");
        // After a death, PlayAgainButton relaunches at once with the same velocity as PlayNow, and
        // the score starts over from 0.
        Run("click PlayNow", "wait 2", "hit enemy", "wait 1", "click PlayAgainButton", "wait 0.1");
        Assert.Equal(new Vector3(-3.5f, 6f, 0f), Velocity());
        Assert.True(Shown("HomeButton"));
        Assert.Equal("0", Text("CurrentScore"));
        Run("wait 1");
        Assert.Equal("1", Text("CurrentScore"));
    }

    [Fact]
    public void HomeShattersThenReloadsIntoTheMenu() {
        Start("Level");
        // HomeButton also shatters the character. Main.Play stays true at 0.9 s and is false by
        // 1.1 s, when the menu is back.
        Run("click PlayNow", "click HomeButton");
        Assert.Single(Copies("Shatter"));
        Run("wait 0.9");
        Assert.True(Main.Play);
        Run("wait 0.2");
        Assert.False(Main.Play);
        Assert.True(Shown("UIStart") && !Shown("HomeButton"));
        // Starting from the dead state, HomeButton reaches the menu within 0.1 s.
        Run("click PlayNow", "hit enemy", "click HomeButton", "wait 0.1");
        Assert.True(Shown("UIStart") && !Shown("HomeButton"));
    }

    [Fact]
    public void TheRewardedVideoGivesTwentyFiveGems() {
        // Seeding DeathCount 4 makes this death the fifth, which brings up the WatchVideo panel.
        Start("Level", "DeathCount\t4", "gems\t40");
        Run("click PlayNow", "hit enemy", "wait 1");
        // A skipped ad grants nothing and keeps the panel open. A finished one shows
        // rewardedVideoZone, adds 25 gems (40 to 65), updates the label and hides the panel.
        Advertisement.result = ShowResult.Skipped;
        Run("click WatchVideoButton");
        Assert.Equal(40, PlayerPrefs.GetInt("gems"));
        Assert.True(Shown("WatchVideo"));
        Advertisement.result = ShowResult.Finished;
        Run("click WatchVideoButton");
        Assert.Contains("ad: showing rewardedVideoZone", output.ToString());
        Assert.Equal(65, PlayerPrefs.GetInt("gems"));
        Assert.Equal("65", Text("GemCount"));
        Assert.False(Shown("WatchVideo"));
    }

    [Fact]
    public void CoinErrorShowsNotEnough() {
        Start("Level");
        // Sending CoinError to the UI object is enough on its own to show NotEnough.
        Run("send UI CoinError");
        Assert.True(Shown("NotEnough"));
    }

    [Fact]
    public void TheShopOpensOnTheFirstPanel() {
        // The shop strip starts at -1080, showing the first panel, and the children of Laser1 sit
        // 1080 apart.
        Start("shop", "LaserDefault\tpurchased", "LaserCandy\tpurchased", "Laser\tCandy");
        Assert.Equal(-1080f, Panel());
        Assert.Equal(new[] { 1080f, 2160f, 3240f }, GameObject.Find("Laser1").transform.Cast<Transform>().Take(3).Select(t => t.GetComponent<RectTransform>().anchoredPosition.x));
        // An arrow alpha of 0.2 marks an end with no further page, and 1 marks a page still
        // available.
        Assert.Equal(0.2f, Alpha("LeftArrow"));
        Assert.Equal(1f, Alpha("RightArrow"));
        // Owned lasers read ACTIVATE, while the one named by the Laser pref reads ACTIVE.
        Assert.Equal("A C T I V A T E", Text("DefaultBuyLabel"));
        Assert.Equal("A C T I V E", Text("CandyBuyLabel"));
    }

    [Fact]
    public void SwipesPageTheShop() {
        Start("shop");
        // Each swipe moves one 1080-wide page, and the wait lets the slide finish.
        Run("swipe left", "wait 0.2");
        Assert.Equal(-2160f, Panel());
        Assert.Equal(1f, Alpha("LeftArrow"));
        Assert.Contains("sound: Resources/Audio/swipe.mp3", output.ToString());
        Run("swipe right", "wait 0.2");
        Assert.Equal(-1080f, Panel());
        // Two swipes in a row before a wait move only one page, from -1080 to -2160.
        Run("swipe left", "swipe left", "wait 0.2");
        Assert.Equal(-2160f, Panel());
    }

    [Fact]
    public void BuyingALaserTakesItsPrice() {
        Start("shop", "gems\t60");
        // With 60 gems, buying Candy leaves 10, so it costs 50. It becomes owned but not active,
        // so its label reads ACTIVATE.
        Run("click CandyBuy");
        Assert.Equal(10, PlayerPrefs.GetInt("gems"));
        Assert.Equal("10", Text("GemCount"));
        Assert.Equal("purchased", PlayerPrefs.GetString("LaserCandy"));
        Assert.Equal("A C T I V A T E", Text("CandyBuyLabel"));
        Assert.Contains("sound: Resources/Audio/item.mp3", output.ToString());
    }

    [Fact]
    public void ActivatingALaserSavesIt() {
        Start("shop", "LaserDefault\tpurchased", "LaserCandy\tpurchased", "Laser\tCandy");
        // Activating Default writes it to the Laser pref and moves the ACTIVE label from Candy to
        // Default.
        Run("click DefaultBuy");
        Assert.Equal("Default", PlayerPrefs.GetString("Laser"));
        Assert.Equal("A C T I V E", Text("DefaultBuyLabel"));
        Assert.Equal("A C T I V A T E", Text("CandyBuyLabel"));
    }

    [Fact]
    public void BackReturnsToTheMenu() {
        Start("shop");
        // Back reloads Level and UI and lands on the menu.
        Run("click Back", "wait 0.1");
        Assert.Equal(new[] { "Level", "UI" }, Engine.loadedScenes);
        Assert.True(Shown("UIStart"));
    }

    [Fact]
    public void TheSoundCheckPlaysBothSounds() {
        Start("Level");
        // Both sound paths of AudioCenterController, the built-in one and the plugin one, leave a
        // line in the output.
        Run("send AudioCenterController playUnitySound", "send AudioCenterController playPluginSound");
        Assert.Contains("unity sound: 0", output.ToString());
        Assert.Contains("sound: Resources/ExampleSound/enemyKilled.wav", output.ToString());
    }
}
