// Does the engine's part in a terminal: loads the scene "Game", runs its frames, takes typed
// commands and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static readonly Vector3 ScreenCenter = new Vector3(540, 960, 0);

    public static void Main()
    {
        // PlayerPrefs are kept in the user's local application data, so a save outlives the run.
        EngineHost.PrefsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EndlessRunner", "PlayerPrefs.txt");
        Start();
        Console.WriteLine("Commands: tap, swipe left|right|up|down, click NAME, wait SECONDS, quit");
        Console.Write(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string said = Run(line);
            if (said == "quit") return;
            if (said != "") Console.WriteLine(said);
            Console.Write(Screen());
        }
        Run("quit");
    }

    // Loads the scene "Game" and runs its first frame, as the engine does at launch, with a
    // placeholder application id.
    public static void Start()
    {
        Application.identifier = "com.example.runner";
        GameScene.Register();
        EngineHost.LoadScene("Game");
        EngineHost.RunFrames(1);
    }

    // Runs one command; returns what to say, "" for nothing, "quit" once quit.
    public static string Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words.Length > 0 ? words[0] : "")
        {
            case "tap":
                Gesture(ScreenCenter);
                return "";
            case "swipe":
                var moves = new Dictionary<string, Vector3> { { "left", Vector3.left }, { "right", Vector3.right }, { "up", Vector3.up }, { "down", Vector3.down } };
                if (!moves.ContainsKey(arg)) return "Swipe left, right, up or down";
                Gesture(ScreenCenter + moves[arg] * 200);
                return "";
            case "click":
                return Click(arg);
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0) return "Wait how many seconds?";
                EngineHost.RunFrames((int)Math.Round(seconds * 60));
                return "";
            case "quit":
                EngineHost.Quit();
                return "quit";
        }
        return "Unknown command: " + line.Trim();
    }

    // A press, a move to where it ends, a release: a frame each.
    static void Gesture(Vector3 end)
    {
        EngineHost.PressMouse(ScreenCenter);
        EngineHost.RunFrames(1);
        EngineHost.MoveMouse(end);
        EngineHost.RunFrames(1);
        EngineHost.ReleaseMouse();
        EngineHost.RunFrames(1);
    }

    static string Click(string name)
    {
        Button button = UnityEngine.Object.FindObjectsOfType<Button>(true).FirstOrDefault(b => b.gameObject.name == name);
        if (button == null) return "No button named " + name;
        if (!Shown(button.gameObject)) return name + " is not shown";
        if (!button.interactable) return name + " is disabled";
        // A frame for the click, and one for a scene it loads to start.
        button.onClick.Invoke();
        EngineHost.RunFrames(2);
        return "";
    }

    public static string Screen()
    {
        var s = new StringBuilder();
        s.AppendLine("Open: " + string.Join(", ", GameScene.Panels.Where(Shown).Select(Describe)));
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => Shown(t.gameObject)))
            s.AppendLine("  " + text.gameObject.name + ": " + text.text.Replace("\n", " "));
        PlayerController runner = UnityEngine.Object.FindObjectOfType<PlayerController>();
        Vector3 at = runner.transform.position;
        s.AppendLine(string.Format(CultureInfo.InvariantCulture, "Runner: lane {0} (x {1:0.0}), height {2:0.0}, distance {3:0.0}", Math.Round(at.x / 4) + 1, at.x, at.y, at.z));
        Collider[] colliders = UnityEngine.Object.FindObjectsOfType<Collider>();
        foreach (int lane in new[] { -4, 0, 4 })
        {
            var ahead = colliders
                .Where(c => c.tag != "Untagged" && c.tag != "Player" && c.bounds.min.x < lane && c.bounds.max.x > lane && c.bounds.max.z > at.z && c.bounds.min.z - at.z < 60)
                .OrderBy(c => c.bounds.min.z)
                .Select(c => string.Format(CultureInfo.InvariantCulture, "{0} {1:0}", c.tag, Math.Max(0, c.bounds.min.z - at.z)));
            s.AppendLine(string.Format("  lane {0} ahead: {1}", lane / 4 + 1, string.Join(", ", ahead)));
        }
        MusicManager music = MusicManager.Instance;
        AudioSource source = music.GetComponent<AudioSource>();
        s.AppendLine(string.Format(CultureInfo.InvariantCulture, "Music: {0}; volume music {1:0.0#}, effects {2:0.0#}, moves {3:0.0#}",
            source.isPlaying ? "playing" : "stopped", source.volume, music.effectAudio.volume, music.moveAudio.volume));
        return s.ToString();
    }

    static string Describe(GameObject panel)
    {
        Animator anim = panel.GetComponent<Animator>();
        return anim != null && anim.triggers.Count > 0 ? panel.name + " [" + anim.triggers.Last() + "]" : panel.name;
    }

    // Hidden when it or a parent is inactive, or when it sits in the menu or HUD while faded out.
    static bool Shown(GameObject o)
    {
        for (Transform t = o.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            bool faded = group != null && group.alpha == 0 && (group == UIGameManager.Instance.menuGroup || group == UIGameManager.Instance.gameMenuGroup);
            if (!t.gameObject.activeSelf || faded) return false;
        }
        return true;
    }
}
