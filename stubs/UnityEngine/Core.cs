// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour with its messages and coroutines, Time, and Engine.Step, the frame call that does the
// host's part (FixedUpdate, Update, coroutines, then the frame's destroys). Headless: nothing renders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o == null);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) { if (!(obj is null)) Engine.destroyQueue.Add(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
            // A child object marks its whole root as kept here, unlike Unity, which keeps only
            // root objects and warns for a child.
            if (g != null) g.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject g) return GameObject.Clone(g) as T;
            throw new ArgumentException("The object to instantiate is null or not a GameObject");
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        bool activeSelfFlag = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, where Unity gives objects outside a UI a
            // plain Transform.
            components.Add(new RectTransform { gameObject = this });
            all.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            if (before != activeInHierarchy) Engine.HierarchyChanged(this, value);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour m) Engine.Activate(m);
            return c;
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        // The object asked is searched whatever its active state, and below it every child that is
        // active itself (a switched-off parent above the object asked does not hide them).
        static void Collect<T>(GameObject g, bool includeInactive, List<T> list, bool self = true)
        {
            if (!self && !includeInactive && !g.activeSelf) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform child in g.transform.children.ToArray()) Collect(child.gameObject, includeInactive, list, false);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>An active object by name, or by a path of names such as "Game/Canvas/Hp".</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject g in all.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                Transform t = g.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && (!path.StartsWith("/") || t.parent == null)) return g;
            }
            return null;
        }

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform)) Remap(c, map);
            copy.transform.localPosition = original.transform.position;
            copy.transform.localRotation = original.transform.rotation;
            copy.name = original.name + "(Clone)";
            if (copy.activeInHierarchy) Engine.HierarchyChanged(copy, true);
            return copy;
        }
        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfFlag = src.activeSelfFlag };
            map[src] = g;
            Transform st = src.transform, gt = g.transform;
            map[st] = gt;
            gt.parentT = parent;
            parent?.children.Add(gt);
            gt.localPosition = st.localPosition;
            gt.localRotation = st.localRotation;
            gt.localScale = st.localScale;
            foreach (Component c in src.components.Skip(1))
            {
                if (c.destroyed) continue;
                // A clone copies every field of the original component, private state and
                // non-Object arrays included (the arrays stay shared), unlike Unity, which copies
                // only serialized fields and copies their arrays.
                Component k = c.CloneComponent();
                k.gameObject = g;
                if (k is MonoBehaviour m) m.ResetState();
                g.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in st.children) CloneTree(child.gameObject, gt, map);
            return g;
        }
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        var b = (Array)a.Clone();
                        for (int i = 0; i < b.Length; i++)
                            if (b.GetValue(i) is Object e && map.TryGetValue(e, out Object ne)) b.SetValue(ne, i);
                        f.SetValue(c, b);
                    }
                }
        }
    }

    public class Component : Object
    {
        GameObject owner;
        /// <summary>Throws once the component is destroyed, as Unity's MissingReferenceException.</summary>
        public GameObject gameObject
        {
            get => destroyed ? throw new MissingReferenceException(GetType().Name + " has been destroyed") : owner;
            internal set => owner = value;
        }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        internal virtual Component CloneComponent() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour m && gameObject.activeInHierarchy && m.awoken)
                    Engine.Call(m, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float wait;
        internal Coroutine waitFor;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void ResetState() { awoken = false; started = false; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float unscaledDeltaTime;
    }

    /// <summary>Does the host's part: runs the Unity messages, coroutines and destroys frame by frame.</summary>
    public static class Engine
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs one frame of the given length in seconds (scaled by Time.timeScale).</summary>
        public static void Step(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            RunStarts();
            // FixedUpdate runs exactly once per frame here, with the frame's deltaTime, unlike
            // Unity, which runs it zero or more times per frame with deltaTime set to
            // fixedDeltaTime.
            Broadcast("FixedUpdate");
            RunStarts();
            Broadcast("Update");
            // A coroutine started during this frame's Update that yields null resumes in this same
            // frame here, where Unity resumes it after the next frame's Update.
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.waitFor != null && !co.waitFor.done) continue;
                co.wait -= Time.deltaTime;
                if (co.wait <= 0) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
            FlushDestroys();
        }

        internal static void Advance(Coroutine co)
        {
            if (!co.routine.MoveNext()) { co.done = true; return; }
            // Any other yielded value, such as WaitUntil or WaitForEndOfFrame, only waits for the
            // next pass here, and its condition is never checked as Unity would.
            co.wait = co.routine.Current is WaitForSeconds w ? w.seconds : 0f;
            co.waitFor = co.routine.Current as Coroutine;
        }

        static IEnumerable<MonoBehaviour> Live() =>
            GameObject.all.ToArray().Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());

        static void RunStarts()
        {
            foreach (MonoBehaviour m in Live())
                if (m.awoken && !m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy)
                {
                    m.started = true;
                    Call(m, "Start");
                }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour m in Live())
                if (m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, message);
        }

        internal static void Call(MonoBehaviour m, string message)
        {
            Type t = m.GetType();
            if (!methods.TryGetValue((t, message), out MethodInfo mi))
            {
                mi = null;
                for (Type b = t; b != null && mi == null; b = b.BaseType)
                    mi = b.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(t, message)] = mi;
            }
            if (mi == null) return;
            // An exception in a message leaves Engine.Step and ends the frame here, unlike Unity,
            // which logs it and goes on with the next script.
            try { mi.Invoke(m, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void Activate(MonoBehaviour m)
        {
            if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
            if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, "OnEnable");
        }

        internal static void HierarchyChanged(GameObject g, bool active)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed)
                {
                    if (active) Activate(m);
                    else if (m.awoken && m.enabled) Call(m, "OnDisable");
                }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) HierarchyChanged(child.gameObject, active);
        }

        internal static void FlushDestroys()
        {
            Object[] queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in queue) DestroyNow(o);
        }

        /// <summary>
        /// Destroying a Transform destroys its object here, where Unity refuses with an error. A
        /// destroyed component that is not a Transform gets no OnDisable or OnDestroy here, unlike
        /// Unity.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToArray())
                {
                    // OnDisable is not called before OnDestroy here, unlike Unity, which calls
                    // both on an active, enabled script.
                    if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
                    c.destroyed = true;
                }
                g.transform.parent?.children.Remove(g.transform);
                g.destroyed = true;
                GameObject.all.Remove(g);
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c) { GameObject g2 = c.gameObject; c.destroyed = true; g2.components.Remove(c); }
            else o.destroyed = true;
        }
    }
}
