// Stand-in for the engine's player loop, with the small host surface that example/ and the tests
// use: register and load scenes, run frames, press, move and release the mouse, quit.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static double time;
        internal static bool loading;
        internal static Vector3 mouse;
        internal static bool held, pressed, released;
        static bool wasHeld;
        static long frame;
        static string pendingScene;
        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // The file that PlayerPrefs keeps; null keeps them in memory only.
        public static string PrefsFile
        {
            get { return PlayerPrefs.file; }
            set { PlayerPrefs.file = value; PlayerPrefs.values = null; }
        }

        // Scenes get build indices in the order they are registered.
        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneNames.Add(name);
            scenes[name] = build;
        }

        public static void LoadScene(string name)
        {
            pendingScene = name;
            Load();
        }

        internal static void RequestLoad(string name) { pendingScene = name; }
        internal static void RequestLoad(int index) { pendingScene = sceneNames[index]; }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        public static void PressMouse(Vector3 at) { mouse = at; held = true; }
        public static void MoveMouse(Vector3 to) { mouse = to; }
        public static void ReleaseMouse() { held = false; }

        // OnApplicationQuit to every script, then every object goes, so the next load starts afresh.
        public static void Quit()
        {
            foreach (MonoBehaviour b in Scripts()) if (Live(b.gameObject)) Send(b, "OnApplicationQuit");
            foreach (GameObject o in objects.ToArray()) Kill(o);
            Sweep();
            frame = 0;
            time = 0;
            held = wasHeld = false;
            pendingScene = null;
            touching.Clear();
        }

        static void Load()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject o in objects.ToArray())
                if ((object)o.transform.parent == null && !o.keep) Kill(o);
            Sweep();
            touching.Clear();
            int first = components.Count;
            loading = true;
            scenes[name]();
            loading = false;
            foreach (MonoBehaviour b in components.Skip(first).OfType<MonoBehaviour>().ToArray()) Wake(b);
            FinishDestroys();
        }

        static void Frame()
        {
            frame++;
            // Time moves a fixed 1/60 second each frame here, whereas Unity's frame time follows
            // the real frame rate.
            time = frame / 60.0;
            pressed = held && !wasHeld;
            released = !held && wasHeld;
            wasHeld = held;
            MonoBehaviour[] scripts = Scripts();
            foreach (MonoBehaviour b in scripts)
                if (Runs(b) && !b.started)
                {
                    Wake(b);
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in scripts) if (Runs(b) && b.started) Send(b, "Update");
            foreach (MonoBehaviour b in scripts) RunInvokes(b);
            foreach (MonoBehaviour b in scripts)
                foreach (var routine in b.routines.ToArray())
                    if (!b.gameObject.dying && !routine.MoveNext()) b.routines.Remove(routine);
            CheckTriggers();
            FinishDestroys();
            if (pendingScene != null) Load();
        }

        static void RunInvokes(MonoBehaviour b)
        {
            foreach (Invocation i in b.invokes.ToArray())
            {
                if (b.gameObject.dying || !b.invokes.Contains(i) || i.due > time + 1e-9) continue;
                if (i.rate < 0) b.invokes.Remove(i);
                else i.due += i.rate;
                Send(b, i.method);
            }
        }

        // Each pair of colliders, one a trigger, that starts to overlap tells the scripts on both.
        static void CheckTriggers()
        {
            Collider[] all = Object.FindObjectsOfType<Collider>();
            Bounds[] bounds = all.Select(c => c.bounds).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Unlike Unity, which sends trigger messages only when one of the pair has a
                    // Rigidbody, tests the colliders' real shapes, and also sends OnTriggerStay
                    // and OnTriggerExit, this stub pairs any trigger with any collider by bounding
                    // boxes alone and sends only OnTriggerEnter.
                    if (!(a.isTrigger || b.isTrigger) || ReferenceEquals(a.gameObject, b.gameObject) || !bounds[i].Intersects(bounds[j])) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    SendAll(a.gameObject, "OnTriggerEnter", b);
                    SendAll(b.gameObject, "OnTriggerEnter", a);
                }
            touching = now;
        }

        internal static bool Live(GameObject o) { return !o.dying && o.activeInHierarchy; }
        static bool Runs(MonoBehaviour b) { return b.enabled && Live(b.gameObject); }
        static MonoBehaviour[] Scripts() { return components.OfType<MonoBehaviour>().ToArray(); }

        internal static void Awaken(GameObject root)
        {
            foreach (MonoBehaviour b in root.components.OfType<MonoBehaviour>().ToArray()) Wake(b);
            foreach (Transform child in root.transform.children.ToArray()) Awaken(child.gameObject);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.awoken || !Live(b.gameObject)) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        internal static void SendAll(GameObject o, string message, params object[] args)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
                if (!o.dying) Send(b, message, args);
        }

        // Messages are found by name on the script's own methods, public or not.
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // Destroy takes effect at the frame's end; until then the object's scripts get no call.
        internal static void Destroy(GameObject o)
        {
            if (o.dying) return;
            MarkDying(o);
            doomed.Add(o);
        }

        static void MarkDying(GameObject o)
        {
            o.dying = true;
            foreach (Transform child in o.transform.children) MarkDying(child.gameObject);
        }

        static void FinishDestroys()
        {
            foreach (GameObject o in doomed.ToArray()) Kill(o);
            doomed.Clear();
            Sweep();
        }

        static void Kill(GameObject o)
        {
            if (o.destroyed) return;
            foreach (Transform child in o.transform.children.ToArray()) Kill(child.gameObject);
            if ((object)o.transform.parent != null) o.transform.parent.children.Remove(o.transform);
            o.destroyed = o.dying = true;
            foreach (Component c in o.components) c.destroyed = true;
        }

        static void Sweep()
        {
            components.RemoveAll(c => c.destroyed);
            objects.RemoveAll(o => o.destroyed);
        }
    }
}
