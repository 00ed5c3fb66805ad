// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only what the scripts, example/ and the tests call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object equals null, as on the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object
        {
            // A Component passed here makes this cast give null and the call throw, unlike Unity,
            // which clones the component's GameObject and returns the matching component.
            GameObject clone = (original as GameObject).CloneTree(null);
            EngineHost.Awaken(clone);
            return clone as T;
        }

        /// <summary>
        /// Destroying a Component throws here on the cast, unlike Unity, which removes just that
        /// component.
        /// </summary>
        public static void Destroy(Object obj) { EngineHost.Destroy((GameObject)obj); }
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).keep = true; }
        public static T FindObjectOfType<T>() where T : Component { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Component
        {
            return EngineHost.components.OfType<T>().Where(c => includeInactive ? !c.gameObject.dying : EngineHost.Live(c.gameObject)).ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep, dying;

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
            EngineHost.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        /// <summary>
        /// Only the flag changes: no Awake, OnEnable or OnDisable is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        // Outside a scene load a new script wakes at once.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = Add(new T());
            if (!EngineHost.loading) EngineHost.Awaken(this);
            return component;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>() where T : Component
        {
            if (!activeInHierarchy) return null;
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if ((object)found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        /// <summary>
        /// The name must match exactly; a "/" is not read as a hierarchy path as on Unity.
        /// </summary>
        public static GameObject Find(string name) { return EngineHost.objects.FirstOrDefault(o => o.name == name && EngineHost.Live(o)); }

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            EngineHost.components.Add(component);
            return component;
        }

        // A clone of a root keeps its world position and gets "(Clone)" in its name, as on the engine.
        internal GameObject CloneTree(Transform parent)
        {
            var clone = new GameObject(name) { tag = tag, active = active };
            foreach (Component c in components.Skip(1)) clone.Add(c.Clone());
            if ((object)parent == null)
            {
                clone.name += "(Clone)";
                clone.transform.localPosition = transform.position;
            }
            else
            {
                clone.transform.SetParent(parent);
                clone.transform.localPosition = transform.localPosition;
            }
            foreach (Transform child in transform.children) child.gameObject.CloneTree(clone.transform);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        public T GetComponentInParent<T>() where T : Component
        {
            T found = GetComponent<T>();
            return (object)found != null || (object)transform.parent == null ? found : transform.parent.GetComponentInParent<T>();
        }

        /// <summary>
        /// A shallow copy of every field: references to objects in the copied hierarchy still point
        /// at the originals, unlike Unity, which copies serialized fields and remaps such
        /// references to the clones.
        /// </summary>
        internal virtual Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Invocation> invokes = new List<Invocation>();
        internal List<IEnumerator> routines = new List<IEnumerator>();

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new Invocation { method = methodName, due = EngineHost.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }

        // Runs to the first yield now; each `yield return null` then waits one frame.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add(routine);
        }

        internal override Component Clone()
        {
            var clone = (MonoBehaviour)base.Clone();
            clone.awoken = clone.started = false;
            clone.invokes = new List<Invocation>();
            clone.routines = new List<IEnumerator>();
            return clone;
        }
    }

    internal class Invocation
    {
        public string method;
        public double due;
        public float rate;
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentTransform; } }

        public Vector3 position
        {
            // There is no rotation or scale, so a child's world position is just the parent's
            // position plus localPosition.
            get { return (object)parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = (object)parentTransform == null ? value : value - parentTransform.position; }
        }

        // Keeps the world position, as SetParent does by default on the engine.
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            if ((object)parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if ((object)p != null) p.children.Add(this);
            position = world;
        }

        public void Translate(Vector3 translation) { position += translation; }
        /// <summary>
        /// Only direct children are searched, and a name with "/" is not treated as a path, unlike
        /// Unity.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.gameObject.name == n); }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
