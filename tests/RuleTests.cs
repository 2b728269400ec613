/*
 * These tests drive the game through Play by sending text commands (click, wait, tilt, stick,
 * show, call) and check the rules they rest on: stars and high scores, lives and refill, control
 * type, zoom limits, moving objects, HUD visibility and ad messages. Results are read from "show"
 * output, from PlayerPrefs and from objects that Find returns. Each test creates its own Play in a
 * using, so every test gets a new prefs file and the console is restored at its end. Tests also
 * set static fields such as Advertisement.showResult directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static Tests.Play;

namespace Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void StarsFollowTheThresholdsAndLevelOneKeepsItsBestUnderOne()
        {
            using var play = new Play();
            play.Level();
            // Idling 44 seconds before the win is expected to earn only two stars, with two saved
            // as the level's best.
            play.Do("wait 44");
            play.Win();
            Assert.Contains("AdResult Star1 Star2 Next", play.Do("show ResultPanel"));
            Assert.Equal(2, PlayerPrefs.GetInt("StarsEarnedAtLevel1"));
            // Replaying at once earns three stars, which raises the saved best.
            play.Do("click Replay", "wait 4.1");
            play.Win();
            Assert.Contains("AdResult Star1 Star2 Star3 Next", play.Do("show ResultPanel"));
            // A third attempt with a different tilt path earns one star and score 116, while the
            // stored high score stays 217 and the best stars stay 3.
            play.Do("click Replay", "wait 4.1", "tilt 0 1", "wait 0.3", "tilt 1 0", "wait 2.7", "tilt 0 -1", "wait 0.5");
            string shown = play.Do("show ResultPanel", "show ResultScore", "show ResultHighScore");
            Assert.Contains("AdResult Star1 Next", shown);
            Assert.Contains("ResultScore: active True, position (0.00, 0.00, 0.00), text 116", shown);
            Assert.Contains("text 217", shown);
            Assert.Equal(217, PlayerPrefs.GetInt("HighScore1"));
            Assert.Equal(3, PlayerPrefs.GetInt("StarsEarnedAtLevel1"));
            // Level one is stored under HighScore1, and no HighScore0 key is ever written.
            Assert.False(PlayerPrefs.HasKey("HighScore0"));
            // Winning level one stores 1 under Level2.
            Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
        }

        [Fact]
        public void LivesGoOncePerAttemptNeverBelowZeroAndRefillAfterTheWait()
        {
            using var play = new Play();
            play.Level();
            play.Drown();
            // One drowning takes the count from 3 to 2, so a lost attempt costs a single life.
            Assert.Equal(2, PlayerPrefs.GetInt("RetryCount"));
            play.Do("click Replay", "wait 4.1");
            // Starting from 1, the next drowning reaches 0 and should start the refill timer.
            PlayerPrefs.SetInt("RetryCount", 1);
            play.Drown();
            Assert.Equal(0, PlayerPrefs.GetInt("RetryCount"));
            // The timer is expected to start at up to 300 seconds, with a little already used.
            Assert.InRange(LifeRechargeTime.Instance.timeRemaining.TotalSeconds, 290, 300);
            float fill = Find("CoolDown").GetComponent<UnityEngine.UI.Image>().fillAmount;
            // The cooldown image starts nearly full and shrinks after one more second of play.
            Assert.InRange(fill, 0.96f, 1f);
            play.Do("wait 1");
            Assert.True(Find("CoolDown").GetComponent<UnityEngine.UI.Image>().fillAmount < fill);
            // A replay with zero lives and another drowning must leave the count at 0, not -1.
            play.Do("call UIManager.Replay", "wait 4.1");
            play.Drown();
            Assert.Equal(0, PlayerPrefs.GetInt("RetryCount"));
            // The stored time of death is moved one minute back, and after one short frame the
            // lives are expected to be back at 3 and the result panel shows Replay and Menu.
            EndRefillWait();
            Assert.Contains("AdResult Replay Menu\n", play.Do("wait 0.1", "show ResultPanel"));
            Assert.Equal(3, PlayerPrefs.GetInt("RetryCount"));
        }

        [Fact]
        public void TiltIsTheDefaultAndAnUnknownControlTypeSteersByTilt()
        {
            using var play = new Play();
            // A new prefs file starts at control type 2.
            Assert.Equal(2, PlayerPrefs.GetInt("ControlType"));
            // 7 matches no control type, so steering is expected to fall back to tilt.
            PlayerPrefs.SetInt("ControlType", 7);
            play.Level();
            play.Do("stick 1 0", "wait 0.5");
            // The stick input leaves the ball at x 0, while tilt then moves it past x 1.
            Assert.Equal(0f, Find("Ball").transform.position.x);
            play.Do("stick 0 0", "tilt 1 0", "wait 0.5", "tilt 0 0");
            Assert.True(Find("Ball").transform.position.x > 1);
            Assert.Equal(5f, Find("Ball").GetComponent<PlayerMovement>().moveSpeed);
            play.Drown();
            string shown = play.Do("click Menu", "wait 0.1", "show Tilt", "show Joystick");
            // The menu shows neither toggle on, and the stored value 7 is left as it was.
            Assert.Contains("Tilt: active True, position (0.00, 0.00, 0.00), off", shown);
            Assert.Contains("Joystick: active True, position (0.00, 0.00, 0.00), off", shown);
            Assert.Equal(7, PlayerPrefs.GetInt("ControlType"));
        }

        [Fact]
        public void ZoomStopsAtBothLimitsAndShowsItsNotice()
        {
            using var play = new Play();
            play.Level();
            // Three zoom-ins reach the nearest limit of height 10 and distance 15, and its notice
            // disappears within 0.4 seconds.
            Assert.Contains("MaxZoom: active True", play.Do("click ZoomIn", "click ZoomIn", "click ZoomIn", "show MaxZoom"));
            Assert.Equal((10f, 15f), (TopDownCamera.Instance.m_Height, TopDownCamera.Instance.m_Distance));
            Assert.Contains("MaxZoom: active False", play.Do("wait 0.4", "show MaxZoom"));
            // Ten zoom-outs are more than enough to reach the far limit of 50 and 25.
            for (int i = 0; i < 10; i++)
                play.Do("click ZoomOut");
            Assert.Equal((50f, 25f), (TopDownCamera.Instance.m_Height, TopDownCamera.Instance.m_Distance));
            Assert.Contains("MinZoom: active True", play.Do("show MinZoom"));
        }

        /// <summary>
        /// Samples x every 0.1 s and returns rounded positions where the motion reverses
        /// (consecutive steps of opposite sign) or stops after moving. For example, 8.7, 9.0, 8.7
        /// gives steps 0.3 and -0.3, whose product is negative, so 9 is kept. The range skips the
        /// first and last samples because each check needs both neighbours.
        /// </summary>
        static List<float> TurningPoints(Play play, string name, float seconds)
        {
            var xs = new List<float>();
            for (float t = 0; t < seconds; t += 0.1f)
            {
                play.Do("wait 0.1");
                xs.Add(Find(name).transform.position.x);
            }
            return Enumerable.Range(1, xs.Count - 2)
                .Where(i => (xs[i] - xs[i - 1]) * (xs[i + 1] - xs[i]) < 0 || xs[i] != xs[i - 1] && xs[i + 1] == xs[i])
                .Select(i => (float)System.Math.Round(xs[i])).ToList();
        }

        [Fact]
        public void EnemiesAndThePlatformPingPongAndPlatformsTakeTurns()
        {
            using var play = new Play();
            play.Level();
            Assert.Equal(new List<float> { 9, 3 }, TurningPoints(play, "Enemy", 7).Distinct().ToList());
            // Sorting makes the check pass whichever end the platform turns at first.
            Assert.Equal(new List<float> { -20, -10 }, TurningPoints(play, "MovingPlatform", 5).Distinct().OrderBy(x => x).ToList());
            // These waits are cumulative from level start, so each pair of positions is one stage
            // of the platforms taking turns.
            play.Do("wait 1.9");
            Assert.Equal((-10f, -10f), (Find("Platform1").transform.position.x, Find("Platform2").transform.position.x));
            play.Do("wait 5");
            Assert.Equal((-10f, -5f), (Find("Platform1").transform.position.x, Find("Platform2").transform.position.x));
            play.Do("wait 12");
            Assert.Equal((-5f, -10f), (Find("Platform1").transform.position.x, Find("Platform2").transform.position.x));
        }

        /// <summary>
        /// Lists the HUD parts active in the hierarchy, in this fixed order, because Find skips
        /// inactive objects.
        /// </summary>
        static string Visible() => string.Join(" ", new[] { "StageView", "Pause", "Joystick", "Timer", "Score", "Lives", "Zoom" }.Where(n => Find(n) != null));

        [Fact]
        public void StageViewAndPauseHideTheirHudPartsAndTheStickOnlyWhenChosen()
        {
            using var play = new Play();
            // Choosing the joystick on the menu makes the stick part of the level's HUD.
            play.Do("click Joystick");
            play.Level();
            play.Do("click StageView");
            Assert.Equal("StageView", Visible());
            play.Do("click StageView", "click Pause");
            // Pause keeps timer, score and lives but hides the stick and the zoom buttons.
            Assert.Equal("Pause Timer Score Lives", Visible());
            play.Do("click Pause");
            PlayerPrefs.SetInt("ControlType", (int)ControlNumber.Tilt);
            play.Do("click Pause");
            Assert.Equal("Pause Joystick Timer Score Lives", Visible());
        }

        [Fact]
        public void AdResultsAndMissingConnectionGiveTheirMessages()
        {
            using var play = new Play();
            // Zero lives with a running refill timer makes the result panel offer the ad.
            PlayerPrefs.SetInt("RetryCount", 0);
            LifeRechargeTime.Instance.SetEnergyRefillTimer();
            // The ad messages are checked only after the connection check has finished.
            play.AwaitConnection();
            Advertisement.showResult = ShowResult.Failed;
            Assert.Contains("text SOMETHING WENT WRONG WITH THE AD, WAIT AND TRY AGAIN!!", play.Do("click Ad", "show AdResult"));
            Advertisement.showResult = ShowResult.Skipped;
            Assert.Contains("text SOMETHING WENT WRONG", play.Do("click Ad", "show AdResult"));
            Advertisement.isInitialized = false;
            Assert.Contains("text AD INITIALIZING...WAIT AND TRY AGAIN IN A MOMENT!!", play.Do("click Ad", "show AdResult"));
            // None of the failed ad attempts grants a life.
            Assert.Equal(0, PlayerPrefs.GetInt("RetryCount"));
            GameObject menuAd = Find("MainMenuAD");
            // The menu ad object is toggled off and on with a new pingAddress, so after the waits
            // that follow both panels are expected to show the no-internet messages.
            menuAd.GetComponent<MainMenuAD>().pingAddress = "";
            menuAd.SetActive(false);
            menuAd.SetActive(true);
            string shown = play.Do("wait 0.02", "click Ad", "show AdResult", "wait 5.2", "show ConnectionResult");
            Assert.Contains("text NO INTERNET!! AD WON'T SHOW!!", shown);
            Assert.Contains("text NOT CONNECTED TO INTERNET!!", shown);
        }
    }
}
