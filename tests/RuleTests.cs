using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// The rules and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void TheSaveIsEncryptedComesBackWholeAndCanBeDeleted()
    {
        var state = new SaveState { highScore = 12, tutorial = 6, audio = 0, lastTimeBuyCoinsByFb = "5" };
        string stored = Helper.Encrypt(Helper.Serialize(state));
        // The field name must not appear in the stored text, so the state is not stored as
        // readable serialized text.
        Assert.DoesNotContain("highScore", stored);
        SaveState back = Helper.Deserialize<SaveState>(Helper.Decrypt(stored));
        // The tuple checks all four fields at once; audio is a float, so 0f is the expected value.
        Assert.Equal((12, 6, 0f, "5"), (back.highScore, back.tutorial, back.audio, back.lastTimeBuyCoinsByFb));
        Assert.Throws<FormatException>(() => Helper.Decrypt("not base64!"));
        using (var play = new Play())
        {
            // Resetting removes the "save" key entirely instead of writing a blank state.
            SaveManager.Instance.ResetState();
            Assert.False(PlayerPrefs.HasKey("save"));
        }
    }

    [Fact]
    public void EveryRowCanBePassedAndTheFirstPieceIsClear()
    {
        Func<string, bool> hard = name => name.StartsWith("Block") || name.StartsWith("Wall");
        int bothHard = 0;
        // Play seeds UnityEngine.Random with each seed, so the six runs lay out different rows.
        for (int seed = 1; seed <= 6; seed++)
            using (var play = new Play(Play.Trained, seed))
            {
                play.Do("tap");
                play.Wait(0.1f);
                // The first piece has no obstacle children, so Row joins nothing and returns "".
                Assert.Equal("", Play.Row(Play.Pieces[0]));
                foreach (Transform piece in Play.Pieces.Skip(1))
                {
                    // Single requires exactly one obstacle at that lane's local x, so a lane that
                    // is empty or has two obstacles fails the test.
                    Func<float, string> lane = x => piece.Cast<Transform>().Single(c => c.GetComponent<Obstacle>() != null && c.localPosition.x == x).gameObject.name;
                    // Only rows where both the middle lane (0) and the right lane (4) are blocked
                    // matter; the left lane (-4) must then be passable.
                    if (!hard(lane(0)) || !hard(lane(4))) continue;
                    bothHard++;
                    Assert.False(hard(lane(-4)));
                }
            }
        // This makes sure the rule was actually checked at least once across the seeds.
        Assert.True(bothHard > 0);
    }

    // A hard obstacle where the runner is, for one frame.
    static void Hit()
    {
        GameObject block = UnityEngine.Object.Instantiate(GroundManager.Instance.obstacles[0].gameObject);
        block.transform.position = Play.At;
        EngineHost.RunFrames(1);
        UnityEngine.Object.Destroy(block);
    }

    [Fact]
    public void TheRunnerStaysWithinTheLanesSurvivesAHitRecoversAndFallsToHitsInARow()
    {
        using (var play = new Play(Play.Trained))
        {
            play.Do("tap", "swipe left");
            play.Wait(0.4f);
            play.Do("swipe left");
            play.Wait(0.1f);
            // From the middle, two left swipes end at x -4, because the target lane is clamped to
            // -4..4; this is checked to one decimal place.
            Assert.Equal(-4, Play.At.x, 1);
            play.Do("swipe right");
            play.Steer(0.5f);
            Hit();
            play.Steer(3);
            Hit();
            // A second hit, three seconds after recovering from the first, must not make the
            // runner fall.
            Assert.False(play.Steer(2, () => Play.Crashed));
            GameObject block = UnityEngine.Object.Instantiate(GroundManager.Instance.obstacles[0].gameObject);
            // A block 3 ahead of a runner that was just hit is the hit in a row that must cause a
            // fall.
            block.transform.position = Play.At + new Vector3(0, 0, 3);
            Assert.True(play.WaitFor(() => Play.Crashed, 0.5f));
            Assert.True(play.WaitFor(() => Play.Open("GameOverPanel"), 1.1f));
        }
    }

    [Fact]
    public void NewHighScoreShowsOnceAndOnlyOverAPreviousOne()
    {
        using (var play = new Play(new SaveState { tutorial = 6, highScore = 2 }))
        {
            play.Do("tap");
            Assert.True(play.Steer(2, () => Play.Open("IndicatorPanel")));
            play.Steer(4);
            // The panel's last trigger is FadeOut, so it was shown once and then hidden.
            Assert.Equal("FadeOut", GameObject.Find("IndicatorPanel").GetComponent<Animator>().triggers.Last());
        }
        using (var play = new Play(Play.Trained))
        {
            play.Do("tap");
            play.Steer(2);
            // With no high score in the save, beating zero shows no indicator.
            Assert.False(Play.Open("IndicatorPanel"));
        }
    }

    [Fact]
    public void TheTatumCountStartsAgainAfterTheThirtiethAndTheNextThirtiethStartsTheTimeBarOver()
    {
        using (var play = new Play(new SaveState { tutorial = 6, tutamCollected = 29 }))
        {
            play.Do("tap");
            ScoreManager.Instance.UpdateTatum();
            ScoreManager.Instance.UpdateTatum();
            // The 30th tatum wraps the count, and the 31st shows as 1 of the next 30.
            Assert.Equal("1/30", Play.Text("Tatum"));
            Assert.Equal("x2", Play.Text("ModifierText"));
            play.Steer(0.5f);
            for (int i = 0; i < 29; i++) ScoreManager.Instance.UpdateTatum();
            // The x2 bonus lasts 0.9 s after the second thirtieth, even though 0.5 s had passed
            // since the first, so the timer restarted; it then ends within 0.3 s.
            Assert.False(play.Steer(0.9f, () => Play.Text("ModifierText") == "x1"));
            Assert.True(play.Steer(0.3f, () => Play.Text("ModifierText") == "x1"));
        }
    }

    [Fact]
    public void FiveContinuesHideTheContinueButton()
    {
        using (var play = new Play(Play.Trained))
        {
            play.Do("tap");
            for (int i = 0; i < 5; i++)
            {
                // Without steering, the runner crashes on its own, so each round ends in a game
                // over.
                Assert.True(play.WaitFor(() => Play.Open("GameOverPanel"), 20));
                play.Wait(1.05f);
                play.Do("click ContinueButton", "click TapButton");
            }
            Assert.True(play.WaitFor(() => Play.Open("GameOverPanel"), 20));
            // Open uses GameObject.Find, which only sees active objects, so a hidden button counts
            // as not open.
            Assert.False(Play.Open("ContinueButton"));
        }
    }

    [Fact]
    public void AVideoSkippedFailedOrNotReadyRewardsNothing()
    {
        using (var play = new Play())
        {
            foreach (var (ready, result, message) in new[] { (true, ShowResult.Failed, "Ad failed to load\nPlease retry"),
                (true, ShowResult.Skipped, "Ad Skipped"), (false, ShowResult.Finished, "Ad failed to load\nPlease retry") })
            {
                Advertisement.ready = ready;
                Advertisement.result = result;
                play.Do("click CoinsButton", "click VideoForCoinsButton");
                Assert.Equal(message, Play.Text("TopIndicatorText"));
                Assert.True(Play.Button("VideoForCoinsButton").interactable);
                play.Wait(1);
                Assert.Equal("0", Play.Text("Bottles"));
                Assert.Equal(0, SaveManager.Instance.state.coins);
                // Closing the panel resets the coins screen before the next case.
                play.Do("click CloseCoinsButton");
            }
        }
    }

    [Fact]
    public void PausedTimeDoesNotCountTowardTheJetpack()
    {
        using (var play = new Play(Play.Trained))
        {
            play.Do("tap");
            play.Steer(10);
            play.Do("click PauseButton");
            play.Wait(15);
            play.Do("click ResumeButton");
            play.Steer(9);
            // The game has run 19 s unpaused, so the jetpack platform should not have appeared
            // yet; if the 15 paused seconds counted, it would already be here.
            Assert.DoesNotContain(Play.Pieces, p => p.tag == "JetPackPlateform");
            Assert.True(play.Steer(3, () => Play.Pieces.Any(p => p.tag == "JetPackPlateform")));
        }
    }
}
