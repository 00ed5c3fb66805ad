using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the game as example/ does, on a save file of its own, and plays it through example/'s
/// commands and the engine stand-in's frames.
/// </summary>
public sealed class Play : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "runner-tests", Guid.NewGuid() + ".txt");

    public Play(SaveState save = null, int seed = 1)
    {
        EngineHost.PrefsFile = prefs;
        if (save != null) PlayerPrefs.SetString("save", Helper.Encrypt(Helper.Serialize(save)));
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        FB.cancelled = false;
        FB.error = null;
        UnityEngine.Random.InitState(seed);
        Program.Start();
    }

    // A save whose tutorial is done.
    public static SaveState Trained { get { return new SaveState { tutorial = 6 }; } }

    public static PlayerController Runner { get { return UnityEngine.Object.FindObjectOfType<PlayerController>(); } }
    public static Vector3 At { get { return Runner.transform.position; } }
    public static bool Crashed { get { return Runner.GetComponent<Animator>().triggers.Contains("Fall"); } }
    public static bool Open(string name) { return GameObject.Find(name) != null; }
    public static string Text(string name) { return UnityEngine.Object.FindObjectsOfType<Text>(true).First(t => t.gameObject.name == name).text; }
    public static Button Button(string name) { return UnityEngine.Object.FindObjectsOfType<Button>(true).First(b => b.gameObject.name == name); }
    public static AudioSource Sound<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>().GetComponent<AudioSource>(); }
    public static Transform[] Pieces { get { return GroundManager.Instance.transform.Cast<Transform>().ToArray(); } }
    // The obstacles of a piece, by prefab and lane.
    public static string Row(Transform piece)
    {
        return string.Join(",", piece.Cast<Transform>().Where(c => c.GetComponent<Obstacle>() != null)
            .Select(c => c.gameObject.name.Replace("(Clone)", "") + "@" + c.localPosition.x));
    }

    public static SaveState Saved { get { return Helper.Desirialize<SaveState>(Helper.Decrypt(PlayerPrefs.GetString("save"))); } }

    public void Do(params string[] commands)
    {
        foreach (string command in commands) Assert.Equal("", Program.Run(command));
    }

    public void Wait(float seconds) { EngineHost.RunFrames((int)Math.Round(seconds * 60)); }

    // Runs frames until the condition holds, for at most the given seconds.
    public bool WaitFor(Func<bool> done, float seconds)
    {
        for (int f = 0; f < seconds * 60 && !done(); f++) EngineHost.RunFrames(1);
        return done();
    }

    public void Relaunch()
    {
        EngineHost.Quit();
        Program.Start();
    }

    public void Dispose()
    {
        EngineHost.Quit();
        File.Delete(prefs);
    }

    // Plays as a player would, swiping around hard obstacles, over jumpable ones, under barriers
    // and toward a jetpack, tatum or coins, until the condition holds or the time is up.
    public bool Steer(float seconds, Func<bool> done = null)
    {
        done = done ?? (() => false);
        float end = Time.time + seconds - 0.001f;
        while (Time.time < end && !done())
        {
            string move = NextMove();
            if (move != null) Do("swipe " + move);
            else EngineHost.RunFrames(1);
        }
        return done();
    }

    static string NextMove()
    {
        PlayerController runner = Runner;
        if (runner.IsFlying()) return null;
        Vector3 at = At;
        int lane = Math.Clamp((int)Math.Round(at.x / 4) + 1, 0, 2), goal = -1;
        bool grounded = at.y < 0.05f;
        // Per lane (3 is the runner's own path): the nearest danger ahead, and the nearest hard one.
        float[] near = { 999, 999, 999, 999 }, hard = { 999, 999, 999, 999 };
        var what = new string[4];
        float goalAt = 50, goalAhead = 0;
        foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>())
        {
            float ahead = c.bounds.min.z - at.z - 0.5f;
            bool danger = !c.isTrigger && (c.tag == "Obstacle" || c.tag == "JumpableObstacle" || c.tag == "TopCollider");
            float worth = c.tag == "Jetpack" ? ahead - 100 : c.tag == "Tatum" ? ahead - 50 : c.tag == "Coin" ? ahead : 999;
            if (c.bounds.max.z < at.z - 0.5f) continue;
            for (int l = 0; l < 4; l++)
            {
                float x = l < 3 ? (l - 1) * 4 : at.x;
                if (c.bounds.min.x > x + 0.5f || c.bounds.max.x < x - 0.5f) continue;
                if (danger && ahead < near[l])
                {
                    near[l] = ahead;
                    what[l] = c.tag;
                }
                // In the air the runner cannot jump again, so a jumpable obstacle beyond the one it
                // jumps is as hard as any.
                if (danger && (c.tag == "Obstacle" || (c.tag == "JumpableObstacle" && !grounded && ahead > 4))) hard[l] = Math.Min(hard[l], ahead);
                if (l < 3 && worth < goalAt && ahead > -0.5f)
                {
                    goalAt = worth;
                    goalAhead = ahead;
                    goal = l;
                }
            }
        }
        if (what[3] == "JumpableObstacle" && near[3] < 3 && grounded) return "up";
        if (what[3] == "TopCollider" && near[3] < 6) return "down";
        // A lane is as safe as its nearest hard obstacle, or less with any danger close ahead.
        Func<int, float> safe = l => near[l] > -1.5f && near[l] < 8 ? Math.Min(hard[l], near[l]) : hard[l];
        // Drops from a jump to take a jetpack on the ground.
        if (!grounded && goal == lane && goalAt < -50 && goalAhead < 15 && at.y > 2) return "down";
        // A jetpack is worth jumping hard obstacles for.
        bool jetpack = goalAt < -50;
        if (!runner.moved && hard[lane] < 30 && !(goal == lane && (jetpack || goalAhead < hard[lane])))
        {
            int best = lane;
            for (int l = 0; l < 3; l++)
                if (safe(l) > safe(best) + 0.1f || (safe(l) > safe(best) - 0.1f && Math.Abs(l - lane) < Math.Abs(best - lane))) best = l;
            int next = lane + Math.Sign(best - lane);
            if (best != lane && (next == best || safe(next) > 14)) return best < lane ? "left" : "right";
        }
        if (hard[3] < 7 && grounded) return "up";
        if (!runner.moved && goal >= 0 && goal != lane)
        {
            int next = lane + Math.Sign(goal - lane);
            bool clear = (jetpack || hard[goal] > goalAhead + 1) && (next == goal ? !(near[next] > -1.5f && near[next] < 7) : safe(next) > 14);
            if (clear) return next < lane ? "left" : "right";
        }
        return null;
    }
}
