// Stand-in for the Unity engine's player loop, and the API the host and tests drive it with: scenes,
// frames, the script messages (Awake, OnEnable, Start, Update, ..., OnBecameVisible, OnGUI), coroutines,
// Invoke and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// Game time one frame covers.
        public static float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<AsyncOperation> loadOps = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        static string pendingScene;
        static bool inFrame, loading;
        internal static int hold; // > 0 while a scene is built or an object is cloned: the messages wait

        // Scenes
        public static void RegisterScene(string name, Action build)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i >= 0) scenes[i] = (name, build);
            else scenes.Add((name, build));
        }
        public static void LoadScene(string name) => Application.LoadLevel(name);
        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : null;

        /// Marks an object as a prefab: kept out of the scene (no messages, not found, not unloaded);
        /// Instantiate makes live copies. Mark it before adding components (or build it in a scene builder).
        public static GameObject Prefab(GameObject go)
        {
            go.asset = true;
            Refresh(go);
            return go;
        }

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            pendingScene = name;
            if (op != null) loadOps.Add(op);
            if (!inFrame) LoadPending();
        }

        static void LoadPending()
        {
            if (loading) return;
            loading = true;
            try
            {
                while (pendingScene != null)
                {
                    string name = pendingScene;
                    pendingScene = null;
                    int index = scenes.FindIndex(s => s.name == name);
                    if (index < 0)
                    {
                        Debug.LogError($"Level '{name}' couldn't be loaded because it has not been added to the build settings.");
                        continue;
                    }
                    foreach (GameObject go in objects.ToArray())
                        if (go.transform.parent == null && !go.keep && !go.asset) DestroyNow(go);
                    Application.loadedLevelName = name;
                    Application.loadedLevel = index;
                    hold++;
                    try { scenes[index].build(); }
                    catch (Exception e) { Debug.LogError(e); }
                    finally { hold--; }
                    foreach (GameObject go in objects.ToArray())
                        if (go.transform.parent == null) Refresh(go);
                    loadOps.ForEach(op => op.isDone = true);
                    loadOps.Clear();
                    foreach (MonoBehaviour b in behaviours.ToArray())
                        if (b.isOn) Call(b, "OnLevelWasLoaded", true, index);
                }
            }
            finally { loading = false; }
        }

        // Frames
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Frame()
        {
            inFrame = true;
            Time.Advance(FrameTime);
            Input.NextFrame();
            RunStarts();
            // FixedUpdate runs once per frame whenever timeScale is above zero, whatever
            // fixedDeltaTime is; Unity runs it zero or more times per frame, once per
            // fixedDeltaTime of game time that has passed.
            if (Time.timeScale > 0f)
            {
                Physics.Step();
                Send("FixedUpdate");
            }
            RunStarts();
            Send("Update");
            RunCoroutines(false);
            foreach (var i in invokes.ToArray())
                if (i.time <= Time.time && invokes.Remove(i) && !i.owner.destroyed) Call(i.owner, i.method);
            Send("LateUpdate");
            Render();
            GUI.labels.Clear();
            Send("OnGUI");
            RunCoroutines(true);
            var due = destroyQueue.FindAll(d => d.time <= Time.time);
            destroyQueue.RemoveAll(d => d.time <= Time.time);
            due.ForEach(d => DestroyNow(d.obj));
            inFrame = false;
            LoadPending();
        }

        /// Destroys every object (without messages) and clears time, input, scheduled work, the loaded
        /// level and registered resources; registered scenes stay.
        /// A given path becomes PlayerPrefs.FilePath; PlayerPrefs are read again from the file.
        public static void Reset(string playerPrefsPath = null)
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            loadOps.Clear();
            pendingScene = null;
            hold = 0;
            inFrame = loading = false;
            Application.loadedLevelName = "";
            Application.loadedLevel = -1;
            Physics.Reset();
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.FilePath = playerPrefsPath ?? PlayerPrefs.FilePath;
        }

        // Lifecycle
        internal static void Register(Component c)
        {
            if (c is MonoBehaviour b) behaviours.Add(b);
            if (c is Collider col) Physics.colliders.Add(col);
        }

        internal static void Refresh(GameObject go)
        {
            if (hold > 0) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b) Refresh(b);
            foreach (Transform child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        internal static void Refresh(MonoBehaviour b)
        {
            if (hold > 0 || b.destroyed) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (b.destroyed) return;
                active = b.gameObject.activeInHierarchy;
            }
            bool on = active && b.enabled;
            if (on != b.isOn)
            {
                b.isOn = on;
                Call(b, on ? "OnEnable" : "OnDisable");
            }
            if (!active && coroutines.Count > 0) b.StopAllCoroutines();
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.isOn && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
        }

        // Nothing is drawn: a renderer (a particle system has one) is seen while it is active and enabled
        // and a camera is on; its object's behaviours hear when that changes.
        static void Render()
        {
            // Any enabled camera on an active object counts, whichever way it faces, so every
            // active object with an enabled renderer is seen; Unity reports a renderer visible
            // only when some camera's view takes it in. Here a ParticleSystem counts as a renderer
            // by itself.
            bool camera = objects.Exists(go => go.components.Exists(c => c is Camera cam && cam.enabled) && go.activeInHierarchy);
            foreach (GameObject go in objects.ToArray())
            {
                bool seen = camera && go.components.Exists(c => c is Renderer r ? r.enabled : c is ParticleSystem) && go.activeInHierarchy;
                if (seen == go.seen) continue;
                go.seen = seen;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour b && !b.destroyed) Call(b, seen ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.isOn && b.started) Call(b, message);
        }

        /// <summary>
        /// A Transform passed here is only flagged as destroyed and stays on its object; Unity
        /// refuses to destroy a Transform component and logs an error instead.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c && !(obj is Transform))
            {
                c.gameObject.components.Remove(c);
                DestroyComponent(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.isOn)
                {
                    b.isOn = false;
                    Call(b, "OnDisable");
                }
                if (b.awoken) Call(b, "OnDestroy");
                b.StopAllCoroutines();
                invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
                behaviours.Remove(b);
            }
            if (c is Collider col) Physics.colliders.Remove(col);
            c.destroyed = true;
        }

        // Calling script methods by name (private ones and base-class ones too), as the engine does.
        internal static object Call(MonoBehaviour b, string name) => Call(b, name, false, null);
        internal static object Call(MonoBehaviour b, string name, bool hasArg, object arg, bool startCoroutine = true)
        {
            MethodInfo m = FindMethod(b.GetType(), name, hasArg, arg);
            if (m == null) return null;
            object result;
            try { result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
            if (startCoroutine && result is IEnumerator routine) StartCoroutine(b, routine, name);
            return result;
        }

        // The most-derived method of that name taking the argument (or, with an argument, taking none).
        static MethodInfo FindMethod(Type type, string name, bool hasArg, object arg)
        {
            var key = (type, name, hasArg ? arg?.GetType() ?? typeof(object) : typeof(void));
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo withArg = null, noArg = null;
            for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) noArg ??= m;
                    else if (ps.Length == 1 && hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                        withArg ??= m;
                }
            return methods[key] = withArg ?? noArg;
        }

        internal static void SendMessage(GameObject go, string name, bool hasArg, object arg, SendMessageOptions options)
        {
            if (!go.activeInHierarchy) return;
            bool received = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed && FindMethod(b.GetType(), name, hasArg, arg) != null)
                {
                    received = true;
                    Call(b, name, hasArg, arg);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {name} has no receiver!");
        }

        // Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                // a coroutine waiting for this one goes on at once
                Stop(co);
                coroutines.FindAll(c => c.wait == co).ForEach(Step);
            }
            if (co.done) return;
            object wait = co.routine.Current;
            if (wait is IEnumerator nested) wait = StartCoroutine(co.owner, nested, null);
            if (wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            co.wait = wait;
            co.frame = Time.frameCount;
        }

        internal static void Stop(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    Stop(co);
                    continue;
                }
                bool ready = co.wait is WaitForEndOfFrame ? endOfFrame : !endOfFrame && co.frame < Time.frameCount && co.wait switch
                {
                    WaitForSeconds _ => Time.time + 1e-5f >= co.resumeAt,
                    Coroutine c => c.done,
                    AsyncOperation op => op.isDone,
                    _ => true
                };
                if (ready) Step(co);
            }
        }
    }
}
