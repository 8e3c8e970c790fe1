// Stand-in for Unity's player loop (Unity is a whole engine and is not rebuilt here). The host (example/)
// steps it: Start, physics, Update, coroutines, tweens, then the frame's destroys and scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FrameTime = 1 / 30f;

        /// <summary>Where Debug.Log and the audio lines go.</summary>
        public static TextWriter Output = Console.Out;

        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static string pendingScene, activeScene = "";

        /// <summary>A fresh engine: every object goes, DontDestroyOnLoad ones too, with no messages.</summary>
        public static void Clear()
        {
            foreach (GameObject go in live)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            live.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            DG.Tweening.DOTween.Clear();
            Resources.cache.Clear();
            Physics2D.touching.Clear();
            Input.EndFrame();
            Time.time = 0;
            pendingScene = null;
            activeScene = "";
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Step();
        }

        public static void Step()
        {
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            foreach (Behaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            // Physics steps once per frame with the frame time, and FixedUpdate and LateUpdate are
            // never sent. Unity steps physics at its fixed timestep and sends both messages.
            Physics2D.Step(FrameTime);
            foreach (Behaviour b in Behaviours().Where(b => b.started)) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.owner == null || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (Time.time >= c.resumeAt - 1e-4f) Resume(c);
            }
            coroutines.RemoveAll(c => c.done);
            DG.Tweening.DOTween.Step(FrameTime);
            Input.EndFrame();
            EndOfFrame();
        }

        private static IEnumerable<Behaviour> Behaviours() =>
            live.ToList().Where(go => go.activeInHierarchy).SelectMany(go => go.components.ToList())
                .OfType<MonoBehaviour>().Where(b => b.enabled && !b.destroyed && b.awakened).ToList();

        private static void EndOfFrame()
        {
            while (true)
            {
                var due = destroyQueue.FirstOrDefault(d => d.Key <= Time.time + 1e-4f);
                if (due.Value is null) break;
                destroyQueue.Remove(due);
                DestroyNow(due.Value);
            }
            if (pendingScene == null) return;
            foreach (GameObject go in live.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
            activeScene = pendingScene;
            pendingScene = null;
            SceneManager.Builder?.Invoke(activeScene);
        }

        /// <summary>Runs the coroutine to its next yield: a WaitForSeconds, or anything else for one frame.</summary>
        internal static void Resume(Coroutine c)
        {
            try
            {
                c.done = !c.routine.MoveNext();
            }
            catch (Exception ex)
            {
                Report(ex);
                c.done = true;
            }
            // A yielded Coroutine or IEnumerator waits just one frame here. Unity waits for the
            // nested routine to finish.
            if (!c.done) c.resumeAt = Time.time + (c.routine.Current is WaitForSeconds wait ? wait.seconds : FrameTime);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
                methods[key] = m;
            }
            return m;
        }

        /// <summary>Sends a message to a MonoBehaviour as Unity does: an exception is logged and play goes on.</summary>
        internal static void Send(Component c, string message, object arg = null)
        {
            if (!(c is MonoBehaviour)) return;
            MethodInfo m = Method(c.GetType(), message);
            if (m == null) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException ex)
            {
                Report(ex.InnerException);
            }
        }

        private static void Report(Exception ex) => Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);

        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b.awakened) return;
            b.awakened = true;
            Send(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        /// <summary>Awake/OnEnable or OnDisable for the part of the tree whose activeInHierarchy changed.</summary>
        internal static void ActiveChanged(GameObject root, bool nowActive)
        {
            foreach (GameObject go in GameObject.Tree(root).Where(g => g.active).ToList())
                foreach (Component c in go.components.ToList())
                {
                    if (!(c is Behaviour b) || b.destroyed) continue;
                    if (nowActive && !b.awakened) Awaken(b);
                    else if (b.awakened && b.enabled) Send(b, nowActive ? "OnEnable" : "OnDisable");
                }
        }

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj != null) destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = GameObject.Tree(go).ToList();
                if (go.activeInHierarchy) ActiveChanged(go, false);
                foreach (Component c in tree.SelectMany(g => g.components).ToList())
                    if (c is Behaviour b && b.awakened) Send(b, "OnDestroy");
                go.transform.parentTransform?.children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    live.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awakened)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        /// <summary>What Unity's editor does for the Scene view: OnDrawGizmos on every active script.</summary>
        public static void DrawGizmos()
        {
            foreach (Behaviour b in Behaviours()) Send(b, "OnDrawGizmos");
        }
    }

    public static class Time
    {
        public static float deltaTime = PlayerLoop.FrameTime;
        public static float time;
    }

    public static class Debug
    {
        public static void Log(object message) => PlayerLoop.Output.WriteLine(message);
        public static void LogError(object message) => PlayerLoop.Output.WriteLine("Error: " + message);
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public enum KeyCode
    {
        None = 0,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    /// <summary>Input as the host feeds it: touches and keys last one frame.</summary>
    public static class Input
    {
        private static readonly List<Touch> touches = new List<Touch>();
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// GetKey is true only in the frame of PressKey, the same as GetKeyDown. Unity's GetKey
        /// stays true for every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => keys.Contains(key);

        public static void AddTouch(TouchPhase phase, Vector2 position) =>
            touches.Add(new Touch { fingerId = 0, phase = phase, position = position });

        public static void PressKey(KeyCode key) => keys.Add(key);

        internal static void EndFrame()
        {
            touches.Clear();
            keys.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>The host builds a scene's objects here, as Unity reads them from the scene file.</summary>
        public static Action<string> Builder;

        /// <summary>Takes effect at the end of the current frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => PlayerLoop.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = PlayerLoop.activeScene };
    }
}
