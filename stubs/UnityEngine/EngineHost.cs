// Stand-in for the Unity engine (UnityEngine): the host's handle on the engine, a frame loop it advances in fixed steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        private class PendingDestroy
        {
            public Object target;
            public float dueTime;
        }

        private class PendingLoad
        {
            public string scene;
            public LoadSceneMode mode;
            public AsyncOperation operation;
        }

        private class Prefab
        {
            public Type root;
            public Action<GameObject> setup;
            public GameObject asset;
        }

        private const int MaxPlaceholderDepth = 4;

        private static readonly List<GameObject> liveObjects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
        private static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<string> sceneOrder = new List<string>();
        private static readonly Dictionary<string, Prefab> prefabs = new Dictionary<string, Prefab>();
        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Every frame has this fixed length, where Unity times each frame by the clock.
        /// </summary>
        public static float FrameSeconds = 1f / 30f;

        // Each frame after Update and coroutines, before LateUpdate: (deltaTime, unscaledDeltaTime).
        public static event Action<float, float> Tick;

        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<GameObject> LiveObjects => liveObjects.ToArray();

        internal static Scene ActiveScene;

        // ---- the frame ----

        // Web requests still on their way; a frame waits for them, so a request takes about one frame of game time.
        internal static readonly List<System.Threading.Tasks.Task> InFlight = new List<System.Threading.Tasks.Task>();

        public static void Step()
        {
            try
            {
                // Unity never holds a frame for requests; here a Step waits up to ten seconds for
                // all of them and ignores their failures.
                System.Threading.Tasks.Task.WaitAll(InFlight.ToArray(), TimeSpan.FromSeconds(10));
            }
            catch (AggregateException)
            {
            }
            InFlight.Clear();
            RunPendingLoads();
            Time.Advance(FrameSeconds);
            Input.BeginFrame();

            List<Component> running = new List<Component>();
            foreach (GameObject go in liveObjects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c.enabledCalled)
                    {
                        running.Add(c);
                    }
                }
            }
            // Each frame sends scripts only Start, Update and LateUpdate; Unity also calls
            // FixedUpdate, OnGUI and other messages, which this loop never sends.
            foreach (Component c in running)
            {
                if (c.enabledCalled && !c.started)
                {
                    c.started = true;
                    CallLifecycle(c, "Start");
                }
            }
            foreach (Component c in running)
            {
                if (c.enabledCalled && c.started)
                {
                    CallLifecycle(c, "Update");
                }
            }

            RunCoroutines(false);

            Action<float, float> tick = Tick;
            if (tick != null)
            {
                foreach (Action<float, float> handler in tick.GetInvocationList())
                {
                    Guard(() => handler(Time.deltaTime, Time.unscaledDeltaTime));
                }
            }

            foreach (Component c in running)
            {
                if (c.enabledCalled && c.started)
                {
                    CallLifecycle(c, "LateUpdate");
                }
            }

            RunCoroutines(true);
            // Destruction comes after the end-of-frame coroutines, whereas Unity destroys before
            // rendering and so before WaitForEndOfFrame resumes; here an object scheduled for
            // destruction this frame is still present when those coroutines run.
            RunPendingDestroys();
            RunPendingLoads();
        }

        public static void Advance(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1e-4f)
            {
                Step();
            }
        }

        // ---- objects coming alive and going ----

        internal static void MakeLive(GameObject go)
        {
            SetLive(go);
            Refresh(go);
        }

        private static void SetLive(GameObject go)
        {
            go.isAsset = false;
            liveObjects.Add(go);
            foreach (Transform child in go.transform.children)
            {
                SetLive(child.gameObject);
            }
        }

        // Brings every component under `go` in line with its object's state: Awake, OnEnable, OnDisable.
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                RefreshComponent(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void RefreshComponent(Component c)
        {
            GameObject go = c.gameObject;
            bool alive = !c.destroyed && !go.isAsset && !go.destroying && !go.destroyed && go.activeInHierarchy;
            if (!alive)
            {
                if (c.enabledCalled)
                {
                    c.enabledCalled = false;
                    CallLifecycle(c, "OnDisable");
                }
                if (c is MonoBehaviour mb && !go.isAsset)
                {
                    StopCoroutines(mb, x => true);
                }
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                CallLifecycle(c, "Awake");
                RefreshComponent(c);
                return;
            }
            bool enabled = !(c is Behaviour b) || b.enabled;
            if (enabled && !c.enabledCalled)
            {
                c.enabledCalled = true;
                CallLifecycle(c, "OnEnable");
            }
            else if (!enabled && c.enabledCalled)
            {
                c.enabledCalled = false;
                CallLifecycle(c, "OnDisable");
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new PendingDestroy { target = obj, dueTime = Time.time + delay });
        }

        private static void RunPendingDestroys()
        {
            foreach (PendingDestroy p in pendingDestroys.ToArray())
            {
                if (p.dueTime <= Time.time + 1e-4f)
                {
                    pendingDestroys.Remove(p);
                    DestroyNow(p.target);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.destroying)
                {
                    return;
                }
                MarkDestroying(go);
                Refresh(go);
                CallOnDestroy(go);
                Transform parent = go.transform.parent;
                if ((object)parent != null)
                {
                    parent.children.Remove(go.transform);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                RefreshComponent(c);
                if (c.awoken)
                {
                    CallLifecycle(c, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void MarkDestroying(GameObject go)
        {
            go.destroying = true;
            foreach (Transform child in go.transform.children)
            {
                MarkDestroying(child.gameObject);
            }
        }

        private static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken)
                {
                    CallLifecycle(c, "OnDestroy");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                CallOnDestroy(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            go.destroyed = true;
            liveObjects.Remove(go);
        }

        // ---- calling scripts ----

        // A method by name on the type or its base types, any access; parameterless unless anyArity.
        internal static MethodInfo FindMethod(Type type, string name, bool anyArity = false)
        {
            if (methodCache.TryGetValue((type, name + anyArity), out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int arity = m.GetParameters().Length;
                    if (m.Name == name && !m.IsGenericMethodDefinition && (arity == 0 || (anyArity && arity == 1)))
                    {
                        found = m;
                        if (arity == 0)
                        {
                            break;
                        }
                    }
                }
            }
            methodCache[(type, name + anyArity)] = found;
            return found;
        }

        private static void CallLifecycle(Component c, string name)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m != null)
            {
                object result = Call(c, m, null);
                // Any lifecycle method that returns an enumerator starts a coroutine, whereas
                // Unity lets Start be a coroutine but not Awake or Update.
                if (result is IEnumerator routine && c is MonoBehaviour mb)
                {
                    StartCoroutine(mb, routine, name);
                }
            }
        }

        // Calls a script method; its exception is logged and the loop goes on.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy || owner.gameObject.isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == (object)owner && match(co))
                {
                    co.done = true;
                }
            }
        }

        // Runs the coroutine to its next yield and notes what it waits on.
        private static void Resume(Coroutine co)
        {
            while (!co.done)
            {
                if (co.owner.destroyed || co.owner.gameObject.destroying)
                {
                    co.done = true;
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !HasWaitProperty(current))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingOn = current;
                co.yieldFrame = Time.frameCount;
                if (current is WaitForSeconds wait)
                {
                    co.resumeAt = Time.time + wait.seconds;
                }
                return;
            }
        }

        private static bool HasWaitProperty(object o)
        {
            return o.GetType().GetProperty("keepWaiting") != null || o.GetType().GetProperty("isDone") != null;
        }

        private static bool IsReady(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingOn;
            if (w is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || co.yieldFrame >= Time.frameCount)
            {
                return false;
            }
            switch (w)
            {
                case null:
                    return true;
                case WaitForSeconds _:
                    return Time.time + 1e-4f >= co.resumeAt;
                case Coroutine other:
                    return other.done;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case AsyncOperation op:
                    return op.isDone;
            }
            // Unity looks for no such properties on other types and simply waits one frame for a
            // value it does not know.
            PropertyInfo keep = w.GetType().GetProperty("keepWaiting");
            if (keep != null)
            {
                return !(bool)keep.GetValue(w);
            }
            PropertyInfo isDone = w.GetType().GetProperty("isDone");
            if (isDone != null)
            {
                return (bool)isDone.GetValue(w);
            }
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner.destroyed || co.owner.gameObject.destroying)
                {
                    co.done = true;
                    continue;
                }
                bool ready;
                try
                {
                    ready = IsReady(co, endOfFrame);
                }
                catch (Exception e)
                {
                    Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
                    co.done = true;
                    continue;
                }
                if (ready)
                {
                    Resume(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
        }

        // ---- scenes ----

        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name))
            {
                sceneOrder.Add(name);
            }
            scenes[name] = build;
        }

        internal static int SceneIndex(string name) => sceneOrder.IndexOf(name);

        // Loaded at the end of this frame, or at the start of the next Step when asked outside a frame.
        internal static AsyncOperation RequestLoad(string scene, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            if (!scenes.ContainsKey(scene))
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            pendingLoads.Add(new PendingLoad { scene = scene, mode = mode, operation = op });
            return op;
        }

        private static void RunPendingLoads()
        {
            foreach (PendingLoad load in pendingLoads.ToArray())
            {
                if (!load.operation.allowSceneActivation)
                {
                    load.operation.progress = 0.9f;
                    continue;
                }
                pendingLoads.Remove(load);
                if (load.mode == LoadSceneMode.Single)
                {
                    foreach (GameObject go in liveObjects.ToArray())
                    {
                        if ((object)go.transform.parent == null && !go.keepOnLoad)
                        {
                            DestroyNow(go);
                        }
                    }
                    ActiveScene = new Scene(load.scene, SceneIndex(load.scene));
                }
                Scene scene = new Scene(load.scene, SceneIndex(load.scene));
                Guard(scenes[load.scene]);
                // Nothing like Unity's sceneUnloaded or activeSceneChanged is raised here, though
                // a single load in Unity raises both.
                SceneManager.RaiseSceneLoaded(scene, load.mode);
                load.operation.Complete();
            }
        }

        // ---- prefabs and placeholders ----

        public static void RegisterPrefab(string path, Type root, Action<GameObject> setup = null)
        {
            prefabs[path] = new Prefab { root = root, setup = setup };
        }

        // The prefab asset registered at `path` (built once), or null.
        internal static GameObject LoadPrefab(string path)
        {
            if (!prefabs.TryGetValue(path, out Prefab p))
            {
                return null;
            }
            if (p.asset == null)
            {
                p.asset = Build(p.root, Path.GetFileName(path), true);
                p.setup?.Invoke(p.asset);
            }
            return p.asset;
        }

        public static GameObject Build(Type root, string name = null, bool asset = false)
        {
            GameObject go = new GameObject(name ?? root.Name, true);
            go.isPlaceholder = true;
            Component c = go.AddComponent(root);
            Fill(c, new List<Type> { root });
            if (!asset)
            {
                MakeLive(go);
            }
            return go;
        }

        // Serialized fields of an engine-object type get blank objects; strings, and arrays and lists of what the
        // engine serializes, get empty ones.
        private static void Fill(Component c, List<Type> path)
        {
            foreach (FieldInfo f in Cloner.SerializedFields(c.GetType(), false))
            {
                Type ft = f.FieldType;
                if (f.GetValue(c) != null)
                {
                    continue;
                }
                if (ft == typeof(string))
                {
                    f.SetValue(c, "");
                }
                else if (ft.IsArray && Serializes(ft.GetElementType()))
                {
                    f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Serializes(ft.GetGenericArguments()[0]))
                {
                    f.SetValue(c, Activator.CreateInstance(ft));
                }
                else if (typeof(Object).IsAssignableFrom(ft))
                {
                    // Unity leaves an unassigned reference field null; here it gets a blank object
                    // where one can be made, and a GameObject or component blank becomes a
                    // placeholder child of this object unless the field name contains prefab.
                    f.SetValue(c, Blank(ft, f.Name, c.gameObject, path));
                }
            }
        }

        private static bool Serializes(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type.Assembly == typeof(Object).Assembly
                || Attribute.IsDefined(type, typeof(SerializableAttribute));
        }

        private static Object Blank(Type type, string name, GameObject parent, List<Type> path)
        {
            bool asset = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
            if (type == typeof(GameObject))
            {
                GameObject blank = new GameObject(name, true);
                blank.isPlaceholder = true;
                if (!asset)
                {
                    blank.transform.SetParent(parent.transform, false);
                }
                return blank;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                // These cases stay null as in Unity: an abstract type, a type already being filled
                // further up the path, or a path holding more than MaxPlaceholderDepth types,
                // which ends cycles such as a component whose field has its own type.
                if (type.IsAbstract || path.Contains(type) || path.Count > MaxPlaceholderDepth)
                {
                    return null;
                }
                GameObject holder = new GameObject(name, true);
                holder.isPlaceholder = true;
                if (!asset)
                {
                    holder.transform.SetParent(parent.transform, false);
                }
                Component c = holder.AddComponent(type);
                path.Add(type);
                Fill(c, path);
                path.RemoveAt(path.Count - 1);
                return c;
            }
            Object o = CreateBlank(type);
            if (o != null)
            {
                o.name = name;
            }
            return o;
        }

        // A blank asset (Sprite, Texture2D, AudioClip, ...): the plainest constructor that works, numbers given as 1.
        internal static Object CreateBlank(Type type)
        {
            if (type.IsAbstract)
            {
                return null;
            }
            List<ConstructorInfo> ctors = new List<ConstructorInfo>(type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
            ctors.Sort((a, b) => a.GetParameters().Length.CompareTo(b.GetParameters().Length));
            foreach (ConstructorInfo ctor in ctors)
            {
                ParameterInfo[] ps = ctor.GetParameters();
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    Type pt = ps[i].ParameterType;
                    args[i] = pt == typeof(int) || pt == typeof(float) ? Convert.ChangeType(1, pt) : (pt.IsValueType ? Activator.CreateInstance(pt) : null);
                }
                try
                {
                    return (Object)ctor.Invoke(args);
                }
                catch (TargetInvocationException)
                {
                }
            }
            return null;
        }

        // ---- reset ----

        public static void Reset(string dataPath = null)
        {
            foreach (GameObject go in liveObjects.ToArray())
            {
                if ((object)go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            liveObjects.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            pendingLoads.Clear();
            foreach (Prefab p in prefabs.Values)
            {
                p.asset = null;
            }
            Resources.ClearCache();
            ActiveScene = default;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Application.persistentDataPath = dataPath ?? DefaultDataPath();
            PlayerPrefs.Unload();
        }

        internal static string DefaultDataPath()
        {
            return Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "data");
        }
    }
}
