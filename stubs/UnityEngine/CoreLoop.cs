// Stands in for Unity's player loop, scene loading and coroutines. EngineLoop is the stand-in's own driver
// (not a Unity API), called by the host and the tests:
//   static void RegisterScene(string name, Action build)   a builder that creates a scene's objects; the scripts it
//        adds get Awake/OnEnable after it returns (all objects exist and their fields are set by then)
//   static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)   same as SceneManager.LoadScene:
//        at the start of the next Step, Single destroys every root object not kept by DontDestroyOnLoad, then the
//        builder runs and "scene loaded: NAME" is printed; an unknown name is an error printed at once
//   static List<string> LoadedScenes                        names of the loaded scenes, in load order
//   static GameObject CreatePrefab(string name, Transform parent = null)   an asset object outside the scene: no
//        lifecycle, not found by Find/FindObjectOfType, survives loads; Instantiate of it gives a live scene object
//   static void Step()                one frame of FrameTime seconds: pending loads, Start, FixedUpdate + physics
//        (every Time.fixedDeltaTime of scaled time), Update, coroutines and Invokes, EngineUpdate hooks, LateUpdate,
//        pending Destroys, then Time advances
//   static void Run(float seconds)    frames until the seconds have passed or Application.Quit was called
//   static void Reset(string persistentDataPath, int seed = 0)   destroys everything (DontDestroyOnLoad objects and
//        prefabs too), resets Time, Input, pending work, Random.InitState(seed) and PlayerPrefs (read from the folder)
//   static float FrameTime = 1/30 s;  static bool QuitRequested (Application.Quit);  static int ExceptionCount
//   static void PressKey(KeyCode), PressButton(string), SetMouse(Vector3 position, bool leftButtonHeld):
//        input seen by Input during the next frame only (mouse: until changed)
//   static void LogException(Exception e)   prints an exception with its stack, as Unity's console, and counts it
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Every Step advances the clocks by this fixed amount, so deltaTime, unscaledTime and
        /// realtimeSinceStartup follow the frame count rather than the wall clock as in Unity; at
        /// the default 1/30 s, Run(1) steps exactly 30 frames.
        /// </summary>
        public static float FrameTime = 1f / 30f;
        public static bool QuitRequested;
        public static int ExceptionCount;
        public static readonly List<string> LoadedScenes = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static string dataPath = ".";
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> loads = new List<(string, LoadSceneMode, AsyncOperation)>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static List<MonoBehaviour> pendingAwake;
        static float fixedClock;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) => QueueLoad(name, mode, null);

        internal static bool QueueLoad(string name, LoadSceneMode mode, AsyncOperation op)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because the host has no builder for it");
                return false;
            }
            loads.Add((name, mode, op));
            return true;
        }

        public static GameObject CreatePrefab(string name, Transform parent = null)
        {
            var g = new GameObject(name);
            if (parent != null) g.transform.AttachRaw(parent);
            else g.assetRoot = true;
            return g;
        }

        public static void PressKey(KeyCode key) { Input.keyDown[key] = Time.frameCount; }
        public static void PressButton(string name) { Input.buttonDown[name] = Time.frameCount; }
        public static void SetMouse(Vector3 position, bool leftButtonHeld) { Input.mouse = position; Input.mouseHeld = leftButtonHeld; }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        public static void Step()
        {
            Time.frameDelta = FrameTime * Time.timeScale;
            Time.unscaledDeltaTime = FrameTime;
            foreach (var load in loads.ToArray())
            {
                loads.Remove(load);
                BuildScene(load.name, load.mode);
                // A queued async load finishes whole at the next Step: progress jumps from 0 to 1
                // together with isDone, with no allowSceneActivation hold and no pause at 0.9 as
                // in Unity.
                if (load.op != null) { load.op.progress = 1f; load.op.isDone = true; }
            }

            var list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
                if (g.IsScene)
                    foreach (Component c in g.components)
                        if (c is MonoBehaviour mb) list.Add(mb);

            foreach (MonoBehaviour b in list)
                if (b.m_Awoken && !b.m_Started && b.enabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
                {
                    b.m_Started = true;
                    if (Call(b, "Start") is IEnumerator routine) StartCoroutine(b, routine, null);
                }

            fixedClock += Time.frameDelta;
            // There is no Time.maximumDeltaTime cap as in Unity, so every accumulated fixed step
            // runs; with 1/30 s frames and 0.02 s steps, the first frame runs one FixedUpdate and
            // keeps 0.0133, and the next has 0.0467 and runs two.
            while (fixedClock >= Time.fixedDeltaTime)
            {
                fixedClock -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                CallAll(list, "FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }

            CallAll(list, "Update");
            RunCoroutines();
            foreach (GameObject g in objects.ToArray())
                if (g.IsScene && g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        if (!(c is Behaviour b) || b.enabled)
                            try { c.EngineUpdate(); } catch (Exception e) { LogException(e); }
            CallAll(list, "LateUpdate");

            var due = destroys.FindAll(d => d.due <= Time.time);
            destroys.RemoveAll(d => d.due <= Time.time);
            foreach (var d in due) DestroyNow(d.obj);

            Time.frameCount++;
            Time.time += Time.frameDelta;
            Time.unscaledTime += FrameTime;
            Time.realtimeSinceStartup += FrameTime;
        }

        public static void Reset(string persistentDataPath, int seed = 0)
        {
            loads.Clear();
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null) DestroyNow(g);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            LoadedScenes.Clear();
            Physics.contacts.Clear();
            Input.keyDown.Clear();
            Input.buttonDown.Clear();
            SetMouse(Vector3.zero, false);
            Time.time = Time.unscaledTime = Time.realtimeSinceStartup = fixedClock = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Random.InitState(seed);
            UIStandIns.Reset();
            dataPath = persistentDataPath;
            PlayerPrefs.values = null;
            QuitRequested = false;
            ExceptionCount = 0;
        }

        public static void LogException(Exception e)
        {
            ExceptionCount++;
            var stack = new List<string>((e.StackTrace ?? "").Split('\n'));
            stack.RemoveAll(l => l.Contains("System.Reflection.") || l.Contains("EngineLoop.CallByName"));
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", stack));
        }

        static void BuildScene(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in objects.ToArray())
                    if (g.IsScene && g.transform.parent == null && !g.keep) DestroyNow(g);
                LoadedScenes.Clear();
            }
            LoadedScenes.Add(name);
            pendingAwake = new List<MonoBehaviour>();
            try { scenes[name](); }
            catch (Exception e) { LogException(e); }
            List<MonoBehaviour> built = pendingAwake;
            pendingAwake = null;
            foreach (MonoBehaviour b in built)
                if (!b.m_Awoken && !b.m_Destroyed && b.m_GameObject.IsScene && b.m_GameObject.activeInHierarchy) Activate(b);
            Console.WriteLine("scene loaded: " + name);
        }

        // ---- lifecycle ----

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            return methods[(type, name)] = found;
        }

        // Calls a script's method by name (with the argument if it takes one); exceptions are printed.
        internal static object CallByName(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            // A name the script lacks is skipped with no message, which matches Unity for
            // Update-style messages but not for Invoke, where Unity logs an error that the method
            // couldn't be called.
            if (m == null) return null;
            try
            {
                return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
            }
            catch (Exception e) { LogException(e); return null; }
        }

        internal static object Call(MonoBehaviour b, string name) => CallByName(b, name, null);

        static void CallAll(List<MonoBehaviour> list, string name)
        {
            foreach (MonoBehaviour b in list)
                if (b.m_Started && b.enabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy && FindMethod(b.GetType(), name) != null)
                    Call(b, name);
        }

        // Awake (once) then OnEnable, for a script on an active scene object; deferred while a scene is built.
        internal static void Activate(MonoBehaviour b)
        {
            if (pendingAwake != null) { pendingAwake.Add(b); return; }
            if (!b.m_GameObject.activeInHierarchy) return;
            if (!b.m_Awoken) { b.m_Awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (!b.m_Awoken || !b.m_GameObject.IsScene || !b.m_GameObject.activeInHierarchy) return;
            Call(b, b.enabled ? "OnEnable" : "OnDisable");
        }

        internal static void ActiveChanged(GameObject g, bool wasActive)
        {
            if (!g.IsScene || wasActive == g.activeInHierarchy) return;
            if (wasActive) Deactivate(g);
            else ActivateTree(g);
        }

        static void ActivateTree(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b && !b.m_Destroyed) Activate(b);
            foreach (Transform t in g.transform.children.ToArray()) ActivateTree(t.m_GameObject);
        }

        static void Deactivate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is NavMeshAgent agent) agent.LeaveMesh();
                else if (c is MonoBehaviour b && b.m_Awoken)
                {
                    if (b.enabled) Call(b, "OnDisable");
                    coroutines.RemoveAll(co => co.owner == b);
                }
            foreach (Transform t in g.transform.children.ToArray())
                if (t.m_GameObject.m_Active) Deactivate(t.m_GameObject);
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj != null) destroys.Add((obj, t > 0f ? Time.time + t : float.NegativeInfinity));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            // Destroying a Transform falls through every branch here and does nothing, with no
            // message, whereas Unity logs an error telling the caller to destroy the GameObject
            // instead.
            if (obj is GameObject g)
            {
                if (g.IsScene && g.activeInHierarchy) Deactivate(g);
                if (g.IsScene) CallOnDestroy(g);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                MarkDestroyed(g);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                if (c is MonoBehaviour b && b.m_Awoken && c.m_GameObject.IsScene)
                {
                    if (b.enabled && c.m_GameObject.activeInHierarchy) Call(b, "OnDisable");
                    Call(b, "OnDestroy");
                    coroutines.RemoveAll(co => co.owner == b);
                    invokes.RemoveAll(i => i.owner == b);
                }
                c.m_GameObject.components.Remove(c);
                c.m_Destroyed = true;
            }
            else if (!(obj is Component)) obj.m_Destroyed = true;
        }

        static void CallOnDestroy(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b && b.m_Awoken) Call(b, "OnDestroy");
            foreach (Transform t in g.transform.children.ToArray()) CallOnDestroy(t.m_GameObject);
        }

        static void MarkDestroyed(GameObject g)
        {
            g.m_Destroyed = true;
            objects.Remove(g);
            foreach (Component c in g.components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour b)
                {
                    coroutines.RemoveAll(co => co.owner == b);
                    invokes.RemoveAll(i => i.owner == b);
                }
            }
            foreach (Transform t in g.transform.children.ToArray()) MarkDestroyed(t.m_GameObject);
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be m_Started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, method = method };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == owner && match(co)) { co.done = true; coroutines.Remove(co); }
        }

        static void Advance(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); more = false; co.stack.Clear(); }
                if (!more)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    coroutines.Remove(co);
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.frame = Time.frameCount;
                co.until = y is WaitForSeconds w ? Time.time + w.seconds : float.NegativeInfinity;
                co.untilReal = y is WaitForSecondsRealtime r ? Time.unscaledTime + r.seconds : float.NegativeInfinity;
                co.waitFor = y as Coroutine;
                co.waitOp = y as AsyncOperation;
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.owner != null && Time.frameCount > co.frame && Time.time >= co.until && Time.unscaledTime >= co.untilReal
                    && (co.waitFor == null || co.waitFor.done) && (co.waitOp == null || co.waitOp.isDone))
                    Advance(co);

            foreach (Invocation i in invokes.ToArray())
            {
                if (Time.time < i.due || !invokes.Contains(i)) continue;
                if (i.rate > 0f) i.due += i.rate; else invokes.Remove(i);
                CallByName(i.owner, i.method, null);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, rate = rate });

        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
            if (source == null)
            {
                var asset = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, asset, map, 0);
                asset.name = original.name + "(Clone)";
                return asset;
            }
            GameObject root = CopyTree(source, null, map);
            foreach (var pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            root.name = source.name + "(Clone)";
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            if (root.activeInHierarchy) ActivateTree(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name, src.transform is RectTransform) { tag = src.tag, layer = src.layer, m_Active = src.m_Active };
            if (parent != null) dst.transform.AttachRaw(parent);
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = dst;
                dst.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children) CopyTree(child.m_GameObject, dst.transform, map);
            return dst;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly stubs = typeof(Object).Assembly, corlib = typeof(object).Assembly;

        // Unity's serialization rule: public or [SerializeField] fields, not [NonSerialized], of serializable types.
        static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && CanSerialize(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static bool CanSerialize(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Jagged arrays and lists of lists pass this check and are deep-copied by Instantiate,
            // whereas Unity does not serialize nested containers, so its clones get none of them.
            if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanSerialize(t.GetGenericArguments()[0]);
            if (t.Assembly == corlib || t.IsAbstract || t.IsInterface || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.Assembly == stubs || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return copy;
            }
            if (v is IList list)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (v.GetType().IsValueType)
            {
                CopyFields(v, v, map, depth + 1);
                return v;
            }
            if (depth >= 10) return null;
            object instance;
            try { instance = Activator.CreateInstance(v.GetType(), true); }
            catch (MissingMethodException) { return v; }
            CopyFields(v, instance, map, depth + 1);
            return instance;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int frame;
        internal float until, untilReal;
        internal Coroutine waitFor;
        internal AsyncOperation waitOp;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => EngineLoop.LoadScene(sceneName, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            return EngineLoop.QueueLoad(sceneName, mode, op) ? op : null;
        }
    }
}
