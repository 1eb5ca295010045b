// Stand-in for the game engine's player loop: one static world of objects, scenes that a host
// registers as builders, the frame (Start, Update, invokes, coroutines, physics, animators,
// destroys, scene loads) and scaled time. The host (example/, tests/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Unscaled seconds a frame lasts.</summary>
        public static float frameStep = 1f / 60;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine, float wakeTime, int wakeFrame)> routines = new();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new();
        internal static readonly List<(Object target, float time)> destroys = new();
        internal static float time;
        internal static int frame;
        internal static bool building;
        internal static string activeScene, pendingScene;
        internal static AsyncOperation pendingOperation;

        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Marks a built object as an asset (a prefab): it stays out of the scene.</summary>
        public static GameObject Asset(GameObject go)
        {
            roots.Remove(go);
            return go;
        }

        /// <summary>Every object in the world, scenes and kept objects alike, parents before children.</summary>
        public static IEnumerable<GameObject> Objects => roots.ToList().SelectMany(Tree);
        static IEnumerable<GameObject> Tree(GameObject go)
            => new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        public static T Find<T>() => Objects.SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        /// <summary>Destroys every object and forgets time, input, stored values and the ad SDK.</summary>
        public static void Reset()
        {
            foreach (var root in roots.ToList()) Kill(root);
            routines.Clear(); invokes.Clear(); destroys.Clear();
            time = 0; frame = 0; Time.timeScale = 1;
            activeScene = pendingScene = null;
            pendingOperation = null;
            PlayerPrefs.values.Clear();
            Input.Clear();
            UnityEngine.Monetization.Monetization.gameId = null;
        }

        internal static bool Request(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Console.WriteLine($"[error] Scene '{name}' couldn't be loaded because it is not in the build");
                return false;
            }
            pendingScene = name;
            return true;
        }

        // The old scene's objects go, the builder runs, then the new objects wake.
        static void Load(string name)
        {
            pendingScene = null;
            foreach (var root in roots.Where(r => !r.kept).ToList()) Kill(root);
            activeScene = name;
            Console.WriteLine("[scene] " + name);
            building = true;
            try { scenes[name](); } finally { building = false; }
            foreach (var root in roots.Where(r => !r.kept).ToList()) Wake(root);
            if (pendingOperation != null) pendingOperation.isDone = true;
            pendingOperation = null;
        }

        public static void Run(float seconds)
        {
            for (var i = (int)Math.Round(seconds / frameStep); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            // A scene requested in the last frame loads before this frame's Start.
            if (pendingScene != null) Load(pendingScene);
            var live = Objects.Where(g => g.activeInHierarchy).ToList();
            var behaviours = live.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => b.enabled && !b.started && Alive(b)))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours.Where(b => b.enabled && b.started && Alive(b)).ToList()) Call(b, "Update");
            foreach (var i in invokes.Where(i => i.time <= time).ToList())
            {
                invokes.Remove(i);
                if (i.owner) Call(i.owner, i.method);
            }
            foreach (var r in routines.ToList())
                if (!r.owner || r.wakeFrame <= frame && r.wakeTime <= time && routines.Contains(r))
                {
                    routines.Remove(r);
                    if (r.owner) Step(r.owner, r.routine);
                }
            foreach (var g in live.Where(g => g))
            {
                var body = g.GetComponent<Rigidbody2D>();
                if (body) body.position += body.velocity * Time.deltaTime;
                g.GetComponent<Animator>()?.Tick();
            }
            foreach (var d in destroys.Where(d => d.time <= time).ToList())
            {
                destroys.Remove(d);
                Kill(d.target);
            }
        }

        static bool Alive(MonoBehaviour b) => b && !b.gameObject.pendingDestroy;

        internal static void Kill(Object target)
        {
            if (!target) return;
            target.destroyed = true;
            if (target is Component c) { c.gameObject.components.Remove(c); return; }
            var go = (GameObject)target;
            foreach (Transform child in go.transform) Kill(child.gameObject);
            foreach (var component in go.components) component.destroyed = true;
            if (go.transform.parent) go.transform.parent.children.Remove(go.transform); else roots.Remove(go);
        }

        /// <summary>Runs Awake (once) and OnEnable of the active behaviours in this hierarchy.</summary>
        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Wake(b);
            foreach (Transform child in go.transform) Wake(child.gameObject);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b && b.enabled) Call(b, "OnEnable");
        }

        /// <summary>Runs a routine up to its next yield and keeps it until what it yielded is over.</summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Report(e);
                return;
            }
            var wait = routine.Current as WaitForSeconds;
            routines.Add((owner, routine, wait == null ? 0 : time + wait.seconds, frame + 1));
        }

        /// <summary>Calls a method by name, found on the most derived class that declares it.</summary>
        internal static object Call(MonoBehaviour b, string name)
        {
            if (!methods.TryGetValue((b.GetType(), name), out var method))
            {
                for (var t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(b.GetType(), name)] = method;
            }
            try
            {
                return method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        // As in the engine, a script's exception is logged and the frame goes on.
        public static void Report(Exception e) => Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message);
    }
}
