// Stand-in for the Unity engine (not the engine): the host part, which runs frames, messages, coroutines and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal double wakeTime;
        internal long wakeFrame;
        internal bool endOfFrame;
    }

    public sealed class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame { }

    /// <summary>The host's side of the engine: scenes, resources, touches and the frame loop.</summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Behaviour> behaviours = new List<Behaviour>();
        internal static HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<KeyValuePair<Object, double>> dueDestroys = new List<KeyValuePair<Object, double>>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static int pendingScene = -1, activeScene = -1;
        internal static double clock;
        internal static long frame;
        static bool loading;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The scene's objects, active or not, in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return scene.ToArray(); } }

        public static void Reset()
        {
            scene.Clear(); behaviours.Clear(); kept.Clear(); routines.Clear(); dueDestroys.Clear();
            resources.Clear(); scenes.Clear(); PlayerPrefs.prefs.Clear(); Physics.Clear();
            pendingScene = activeScene = -1;
            clock = 0; frame = 0; Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1f; AudioListener.volume = 1f;
            Input.touches = new Touch[0];
        }

        public static void RegisterScene(string sceneName, Action builder) { scenes.Add(new KeyValuePair<string, Action>(sceneName, builder)); }

        /// <summary>A GameObject registered here is a prefab: out of the scene, only cloned by Instantiate.</summary>
        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject go) MarkPrefab(go);
            resources[path] = asset;
        }

        static void MarkPrefab(GameObject go)
        {
            go.isPrefab = true;
            scene.Remove(go);
            foreach (Component c in go.components) if (c is Behaviour b) behaviours.Remove(b);
            foreach (Transform child in go.transform.children) MarkPrefab(child.gameObject);
        }

        public static void SetTouches(params Touch[] touches) { Input.touches = touches; }

        public static void Run(float seconds) { for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Step(); }

        /// <summary>One frame of 0.02 s of unscaled time.</summary>
        public static void Step()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            clock += Time.deltaTime;
            Time.time = (float)clock;

            RunStarts();
            // Only Start and Update are sent, and physics steps after them. Unity also sends
            // FixedUpdate and LateUpdate and steps physics before Update.
            foreach (Behaviour b in behaviours.ToArray())
                if (b.live && b.started && !b.destroyed) Send(b, "Update");

            foreach (Coroutine co in routines.ToArray())
                if (!co.endOfFrame && frame >= co.wakeFrame && clock >= co.wakeTime - 1e-6 && routines.Contains(co)) Resume(co);

            RunStarts();
            Physics.Simulate(Time.deltaTime);
            foreach (Behaviour b in behaviours.ToArray()) if (b is Animation anim && b.live) anim.Advance(Time.deltaTime);

            foreach (Coroutine co in routines.ToArray()) if (co.endOfFrame && routines.Contains(co)) Resume(co);
            foreach (var due in dueDestroys.ToArray())
                if (clock >= due.Value - 1e-6) { dueDestroys.Remove(due); DestroyNow(due.Key); }
            if (pendingScene >= 0) LoadPending();
            Input.touches = new Touch[0];
        }

        /// <summary>Start for each behaviour that is due; run again before physics, so no message reaches a behaviour before its Start.</summary>
        static void RunStarts()
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b.live && !b.started && !b.destroyed) { b.started = true; Send(b, "Start"); }
        }

        internal static MethodInfo FindMethod(Type type, string methodName)
        {
            if (!methods.TryGetValue((type, methodName), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                methods[(type, methodName)] = m;
            }
            return m;
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            MethodInfo m = target is MonoBehaviour ? FindMethod(target.GetType(), message) : null;
            if (m != null) Invoke(target, m, m.GetParameters().Length == 0 ? null : args);
        }

        /// <summary>An exception in a message is logged and the frame goes on, as in the engine.</summary>
        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.Log("Exception in " + target.GetType().Name + "." + m.Name + ": " + e.InnerException); return null; }
        }

        /// <summary>Brings each behaviour under root in line with its object's state: Awake, OnEnable, OnDisable, and coroutines stopped on deactivation.</summary>
        internal static void Refresh(GameObject root)
        {
            if (loading || root.isPrefab || root.destroyed) return;
            bool active = root.activeInHierarchy;
            foreach (Component c in root.components.ToArray())
            {
                if (!(c is Behaviour b)) continue;
                if (active && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
                bool live = active && b.enabled;
                if (live != b.live)
                {
                    b.live = live;
                    Send(b, live ? "OnEnable" : "OnDisable");
                }
                if (!active) routines.RemoveAll(r => r.owner == b);
            }
            foreach (Transform child in root.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            routines.Add(co);
            Resume(co);
            return co;
        }

        static void Resume(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.Log("Exception in coroutine of " + co.owner.GetType().Name + ": " + e); more = false; }
            if (!more) { routines.Remove(co); return; }
            object y = co.routine.Current;
            co.endOfFrame = y is WaitForEndOfFrame;
            // Any yield other than WaitForSeconds or WaitForEndOfFrame resumes next frame.
            // Yielding another coroutine does not wait for it to finish, unlike Unity.
            co.wakeTime = y is WaitForSeconds w ? clock + w.seconds : 0;
            co.wakeFrame = frame + 1;
        }

        internal static void Destroy(Object obj, float t)
        {
            // Only a GameObject waits for t. Any other object is marked destroyed at once, unlike
            // Unity, which delays every Destroy by t and until the end of the frame.
            if (obj is GameObject) dueDestroys.Add(new KeyValuePair<Object, double>(obj, clock + t));
            else if (obj != null) obj.destroyed = true;
        }

        static void DestroyNow(Object obj)
        {
            GameObject go = (GameObject)obj;
            if (go.destroyed) return;
            go.SetActive(false);
            go.transform.SetParent(null);
            // No OnDestroy is sent, unlike Unity. SetActive(false) above gives only OnDisable.
            Remove(go);
        }

        static void Remove(GameObject go)
        {
            go.destroyed = true;
            scene.Remove(go);
            kept.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is Behaviour b) { behaviours.Remove(b); routines.RemoveAll(r => r.owner == b); }
            }
            foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
        }

        internal static void LoadScene(int buildIndex) { pendingScene = buildIndex; }

        static void LoadPending()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject go in scene.ToArray())
                if (!go.destroyed && go.transform.parent == null && !kept.Contains(go)) DestroyNow(go);
            Physics.Clear();
            activeScene = index;
            int first = scene.Count;
            loading = true;
            try { scenes[index].Value(); }
            finally { loading = false; }
            foreach (GameObject go in scene.GetRange(first, scene.Count - first).ToArray())
                if (go.transform.parent == null) Refresh(go);
        }

        /// <summary>Clones a prefab's hierarchy into the scene with its field values as they are.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name, false) { tag = original.tag, layer = original.layer, active = original.activeSelf };
            foreach (Component c in original.components)
            {
                Component clone = c.Copy();
                clone.destroyed = false;
                if (clone is Behaviour b) { b.awoken = b.live = b.started = false; }
                if (clone is Transform t) t.children = new List<Transform>();
                copy.Attach(clone);
            }
            var tr = copy.transform;
            tr.parentTransform = parent;
            if (parent != null) parent.children.Add(tr);
            foreach (Transform child in original.transform.children) Clone(child.gameObject, tr);
            return copy;
        }
    }
}
