// Stand-in for Unity: the host side. Engine runs the frame loop that Unity's player runs (Awake,
// Start, FixedUpdate, physics, Update, coroutines, LateUpdate, destruction, scene loads), and serves
// SendMessage, Time, Input and SceneManager. The start (Play/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double wakeAt;
            public int frame;
            public bool done;
        }

        const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> doomed = new List<Object>();
        static HashSet<string> keys = new HashSet<string>();
        static HashSet<string> lastKeys = new HashSet<string>();
        static string sceneToLoad;
        static int frameCount;
        internal static double time;
        internal static bool inFrame;
        internal static string sceneName = "";
        /// <summary>
        /// This is seeded with 1 here and again by Reset, so every run draws the same numbers,
        /// whereas Unity seeds its Random differently at each start.
        /// </summary>
        internal static System.Random random = new System.Random(1);

        /// Builds a scene's objects, as Unity's scene file would; the start sets it.
        public static Action<string> buildScene;

        /// An empty world (persistent objects too), time 0, timeScale 1, default gravity, no keys.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
            }
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            keys = new HashSet<string>();
            lastKeys = new HashSet<string>();
            sceneToLoad = null;
            sceneName = "";
            frameCount = 0;
            time = 0;
            inFrame = false;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Physics2D.gravity = new Vector2(0, -9.81f);
            random = new System.Random(1);
        }

        public static void Run(float seconds, string keys = "")
        {
            int frames = (int)Math.Round(seconds * 60);
            for (int i = 0; i < frames; i++)
            {
                Frame(keys);
            }
        }

        /// One frame of 1/60 s with the keys named by the string's letters held.
        public static void Frame(string keys = "")
        {
            inFrame = true;
            frameCount++;
            lastKeys = Engine.keys;
            // Each key is a single letter of the string, so a name like "space" is never held
            // here, unlike in Unity.
            Engine.keys = new HashSet<string>(keys.Select(k => k.ToString()));
            // Every frame here lasts exactly 1/60 s times timeScale, where Unity's frame time
            // follows real time.
            Time.deltaTime = Time.timeScale / 60f;
            time += Time.deltaTime;
            Time.time = (float)time;

            AwakePending();
            bool started = true;
            while (started)
            {
                started = false;
                foreach (MonoBehaviour mb in Behaviours().Where(b => b.awoken && !b.started))
                {
                    if (Live(mb))
                    {
                        mb.started = true;
                        started = true;
                        Call(mb, "Start");
                    }
                }
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run once per frame with the frame's deltaTime.
                // Unity instead runs them on fixedDeltaTime (0.02 s by default) zero or more times
                // per frame and reports that step as deltaTime inside FixedUpdate.
                CallAll("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            CallAll("Update");
            for (int i = 0; i < routines.Count; i++)
            {
                Routine r = routines[i];
                if (!r.done && (r.wakeAt >= 0 ? time + 1e-6 >= r.wakeAt : frameCount > r.frame))
                {
                    Advance(r);
                }
            }
            routines.RemoveAll(r => r.done);
            CallAll("LateUpdate");

            inFrame = false;
            foreach (Object o in doomed.ToArray())
            {
                DestroyNow(o);
            }
            doomed.Clear();
            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                foreach (GameObject go in objects.Where(go => go.transform.parent == null && !go.persistent).ToArray())
                {
                    DestroyNow(go);
                }
                sceneName = scene;
                buildScene?.Invoke(scene);
            }
        }

        internal static bool GetKey(string name, bool down)
        {
            return keys.Contains(name) && !(down && lastKeys.Contains(name));
        }

        internal static void LoadScene(string name)
        {
            sceneToLoad = name;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            for (int i = 0; i < objects.Count; i++)
            {
                foreach (MonoBehaviour mb in objects[i].components.OfType<MonoBehaviour>().ToArray())
                {
                    yield return mb;
                }
            }
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static void CallAll(string method)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && Live(mb))
                {
                    Call(mb, method);
                }
            }
        }

        static MethodInfo Find(Type type, string name, Func<ParameterInfo[], bool> fits)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(Methods).FirstOrDefault(mi => mi.Name == name && fits(mi.GetParameters()));
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        static void Call(Component c, string method)
        {
            Find(c.GetType(), method, p => p.Length == 0)?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        static bool Takes(Type p, object value)
        {
            if (value == null)
            {
                return !p.IsValueType;
            }
            if (p.IsInstanceOfType(value))
            {
                return true;
            }
            Type v = value.GetType();
            return (v == typeof(int) && (p == typeof(long) || p == typeof(float) || p == typeof(double)))
                || (v == typeof(long) && (p == typeof(float) || p == typeof(double)))
                || (v == typeof(float) && p == typeof(double));
        }

        /// SendMessage: to an active object only; on every MonoBehaviour with a method of that name,
        /// the one whose single parameter takes the value, else the one with no parameters.
        internal static void Send(GameObject go, string method, object value, bool require)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo m = Find(mb.GetType(), method, p => p.Length == 1 && Takes(p[0].ParameterType, value));
                if (m != null)
                {
                    object arg = value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, m.GetParameters()[0].ParameterType);
                    m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, new[] { arg }, null);
                    received = true;
                }
                else if ((m = Find(mb.GetType(), method, p => p.Length == 0)) != null)
                {
                    m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
                    received = true;
                }
            }
            if (!received && require)
            {
                Debug.LogError("SendMessage " + method + " has no receiver!");
            }
        }

        /// Awake runs once, when the behaviour's object is first active.
        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                // Only Awake is sent here; OnEnable, which Unity calls after Awake and on each
                // reactivation, is never called.
                Call(mb, "Awake");
            }
        }

        static void AwakePending()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                Wake(mb);
            }
        }

        /// Awake runs at once for what becomes active during a frame, else at the next frame's start.
        internal static void Activated(GameObject go)
        {
            if (!inFrame || !go.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject g in go.Tree())
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    Wake(mb);
                }
            }
        }

        /// Ends the coroutines and sends OnDisable in a tree that is being turned off.
        internal static void Deactivating(GameObject go)
        {
            foreach (GameObject g in go.Tree().Where(g => g.activeInHierarchy).ToArray())
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    Stop(mb);
                    if (mb.awoken && mb.enabled)
                    {
                        Call(mb, "OnDisable");
                    }
                }
            }
        }

        static void Stop(MonoBehaviour mb)
        {
            foreach (Routine r in routines.Where(r => r.owner == (object)mb))
            {
                r.done = true;
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null))
            {
                doomed.Add(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    Deactivating(go);
                }
                foreach (GameObject g in go.Tree().ToArray())
                {
                    foreach (Component c in g.components)
                    {
                        // Destroyed behaviours get OnDisable but no OnDestroy here, which Unity
                        // would call on each awoken one.
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parentTransform?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Stop(mb);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        /// Runs a coroutine to its next yield: WaitForSeconds waits on Time.time, anything else a frame.
        static void Advance(Routine r)
        {
            if (!r.body.MoveNext())
            {
                r.done = true;
                return;
            }
            r.frame = frameCount;
            r.wakeAt = r.body.Current is WaitForSeconds w ? time + w.seconds : -1;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        public static bool GetKey(string name)
        {
            return Engine.GetKey(name, false);
        }

        public static bool GetKeyDown(string name)
        {
            return Engine.GetKey(name, true);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// Takes effect at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.sceneName };
        }
    }
}
