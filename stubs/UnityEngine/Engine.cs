// Stand-in for Unity's engine: the player loop that sends each frame's messages, and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        static bool inFrame;
        static Action builder, pending;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Clears the objects, builds the scene and wakes it, as opening a scene does.
        internal static void Load(Action build)
        {
            if (inFrame)
            {
                pending = build;
                return;
            }
            builder = build;
            foreach (var g in objects.ToArray()) g.Kill();
            loading = true;
            build();
            loading = false;
            foreach (var g in objects.Where(g => g.transform.parent == null).ToArray()) AwakeTree(g);
        }
        internal static void Reload() => Load(builder);

        internal static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            Send(b, "Awake");
        }
        internal static void AwakeTree(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToArray()) if (!b.awoken && !b.destroyed) Awake(b);
            foreach (var c in g.transform.children.ToArray()) AwakeTree(c.gameObject);
        }

        // One frame of 0.02 s x timeScale: Start, FixedUpdate and physics, Update, coroutines,
        // OnAnimatorMove, LateUpdate, OnGUI.
        public static void Step()
        {
            if (pending != null)
            {
                var p = pending;
                pending = null;
                Load(p);
            }
            inFrame = true;
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Live().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            // One FixedUpdate and one physics step run per frame here, where Unity runs as many as
            // the frame's time calls for.
            if (Time.deltaTime > 0)
            {
                Each("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            Each("Update");
            foreach (var b in Live())
            {
                foreach (var c in b.coroutines.ToArray()) if (!c.done && Time.time >= c.until) Resume(c);
                b.coroutines.RemoveAll(c => c.done);
            }
            foreach (var b in Live().Where(b => b.GetComponent<Animator>() != null)) Send(b, "OnAnimatorMove");
            Each("LateUpdate");
            GUI.drawn.Clear();
            Each("OnGUI");
            inFrame = false;
        }

        static IEnumerable<MonoBehaviour> Live() =>
            objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).Where(b => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy);
        static void Each(string message)
        {
            foreach (var b in Live()) Send(b, message);
        }

        internal static void Resume(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            // Any other yielded value waits 0.001 s of game time, so nested coroutines aren't
            // awaited and, with timeScale 0, a yield of null never resumes, unlike Unity.
            c.until = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0.001f);
        }

        // Calls the message method, private ones too, with or without its parameter; as in Unity,
        // an exception is logged and the frame goes on.
        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        /// <summary>
        /// Always 0, unlike Unity's build-settings index.
        /// </summary>
        public int buildIndex => 0;
    }

    public static class SceneManager
    {
        // Not Unity's: the start hands over the code that builds its one scene, which runs now.
        public static void Register(System.Action build) => Engine.Load(build);
        public static Scene GetActiveScene() => new Scene();
        /// <summary>
        /// Ignores the index and rebuilds the registered scene.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.Reload();
    }
}
