// Stands in for Unity's player loop and object lifecycle: the host and tests step frames of
// simulated time; each frame runs pending Starts, Updates, coroutines, scheduled ticks, the frame's
// Destroys and then a pending scene load, and lifecycle messages are found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;

        // Live GameObjects and components, in creation order.
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        internal static int Frame;
        internal static string ActiveScene = string.Empty;

        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Func<bool>> ticks = new List<Func<bool>>();
        private static readonly List<Behaviour> startQueue = new List<Behaviour>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static string pendingScene;
        private static bool building;
        private static bool resetting;

        /// <summary>Stand-in: the builder that lays out scene `name` when SceneManager loads it.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Stand-in: runs one frame.</summary>
        public static void Step()
        {
            Frame++;
            RunStarts();
            foreach (var c in Components.ToArray())
            {
                if (c is Behaviour b && b.started && !b.destroyed && b.enabledField && b.gameObject.activeInHierarchy)
                {
                    Send(b, "Update");
                }
            }
            Coroutine.RunFrame();
            foreach (var tick in ticks.ToArray())
            {
                var again = false;
                try
                {
                    again = tick();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
                if (!again)
                {
                    ticks.Remove(tick);
                }
            }
            FlushDestroys();
            if (pendingScene != null)
            {
                LoadPendingScene();
            }
        }

        /// <summary>Stand-in: steps frames for that much simulated time.</summary>
        public static void Run(float seconds)
        {
            var frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (var i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>Stand-in: tick is called once a frame, after coroutines and before Destroys, until it returns false.</summary>
        public static void Schedule(Func<bool> tick)
        {
            ticks.Add(tick);
        }

        /// <summary>Stand-in: the app goes to the background (true) or comes back (false).</summary>
        public static void SetApplicationPause(bool paused)
        {
            foreach (var c in Components.ToArray())
            {
                if (c.awoken && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    Send(c, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>Stand-in: the app quits; PlayerPrefs are saved.</summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Stand-in for tests: destroys every object at once and forgets scheduled work, coroutines,
        /// pending loads, registered scenes and touches; time and frame count go to 0 and the log is
        /// cleared. PlayerPrefs stay.
        /// </summary>
        public static void Reset()
        {
            resetting = true;
            while (Objects.Count > 0)
            {
                DestroyNow(Objects[0]);
            }
            resetting = false;
            Components.Clear();
            ticks.Clear();
            startQueue.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            Coroutine.StopAll();
            Resources.Forget();
            Input.ClearTouch();
            pendingScene = null;
            building = false;
            ActiveScene = string.Empty;
            Frame = 0;
            Debug.Logs.Clear();
        }

        internal static void RequestScene(string name)
        {
            pendingScene = name;
        }

        // Awake (once) and OnEnable for a component that is, or has just become, active in the
        // hierarchy. While a scene builder runs nothing is sent; the load wakes everything after.
        internal static void Wake(Component c)
        {
            if (building || c.destroyed || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabledField && !b.enableSent && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enableSent = true;
                if (!b.started)
                {
                    startQueue.Add(b);
                }
                Send(b, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable");
            }
        }

        // go's activeInHierarchy was `before`; wake its tree if it became active, else disable it
        // and stop its coroutines.
        internal static void ActiveChanged(GameObject go, bool before)
        {
            var after = go.activeInHierarchy;
            if (after == before)
            {
                return;
            }
            foreach (var node in Tree(go))
            {
                foreach (var c in node.components.ToArray())
                {
                    if (after)
                    {
                        Wake(c);
                    }
                    else if (c is Behaviour b)
                    {
                        Coroutine.Stop(b, null);
                        Disable(b);
                    }
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (resetting)
            {
                DestroyNow(obj);
            }
            else if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        // The object (a GameObject with its tree): OnDisable where OnEnable was sent, then
        // OnDestroy where Awake was, then gone.
        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed || obj is Transform)
            {
                return;
            }
            var go = obj as GameObject;
            var nodes = go != null ? Tree(go) : new List<GameObject>();
            var doomed = nodes.SelectMany(n => n.components).ToList();
            if (obj is Component one)
            {
                doomed.Add(one);
                one.gameObject.components.Remove(one);
            }
            foreach (var b in doomed.OfType<Behaviour>())
            {
                Coroutine.Stop(b, null);
                Disable(b);
            }
            foreach (var c in doomed.Where(c => c.awoken))
            {
                Send(c, "OnDestroy");
            }
            obj.destroyed = true;
            foreach (var c in doomed)
            {
                c.destroyed = true;
                Components.Remove(c);
            }
            foreach (var n in nodes)
            {
                n.destroyed = true;
                Objects.Remove(n);
            }
            go?.transform.parent?.children.Remove(go.transform);
        }

        private static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        private static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                var queued = startQueue.ToArray();
                startQueue.Clear();
                foreach (var b in queued)
                {
                    if (!b.started && !b.destroyed && b.enabledField && b.gameObject.activeInHierarchy)
                    {
                        b.started = true;
                        if (Send(b, "Start") is IEnumerator routine && b is MonoBehaviour mb)
                        {
                            mb.StartCoroutine(routine);
                        }
                    }
                }
            }
        }

        // Roots not kept by DontDestroyOnLoad go, the builder lays out the scene, then everything
        // active that is not awake yet is woken in creation order.
        private static void LoadPendingScene()
        {
            var name = pendingScene;
            pendingScene = null;
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (var go in Objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad)
                {
                    DestroyNow(go);
                }
            }
            FlushDestroys();
            ActiveScene = name;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (var c in Components.ToArray())
            {
                Wake(c);
            }
            FlushDestroys();
        }

        // go and everything under it, parents before children.
        private static List<GameObject> Tree(GameObject go)
        {
            var nodes = new List<GameObject> { go };
            for (var i = 0; i < nodes.Count; i++)
            {
                foreach (var child in nodes[i].transform.children)
                {
                    nodes.Add(child.gameObject);
                }
            }
            return nodes;
        }

        // Calls the instance method `name` found on target's class chain (private ones too), if
        // any; an exception is logged as Unity does, and the frame goes on.
        internal static object Send(object target, string name, params object[] args)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                var types = Array.ConvertAll(args, a => a.GetType());
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                }
                methods[(type, name)] = method;
            }
            try
            {
                return method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }
}
