// Stand-in for the Unity engine (the host program, not here): objects, components and their
// messages, frames, coroutines, scene loads and touches, as far as the game's scripts rely on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        /// <summary>
        /// Only GameObjects can be destroyed here, whereas Unity's Destroy also takes a component
        /// or another object; as in Unity, the object goes at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject o) => Engine.doomed.Add(o);
        public static void DontDestroyOnLoad(GameObject o) => o.kept = true;
        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>()
            => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<IDisposable> disposables = new List<IDisposable>();
        internal event Action disabled;
        internal bool kept;
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when a tag not defined in its
        /// tag list is assigned.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            transform = Attach(new RectTransform());
            transform.parent = parent;
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = Attach(new T());
            if (!Engine.building && activeInHierarchy) Engine.Wake(this);
            return c;
        }

        T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => !activeInHierarchy ? new T[0]
            : GetComponents<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            var was = activeInHierarchy;
            activeSelf = value;
            if (Engine.building) return;
            if (value) Engine.Activate(this);
            else if (was) Engine.Deactivate(this);
        }

        internal void OnDisabled() => disabled?.Invoke();

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal bool awoken, on, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;

        public Transform parent
        {
            get => _parent;
            set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
        }

        public Vector3 position
        {
            // Only positions add up: the parent's rotation and scale are ignored, whereas Unity
            // applies the parent's full transform.
            get => localPosition + (parent?.position ?? default);
            set => localPosition = value - (parent?.position ?? default);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Step(new Coroutine { owner = this, routine = routine });
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool endOfFrame;
        internal int due;
    }

    public class WaitForEndOfFrame { }

    public class AsyncOperation
    {
        public bool isDone;
        /// <summary>
        /// Jumps from 0 to 1 when the load runs at the end of a frame, whereas Unity's progress
        /// rises during the load.
        /// </summary>
        public float progress => isDone ? 1 : 0;
    }

    /// <summary>
    /// The player loop. A host registers the scenes by build index and name, then calls Frame.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly System.Reactive.Subjects.Subject<long> updates = new System.Reactive.Subjects.Subject<long>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int pending = -1;
        static AsyncOperation loading;
        internal static bool building;
        static bool endPhase;
        public static int frame;
        public static bool quit;
        public static string scene;
        /// <summary>The speaker: the highest sample level played since it was last read.</summary>
        public static float peak;

        public static void AddScene(int index, string name, Action build) => scenes[index] = (name, build);

        internal static AsyncOperation Load(int index)
        {
            pending = index;
            return loading = new AsyncOperation();
        }

        internal static AsyncOperation Load(string name) => Load(scenes.First(s => s.Value.name == name).Key);

        /// <summary>Destroys every object, the kept ones too, so that a test starts from nothing.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) DestroyNow(g);
            coroutines.Clear();
            doomed.Clear();
            pending = -1;
            quit = false;
            peak = 0;
            Time.timeScale = 1;
        }

        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            foreach (var c in Live().Where(c => !c.started))
            {
                c.started = true;
                if (Send(c, "Start") is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
            }
            // Only Start and Update are sent each frame; LateUpdate, FixedUpdate and Unity's other
            // per-frame messages never run here.
            foreach (var c in Live().Where(c => c.started)) Send(c, "Update");
            Resume(false);
            Guard(() => updates.OnNext(frame));
            foreach (var c in Live().Where(c => Method(c, "OnAudioFilterRead") != null))
            {
                // The buffer starts as silence, sized to one frame's time, and is filled on the
                // frame loop, whereas Unity passes the playing audio from its audio thread.
                var data = new float[(int)(AudioSettings.outputSampleRate * Time.deltaTime) * 2];
                Send(c, "OnAudioFilterRead", data, 2);
                peak = Math.Max(peak, data.Max(Math.Abs));
            }
            endPhase = true;
            Resume(true);
            if (pending >= 0) LoadNow();
            Reap();
            endPhase = false;
            Input.keyUp = null;
        }

        /// <summary>Sends a touch to every handler on the active object: d down, e enter, u up, c click, x exit.</summary>
        public static bool Touch(string name, string kinds)
        {
            var g = GameObject.Find(name);
            if (g == null) return false;
            var e = new PointerEventData();
            foreach (var k in kinds)
                foreach (var c in g.components.ToArray())
                    Guard(() =>
                    {
                        if (k == 'd' && c is IPointerDownHandler down) down.OnPointerDown(e);
                        if (k == 'e' && c is IPointerEnterHandler enter) enter.OnPointerEnter(e);
                        if (k == 'u' && c is IPointerUpHandler up) up.OnPointerUp(e);
                        if (k == 'c' && c is IPointerClickHandler click) click.OnPointerClick(e);
                        if (k == 'x' && c is IPointerExitHandler exit) exit.OnPointerExit(e);
                    });
            return true;
        }

        static Component[] Live() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => c.on).ToArray();

        static void LoadNow()
        {
            var index = pending;
            pending = -1;
            foreach (var g in objects.Where(g => !Root(g).kept).ToArray()) DestroyNow(g);
            var old = objects.Count;
            building = true;
            try { scenes[index].build(); } finally { building = false; }
            scene = scenes[index].name;
            foreach (var g in objects.Skip(old).ToArray())
                if (g.activeInHierarchy) Wake(g);
            Reap();
            foreach (var c in Live()) Send(c, "OnLevelWasLoaded", index);
            loading.isDone = true;
        }

        static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

        static void Reap()
        {
            while (doomed.Count > 0)
            {
                var g = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(g);
            }
        }

        internal static void Wake(GameObject g)
        {
            foreach (var c in g.components.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) return;
                if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
                if (!c.on && g.activeInHierarchy) { c.on = true; Send(c, "OnEnable"); }
            }
        }

        internal static void Activate(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            Wake(g);
            foreach (Transform t in g.transform) Activate(t.gameObject);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.components.Where(c => c.on).ToArray())
            {
                c.on = false;
                Send(c, "OnDisable");
            }
            coroutines.RemoveAll(c => c.owner.gameObject == g);
            g.OnDisabled();
            foreach (Transform t in g.transform) Deactivate(t.gameObject);
        }

        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            Deactivate(g);
            foreach (Transform t in g.transform) DestroyNow(t.gameObject);
            foreach (var c in g.components)
            {
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
            }
            g.destroyed = true;
            objects.Remove(g);
            g.disposables.ForEach(d => d.Dispose());
        }

        internal static Coroutine Step(Coroutine c)
        {
            coroutines.Remove(c);
            var more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more) return c;
            c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
            // Any yielded value other than WaitForEndOfFrame resumes on the next frame, whereas
            // Unity would wait out the seconds of a WaitForSeconds or the end of a nested
            // coroutine.
            c.due = frame + (c.endOfFrame && !endPhase ? 0 : 1);
            coroutines.Add(c);
            return c;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var c in coroutines.Where(c => c.endOfFrame == endOfFrame && c.due <= frame).ToArray())
                if (coroutines.Contains(c)) Step(c);
        }

        static MethodInfo Method(Component c, string name)
        {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = c is MonoBehaviour ? key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
            return m;
        }

        internal static object Send(Component c, string name, params object[] args)
        {
            object result = null;
            Guard(() => result = Method(c, name)?.Invoke(c, args));
            return result;
        }

        /// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogError(e is TargetInvocationException t ? t.InnerException : e); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int index) => Engine.Load(index);
        /// <summary>
        /// A name that no scene was registered under throws from First here, whereas Unity logs an
        /// error and loads nothing.
        /// </summary>
        public static void LoadScene(string name) => Engine.Load(name);
        public static AsyncOperation LoadSceneAsync(string name) => Engine.Load(name);
    }
}
