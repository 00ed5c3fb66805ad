// Stand-in for the engine's platform services (Input, PlayerPrefs, Application, Debug,
// SceneManager), fed and read by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // The engine reports a touch as the left mouse button.
    public static class Input
    {
        public static Vector3 mousePosition { get { return EngineHost.mouse; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && EngineHost.pressed; }
        public static bool GetMouseButton(int button) { return button == 0 && EngineHost.held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && EngineHost.released; }
    }

    // Kept in a file, a line a key, so a save outlives the program.
    public static class PlayerPrefs
    {
        internal static string file;
        internal static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = file != null && File.Exists(file)
                        ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                return values;
            }
        }

        public static void SetString(string key, string value) { Values[key] = value; Write(); }
        public static string GetString(string key) { return Values.TryGetValue(key, out string value) ? value : ""; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Write(); }

        static void Write()
        {
            if (file == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Application
    {
        // The application id, set by the host.
        public static string identifier { get; set; } = "";
        public static string lastOpenedURL;

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Console.WriteLine("Opened " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }
}

namespace UnityEngine.SceneManagement
{
    // The load happens at the frame's end.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineHost.RequestLoad(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { EngineHost.RequestLoad(sceneBuildIndex); }
    }
}
