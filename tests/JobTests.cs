/*
 * Drives the game with text commands through Host.Run: scene loads, level starts, button clicks,
 * trigger touches and leaves, held keys and axes, and waits in seconds. It then checks the results
 * in the static engine state, in preferences and in the console output, which the tests capture.
 * Each test starts from a cleared preference store and a fresh menu load, so counters such as the
 * number of starts begin from one known value. The helpers build on each other: Play starts a
 * level and dismisses its instruction, Win plays a level and then touches all of its objectives,
 * and Roll samples the hull while time passes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time, each from a fresh load of the menu.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Collects everything the game writes to the console, such as ad, store, sound and map lines,
    /// so the tests can search it or count matches in it.
    /// </summary>
    StringWriter output = new StringWriter();

    public JobTests()
    {
        // Clearing the stored preferences makes the menu load below count as the first start, and
        // the rating and level tests depend on that.
        PlayerPrefs.DeleteAll();
        Engine.quit = false;
        Console.SetOut(output);
        // The bare key command and the centred axis leave no input held from an earlier test, and
        // loading scene 1 opens the menu.
        Run("key", "axis 0 0", "load 1");
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
    }

    static GameObject Find(string name)
    {
        return Engine.Find(name);
    }

    static void Play(int level)
    {
        // Without HideInstruction the level stays behind its instruction panel, with time scale 0
        // and audio paused, so nothing would move or count down.
        Run("level " + level, "click LevelManager HideInstruction");
    }

    string Said
    {
        get { return output.ToString(); }
    }

    int Count(string text)
    {
        // Splitting on the text gives one more piece than there are matches, so "aXbX" split on
        // "X" gives three pieces, which counts as 2.
        return Said.Split(text).Length - 1;
    }

    static bool Active(string name)
    {
        return Find(name).activeInHierarchy;
    }

    // The diver touches each of the level's objectives, which wins it.
    static void Win(int level)
    {
        Play(level);
        // The trailing underscore keeps level 1 from matching "Objective10_" names. The matches
        // are copied into an array before any touch runs.
        foreach (GameObject o in Engine.objects.Where(o => o.name.StartsWith("Objective" + level + "_")).ToArray())
            Run("touch " + o.name + " Diver");
        // The result panel appears only after a delay of about two seconds, so the 2.1-second wait
        // lets it show.
        Run("wait 2.1");
    }

    // The largest roll of the ship's hull over six seconds.
    static float Roll()
    {
        float roll = 0;
        // Sixty samples 0.1 seconds apart cover six seconds. localRotation.z is the quaternion
        // component, sin of half the roll angle, so 0.0135 corresponds to about 1.5 degrees.
        for (int i = 0; i < 60; i++)
        {
            Run("wait 0.1");
            roll = Math.Max(roll, Math.Abs(Find("ShipHull").transform.localRotation.z));
        }
        return roll;
    }

    [Fact]
    public void MenuOpensWithAdsResetsTimeAndCountsEveryStart()
    {
        // Carriage returns are removed so that this exact menu ad sequence also matches when the
        // console writes Windows line endings.
        Assert.Contains("Ads: hide banner\nAds: show banner\nAds: show ad 0\nAds: screen MainMenu", Said.Replace("\r", ""));
        // Returning from a level to the menu must restore time scale 1 and unpause audio. The
        // second menu load raises RateUs from 1 to 2.
        Run("level 1", "load 1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
        Assert.False(Active("ExitDialog"));
        Assert.Equal(2, Preferences.Instance.RateUs);
    }

    [Fact]
    public void MenuButtonsOpenTheirPagesAndStoreTheRatingAnswer()
    {
        // The rating answer is stored in isRate: RateUsBtn sets it to 1, RateLater sets it to 0,
        // and SendMail sets it back to 1.
        Run("click MainMenu MoreFunBtn", "click MainMenu RateUsBtn");
        Assert.Equal(1, Preferences.Instance.isRate);
        Run("click MainMenu RateLater");
        Assert.Equal(0, Preferences.Instance.isRate);
        Run("click MainMenu SendMail");
        Assert.Equal(1, Preferences.Instance.isRate);
        Assert.Contains("OpenURL https://example.com/more-fun", Said);
        Assert.Contains("OpenURL https://example.com/rate", Said);
        Assert.Contains("OpenURL mailto:support@example.com?subject=Feeback&body=", Said);
        Run("click MainMenu PlayBtn");
        Assert.Equal(2, Application.loadedLevel);
        Run("load 1", "click MainMenu Exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void RemoveAdsAsksTheStoreWhichLeavesAdsOn()
    {
        // The purchase is only requested and never completes, and there is nothing to restore, so
        // RemoveAds stays 0.
        Run("click MainMenu RemoveAdsUp", "click MainMenu RestorePurchases");
        Assert.Contains("Store: buying remove_ads", Said);
        Assert.Contains("Ads: event ButtonClick/MainMenu/RemoveAdsBtn/0", Said);
        Assert.Contains("Store: no purchases to restore", Said);
        Assert.Equal(0, Preferences.Instance.RemoveAds);
    }

    [Fact]
    public void RatingDialogShowsOnTheThirdStartAndTakesOnlyItsWords()
    {
        // The constructor's load was start 1 and this is start 2, so the dialog is still hidden.
        Run("load 1");
        Assert.False(Active("RateUsDialog"));
        // Start 3 shows the dialog and resets the play counter to 0. "maybe" is not one of its
        // words, so the dialog stays open.
        Run("load 1", "click RatingDialog eventHandler maybe");
        Assert.True(Active("RateUsDialog"));
        Assert.Equal(0, PlayerPrefs.GetInt(RatingDialog.PREF_NO_OF_TIMES_PLAYED));
        Run("click RatingDialog eventHandler yes");
        Assert.False(Active("RateUsDialog"));
        Assert.Equal(RatingDialog.RATING_RESPONSE_RATEUS, PlayerPrefs.GetInt(RatingDialog.PREF_RATING_RESPONSE));
        Assert.Contains("OpenURL https://example.com/rate", Said);
    }

    [Theory]
    [InlineData("later", 3)]
    [InlineData("no", 6)]
    [InlineData("yes", 10)]
    public void RatingDialogReturnsAfterTheIntervalOfItsAnswer(string answer, int starts)
    {
        // The dialog appears on start 3 and the answer is given there. It then stays hidden for
        // starts minus one further loads and shows again on the next load: for "later", that is
        // two hidden loads and the third shows it.
        Run("load 1", "load 1", "click RatingDialog eventHandler " + answer);
        for (int i = 1; i < starts; i++)
        {
            Run("load 1");
            Assert.False(Active("RateUsDialog"));
        }
        Run("load 1");
        Assert.True(Active("RateUsDialog"));
    }

    [Fact]
    public void BackKeyOpensTheExitDialogWhoseAdButtonOpensItsAd()
    {
        // Escape is held for 0.1 seconds and then released. The menu's exit dialog opens a link
        // that ends with its image's sprite.
        Run("key Escape", "wait 0.1", "key", "click ExitDialog OnAdsButtonClick");
        Assert.Contains("OpenURL https://example.com/" + Find("ExitDialog").GetComponent<Image>().sprite, Said);
        // During a level the same key opens the in-game exit panel instead.
        Run("level 1", "key Escape", "wait 0.1");
        Assert.True(Active("GameExit"));
    }

    [Fact]
    public void LevelStartSetsUpTheLevelBehindItsInstruction()
    {
        // Level 3 is underwater: it has the diver, the spear and the underwater sky, and there is
        // no ship or timer.
        Run("level 3");
        Assert.Equal("UnderwaterSky", RenderSettings.skybox.name);
        Assert.True(Active("Diver") && Active("Spear") && Active("SpearButton") && Active("Level3"));
        Assert.False(Active("Ship") || Active("FightButton") || Active("Timer"));
        Assert.Equal(0, Find("Joystick").GetComponent<CanvasGroup>().alpha);
        Assert.Equal("PlayerTarget", Find("MiniMap").GetComponent<bl_MiniMap>().m_Target.name);
        Assert.Equal(Find("Spawn3").transform.position, Find("Diver").transform.position);
        // Level 3 has two objectives to reach.
        Assert.Equal(2, GameManager.Instance.Objectives);
        Assert.Equal("Level 3: reach every target", Find("InstructionText").GetComponent<Text>().text);
        Assert.True(Active("InstructionPanel") && AudioListener.pause);
        Assert.Equal(0, Time.timeScale);
        // Starting the level hides the banner and reports the level as the current screen.
        Assert.Contains("Ads: hide banner\nAds: screen Current Level3", Said.Replace("\r", ""));
        Run("click LevelManager HideInstruction");
        Assert.False(Active("InstructionPanel") || AudioListener.pause);
        Assert.Equal(1, Time.timeScale);

        // Level 5 is underwater but has no spear.
        Run("level 5");
        Assert.False(Active("Spear"));
        // Level 1 is on the surface: the ship sits at Spawn1 with the beach and the jump button,
        // and the map follows the boat target.
        Run("level 1");
        Assert.Equal("NormalSky", RenderSettings.skybox.name);
        Assert.True(Active("Ship") && Active("Beach") && Active("JumpButton"));
        Assert.False(Active("Underwater") || Active("PlayerHolder"));
        Assert.Equal(1, Find("Joystick").GetComponent<CanvasGroup>().alpha);
        Assert.Equal("BoatTarget", Find("MiniMap").GetComponent<bl_MiniMap>().m_Target.name);
        Assert.Equal(Find("Spawn1").transform.position, Find("Ship").transform.position);
    }

    [Fact]
    public void TimerCountsDownTurnsRedAndLosesOnceAtZeroThenFreezes()
    {
        Play(4);
        Text timer = Find("TimerText").GetComponent<Text>();
        // After 0.02 seconds the display already reads 01:29.
        Run("wait 0.02");
        Assert.Equal("01:29", timer.text);
        // After 73.02 seconds it reads 00:16 and is still white. One more second turns it red and
        // starts the countdown sound.
        Run("wait 73");
        Assert.Equal("00:16", timer.text);
        Assert.Equal(Color.white, timer.color);
        Run("wait 1");
        Assert.Equal(Color.red, timer.color);
        Assert.True(Active("CountDownSFX"));
        // At 89.02 seconds the status is already Loose and the sound has stopped, but the failed
        // panel waits another 2.1 seconds. The failure clip plays only once and the clock stays
        // frozen at 00:00.
        Run("wait 15");
        Assert.Equal("Loose", GameManager.Instance.GameStatus);
        Assert.False(Active("CountDownSFX") || Active("LevelFailed"));
        Run("wait 2.1");
        Assert.True(Active("LevelFailed"));
        Assert.Equal("00:00", timer.text);
        Assert.Equal(1, Count("PlayOneShot LevelFailedClip"));
        Assert.Contains("Ads: show ad 3", Said);
        Assert.Equal(0, Time.timeScale);

        // A win in the last second stops the timer before it can mark a loss.
        Play(4);
        Run("wait 88.5", "touch Objective4_1 Diver", "touch Objective4_2 Diver", "touch Objective4_3 Diver", "wait 2.1");
        Assert.True(Active("LevelComplete"));
    }

    [Fact]
    public void WinningSilencesTheSceneThenShowsTheResultAndUnlocksTheNextLevel()
    {
        Play(1);
        // Touching all three objectives with the boat target wins level 1. The completion clip
        // plays at once, while the background sound goes off and the panel waits.
        Run("touch Objective1_1 BoatTarget", "touch Objective1_2 BoatTarget", "touch Objective1_3 BoatTarget");
        Assert.Contains("PlayOneShot LevelCompleteClip", Said);
        Assert.False(Active("BackgroundSFX") || Active("LevelComplete"));
        Run("wait 2.1");
        Assert.True(Active("LevelComplete"));
        // Winning level 1, the highest level unlocked, raises the stored level to 2.
        Assert.Equal(2, Preferences.Instance.Level);
        Assert.Contains("Ads: show ad 4", Said);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void OnlyTheHighestLevelUnlocksTheLastEndsTheGameAndRemovedAdsStayOff()
    {
        // With level 10 unlocked and ads removed, the output is cleared so that no earlier ad line
        // can satisfy the DoesNotContain check below.
        Preferences.Instance.Level = 10;
        Preferences.Instance.RemoveAds = 1;
        output.GetStringBuilder().Clear();
        Win(9);
        Assert.True(Active("LevelComplete"));
        Win(10);
        // Level 10 shows the final panel in place of the level panel and does not raise the stored
        // level past 10.
        Assert.True(Active("FinalComplete"));
        Assert.False(Active("LevelComplete"));
        Assert.Equal(10, Preferences.Instance.Level);
        // NextLevel on the last level keeps the current level at 10.
        Run("click LevelManager NextLevel", "load 1");
        Assert.Equal(10, GameManager.Instance.CurrentLevel);
        Assert.DoesNotContain("Ads: show", Said);

        // Winning level 2 while level 3 is unlocked leaves the stored level at 3.
        Preferences.Instance.Level = 3;
        Win(2);
        Assert.Equal(3, Preferences.Instance.Level);
    }

    [Fact]
    public void GameButtonsPauseResumeAndLoadBehindTheLoadingScreen()
    {
        Play(2);
        Run("click LevelManager PauseGame");
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.Contains("Ads: show ad 2", Said);
        Run("click LevelManager ResumeGame");
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
        GameObject loading = Find("LoadingScreen");
        // RetryLevel shows the loading screen and reports Level2 as the current screen a second
        // time, so the count is 2.
        Run("click LevelManager RetryLevel");
        Assert.True(loading.activeSelf);
        Assert.Equal(2, Count("Current Level2"));
        Run("click LevelManager NextLevel");
        Assert.Equal(3, GameManager.Instance.CurrentLevel);
        Assert.Contains("Current Level3", Said);
        Run("click LevelManager MainMenu");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void ObjectiveCountsOnceForItsTagsAndHidesASecondLater()
    {
        Play(4);
        // A robot does not count as touching an objective, so level 4 keeps all 3.
        Run("touch Objective4_1 Robot");
        Assert.Equal(3, GameManager.Instance.Objectives);
        // The spear and the diver both touch it, but it counts once, leaving 2. It stays visible
        // at 0.9 seconds and is hidden by 1.1.
        Run("touch Objective4_1 Spear", "touch Objective4_1 Diver", "wait 0.9");
        Assert.Equal(2, GameManager.Instance.Objectives);
        Assert.True(Active("Objective4_1"));
        Run("wait 0.2");
        Assert.False(Active("Objective4_1"));
    }

    [Fact]
    public void GarbageCountsOnceForThePunchLeavesTheMapAndGoesWithTheHand()
    {
        Play(7);
        Assert.True(Active("Basket") && Active("GarbageButton"));
        // At level 7 the diver's touch does not count; only the punch does.
        Run("touch Garbage1 Diver");
        Assert.Equal(2, GameManager.Instance.Objectives);
        // A second punch neither counts again nor removes the garbage from the map again. The
        // garbage is parented to the punch and is gone by 2.1 seconds.
        Run("touch Garbage1 Punch", "touch Garbage1 Punch");
        Assert.Equal(1, GameManager.Instance.Objectives);
        Assert.Equal(1, Count("MiniMap: Garbage1 leaves the map"));
        Assert.Same(Find("Punch").transform, Find("Garbage1").transform.parent);
        Run("wait 2.1");
        Assert.Null(Find("Garbage1"));
    }

    [Fact]
    public void SharkPatrolsChasesAndItsBitesLoseTheLevelOnceTheBarIsEmpty()
    {
        Play(3);
        Run("wait 2.1");
        // While patrolling, exactly one of the two waypoints is active.
        Assert.Single(new[] { "Waypoint1", "Waypoint2" }, Active);
        sharksMovement shark = Find("Shark").GetComponent<sharksMovement>();
        Run("touch SharkZone Diver");
        Assert.True(shark.chasePlayer);
        Run("click Shark FollowPath");
        Assert.False(shark.chasePlayer);

        Image health = Find("HealthBar").GetComponent<Image>();
        // Each bite takes 0.25 off the bar, so four bites empty it from 1 to 0 without losing the
        // level.
        Run("touch SharkMouth Diver");
        Assert.Equal(0.75f, health.fillAmount);
        Run("touch SharkMouth Diver", "touch SharkMouth Diver", "touch SharkMouth Diver");
        Assert.Null(GameManager.Instance.GameStatus);
        // By the sixth bite the level is lost. The failure clip still plays only once.
        Run("touch SharkMouth Diver", "touch SharkMouth Diver", "wait 2.1");
        Assert.Equal("Loose", GameManager.Instance.GameStatus);
        Assert.True(Active("LevelFailed"));
        Assert.Equal(1, Count("PlayOneShot LevelFailedClip"));
    }

    [Fact]
    public void ReachingTheShipFadesAndPutsThePlayerOnIt()
    {
        Play(2);
        CanvasGroup fader = Find("Fader").GetComponent<CanvasGroup>();
        // Boarding fades the screen. At 0.2 seconds the map still follows the diver, and by 0.4
        // seconds it follows the ship with the surface scene set up.
        Run("touch BoardingTrigger Diver", "wait 0.2");
        Assert.Equal("Diver", Find("MiniMap").GetComponent<bl_MiniMap>().m_Target.name);
        Run("wait 0.2");
        Assert.Equal("Ship", Find("MiniMap").GetComponent<bl_MiniMap>().m_Target.name);
        Assert.Equal("NormalSky", RenderSettings.skybox.name);
        Assert.True(Active("ShipCamera") && Active("Beach") && GameManager.Instance.playingBoatSound);
        Assert.False(Active("PlayerHolder") || Active("PlayerControls") || Active("Underwater") || Active("Bubbles1"));
        Assert.Equal(1, Find("Joystick").GetComponent<CanvasGroup>().alpha);
        // The fade reaches full alpha by 1.4 seconds and the beach target appears by 2.1 seconds.
        // The trigger leaves the map, and the fader is clear again by 3.2 seconds.
        Run("wait 1");
        Assert.Equal(1, fader.alpha);
        Run("wait 0.7");
        Assert.True(Active("BeachTarget"));
        Assert.False(Active("BoardingTrigger"));
        Assert.Contains("MiniMap: BoardingTrigger leaves the map", Said);
        Run("wait 1.1");
        Assert.Equal(0, fader.alpha);
    }

    [Fact]
    public void ShipStartsAtItsSpawnAndIsSteeredBobbingMoreWithSpeed()
    {
        // Before the instruction is dismissed, level 2 already places the ship at ShipSpawn with
        // its camera off.
        Run("level 2");
        Assert.Equal(Find("ShipSpawn").transform.position, Find("Ship").transform.position);
        Assert.False(Find("ShipCamera").activeSelf);

        Play(1);
        float atRest = Roll();
        Run("axis 0 1");
        float atSpeed = Roll();
        // At rest the roll peaks between about 0.6 and 1.5 degrees. Full forward input raises it
        // above about 2.3 degrees and moves the ship to z 60 within the six seconds.
        Assert.True(atRest > 0.005f && atRest < 0.0135f);
        Assert.True(atSpeed > 0.02f);
        Assert.Equal(60, Find("Ship").transform.position.z, 1);
        Run("axis 1 0", "wait 1");
        // A forward x of 0.707, which is sin 45 degrees, means one second of full right input
        // turned the ship about 45 degrees. A mast z of sin 6 degrees is a 12-degree tilt.
        Assert.Equal(0.707f, Find("Ship").transform.forward.x, 2);
        Assert.Equal(Math.Sin(6 * Math.PI / 180), Find("ShipMast").transform.localRotation.z, 3);
    }
    [Fact]
    public void SwimmersAppearOneAtATimeAndSwimUntilStopped()
    {
        Play(6);
        // Spawning starts with one swimmer, and the second appears within five more seconds. By
        // then the first has moved into positive z.
        Run("click BoatSwimmers StartSpawning", "wait 0.1");
        Assert.True(Active("Swimmer1"));
        Assert.False(Active("Swimmer2"));
        Run("wait 5");
        Assert.True(Active("Swimmer2"));
        Assert.True(Find("Swimmer1").transform.position.z > 0);
        Run("click Swimmer1 StopSwimming");
        // After StopSwimming the velocity stays exactly the same for a further second.
        Vector3 velocity = Find("Swimmer1").GetComponent<Rigidbody>().velocity;
        Run("wait 1");
        Assert.Equal(velocity, Find("Swimmer1").GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void SkyBoxVolumeTurnsUnderwaterForTheRobotOnly()
    {
        Play(1);
        // The sky volume reacts to the robot only. The boat entering it leaves the normal sky, and
        // the robot leaving it restores the normal sky.
        Run("touch SkyBoxVolume BoatTarget");
        Assert.Equal("NormalSky", RenderSettings.skybox.name);
        Run("touch SkyBoxVolume Robot");
        Assert.Equal("UnderwaterSky", RenderSettings.skybox.name);
        Run("leave SkyBoxVolume Robot");
        Assert.Equal("NormalSky", RenderSettings.skybox.name);
    }
}
