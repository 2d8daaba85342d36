// A stand-in for Unity: the engine's player loop, and a small entry for the host program
// (boot, scenes, frames, keys and the mouse), which the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static string pendingScene;
        static bool building;
        internal static string activeScene = "";
        internal static Button clickTarget;

        /// <summary>The game's Resources folder; by default the one copied beside the program.</summary>
        public static string ResourcesFolder { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Starts the engine afresh: every object of an earlier run is destroyed, time and input
        /// start over, and the game's BeforeSceneLoad methods run.
        /// </summary>
        public static void Boot(Assembly game)
        {
            foreach (var go in objects.ToArray()) QueueDestroy(go);
            FlushDestroy();
            coroutines.Clear();
            contacts.Clear();
            scenes.Clear();
            pendingAwake.Clear();
            pendingScene = null;
            activeScene = "";
            clickTarget = null;
            Time.Reset();
            Application.Reset();
            Keyboard.current = new Keyboard();
            Mouse.current = new Mouse();
            foreach (var method in game.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                var init = method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                if (init != null && init.loadType == RuntimeInitializeLoadType.BeforeSceneLoad) method.Invoke(null, null);
            }
        }

        /// <summary>A scene of that name, laid out by build when it loads.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        internal static bool HasScene(string name) => name != null && scenes.ContainsKey(name);

        internal static void RequestScene(string name) => pendingScene = name;

        /// <summary>One frame of the given length: Start, triggers, Update, coroutines, then the
        /// destroyed objects and a requested scene load.</summary>
        public static void Frame(float seconds = 1f / 60f)
        {
            Time.Advance(seconds);
            Keyboard.current.BeginFrame();
            Mouse.current.BeginFrame();
            RunStarts();
            // Triggers are checked once per frame of whatever length. Unity steps 2D physics on
            // its fixed timestep, which can happen several times in one frame or not at all.
            StepTriggers();
            // Checked again for each one, since an earlier Update may disable or destroy it.
            foreach (var b in Behaviours().Where(b => b.started).ToArray())
                if (Live(b) && b.enabled) Send(b, "Update");
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed) { c.done = true; continue; }
                if (c.steppedFrame != Time.frameCount && Time.time >= c.waitUntil) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            clickTarget = null;
            FlushDestroy();
            LoadPendingScene();
        }

        /// <summary>Frames of 1/60 s for the given seconds.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds * 60f)); i < n; i++) Frame();
        }

        /// <summary>Taps a key: down in the next frame, up after it.</summary>
        public static void Press(Key key) => Keyboard.current[key].Queue(true);
        public static void Hold(Key key) => Keyboard.current[key].Queue(false);
        public static void Release(Key key) => Keyboard.current[key].Release();

        /// <summary>Taps the mouse button, over the given button if there is one.</summary>
        public static void Click(Button target = null)
        {
            Mouse.current.leftButton.Queue(true);
            clickTarget = target;
        }

        // ------------------------------------------------------------ engine

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());

        static bool Live(MonoBehaviour b) =>
            b.awoken && !b.destroyed && !b.dying && !b.gameObject.dying && b.gameObject.activeInHierarchy;

        static void RunStarts()
        {
            while (true)
            {
                var ready = Behaviours().Where(b => !b.started && b.enabled && Live(b)).ToArray();
                if (ready.Length == 0) return;
                foreach (var b in ready)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
            }
        }

        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return null;
            try { return method.Invoke(b, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            if (building) pendingAwake.Add(b);
            else if (b.gameObject.activeInHierarchy) Awake(b);
        }

        /// <summary>An object became active: its behaviours that never woke wake now.</summary>
        internal static void Activated(GameObject go)
        {
            if (building) return;
            foreach (var b in go.GetComponentsInChildren<MonoBehaviour>()) Awake(b);
        }

        static void Awake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines) if (c.owner == owner) c.done = true;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            obj.dying = true;
            toDestroy.Add(obj);
        }

        static void FlushDestroy()
        {
            while (toDestroy.Count > 0)
            {
                var batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var obj in batch) DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyNow(c);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else
            {
                // Only OnDestroy is sent when a behaviour is destroyed. Unity first sends
                // OnDisable to a behaviour that is enabled on an active object.
                if (obj is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
                obj.destroyed = true;
            }
        }

        static void LoadPendingScene()
        {
            if (pendingScene == null) return;
            string name = pendingScene;
            pendingScene = null;
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.keep).ToArray()) QueueDestroy(go);
            FlushDestroy();
            activeScene = name;
            Time.timeSinceLevelLoad = 0f;
            // As when Unity loads a scene, every object is laid out with its fields before any Awake.
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            var waking = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (var b in waking) if (b.gameObject.activeInHierarchy) Awake(b);
        }

        /// <summary>Box colliders on active objects, one of each pair a trigger, entering and
        /// leaving each other's bounds.</summary>
        static void StepTriggers()
        {
            var live = objects.Where(g => g.activeInHierarchy && !g.dying)
                .SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled && !c.destroyed).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                    if ((live[i].isTrigger || live[j].isTrigger) && live[i].Overlaps(live[j])) now.Add((live[i], live[j]));
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p)).ToArray())
            {
                SendAll(a, "OnTriggerExit2D", b);
                SendAll(b, "OnTriggerExit2D", a);
            }
            foreach (var (a, b) in now.Where(p => !contacts.Contains(p)).ToArray())
            {
                SendAll(a, "OnTriggerEnter2D", b);
                SendAll(b, "OnTriggerEnter2D", a);
            }
            contacts = now;
        }

        static void SendAll(Collider2D to, string message, Collider2D other)
        {
            if (to.destroyed) return;
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (b.awoken && !b.destroyed) Send(b, message, other);
        }
    }
}
