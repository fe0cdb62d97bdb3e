// Stand-in for the Unity player loop (not the real engine): the host-facing class that runs frames,
// loads scenes, pauses, taps and drags objects and sets the one-frame input. Also holds the engine's
// internal plumbing (activation, engine messages by reflection, destroy).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Set by the host: builds the named scene (called by a pending LoadScene).</summary>
        public static Action<string> sceneBuilder;
        /// <summary>The scene root objects in creation order (read only for the host).</summary>
        public static readonly List<GameObject> roots = new List<GameObject>();
        /// <summary>What EventSystem.current.RaycastAll answers (nothing when null or inactive).</summary>
        public static GameObject raycastHit;
        /// <summary>Every exception given to Debug.LogException (script errors caught by the engine).</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        /// <summary>Seconds run so far.</summary>
        public static float time { get; private set; }
        /// <summary>Frames run so far.</summary>
        public static int frameCount { get; private set; }
        /// <summary>The scene SceneManager.LoadScene asked for, built at the next frame's start; else null.</summary>
        public static string pendingScene { get; internal set; }
        /// <summary>The last scene built.</summary>
        public static string sceneName { get; private set; }

        internal static Touch[] touches = new Touch[0];
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal class Timer { public Behaviour target; public string method; public float due; public int frame; }
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        const float epsilon = 1e-4f;

        /// <summary>time += seconds; pending scene load; Start (repeated until none left); Update;
        /// Invoke timers due; delayed destroys due; then the key downs and touches are cleared.</summary>
        public static void RunFrame(float seconds)
        {
            frameCount++;
            time += seconds;
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                DestroyRoots();
                sceneName = scene;
                if (sceneBuilder == null) Debug.LogError("EngineHost.sceneBuilder is not set");
                else
                    try { sceneBuilder(scene); }
                    catch (Exception e) { Debug.LogException(e); }
            }
            for (bool again = true; again;)
            {
                again = false;
                foreach (Behaviour b in ActiveBehaviours())
                    if (!b.started && b.awoken && b.enabled && Alive(b))
                    {
                        b.started = again = true;
                        Call(b, "Start", new object[0]);
                    }
            }
            foreach (Behaviour b in ActiveBehaviours())
                if (b.started && b.enabled && Alive(b)) Call(b, "Update", new object[0]);
            foreach (Timer t in timers.Where(t => t.frame < frameCount && time + epsilon >= t.due).OrderBy(t => t.due).ToList())
            {
                timers.Remove(t);
                if (!t.target.destroyed && !Call(t.target, t.method, new object[0]))
                    Debug.LogError("Trying to Invoke method: " + t.target.GetType().Name + "." + t.method + " couldn't be called.");
            }
            foreach (var d in destroys.Where(d => time + epsilon >= d.Value).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
            touches = new Touch[0];
            keysDown.Clear();
        }

        /// <summary>OnApplicationPause(paused) on every behaviour of an active object.</summary>
        public static void Pause(bool paused)
        {
            foreach (Behaviour b in ActiveBehaviours())
                if (b.awoken && Alive(b)) Call(b, "OnApplicationPause", new object[] { paused });
        }

        /// <summary>A tap: OnPointerUp, then OnPointerClick, each on the nearest object from obj up
        /// its parents that has an enabled handler. Handler exceptions are logged.</summary>
        public static void Tap(GameObject obj)
        {
            if (obj == null || !obj.activeInHierarchy) { Debug.LogWarning("Tap: object missing or inactive"); return; }
            var e = new PointerEventData(EventSystem.current);
            Execute<IPointerUpHandler>(Handler<IPointerUpHandler>(obj), h => h.OnPointerUp(e));
            if (obj.activeInHierarchy) Execute<IPointerClickHandler>(Handler<IPointerClickHandler>(obj), h => h.OnPointerClick(e));
        }

        /// <summary>A drag with the given delta: OnBeginDrag, OnDrag, OnEndDrag on the nearest object
        /// from obj up its parents that has an IDragHandler.</summary>
        public static void Drag(GameObject obj, Vector2 delta)
        {
            if (obj == null || !obj.activeInHierarchy) { Debug.LogWarning("Drag: object missing or inactive"); return; }
            var e = new PointerEventData(EventSystem.current) { delta = delta };
            GameObject target = Handler<IDragHandler>(obj);
            Execute<IBeginDragHandler>(target, h => h.OnBeginDrag(e));
            Execute<IDragHandler>(target, h => h.OnDrag(e));
            Execute<IEndDragHandler>(target, h => h.OnEndDrag(e));
        }

        /// <summary>Input.GetKeyDown(key) is true during the next RunFrame only.</summary>
        public static void SetKeyDown(KeyCode key) { keysDown.Add(key); }

        /// <summary>Input.touchCount / GetTouch answer these during the next RunFrame only.</summary>
        public static void SetTouches(params Touch[] touches) { EngineHost.touches = touches ?? new Touch[0]; }

        /// <summary>Destroys all roots and clears the pending load, timers, delayed destroys, input,
        /// raycastHit, exceptions, time and frame count (sceneBuilder is kept).</summary>
        public static void Reset()
        {
            pendingScene = null;
            DestroyRoots();
            timers.Clear();
            destroys.Clear();
            touches = new Touch[0];
            keysDown.Clear();
            raycastHit = null;
            exceptions.Clear();
            time = 0;
            frameCount = 0;
            sceneName = null;
        }

        // ---- engine plumbing ----

        static bool Alive(Behaviour b) { return !b.destroyed && b.gameObject.activeInHierarchy; }

        static void DestroyRoots() { foreach (GameObject root in roots.ToArray()) DestroyNow(root); }

        static List<Behaviour> ActiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (GameObject root in roots.ToArray()) Collect(root, list);
            return list;
        }

        static void Collect(GameObject go, List<Behaviour> list)
        {
            if (!go.m_active) return;
            foreach (Component c in go.components) if (c is Behaviour b) list.Add(b);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, list);
        }

        static GameObject Handler<T>(GameObject obj)
        {
            for (Transform t = obj.transform; !(t is null); t = t.m_parent)
                if (t.gameObject.components.Any(c => c is T && (!(c is Behaviour b) || b.enabled))) return t.gameObject;
            return null;
        }

        static void Execute<T>(GameObject target, Action<T> action)
        {
            if (target is null) return;
            foreach (Component c in target.components.ToArray())
                if (c is T h && !c.destroyed && (!(c is Behaviour b) || b.enabled))
                    try { action(h); }
                    catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Awake (first time) then OnEnable (if enabled), as when becoming active.</summary>
        internal static void Wake(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake", new object[0]); }
            if (b.enabled && !b.destroyed) Call(b, "OnEnable", new object[0]);
        }

        /// <summary>The object's active-in-hierarchy state changed: Awake/OnEnable or OnDisable on its
        /// behaviours, then on its self-active children.</summary>
        internal static void Activation(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b && !b.destroyed)
                {
                    if (active) Wake(b);
                    else if (b.awoken && b.enabled) Call(b, "OnDisable", new object[0]);
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.m_active) Activation(child.gameObject, active);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Activation(go, false);
                MarkDestroyed(go);
                Transform parent = go.transform.m_parent;
                if (parent is null) roots.Remove(go); else parent.children.Remove(go.transform);
                go.transform.m_parent = null;
            }
            else if (obj is Transform) Debug.LogError("Destroying the Transform component is not allowed");
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable", new object[0]);
                    Call(b, "OnDestroy", new object[0]);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components)
                if (c is Behaviour b && b.awoken) Call(b, "OnDestroy", new object[0]);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>Calls the script's method (public or not, declared in its class or a base) with
        /// these arguments; false if there is none. An exception is logged, not thrown.</summary>
        internal static bool Call(Behaviour target, string name, object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return false;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(Behaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
            methods[key] = found;
            return found;
        }
    }
}
