// Stand-in for the Unity engine's player loop: the host-facing class (not Unity API) that example/ and tests/ drive.
// It keeps the live objects, calls the life-cycle messages, steps frames, fixed steps, 2D triggers,
// coroutines, Invokes, animators, tweens, destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public string method; public float at; public float repeat; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Stack<List<MonoBehaviour>> deferred = new Stack<List<MonoBehaviour>>();
        static readonly System.Collections.Concurrent.ConcurrentQueue<Action> mainThread = new System.Collections.Concurrent.ConcurrentQueue<Action>();
        /// <summary>Runs the action on the engine's main loop at the next frame (for callbacks from other threads).</summary>
        public static void OnMainThread(Action action) { mainThread.Enqueue(action); }
        static int? pendingScene;
        static float fixedAccum;
        internal static bool MakingAsset;
        internal static bool inFixedStep;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();

        /// <summary>Real seconds of one frame (60 frames a second unless the host sets it).</summary>
        public static float FrameTime = 1f / 60f;
        /// <summary>Set by Application.Quit; the host's loop stops on it.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Exceptions thrown by the game's code inside a message, coroutine or event (Unity logs and goes on).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Where data/ is; found from the working folder upwards unless set (or GAME_DATA_DIR).</summary>
        public static string DataFolder;

        /// <summary>Clears every object, scene builder, timer and key, and loads the prefs from the folder given (or GAME_PREFS_DIR).</summary>
        public static void Reset(string prefsFolder = null)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            foreach (var go in objects.ToArray()) go.destroyed = true;
            foreach (var c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); destroyQueue.Clear(); builders.Clear(); contacts.Clear();
            deferred.Clear(); pendingScene = null; fixedAccum = 0;
            keysDown.Clear(); keysPressed.Clear(); Errors.Clear();
            QuitRequested = false; MakingAsset = false;
            Time.Reset(); Application.loadedLevelIndex = 0; Screen.width = 1280; Screen.height = 720;
            Physics2D.Reset(); Animator.ResetClips();
            DG.Tweening.DOTween.Clear();
            Prefs.Open(prefsFolder ?? Environment.GetEnvironmentVariable("GAME_PREFS_DIR") ?? DefaultPrefsFolder());
        }
        static string DefaultPrefsFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn", "prefs");
        }

        // ---------- objects ----------
        internal static void AddObject(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed).ToArray(); }
        internal static IEnumerable<Component> LiveComponents() { return components.Where(c => !c.destroyed && !c.gameObject.InAsset).ToArray(); }

        internal static void ComponentAdded(Component c)
        {
            components.Add(c);
            if (!(c is MonoBehaviour mb)) return;
            if (deferred.Count > 0) { mb.pendingAwake = true; deferred.Peek().Add(mb); return; }
            if (mb.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Messages.Call(mb, "Awake", null, false); }
            if (mb.enabled && !mb.enabledCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enabledCalled = true;
                Messages.Call(mb, "OnEnable", null, false);
            }
        }
        static void Sleep(MonoBehaviour mb)
        {
            if (mb.enabledCalled) { mb.enabledCalled = false; Messages.Call(mb, "OnDisable", null, false); }
        }

        /// <summary>Holds Awake/OnEnable of the components made in this scope until its EndDefer (as a scene load or Instantiate does).</summary>
        internal static void BeginDefer() { deferred.Push(new List<MonoBehaviour>()); }
        internal static void EndDefer()
        {
            var list = deferred.Pop();
            foreach (var mb in list) mb.pendingAwake = false;
            foreach (var mb in list) if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        /// <summary>Runs a scene builder: the objects it makes get Awake and OnEnable after it returns.</summary>
        public static void Build(Action builder)
        {
            BeginDefer();
            try { builder(); } finally { EndDefer(); }
        }

        /// <summary>Makes a prefab: an asset object outside the scene (no messages, no physics) for Instantiate to copy.</summary>
        public static GameObject Prefab(string name, params Type[] types)
        {
            MakingAsset = true;
            try { return new GameObject(name, types); } finally { MakingAsset = false; }
        }

        internal static List<(GameObject, bool)> ActiveStates(GameObject go)
        {
            var list = new List<(GameObject, bool)>();
            GameObject.Walk(go.transform, t => list.Add((t.gameObject, t.gameObject.activeInHierarchy)));
            return list;
        }
        internal static void ActiveChanged(List<(GameObject, bool)> before)
        {
            foreach (var (g, was) in before)
            {
                bool now = g.activeInHierarchy;
                if (was == now) continue;
                foreach (var c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        if (mb.pendingAwake || mb.destroyed) continue;
                        if (now) Wake(mb);
                        else { Sleep(mb); mb.StopAllCoroutines(); mb.CancelInvoke(); }
                    }
                    else if (c is Animator anim && now) anim.Rebind();
                }
            }
        }
        internal static void EnabledChanged(MonoBehaviour mb, bool before)
        {
            if (mb.pendingAwake || mb.destroyed) return;
            bool now = mb.isActiveAndEnabled;
            if (now && !before) Wake(mb);
            else if (!now && before) Sleep(mb);
        }

        internal static void QueueDestroy(Object obj, float delay) { destroyQueue.Add((obj, Time.time + delay)); }
        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            // A Transform passed here throws an exception, while Unity only logs that error and
            // goes on.
            if (obj is GameObject go)
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                var all = new List<GameObject>();
                GameObject.Walk(go.transform, t => all.Add(t.gameObject));
                foreach (var g in all) foreach (var c in g.components.ToArray()) DestroyComponent(c, false);
                foreach (var g in all) { g.destroyed = true; objects.Remove(g); }
            }
            else if (obj is Transform) throw new InvalidOperationException("Destroying the transform component is not allowed.");
            else if (obj is Component comp) DestroyComponent(comp, true);
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c, bool detach)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                Sleep(mb);
                if (mb.awoken) Messages.Call(mb, "OnDestroy", null, false);
                mb.coroutines.Clear(); mb.invocations.Clear();
            }
            c.destroyed = true;
            components.Remove(c);
            if (detach) c.gameObject.components.Remove(c);
        }

        // ---------- scenes ----------
        public static void RegisterScene(int index, Action builder) { builders[index] = builder; }
        internal static void RequestScene(int index) { pendingScene = index; }

        /// <summary>Loads a scene now: the objects not kept on load are destroyed, then the registered builder makes the new ones.</summary>
        public static void LoadScene(int index)
        {
            pendingScene = null;
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad && !go.isAsset) DestroyNow(go);
            contacts.Clear();
            Application.loadedLevelIndex = index;
            if (builders.TryGetValue(index, out var b)) Build(b);
            else Debug.Log("Scene " + index + " has no builder registered; it is empty.");
        }

        // ---------- input and application messages ----------
        /// <summary>Presses a key for the next frame (Input.GetKeyDown is true during that frame).</summary>
        public static void PressKey(KeyCode key) { keysPressed.Add(key); }
        public static void SendToAll(string message, object arg)
        {
            foreach (var mb in LiveComponents().OfType<MonoBehaviour>()) if (mb.isActiveAndEnabled) Messages.Call(mb, message, arg, false);
        }

        // ---------- frames ----------
        public static void Step(int frames = 1) { for (int i = 0; i < frames && !QuitRequested; i++) Frame(); }
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1e-6f && !QuitRequested) Frame();
        }
        /// <summary>Steps frames until the condition holds or the real seconds given are over; tells which.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTime >= end || QuitRequested) return false;
                Frame();
            }
            return true;
        }

        static MonoBehaviour[] Behaviours() { return components.OfType<MonoBehaviour>().ToArray(); }
        static bool Running(MonoBehaviour mb) { return !mb.destroyed && mb.enabledCalled && !mb.pendingAwake; }

        static void Frame()
        {
            keysDown.Clear();
            foreach (var k in keysPressed) keysDown.Add(k);
            keysPressed.Clear();
            Time.BeginFrame(FrameTime);
            RunStarts();

            fixedAccum += Time.deltaTime;
            // Unlike Unity, no Time.maximumDeltaTime cap limits how many fixed steps one long
            // frame runs here.
            while (fixedAccum >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0)
            {
                fixedAccum -= Time.fixedDeltaTime;
                inFixedStep = true;
                Time.fixedTime += Time.fixedDeltaTime;
                foreach (var mb in Behaviours()) if (Running(mb) && mb.started) Messages.Call(mb, "FixedUpdate", null, false);
                PhysicsStep();
                ResumeCoroutines(Coroutine.Wait.Fixed);
                inFixedStep = false;
            }

            foreach (var mb in Behaviours()) if (Running(mb) && mb.started) Messages.Call(mb, "Update", null, false);
            RunInvokes();
            while (mainThread.TryDequeue(out var action))
            {
                try { action(); } catch (Exception e) { Messages.Report(e); }
            }
            ResumeCoroutines(Coroutine.Wait.Frame);
            DG.Tweening.DOTween.Tick();
            foreach (var anim in components.OfType<Animator>().ToArray()) if (!anim.destroyed && anim.enabled && anim.gameObject.activeInHierarchy) anim.Tick(Time.deltaTime);
            foreach (var mb in Behaviours()) if (Running(mb) && mb.started) Messages.Call(mb, "LateUpdate", null, false);
            ResumeCoroutines(Coroutine.Wait.EndOfFrame);

            foreach (var d in destroyQueue.ToArray())
                if (d.at <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            if (pendingScene.HasValue) LoadScene(pendingScene.Value);
            Prefs.Flush();
        }

        static void RunStarts()
        {
            foreach (var mb in Behaviours())
            {
                if (mb.started || !Running(mb)) continue;
                mb.started = true;
                Messages.Call(mb, "Start", null, true);
            }
        }

        static void RunInvokes()
        {
            foreach (var mb in Behaviours())
            {
                if (mb.destroyed || mb.invocations.Count == 0) continue;
                foreach (var inv in mb.invocations.ToArray())
                {
                    if (inv.at > Time.time || !mb.invocations.Contains(inv)) continue;
                    if (inv.repeat >= 0) inv.at += Math.Max(inv.repeat, 1e-4f); else mb.invocations.Remove(inv);
                    Messages.Call(mb, inv.method, null, true);
                }
            }
        }

        static void ResumeCoroutines(Coroutine.Wait phase)
        {
            foreach (var mb in Behaviours())
                foreach (var co in mb.coroutines.ToArray())
                    if (!mb.destroyed && co.Ready(phase)) co.Advance();
        }

        // ---------- 2D triggers ----------
        static void PhysicsStep()
        {
            var cols = components.OfType<Collider2D>().Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var bounds = cols.Select(c => c.bounds).ToArray();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    // Unlike Unity, no Rigidbody2D is needed on either collider for trigger
                    // messages here, and overlap is tested on the axis-aligned bounds boxes rather
                    // than the colliders' real shapes.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (Physics2D.GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    if (bounds[i].Intersects(bounds[j])) now.Add((a, b));
                }
            foreach (var pair in now)
            {
                string msg = contacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Notify(pair.Item1, pair.Item2, msg);
            }
            foreach (var pair in contacts.ToArray())
                if (!now.Contains(pair)) Notify(pair.Item1, pair.Item2, "OnTriggerExit2D");
            contacts.Clear();
            foreach (var p in now) contacts.Add(p);
        }
        static void Notify(Collider2D a, Collider2D b, string msg)
        {
            foreach (var mb in a.gameObject.components.OfType<MonoBehaviour>().ToArray()) if (!a.destroyed && !mb.destroyed) Messages.Call(mb, msg, b, false);
            foreach (var mb in b.gameObject.components.OfType<MonoBehaviour>().ToArray()) if (!b.destroyed && !mb.destroyed) Messages.Call(mb, msg, a, false);
        }

        // ---------- data ----------
        /// <summary>Makes a ScriptableObject of type T and fills it from data/NAME.json (NAME defaults to the type's name).</summary>
        public static T LoadAsset<T>(string name = null) where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            JsonUtility.FromJsonOverwrite(File.ReadAllText(DataPath((name ?? typeof(T).Name) + ".json")), asset);
            return asset;
        }
        public static string DataPath(string file)
        {
            if (DataFolder == null) DataFolder = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
            if (DataFolder == null)
            {
                for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                    if (File.Exists(Path.Combine(dir.FullName, "data", "GameData.json"))) { DataFolder = Path.Combine(dir.FullName, "data"); break; }
            }
            return Path.Combine(DataFolder ?? "data", file);
        }
    }
}
