/*
 * Stand-in for the game engine's player loop and scene loading. A host program (or a test) uses it
 * to do what the engine would: Build makes a scene's objects and then wakes them (Awake, OnEnable),
 * RegisterScene says what a scene name builds when Application.LoadLevel opens it, Step runs one
 * frame (Start, FixedUpdate with the physics, Update, coroutines, tweens, LateUpdate, then a
 * pending scene load), and SetApplicationPause sends OnApplicationPause. Messages are found by
 * name whatever their access, as the engine finds them; an exception in one is logged and the
 * frame goes on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingScene;
        static bool building;
        static float fixedTime;

        /// <summary>Game time of one frame at a time scale of 1.</summary>
        public static float FrameTime = 0.02f;
        public static int frameCount { get; private set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void Build(Action build)
        {
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var m in go.components.OfType<MonoBehaviour>().ToArray())
                        if (!m.awoken && go.activeInHierarchy) Awaken(m);
        }

        public static void Step()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var m in Behaviours(m => m.awoken && !m.started))
                if (!m.started && m.gameObject.activeInHierarchy) { m.started = true; Invoke(m, "Start"); }
            fixedTime += Time.deltaTime;
            while (Time.timeScale > 0 && fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Time.deltaTime = frameDelta;
            }
            Send("Update");
            RunCoroutines();
            DG.Tweening.DOTween.Tick(Time.deltaTime);
            Send("LateUpdate");
            Input.EndFrame();
            frameCount++;
            if (pendingScene != null) LoadPendingScene();
        }

        public static void SetApplicationPause(bool paused)
        {
            foreach (var m in Behaviours(m => m.awoken)) Invoke(m, "OnApplicationPause", paused);
        }

        /// <summary>Destroys every object, kept ones too, and forgets scenes, coroutines, tweens and input.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) Destroy(go);
            scenes.Clear();
            coroutines.Clear();
            pendingScene = null;
            fixedTime = 0;
            frameCount = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.EndFrame();
            DG.Tweening.DOTween.KillAll();
            Physics2D.Forget();
            Application.loadedLevelName = null;
            Application.openedURLs.Clear();
        }

        static void LoadPendingScene()
        {
            var name = pendingScene;
            pendingScene = null;
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null && !go.persistent) Destroy(go);
            Application.loadedLevelName = name;
            // A name with no registered build still destroys the scene's root objects and sets
            // loadedLevelName. Unity instead logs an error and loads nothing when a scene is not
            // in the build.
            if (scenes.TryGetValue(name, out var build)) Build(build);
            else Debug.Log("Scene '" + name + "' loaded; the host registered nothing for it");
        }

        static IEnumerable<MonoBehaviour> Behaviours(Func<MonoBehaviour, bool> which) =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.enabled && which(m)).ToArray();

        static void Send(string message)
        {
            foreach (var m in Behaviours(m => m.started))
                if (m.gameObject.activeInHierarchy) Invoke(m, message);
        }

        internal static void Awaken(MonoBehaviour m)
        {
            if (building) return;
            m.awoken = true;
            Invoke(m, "Awake");
            if (m.enabled && m.gameObject.activeInHierarchy) Invoke(m, "OnEnable");
        }

        static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly) =>
            new[] { go }.Concat(go.transform.children.Where(c => !activeOnly || c.gameObject.active).SelectMany(c => Tree(c.gameObject, activeOnly)));

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var g in Tree(go, true).ToArray())
                foreach (var c in g.components.ToArray())
                {
                    if (c is MonoBehaviour m)
                    {
                        if (!nowActive)
                        {
                            coroutines.RemoveAll(r => r.owner == m);
                            if (m.awoken && m.enabled) Invoke(m, "OnDisable");
                        }
                        else if (!m.awoken) Awaken(m);
                        else if (m.enabled) Invoke(m, "OnEnable");
                    }
                    else if (c is Rigidbody2D body && !nowActive) body.velocity = Vector2.zero;
                }
        }

        internal static void Destroy(GameObject go)
        {
            if (go.destroyed) return;
            // Destroyed behaviours get OnDisable here but no OnDestroy. Unity also sends OnDestroy
            // to each one that was awoken.
            if (go.activeInHierarchy) ActiveChanged(go, false);
            foreach (var g in Tree(go, false).ToArray())
            {
                g.destroyed = true;
                objects.Remove(g);
                foreach (var c in g.components) c.destroyed = true;
            }
            go.transform.parent?.children.Remove(go.transform);
        }

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, map);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
            if (copy.activeInHierarchy) ActiveChanged(copy, true);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (var c in original.components.Where(c => !(c is Transform)))
                map[c] = copy.Attach(c.CloneFor(copy));
            foreach (var child in original.transform.children)
            {
                var childCopy = Copy(child.gameObject, map);
                childCopy.transform.parent = copy.transform;
                childCopy.transform.localPosition = child.localPosition;
            }
            return copy;
        }

        internal static object Invoke(MonoBehaviour m, string name, params object[] args)
        {
            var key = (m.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = m.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            try { return method?.Invoke(m, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            // The routine runs up to its first yield before the active check. Unity logs an error
            // and runs none of it when the object is inactive.
            if (c.Advance() && owner.gameObject.activeInHierarchy) coroutines.Add(c);
            return c;
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                bool ready = c.wait is WaitForSeconds ? Time.time >= c.until - 1e-4f
                    : c.wait is WWW www ? www.isDone
                    : c.frame < frameCount;
                if (ready && coroutines.Contains(c) && !c.Advance()) coroutines.Remove(c);
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal int frame;

        internal bool Advance()
        {
            try
            {
                if (!routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            wait = routine.Current;
            frame = EngineHost.frameCount;
            if (wait is WaitForSeconds w) until = Time.time + w.seconds;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
