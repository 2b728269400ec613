/*
 * Plays the game end to end on the stub engine, one behaviour per test. Each test makes a Play,
 * disposed by using when the test ends, and drives it with text commands passed to Do, such as
 * click, wait with seconds, tilt, stick, key, call and show. One Do call can take several
 * commands, and the text that its show commands produce comes back as one string. Tests assert on
 * that text, on play.Log, on PlayerPrefs and on objects reached through Find, Engine.Objects or
 * FindObjectOfType. SceneManager.LoadScene only sets a pending scene that Engine.Frame loads at
 * the end of a frame, so a click that changes scene needs a wait before show can report the new
 * scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;
using static Tests.Play;

namespace Tests
{
    /// <summary>
    /// One test a job of the plan, played through the example's scenes.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void MenuStartGivesThreeLivesSignsInPlaysThemeAndHidesBanner()
        {
            using var play = new Play();
            // The short wait lets the menu's first frames run, so the values set in Start are in
            // place before they are checked.
            play.Do("wait 0.02");
            Assert.Equal(3, PlayerPrefs.GetInt("RetryCount"));
            Assert.Contains("Play Games sign-in tried", play.Log);
            Assert.Contains("Playing Theme", play.Log);
            // A banner list of [] on the menu shows that the banner is hidden outside a level.
            Assert.Contains("scene Main_Menu, time scale 1, banners []", play.Do("show"));
        }

        [Fact]
        public void PlayBreaksTheWallFadesAndOpensTheLevelSelectAfterTwoSeconds()
        {
            using var play = new Play();
            // The wall has broken 0.1 s after the click; after 1.8 s more the total is 1.9 s,
            // still under two seconds, so the scene must still be Main_Menu.
            string shown = play.Do("click Play", "wait 0.1", "show Wall", "show WallParticles", "show Fade", "wait 1.8", "show");
            Assert.Contains("Wall: active True, position (0.00, 0.00, 5.00), renderer off", shown);
            Assert.Contains("WallParticles: active True, position (0.00, 0.00, 5.00)", shown);
            Assert.Contains("animator Fade_Out", shown);
            Assert.Contains("scene Main_Menu", shown);
            // Another 0.2 s brings the total to 2.1 s, past the two seconds, so the pending load
            // has run.
            Assert.Contains("scene LevelScene", play.Do("wait 0.2", "show"));
        }

        [Fact]
        public void LevelSelectShowsLocksAndStarsAndLoadsOnlyUnlockedLevels()
        {
            using var play = new Play();
            // 2.1 s covers the two-second fade into the level select; a click on locked level 2
            // reports it as not interactable instead of loading it.
            Assert.Contains("2 is not interactable", play.Do("click Play", "wait 2.1", "click 2"));
            // 4.1 s is past the countdown, which still holds time scale at 0 at 0.1 s and has
            // released it by 4.1 s in the next test.
            play.Do("click 1", "wait 4.1");
            play.Win();
            string shown = play.Do("click Menu", "wait 0.1", "click Play", "wait 2.1", "show LevelButton");
            Assert.Contains("text 1, interactable, showing Label Star1 Star2 Star3", shown);
            // The trailing newline ends the showing list, so level 2 has been unlocked but shows
            // no star yet.
            Assert.Contains("text 2, interactable, showing Label\n", shown);
            Assert.Contains("text 3, not interactable", shown);
            Assert.Contains("scene Level2", play.Do("click 2", "wait 0.1", "show"));
        }

        [Fact]
        public void ALevelCountsDownScoresTokensAndWinsAtTheGoal()
        {
            using var play = new Play();
            string shown = play.Do("click Play", "wait 2.1", "click 1", "wait 0.1", "show");
            // Right after a level loads, the countdown runs with time frozen.
            Assert.Contains("time scale 0", shown);
            Assert.Contains("Countdown: 3 2 1 GO", shown);
            // After the countdown, tilting along +x for 0.8 s reaches a token, which the Score
            // text shows as 50.
            shown = play.Do("wait 4", "show", "tilt 1 0", "wait 0.8", "show Score");
            Assert.Contains("time scale 1", shown);
            Assert.Contains("text 50", shown);
            // 2.7 s more reaches the goal. Only the whole second of ResultTime is checked, since
            // its fraction depends on the frame step.
            shown = play.Do("wait 2.7", "show");
            Assert.Contains("ResultScore: 217", shown);
            Assert.Contains("ResultTokens: 2 / 2", shown);
            Assert.Contains("ResultTime: 2.", shown);
            Assert.Contains("ResultHighScore: 217", shown);
            Assert.Contains("animator Level_Complete, showing ResultScore ResultTokens ResultTime ResultHighScore ConnectionResult AdResult Star1 Star2 Star3 Next", play.Do("show ResultPanel"));
            // A win with 217 points and 2 of 2 tokens unlocks Level2 and stores the high score and
            // three stars under keys numbered by the level.
            Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
            Assert.Equal(217, PlayerPrefs.GetInt("HighScore1"));
            Assert.Equal(3, PlayerPrefs.GetInt("StarsEarnedAtLevel1"));
        }

        [Fact]
        public void TheChosenStickRollsTheBallAndTheTogglesShowTheChoice()
        {
            using var play = new Play();
            // Tilt is on by default. Joystick shares its toggle group, so turning Joystick on
            // turns Tilt off through Toggle.isOn.
            Assert.Contains("Tilt: active True, position (0.00, 0.00, 0.00), on", play.Do("show Tilt"));
            string shown = play.Do("click Joystick", "show Joystick", "show Tilt");
            Assert.Contains("Joystick: active True, position (0.00, 0.00, 0.00), on", shown);
            Assert.Contains("Tilt: active True, position (0.00, 0.00, 0.00), off", shown);
            Assert.Equal(1, PlayerPrefs.GetInt("ControlType"));
            play.Level();
            // With the joystick chosen, the tilt along z must be ignored: the ball moves along x
            // from the stick, and its exact z of 0 shows that the tilt had no effect.
            play.Do("tilt 0 1", "stick 1 0", "wait 0.5");
            Vector3 ball = Find("Ball").transform.position;
            Assert.True(ball.x > 0.5f && ball.z == 0, ball.ToString());
            Assert.Equal(10f, Find("Ball").GetComponent<PlayerMovement>().moveSpeed);
        }

        [Fact]
        public void WaterAndEnemiesKillTheBallAndEachAttemptCostsALife()
        {
            using var play = new Play();
            play.Level();
            // A fresh game starts with all three life icons shown.
            Assert.Contains("showing Life1 Life2 Life3", play.Do("show Lives"));
            play.Drown();
            string shown = play.Do("show Ball", "show ResultPanel");
            Assert.Contains("no object Ball", shown);
            // The trailing newline puts Menu last, so while lives remain the game-over panel shows
            // Replay and no Ad or Timer.
            Assert.Contains("animator Game_Over, showing ResultScore ResultTokens ResultTime ResultHighScore ConnectionResult AdResult Replay Menu\n", shown);
            Assert.Equal(2, PlayerPrefs.GetInt("RetryCount"));
            play.Do("click Replay", "wait 4.1");
            // Replay starts the second attempt with one life icon fewer.
            Assert.Contains("showing Life1 Life2\n", play.Do("show Lives"));
            // Driving diagonally for 1.5 s ends on an enemy this time, which costs the next life:
            // RetryCount goes from 2 to 1.
            play.Do("tilt 1 1", "wait 1.5", "tilt 0 0");
            Assert.Contains("no object Ball", play.Do("show Ball"));
            Assert.Equal(1, PlayerPrefs.GetInt("RetryCount"));
        }

        [Fact]
        public void WithNoLivesTheAdAndRefillCountdownReplaceReplayUntilTheWaitEnds()
        {
            using var play = new Play();
            play.Level();
            // Three drownings, with two replays between them, use up all three lives: RetryCount
            // goes 3, 2, 1, 0.
            play.Drown();
            play.Do("click Replay", "wait 4.1");
            play.Drown();
            play.Do("click Replay", "wait 4.1");
            play.Drown();
            Assert.Equal(0, PlayerPrefs.GetInt("RetryCount"));
            string shown = play.Do("wait 0.1", "show ResultPanel", "show RefillTime");
            Assert.Contains("showing ResultScore ResultTokens ResultTime ResultHighScore ConnectionResult AdResult Menu Ad Timer", shown);
            // The refill countdown reads minutes and seconds, somewhere from 04:50 to 04:59, just
            // after the last life is lost.
            Assert.Contains("text 04:5", shown);
            shown = play.Do("click Menu", "wait 0.1", "show AdCanvas", "show MenuCanvas", "click Play");
            Assert.Contains("AdCanvas: active True, position (0.00, 0.00, 0.00), alpha 1", shown);
            Assert.Contains("MenuCanvas: active True, position (0.00, 0.00, 0.00), alpha 0", shown);
            // While the wait runs, the ad canvas covers the menu, which is transparent and blocks
            // the Play button under it.
            Assert.Contains("Play is behind MenuCanvas, which blocks it", shown);
            // Ending the wait brings the menu back to full alpha and refills RetryCount to 3.
            EndRefillWait();
            Assert.Contains("alpha 1", play.Do("wait 0.1", "show MenuCanvas"));
            Assert.Equal(3, PlayerPrefs.GetInt("RetryCount"));
        }

        [Fact]
        public void AFinishedRewardedAdGivesThreeLives()
        {
            using var play = new Play();
            // The test sets up an empty game directly, with no lives and the refill timer running,
            // instead of playing three deaths.
            PlayerPrefs.SetInt("RetryCount", 0);
            LifeRechargeTime.Instance.SetEnergyRefillTimer();
            play.AwaitConnection();
            // Boot sets Advertisement.showResult to Finished, so the clicked ad counts as watched
            // to the end.
            string shown = play.Do("click Ad", "show AdResult", "wait 0.1", "show MenuCanvas");
            Assert.Contains("text YOU HAVE GAINED FULL LIFE", shown);
            Assert.Contains("MenuCanvas: active True, position (0.00, 0.00, 0.00), alpha 1", shown);
            Assert.Equal(3, PlayerPrefs.GetInt("RetryCount"));
        }

        [Fact]
        public void NextReplayMenuAndContinueLoadTheRightLevel()
        {
            using var play = new Play();
            play.Level();
            play.Win();
            // Next after winning Level 1 loads Level2 and records 2 as the current level.
            Assert.Contains("scene Level2", play.Do("click Next", "wait 4.1", "show"));
            Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevelValue"));
            play.Drown();
            Assert.Contains("scene Main_Menu", play.Do("click Menu", "wait 0.1", "show"));
            // Continue on the menu goes back to the level recorded in CurrentLevelValue rather
            // than to level 1.
            Assert.Contains("scene Level2", play.Do("click Continue", "wait 3.1", "show"));
            Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevelValue"));
            play.Do("wait 4.1");
            play.Drown();
            Assert.Contains("scene Level2", play.Do("click Replay", "wait 4.1", "show"));
            play.Win();
            Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevelValue"));
            // Replaying and then winning Level2 keeps the current level at 2 and unlocks Level3.
            Assert.Equal(1, PlayerPrefs.GetInt("Level3"));
        }

        [Fact]
        public void TheFreezePickupStopsEnemiesForFiveSecondsWithItsBar()
        {
            using var play = new Play();
            play.Level();
            GameObject bar = Find("FreezeCanvas");
            // Turning the canvas off and on runs Engine.Awaken again, which sends OnEnable a
            // second time but not Awake.
            bar.SetActive(false);
            bar.SetActive(true);
            // Rolling along +z for 0.7 s picks up the freeze.
            play.Do("tilt 0 1", "wait 0.7", "tilt 0 0");
            float enemy = Find("Enemy").transform.position.x;
            string shown = play.Do("wait 2.5", "show FreezeCanvas", "show Score");
            // 2.5 s into the five-second freeze the enemy has not moved and the bar is about half
            // full, between 0.3 and 0.7.
            Assert.Equal(enemy, Find("Enemy").transform.position.x);
            Assert.Contains("alpha 1", shown);
            Assert.InRange(Find("FreezeFill").transform.localScale.x, 0.3f, 0.7f);
            Assert.Contains("text 50", shown);
            // 3 s later, about 5.5 s after the pickup, the freeze is over: the bar is hidden with
            // an x scale of 0 and the enemy moves again.
            shown = play.Do("wait 3", "show FreezeCanvas", "show FreezeFill");
            Assert.Contains("alpha 0", shown);
            Assert.Contains("scale (0.00", shown);
            Assert.NotEqual(enemy, Find("Enemy").transform.position.x);
        }

        [Fact]
        public void TheKeyRemovesTheGateWithParticlesAndShowsTheInvisibleWall()
        {
            using var play = new Play();
            play.Level();
            // Rolling along +x for 1.9 s reaches the key; the gate is destroyed, with particles at
            // (11, 0, 0), and the invisible wall is turned on.
            string shown = play.Do("tilt 1 0", "wait 1.9", "tilt 0 0", "show GateWall", "show WallParticles", "show InvisibleWall");
            Assert.Contains("no object GateWall", shown);
            Assert.Contains("WallParticles: active True, position (11.00, 0.00, 0.00)", shown);
            Assert.Contains("InvisibleWall: active True", shown);
        }

        [Fact]
        public void EnemiesPlatformsAndPickupsMove()
        {
            using var play = new Play();
            play.Level();
            play.Do("wait 2");
            // After 2 s the enemy is past x = 5, the token has turned and the moving platform is
            // past x = -20; Platform1 needs 4 s more to pass x = -10.
            Assert.True(Find("Enemy").transform.position.x > 5);
            Assert.NotEqual(Quaternion.identity, Find("Token1").transform.rotation);
            Assert.True(Find("MovingPlatform").transform.position.x > -20);
            play.Do("wait 4");
            Assert.True(Find("Platform1").transform.position.x > -10);
        }

        [Fact]
        public void TheCameraFollowsAndStageViewAndPauseStopTime()
        {
            using var play = new Play();
            play.Level();
            GameObject camera = Find("MainCamera");
            // Turning the camera off and on sends OnEnable again before it starts following.
            camera.SetActive(false);
            camera.SetActive(true);
            play.Do("tilt 1 0", "wait 1", "tilt 0 0");
            Vector3 followed = Find("MainCamera").transform.position;
            Assert.True(followed.x > 0.2f);
            string shown = play.Do("click StageView", "show", "show MainCamera", "show Pause");
            Assert.Contains("time scale 0", shown);
            // Stage view moves the camera to a fixed overview at (7, 40, 0), stops time and hides
            // the Pause button.
            Assert.Contains("MainCamera: active True, position (7.00, 40.00, 0.00)", shown);
            Assert.Contains("Pause: active False", shown);
            play.Do("click StageView");
            // A second click puts the camera back where it was. The check uses Vector3 ==, which
            // allows a squared distance of up to 1e-10.
            Assert.Equal(followed, camera.transform.position);
            shown = play.Do("click Pause", "show", "show StageView");
            Assert.Contains("time scale 0", shown);
            Assert.Contains("Paused: PAUSED", shown);
            Assert.Contains("StageView: active False", shown);
            Assert.Contains("time scale 1", play.Do("click Pause", "show"));
        }

        [Fact]
        public void EscapeAsksToQuitQuitsOnTheMenuAndGoesToTheMenuElsewhere()
        {
            using var play = new Play();
            play.Level();
            // Engine.Frame clears keysDown at the end of each frame, so a short wait is needed for
            // a frame to read the Escape key.
            string shown = play.Do("key Escape", "wait 0.02", "show", "show QuitCanvas");
            Assert.Contains("time scale 0", shown);
            Assert.Contains("QuitCanvas: active True, position (0.00, 0.00, 0.00), alpha 1", shown);
            Assert.Contains("time scale 1", play.Do("click No", "show"));
            // Outside the menu, Yes goes to Main_Menu and does not end the game.
            Assert.Contains("scene Main_Menu", play.Do("key Escape", "wait 0.02", "click Yes", "wait 0.02", "show"));
            Assert.False(play.Game.Over);
            // On the menu, the same Yes quits the game.
            play.Do("key Escape", "wait 0.02", "click Yes");
            Assert.True(play.Game.Over);
        }

        [Fact]
        public void TheBannerShowsOnlyDuringALevel()
        {
            using var play = new Play();
            play.Level();
            // The banner is shown only when ShowBannerAD is called; it goes away when the ball
            // dies, comes back with Replay and is gone again on the menu.
            Assert.Contains("banners [BOTTOM]", play.Do("call BannerADControl.ShowBannerAD", "show"));
            play.Drown();
            Assert.Contains("banners []", play.Do("show"));
            Assert.Contains("banners [BOTTOM]", play.Do("click Replay", "wait 0.1", "show"));
            play.Do("wait 4");
            play.Drown();
            Assert.Contains("banners []", play.Do("click Menu", "wait 0.1", "show"));
        }

        [Fact]
        public void NamedSoundsPlayUnknownOnesWarnAndTheVolumeGoesToTheMixer()
        {
            using var play = new Play();
            play.Level();
            play.Do("tilt 0 1", "wait 0.7", "tilt 1 -1", "wait 0.5");
            play.Win();
            foreach (string sound in new[] { "Theme", "Freeze", "Collect_token", "Collect_key", "Goal" })
                Assert.Contains("Playing " + sound, play.Log);
            play.Do("click Replay", "wait 4.1");
            play.Drown();
            Assert.Contains("Playing Die", play.Log);
            // An unknown name only logs a warning, and the volume ends up in the mixer's
            // MasterVolume parameter.
            play.Do("call AudioManager.Play Nothing", "call AudioManager.SetMasterVolume -20");
            Assert.Contains("Warning: Sound with the name Nothing was not found.", play.Log);
            Object.FindObjectOfType<AudioManager>().audioMixer.GetFloat("MasterVolume", out float volume);
            Assert.Equal(-20f, volume);
        }

        [Fact]
        public void AchievementsAndLeaderboardScreensAreAskedFor()
        {
            using var play = new Play();
            play.Do("click Achievements", "click Leaderboard");
            Assert.Contains("achievements screen asked for", play.Log);
            Assert.Contains("leaderboard screen asked for", play.Log);
        }

        [Fact]
        public void NextAfterTheLastLevelLoadsTheCredits()
        {
            using var play = new Play();
            // Level 22 is unlocked directly so that the test can play and win the last level.
            PlayerPrefs.SetInt("Level22", 1);
            play.Level(22);
            play.Win();
            Assert.Contains("scene Credits, time scale 1, banners []", play.Do("click Next", "wait 0.1", "show"));
            play.Do("click Quit");
            Assert.True(play.Game.Over);
        }

        [Fact]
        public void CombatTextDriftsFadesAndGoes()
        {
            using var play = new Play();
            play.Level();
            // The text starts at y = 2; after 0.5 s it has drifted above y = 2.5 at double scale
            // and is half faded, and by 1.1 s it is gone.
            CombatTextManager.Instance.CreateText(new Vector3(1, 2, 0), "+50", new Color(1, 1, 0), true);
            play.Do("wait 0.5");
            GameObject text = Find("CombatText");
            Assert.True(text.transform.position.y > 2.5f);
            Assert.Equal(2f, text.transform.localScale.x);
            Assert.InRange(text.GetComponent<UnityEngine.UI.Text>().color.a, 0.3f, 0.7f);
            play.Do("wait 0.6");
            Assert.Null(Find("CombatText"));
        }

        [Fact]
        public void MenuExtrasWork()
        {
            using var play = new Play();
            Assert.Contains("animator Radial PB Filled", play.Do("wait 0.02", "show RadialBar"));
            // Setting 20 percent turns the bar to its Empty animation with a fill of 0.2, that is
            // 20 / 100.
            Find("RadialBar").GetComponent<ProgressBar>().currentPercent = 20;
            string shown = play.Do("wait 0.02", "show RadialBar");
            Assert.Contains("animator Radial PB Empty", shown);
            Assert.Contains("fill 0.2", shown);
            Assert.Contains("showing icon0 icon1 icon2", play.Do("show Icons"));
            Assert.Contains("animator Fade_In", play.Do("call Intro_Background.FadeIn", "show IntroBackground"));
            Assert.Contains("Opening https://example.com/", play.Do("click Link"));
            play.Do("click Play", "wait 1.1");
            // 1.1 s after Play the wall particles are gone, while they were still there at 0.1 s
            // in the wall test.
            Assert.Null(Find("WallParticles"));
            // Waiting 1 s more, 2.1 s in all, reaches the level select; Escape and Yes there go
            // back to Main_Menu and build it a second time.
            play.Do("wait 1", "key Escape", "wait 0.02", "click Yes", "wait 0.02");
            // Even after that second build of Main_Menu, each object kept by DontDestroyOnLoad
            // must exist exactly once.
            foreach (string kept in new[] { "AudioManager", "BackButton", "BannerADControl", "DontDestroy" })
                Assert.Single(Engine.Objects, o => o.name == kept);
        }
    }
}
