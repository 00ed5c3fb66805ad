using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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

    public static SaveState Saved { get { return Helper.Deserialize<SaveState>(Helper.Decrypt(PlayerPrefs.GetString("save"))); } }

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

    // Plays as a player would, until the condition holds or the time is up: it plays the next 100
    // frames out by the runner's own rules (lanes, jump, gravity, slide) against what lies ahead,
    // and follows the plan of up to two swipes that hits nothing and takes the most of a jetpack,
    // tatum or coins.
    public bool Steer(float seconds, Func<bool> done = null)
    {
        done = done ?? (() => false);
        float end = Time.time + seconds - 0.001f;
        int[] plan = null;
        List<float[]> hard = null, prizes = null;
        for (int frame = 0; Time.time < end && !done(); frame++)
        {
            runner = Runner;
            if (runner.IsFlying() || Crashed)
            {
                EngineHost.RunFrames(1);
                continue;
            }
            lane = Field<int>("desiredLane");
            rising = Field<float>("verticalVelocity");
            sliding = Field<bool>("sliding");
            if (plan == null || frame % 20 == 0) (hard, prizes) = Ahead();
            // Near a prize the plan is made anew each frame, as taking it can take a frame's timing.
            float z = runner.transform.position.z;
            if (plan == null || frame % 20 == 0 || prizes.Any(b => b[5] > z && b[2] < z + 40) || Score(hard, prizes, plan) < 0) plan = Best(hard, prizes);
            // A plan is {frame of a swipe, its move, frame of a second swipe, its move}.
            if (plan[1] == 0) plan = new[] { plan[2], plan[3], -9, 0 };
            if (plan[0] == 0 && plan[1] > 0)
            {
                Do("swipe " + Moves[plan[1]]);
                if (plan[1] == 4 && slideEnd < Time.time) slideEnd = Time.time + 0.55f;
                plan = new[] { plan[2] - 3, plan[3], -9, 0 };
            }
            else
            {
                EngineHost.RunFrames(1);
                plan = new[] { plan[0] - 1, plan[1], plan[2] - 1, plan[3] };
            }
        }
        return done();
    }

    static readonly string[] Moves = { null, "left", "right", "up", "down" };
    static float slideEnd;

    // Boxes {min x, y, z, max x, y, z, kind} of the solid obstacles near the runner (kind 1 for a
    // top collider) and of the prizes (kind is their worth), sorted by where they start.
    static (List<float[]>, List<float[]>) Ahead()
    {
        var hard = new List<float[]>();
        var prizes = new List<float[]>();
        float z = runner.transform.position.z;
        foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>())
        {
            Bounds b = c.bounds;
            if (b.max.z < z - 1 || b.min.z > z + 200) continue;
            var box = new[] { b.min.x, b.min.y, b.min.z, b.max.x, b.max.y, b.max.z, c.tag == "TopCollider" ? 1 : 0 };
            if (!c.isTrigger && (c.tag == "Obstacle" || c.tag == "JumpableObstacle" || c.tag == "TopCollider")) hard.Add(box);
            box[6] = c.tag == "Jetpack" ? 1000 : c.tag == "Tatum" ? 100 : c.tag == "Coin" ? 10 : 0;
            if (box[6] > 0) prizes.Add(box);
        }
        hard.Sort((a, b) => a[2].CompareTo(b[2]));
        prizes.Sort((a, b) => a[2].CompareTo(b[2]));
        return (hard, prizes);
    }

    static int[] Best(List<float[]> hard, List<float[]> prizes)
    {
        int[] best = { 0, 0, 0, 0 };
        float top = -999;
        for (int first = 0; first < 5; first++)
            for (int at = 3; at < 45; at += 2)
                for (int second = at == 3 ? 0 : 1; second < 5; second++)
                {
                    int[] plan = { 0, first, at, second };
                    // Fewer and later swipes are better.
                    float score = Score(hard, prizes, plan) - (first > 0 ? 0.5f : 0) - (second > 0 ? 0.5f + at / 100f : 0);
                    if (score > top)
                    {
                        top = score;
                        best = plan;
                    }
                }
        return best;
    }

    static T Field<T>(string name)
    {
        return (T)typeof(PlayerController).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(runner);
    }

    static bool Meets(float[] b, float x, float y, float z, float depth)
    {
        return b[0] < x + 0.55f && b[3] > x - 0.55f && b[1] < y + 2 && b[4] > y && b[2] < z + 0.55f + depth && b[5] > z - 0.55f;
    }

    // The runner and its lane, vertical speed and slide, as this frame left them.
    static PlayerController runner;
    static int lane;
    static float rising;
    static bool sliding;

    // Below 0 when the plan hits an obstacle, the more so the sooner; else what it takes, how far
    // the lane it ends in is clear and how near the best prize further on in that lane is.
    static float Score(List<float[]> hard, List<float[]> prizes, int[] plan)
    {
        Vector3 at = runner.transform.position;
        float x = at.x, y = at.y, z = at.z, target = (lane - 1) * 4, vy = rising;
        float dt = 1 / 60f, step = runner.zSpeed * dt, score = 1;
        bool moved = runner.moved;
        int slide = sliding ? (int)Math.Max(1, (slideEnd - Time.time) * 60) : 0, near = 0;
        var taken = new HashSet<float[]>();
        for (int f = 0; f < 100; f++)
        {
            int move = f == plan[0] + 1 ? plan[1] : f == plan[2] + 1 ? plan[3] : 0;
            if ((move == 1 || move == 2) && !moved)
            {
                target = Math.Clamp(target + (move == 1 ? -4 : 4), -4, 4);
                moved = true;
            }
            x += (target - x) * 10 * dt;
            if (y <= 0) vy = move == 3 ? 20 : -1;
            else vy = move == 4 ? -20 : vy - 25 * dt;
            if (move == 4 && slide == 0) slide = 36;
            y += vy * dt;
            z += step;
            // Once the swipes are done and the runner runs steady in its lane, the frames left are
            // one long box.
            bool steady = f > plan[0] + 1 && f > plan[2] + 1 && y < -0.15f && !moved && slide == 0;
            float depth = steady ? step * (99 - f) : 0;
            // No obstacle is deeper than 3.
            while (near < hard.Count && hard[near][2] + 3 < z - 0.55f) near++;
            for (int i = near; i < hard.Count && hard[i][2] < z + 0.55f + depth; i++)
                if (Meets(hard[i], x, y, z, depth) && !(hard[i][6] == 1 && slide > 0)) return f - 100;
            for (int i = 0; i < prizes.Count && prizes[i][2] < z + 0.55f + depth; i++)
                if (Meets(prizes[i], x, y, z, depth) && taken.Add(prizes[i]))
                {
                    score += prizes[i][6];
                    // A jetpack flies the runner over whatever follows.
                    if (prizes[i][6] == 1000) return score;
                }
            z += depth;
            if (steady) break;
            y = Math.Clamp(y, -0.16f, 8.5f);
            if (Math.Abs(x - target) < 0.1f) moved = false;
            if (slide > 0) slide--;
        }
        float clear = 60, prizeOn = 0;
        foreach (float[] b in hard)
            if (b[0] < target + 0.5f && b[3] > target - 0.5f && b[5] > z) clear = Math.Min(clear, b[2] - z);
        foreach (float[] b in prizes)
            if (b[2] > z && b[0] < target + 0.5f && b[3] > target - 0.5f) prizeOn = Math.Max(prizeOn, b[6] / (1 + (b[2] - z) / 50));
        return score + clear / 10 + prizeOn;
    }
}
