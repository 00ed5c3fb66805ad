/*
 * Drives the game end to end with one fact per feature. Each test opens a Play, optionally seeded
 * with a SaveState, and feeds it input through Do ("tap", "swipe <direction>", "click <object
 * name>"). It advances game time with Wait, WaitFor or Steer, then checks UI text, open panels,
 * sounds, animator triggers and the saved state. The tests read the bool from WaitFor and Steer as
 * whether the condition came true within the given seconds. Relaunch restarts on the same save, so
 * values checked after it are what persisted. Each using block is one separate session.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of ../shared/JOBS.md, each through the scene that example/ builds.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The link every share action is expected to hand to FB: CrashAndGameOver, Bottles and
    /// Settings compare FB.lastSharedLink with it.
    /// </summary>
    const string StorePage = "https://play.google.com/store/apps/details?id=com.example.runner";

    [Fact]
    public void Launch()
    {
        using (var play = new Play())
        {
            // A first launch with no seeded state already writes the "save" key.
            Assert.True(PlayerPrefs.HasKey("save"));
            Assert.Equal("0", Play.Text("MenuHighScore"));
            Assert.Equal(1, UIGameManager.Instance.menuGroup.alpha);
            // A fresh save builds 9 starting pieces; the session at the end of this test, seeded
            // with tutorial = 6, builds only 5.
            Assert.Equal(9, Play.Pieces.Length);
            var loading = GameObject.Find("LoadingPanel").GetComponent<Animator>();
            // Music starts between 3.9 s and 4.1 s of game time, and the loading panel's "Fade"
            // trigger fires after 4.1 s but by 5.1 s.
            play.Wait(3.9f);
            Assert.False(Play.Sound<MusicManager>().isPlaying);
            play.Wait(0.2f);
            Assert.True(Play.Sound<MusicManager>().isPlaying);
            Assert.Empty(loading.triggers);
            play.Wait(1);
            Assert.Contains("Fade", loading.triggers);
        }
        using (var play = new Play(new SaveState { tutorial = 6, highScore = 12 }))
        {
            Assert.Equal("12", Play.Text("MenuHighScore"));
            Assert.Equal(5, Play.Pieces.Length);
        }
    }

    [Fact]
    public void StartARun()
    {
        using (var play = new Play(Play.Trained))
        {
            play.Do("tap");
            Assert.Equal(0, UIGameManager.Instance.menuGroup.alpha);
            Assert.Equal(1, UIGameManager.Instance.gameMenuGroup.alpha);
            // Once the run has started, the tap button is hidden.
            Assert.False(Play.Open("TapButton"));
            play.Steer(1);
            // One second of running yields a score of 5 or 6 and more than 20 units of forward
            // travel.
            Assert.InRange(int.Parse(Play.Text("Score")), 5, 6);
            Assert.True(Play.At.z > 20);
            // After a relaunch, clicking TapButton must start a run just as the "tap" input does.
            play.Relaunch();
            play.Do("click TapButton");
            Assert.True(GameManager.Instance.isGameStarted);
        }
    }

    [Fact]
    public void Tutorial()
    {
        using (var play = new Play())
        {
            // Play.Row lists each piece's obstacles as Kind@x, with lanes at x = -4, 0 and 4. The
            // first piece and the last two are empty; the six in between each teach one move.
            Assert.Equal(new[] { "", "Block@0,Wall@-4", "Block@4", "Block@0,Wall@4", "Block@-4",
                "Jumpable@0,Jumpable@4,Jumpable@-4", "Barrier@0,Barrier@4,Barrier@-4", "", "" }, Play.Pieces.Select(Play.Row));
            play.Do("tap");
            // Each hint must be open by the time the runner reaches its z. The score stays at 0
            // until the swipe is made, for example the left hint at z 25 before the second swipe.
            foreach (var (z, swipe, hint) in new[] { (0f, "right", "SwipeRightHint"), (25f, "left", "SwipeLeftHint"),
                (42f, "left", "SwipeLeftHint"), (62f, "right", "SwipeRightHint"), (85f, "up", "SwipeUpHint"), (110f, "down", "SwipeDownHint") })
            {
                Assert.True(play.WaitFor(() => Play.At.z >= z, 5));
                Assert.True(Play.Open(hint));
                Assert.Equal("0", Play.Text("Score"));
                play.Do("swipe " + swipe);
            }
            // After all six moves, no hint stays open, and the multiplier and continue buttons
            // show.
            Assert.DoesNotContain(new[] { "SwipeRightHint", "SwipeLeftHint", "SwipeUpHint", "SwipeDownHint" }, Play.Open);
            Assert.True(Play.Open("TutoFadeText"));
            Assert.True(Play.Open("MultiplierButton"));
            Assert.True(Play.Button("ContinueButton").gameObject.activeSelf);
            // Completing the tutorial saves tutorial = 6. That is the value the other tests seed
            // to skip the tutorial, and it is why the relaunch below builds 5 pieces and shows no
            // hint.
            Assert.Equal(6, Play.Saved.tutorial);
            // About 2 s after the last move, the tutorial panel fades and scoring begins.
            play.Wait(2.1f);
            Assert.Contains("Fade", TutoPanelManager.Instance.anim.triggers);
            Assert.NotEqual("0", Play.Text("Score"));
            play.Relaunch();
            Assert.Equal(5, Play.Pieces.Length);
            play.Do("tap");
            Assert.False(Play.Open("SwipeRightHint"));
        }
    }

    [Fact]
    public void Steer()
    {
        using (var play = new Play())
        {
            play.Do("tap", "swipe right");
            Assert.Equal("whip", Play.Sound<MoveSoundEffect>().clip.name);
            play.Wait(0.5f);
            // A lane change covers the 4 units between lanes within 0.5 s, and swiping left
            // returns the runner to lane 0.
            Assert.Equal(4, Play.At.x, 1);
            play.Do("swipe left");
            play.Wait(0.5f);
            Assert.Equal(0, Play.At.x, 1);
            play.Do("swipe up");
            Assert.Equal("jump", Play.Sound<MoveSoundEffect>().clip.name);
            play.Wait(0.8f);
            // A jump rises above 7 units by 0.8 s and lands within a further 1.2 s.
            Assert.True(Play.At.y > 7);
            Assert.True(play.WaitFor(() => Play.At.y <= 0, 1.2f));
            play.Do("swipe down");
            Assert.Equal("slide", Play.Sound<MoveSoundEffect>().clip.name);
            Assert.Contains("Slide", Play.Runner.GetComponent<Animator>().triggers);
            // Slide for 0.7 s, jump, then swipe down 0.3 s into the jump. The runner must then be
            // back on the ground within 0.25 s, so swiping down in the air drops the runner.
            play.Wait(0.7f);
            play.Do("swipe up");
            play.Wait(0.3f);
            play.Do("swipe down");
            play.Wait(0.25f);
            Assert.True(Play.At.y <= 0);
        }
    }

    [Fact]
    public void EndlessTrack()
    {
        using (var play = new Play(Play.Trained))
        {
            play.Do("tap");
            // Steering for 16 s must not crash, and the run must cover more than 300 units.
            Assert.False(play.Steer(16, () => Play.Crashed));
            float z = Play.At.z;
            Assert.True(z > 300);
            // The track reaches 170 to 210 units ahead of the runner. Pieces behind it are
            // removed, so none lies more than 40 + 5 * 26 = 170 units back.
            Assert.InRange(Play.Pieces.Max(p => p.position.z) - z, 170, 210);
            Assert.True(Play.Pieces.Min(p => p.position.z) > z - 40 - 5 * 26);
            // Either a coin has been collected or coin colliders still exist on the track.
            Assert.True(Play.Text("Coins") != "0" || UnityEngine.Object.FindObjectsOfType<Collider>().Any(c => c.tag == "Coin"));
            // Bodies more than 10 units ahead have gravity off. Within 30 s some body switches it
            // on, and every body with gravity is at most 6 units ahead of the runner.
            Assert.All(UnityEngine.Object.FindObjectsOfType<Rigidbody>().Where(r => r.transform.position.z > z + 10), r => Assert.False(r.useGravity));
            Assert.True(play.Steer(30, () => UnityEngine.Object.FindObjectsOfType<Rigidbody>().Any(r => r.useGravity)));
            Assert.All(UnityEngine.Object.FindObjectsOfType<Rigidbody>().Where(r => r.useGravity), r => Assert.True(r.transform.position.z < Play.At.z + 6));
        }
    }

    [Fact]
    public void Collect()
    {
        // Seeded one short of the 30 tatums needed, so the first tatum collected completes the
        // set.
        using (var play = new Play(new SaveState { tutorial = 6, tutamCollected = 29 }))
        {
            // The tatum's 20 s count while paused; the jetpack's do not.
            play.Do("tap", "click PauseButton");
            play.Wait(20);
            play.Do("click ResumeButton");
            string coinSound = null, tatumSound = null;
            Assert.True(play.Steer(20, () =>
            {
                if (coinSound == null && Play.Text("Coins") != "0") coinSound = Play.Sound<EffectAudioManager>().clip.name;
                // Reaching 30/30 plays the "tatum" sound, starts the x2 modifier and shows its
                // time bar. The first coin picked up plays "coin".
                if (tatumSound == null && Play.Text("Tatum") == "30/30")
                {
                    tatumSound = Play.Sound<EffectAudioManager>().clip.name;
                    Assert.Equal("x2", Play.Text("ModifierText"));
                    Assert.True(Play.Open("ModifierTimeBar"));
                }
                return coinSound != null && tatumSound != null;
            }));
            Assert.Equal("coin", coinSound);
            Assert.Equal("tatum", tatumSound);
        }
    }

    [Fact]
    public void ScoreAndHighScore()
    {
        // Seeded with a high score of 3, which 1.5 s of running must pass. From then on the
        // HighScore text tracks the score, and Quit must save that score.
        using (var play = new Play(new SaveState { tutorial = 6, highScore = 3 }))
        {
            play.Do("tap");
            play.Steer(1.5f);
            Assert.Equal("New High Score", Play.Text("IndicatorText"));
            Assert.Equal(Play.Text("Score"), Play.Text("HighScore"));
            int score = int.Parse(Play.Text("Score"));
            Assert.True(score > 3);
            EngineHost.Quit();
            Assert.Equal(score, Play.Saved.highScore);
        }
    }

    [Fact]
    public void Multiplier()
    {
        using (var play = new Play(Play.Trained))
        {
            play.Do("tap", "click MultiplierButton");
            // Clicking the multiplier button with none owned pauses the game and opens the shop.
            Assert.True(GameManager.Instance.gamePaused);
            Assert.True(Play.Open("ShopPanel"));
            play.Do("click BuyMultiplierButton");
            Assert.True(Play.Open("MoreCoinsPanel"));
            // With no coins, each buy attempt opens the more-coins panel. Each video watched
            // grants one multiplier, so two rounds leave 2.
            play.Do("click WatchVideoButton", "click BuyMultiplierButton", "click WatchVideoButton", "click CloseShopButton");
            Assert.Equal("2", Play.Text("Multipliers"));
            play.Do("click MultiplierButton");
            Assert.Equal("x2", Play.Text("ModifierText"));
            Assert.Equal("1", Play.Text("Multipliers"));
            // While x2 is active, the multiplier button is disabled. Using one takes the count
            // from 2 to 1.
            Assert.False(Play.Button("MultiplierButton").interactable);
            Assert.True(Play.Open("ModifierTimeBar"));
            float start = Time.time;
            Assert.True(play.Steer(3, () => Play.Text("ModifierText") == "x1"));
            float first = Time.time - start;
            Assert.True(Play.Button("MultiplierButton").interactable);
            Assert.False(Play.Open("ModifierTimeBar"));
            // A later multiplier in the run holds x2 as long.
            play.Do("click MultiplierButton");
            start = Time.time;
            Assert.True(play.Steer(3, () => Play.Text("ModifierText") == "x1"));
            // The second multiplier's x2 must last as long as the first, within 0.05 s.
            Assert.InRange(Time.time - start, first - 0.05f, first + 0.05f);
        }
    }

    [Fact]
    public void Jetpack()
    {
        using (var play = new Play(Play.Trained))
        {
            play.Do("tap");
            // A trained run meets a jetpack within 40 s. It plays "jetpack" and lifts the runner
            // to at least 8.5.
            Assert.True(play.Steer(40, () => Play.Runner.IsFlying()));
            Assert.Equal("jetpack", Play.Sound<EffectAudioManager>().clip.name);
            Assert.True(play.WaitFor(() => Play.At.y >= 8.5f, 3));
            // The sky section holds exactly 9 tall obstacles, plus coins placed above a height of
            // 8.5.
            Assert.Equal(9, UnityEngine.Object.FindObjectsOfType<Collider>().Count(c => c.gameObject.name == "TallObstacle(Clone)"));
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<Collider>(), c => c.tag == "Coin" && c.bounds.min.y > 8.5f);
            Assert.True(play.WaitFor(() => GroundManager.Instance.lastzSkyPos != 0, 3));
            var before = Play.Pieces;
            float skyEnd = GroundManager.Instance.lastzSkyPos;
            Assert.True(play.Steer(20, () => !Play.Runner.IsFlying()));
            float landed = Time.time;
            Assert.InRange(Play.At.y, -0.16f, 0);
            Assert.True(Play.At.z >= skyEnd);
            // After landing, the first three new pieces that end past the sky section's end z (z +
            // 20 > skyEnd) must be empty rows. This lets the runner land clear and survive 3 s
            // without crashing.
            var after = Play.Pieces.Except(before).Where(p => p.position.z + 20 > skyEnd).Take(3).ToArray();
            Assert.Equal(3, after.Length);
            Assert.All(after, p => Assert.Equal("", Play.Row(p)));
            Assert.False(play.Steer(3, () => Play.Crashed));
            // The next jetpack comes 25 s after the landing, the one after it 30 s after the next.
            Func<bool> next = () => Play.Pieces.Any(p => p.tag == "JetPackPlateform" && p.position.z > Play.At.z);
            foreach (float gap in new[] { 25f, 30f })
            {
                // The next jetpack platform must not appear ahead until 0.5 s before landing +
                // gap, and must appear within 1 s after that. For example, a landing at 100 s with
                // a gap of 25 means none before 124.5 s, then one by 125.5 s. The next landing
                // then restarts the count for the 30 s gap.
                Assert.False(play.Steer(landed + gap - 0.5f - Time.time, next));
                Assert.True(play.Steer(1, next));
                Assert.True(play.Steer(30, () => Play.Runner.IsFlying()) && play.Steer(30, () => !Play.Runner.IsFlying()));
                landed = Time.time;
            }
        }
    }

    [Fact]
    public void CrashAndGameOver()
    {
        using (var play = new Play(Play.Trained))
        {
            // Tapping without steering, a trained run must crash and open the game-over panel
            // within 15 s, and the music stops.
            play.Wait(4.5f);
            play.Do("tap");
            Assert.True(play.WaitFor(() => Play.Open("GameOverPanel"), 15));
            Assert.True(Play.Crashed);
            Assert.False(Play.Sound<MusicManager>().isPlaying);
            Assert.Equal("Score: " + Play.Text("Score"), Play.Text("GameOverScore"));
            Assert.Equal("High Score: " + Play.Text("HighScore"), Play.Text("GameOverHighScore"));
            Assert.False(Play.Open("TapButton"));
            // About 1 s after game over, the runner returns to "Idle". The camera then sits at (0,
            // 6, -10) from the runner, and the tap button comes back as "Tap to Continue".
            play.Wait(1.05f);
            Assert.Equal("Idle", Play.Runner.GetComponent<Animator>().triggers.Last());
            Assert.Equal(Play.At + new Vector3(0, 6, -10), CameraFollow.Instance.transform.position);
            Assert.Equal("Tap to Continue", Play.Text("TapText"));
            Assert.True(Play.Open("TapButton"));
            play.Do("click RateButton", "click ShareButton");
            Assert.StartsWith("market://details?id=", Application.lastOpenedURL);
            Assert.Equal(StorePage, FB.lastSharedLink.ToString());
        }
    }

    [Fact]
    public void Continue()
    {
        using (var play = new Play(Play.Trained))
        {
            play.Wait(4.5f);
            play.Do("tap");
            Assert.True(play.WaitFor(() => Play.Text("TapText") == "Tap to Continue", 15));
            Vector3 at = Play.At;
            play.Do("click ContinueButton");
            Assert.False(Play.Open("GameOverPanel"));
            // Continuing clears every obstacle, jumpable or not, whose bounds overlap 1 unit
            // either side of the crash z.
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Collider>(), c => (c.tag == "Obstacle" || c.tag == "JumpableObstacle") && c.bounds.max.z > at.z - 1 && c.bounds.min.z < at.z + 1);
            play.Do("click TapButton");
            Assert.True(Play.Sound<MusicManager>().isPlaying);
            string score = Play.Text("Score");
            // Continuing resumes both the music and scoring, and the runner moves more than 5
            // units in 0.5 s.
            play.Steer(0.5f);
            Assert.True(Play.At.z > at.z + 5);
            Assert.NotEqual(score, Play.Text("Score"));
        }
    }

    [Fact]
    public void RestartHomeAndMenu()
    {
        using (var play = new Play(Play.Trained))
        {
            // Leaving by restart, home or the pause menu must keep the same audio manager
            // instances. It must also save and show the high score and return to the menu without
            // the loading panel.
            var music = MusicManager.Instance;
            var effects = EffectAudioManager.Instance;
            foreach (string leave in new[] { "RestartButton", "HomeButton", "MenuButton" })
            {
                play.Do("tap");
                // The menu button is reached through the pause panel. The other two are reached
                // through game over.
                if (leave == "MenuButton") play.Do("click PauseButton");
                else Assert.True(play.WaitFor(() => Play.Text("TapText") == "Tap to Continue", 15));
                string high = Play.Text("HighScore");
                play.Do("click " + leave);
                Assert.Equal(1, UIGameManager.Instance.menuGroup.alpha);
                Assert.Equal(high, Play.Text("MenuHighScore"));
                Assert.Equal(int.Parse(high), Play.Saved.highScore);
                Assert.False(Play.Open("LoadingPanel"));
                Assert.Same(music, MusicManager.Instance);
                Assert.Same(effects, EffectAudioManager.Instance);
                play.Wait(0.1f);
            }
        }
    }

    [Fact]
    public void PauseAndResume()
    {
        using (var play = new Play(Play.Trained))
        {
            play.Do("tap");
            play.Steer(3, () => Play.At.z > 20 && Play.At.y < 0);
            play.Do("click PauseButton");
            Assert.True(Play.Open("PausePanel"));
            // The pause panel mirrors the Score, HighScore, Coins and Tatum texts.
            foreach (string name in new[] { "Score", "HighScore", "Coins", "Tatum" }) Assert.Equal(Play.Text(name), Play.Text("Pause" + name));
            string score = Play.Text("Score");
            float z = Play.At.z;
            int pieces = Play.Pieces.Length;
            // Over 3 s of pause, the score, position and piece count must not change.
            play.Wait(3);
            Assert.Equal(score, Play.Text("Score"));
            Assert.Equal(z, Play.At.z);
            Assert.Equal(pieces, Play.Pieces.Length);
            play.Do("click ResumeButton");
            Assert.False(Play.Open("PausePanel"));
            play.Steer(0.5f);
            Assert.True(Play.At.z > z + 5);
            Assert.NotEqual(score, Play.Text("Score"));
        }
    }

    [Fact]
    public void Shop()
    {
        using (var play = new Play(Play.Trained))
        {
            play.Do("click CoinsButton", "click VideoForCoinsButton");
            play.Wait(4);
            play.Do("click ShareForCoinsButton");
            play.Wait(2);
            play.Do("click CloseCoinsButton", "tap");
            // Bottles start at 200 from the video plus 100 from the share, and the run collects 1
            // more, giving the 301 shown.
            Assert.True(play.Steer(20, () => Play.Text("Coins") == "1"));
            play.Do("click MultiplierButton");
            Assert.True(Play.Open("ShopPanel"));
            Assert.Equal("301", Play.Text("ShopBottles"));
            Assert.Equal("0", Play.Text("ShopMultipliers"));
            play.Do("click BuyMultiplierButton");
            Assert.Equal("+1 Multiplier", Play.Text("TopIndicatorText"));
            Assert.Equal("1", Play.Text("ShopMultipliers"));
            play.Wait(1);
            // Buying a multiplier costs 300, so the shop counts down from 301 to 1 within 1 s.
            Assert.Equal("1", Play.Text("ShopBottles"));
            play.Do("click CloseShopButton");
            // Closing the shop unpauses the game and shows the bought multiplier.
            Assert.False(GameManager.Instance.gamePaused);
            Assert.Equal("1", Play.Text("Multipliers"));
        }
    }

    [Fact]
    public void MultiplierByVideo()
    {
        using (var play = new Play())
        {
            play.Do("click ShopButton", "click BuyMultiplierButton");
            // With no bottles, each video grants one multiplier and returns to the shop. After the
            // third video, the video button is gone and the disabled panel shows.
            for (int i = 1; i <= 3; i++)
            {
                Assert.True(Play.Open("MoreCoinsPanel"));
                play.Do("click WatchVideoButton");
                Assert.True(Play.Open("ShopPanel"));
                Assert.Equal("+1 Multipliers", Play.Text("TopIndicatorText"));
                Assert.Equal(i, SaveManager.Instance.state.multipliers);
                play.Do("click BuyMultiplierButton");
            }
            Assert.False(Play.Open("WatchVideoButton"));
            Assert.True(Play.Open("VideoDisabledPanel"));
        }
    }

    [Fact]
    public void Bottles()
    {
        using (var play = new Play())
        {
            play.Do("click CoinsButton", "click VideoForCoinsButton");
            // The video gives 200 bottles and disables its button. The share gives 100 more, so
            // the save holds 300.
            Assert.Equal("+ 200", Play.Text("TopIndicatorText"));
            Assert.False(Play.Button("VideoForCoinsButton").interactable);
            play.Wait(4);
            Assert.Equal("200", Play.Text("Bottles"));
            play.Do("click ShareForCoinsButton");
            Assert.Equal(StorePage, FB.lastSharedLink.ToString());
            Assert.Equal("+ 100 Bottles", Play.Text("TopIndicatorText"));
            Assert.Equal(300, Play.Saved.coins);
            const string later = "You can get more bottles after 23 Hours and 59 Minutes";
            // A successful share starts a cooldown that is shown in text and survives a relaunch,
            // with the share button still disabled.
            Assert.Equal(later, Play.Text("ShareForCoinsText"));
            play.Relaunch();
            play.Do("click CoinsButton");
            Assert.False(Play.Button("ShareForCoinsButton").interactable);
            Assert.Equal(later, Play.Text("ShareForCoinsText"));
        }
        using (var play = new Play())
        {
            // A cancelled share shows "Failed to share", keeps the button usable and grants no
            // bottles.
            FB.cancelled = true;
            play.Do("click CoinsButton", "click ShareForCoinsButton");
            Assert.Equal("Failed to share", Play.Text("TopIndicatorText"));
            Assert.True(Play.Button("ShareForCoinsButton").interactable);
            Assert.Equal(0, SaveManager.Instance.state.coins);
        }
    }

    [Fact]
    public void Settings()
    {
        using (var play = new Play())
        {
            play.Do("click SettingsButton", "click SoundButton");
            // The sound button switches the music, effect and move sources together between 0 and
            // 0.7, and saves the same level.
            Assert.Equal(new[] { 0f, 0f, 0f }, new[] { MusicManager.Instance.GetComponent<AudioSource>().volume, MusicManager.Instance.effectAudio.volume, MusicManager.Instance.moveAudio.volume });
            Assert.True(Play.Open("SoundOffIcon"));
            Assert.Equal(0, SaveManager.Instance.GetAudio());
            play.Do("click SoundButton");
            Assert.Equal(new[] { 0.7f, 0.7f, 0.7f }, new[] { MusicManager.Instance.GetComponent<AudioSource>().volume, MusicManager.Instance.effectAudio.volume, MusicManager.Instance.moveAudio.volume });
            Assert.True(Play.Open("SoundOnIcon"));
            Assert.Equal(0.7f, SaveManager.Instance.GetAudio());
            play.Do("click RateUsButton");
            Assert.StartsWith("market://details?id=", Application.lastOpenedURL);
            play.Do("click MoreAppsButton");
            Assert.StartsWith("https://play.google.com/store/apps/developer?id=", Application.lastOpenedURL);
            play.Do("click WorldsButton");
            Assert.True(Play.Open("WorldsPanel"));
            play.Do("click CloseWorldsButton", "click ShareGameButton");
            Assert.False(Play.Open("WorldsPanel"));
            Assert.Equal(StorePage, FB.lastSharedLink.ToString());
            play.Do("click CloseSettingsButton");
            Assert.False(Play.Open("SettingsPanel"));
            play.Do("tap", "click PauseButton", "click PauseSettingsButton");
            Assert.True(Play.Open("SettingsPanel"));
        }
    }

    [Fact]
    public void Save()
    {
        using (var play = new Play(new SaveState { highScore = 7, coins = 500, multipliers = 3 }))
        {
            play.Do("click SettingsButton", "click SoundButton", "click CloseSettingsButton");
            play.Do("click CoinsButton", "click ShareForCoinsButton", "click CloseCoinsButton");
            play.Do("tap", "swipe right");
            play.Relaunch();
            // All state goes into one prefs line under the key "save", and the line must not
            // contain the text "SaveState".
            string line = File.ReadAllLines(EngineHost.PrefsFile).Single();
            Assert.StartsWith("save\t", line);
            Assert.DoesNotContain("SaveState", line);
            Assert.Equal("7", Play.Text("MenuHighScore"));
            // The sound-off setting and the share cooldown made before the relaunch still hold
            // after it.
            Assert.Equal(0, MusicManager.Instance.GetComponent<AudioSource>().volume);
            play.Do("click CoinsButton");
            Assert.Equal("0", Play.Text("Bottles"));
            Assert.False(Play.Button("ShareForCoinsButton").interactable);
            play.Do("click CloseCoinsButton", "click ShopButton");
            Assert.Equal("0", Play.Text("ShopMultipliers"));
            play.Do("click CloseShopButton", "tap");
            Assert.True(Play.Open("SwipeRightHint"));
        }
    }
}
