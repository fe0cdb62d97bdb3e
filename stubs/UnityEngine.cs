// Stand-in for the Unity engine core (not the real engine): Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform, the small value types, Input, Debug, Resources, Application,
// RectTransformUtility, SceneManager and UnityEvent. Plain C#; the frame loop lives in EngineHost.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string m_name = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        /// <summary>
        /// Gives only the name; Unity's Object.ToString adds the type in brackets after the name.
        /// </summary>
        public override string ToString() { return name; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        /// <summary>
        /// Reference identity only, so a destroyed object's Equals(null) is false here, whereas in
        /// Unity it is true, matching the == operator.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        /// <summary>Destroys at once: the object leaves the hierarchy (OnDisable, OnDestroy run).</summary>
        public static void Destroy(Object obj) { EngineHost.DestroyNow(obj); }

        /// <summary>Destroyed during the first RunFrame whose time reaches now + t.</summary>
        public static void Destroy(Object obj, float t)
        {
            // A zero or negative delay destroys at once; Unity still defers the destruction to the
            // end of the current frame.
            if (t <= 0) EngineHost.DestroyNow(obj);
            else EngineHost.destroys.Add(new KeyValuePair<Object, float>(obj, EngineHost.time + t));
        }

        /// <summary>Deep copy of the object tree, a new scene root named "name(Clone)". Component fields
        /// are copied shallowly, except references into the copied tree (pointing to the copies) and
        /// UnityEvents (fresh and empty, runtime listeners are not copied).</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Transform || !(pair.Key is Component)) continue;
                for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every instance field, public or private, is copied; Unity's Instantiate
                        // copies only serialized fields and leaves the rest at their defaults.
                        object v = f.GetValue(pair.Key);
                        if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
                        else if (v is UnityEventBase) v = Activator.CreateInstance(v.GetType());
                        f.SetValue(pair.Value, v);
                    }
                if (pair.Value is Behaviour b) b.awoken = b.started = false;
            }
            EngineHost.roots.Add(copy);
            if (copy.activeSelf) EngineHost.Activation(copy, true);
            return copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false);
            go.m_active = src.m_active;
            map[src] = go;
            map[src.transform] = go.transform;
            var s = (RectTransform)src.transform;
            var d = (RectTransform)go.transform;
            d.sizeDelta = s.sizeDelta; d.insetX = s.insetX; d.insetY = s.insetY; d.anchoredPosition = s.anchoredPosition;
            if (!(parent is null)) { d.m_parent = parent; parent.children.Add(d); }
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_active = true;

        /// <summary>Always a RectTransform.</summary>
        public Transform transform { get; }

        /// <summary>A new object is an active scene root until parented.</summary>
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool asRoot)
        {
            this.name = name;
            // Every object gets a RectTransform; in Unity a new GameObject gets a plain Transform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            if (asRoot) EngineHost.roots.Add(this);
        }

        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get { return m_active && !destroyed && (transform.m_parent is null || transform.m_parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_active == value || destroyed) return;
            bool was = activeInHierarchy;
            m_active = value;
            if (activeInHierarchy != was) EngineHost.Activation(this, !was);
        }

        /// <summary>Awake then OnEnable at once when the object is active in hierarchy.</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType is null) throw new ArgumentNullException(nameof(componentType));
            if (typeof(Transform).IsAssignableFrom(componentType)) return transform;
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy) EngineHost.Wake(b);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        /// <summary>Self first, then the children depth first, active or not.</summary>
        public T GetComponentInChildren<T>()
        {
            // Inactive children are searched too; Unity's GetComponentInChildren without
            // includeInactive returns components only from active objects.
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { Send(methodName, new object[0]); }

        public void SendMessage(string methodName, object value) { Send(methodName, new[] { value }); }

        void Send(string methodName, object[] args)
        {
            if (!activeInHierarchy) return;
            bool found = false;
            foreach (Component c in components.ToArray())
                if (c is Behaviour b && !b.destroyed)
                    found |= EngineHost.Call(b, methodName, args) || (args.Length == 1 && EngineHost.Call(b, methodName, new object[0]));
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>Active objects only; the path starts at a scene root ("Canvas/MainContainer").</summary>
        public static GameObject Find(string name)
        {
            // The first part must name a scene root, so a bare name never matches a child; Unity's
            // GameObject.Find with a bare name searches the whole hierarchy.
            string[] parts = name.Split('/');
            foreach (GameObject root in EngineHost.roots)
            {
                if (root.name != parts[0] || !root.m_active) continue;
                Transform t = root.transform;
                for (int i = 1; i < parts.Length && !(t is null); i++)
                    t = t.children.Find(c => c.gameObject.name == parts[i] && c.gameObject.m_active);
                if (!(t is null)) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    /// <summary>Receives the engine messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy,
    /// OnApplicationPause) by reflection.</summary>
    public class Behaviour : Component
    {
        internal bool awoken, started;
        bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (awoken && gameObject.activeInHierarchy) EngineHost.Call(this, value ? "OnEnable" : "OnDisable", new object[0]);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the method during a later RunFrame whose time reaches now + time.</summary>
        public void Invoke(string methodName, float time)
        {
            EngineHost.timers.Add(new EngineHost.Timer { target = this, method = methodName, due = EngineHost.time + time, frame = EngineHost.frameCount });
        }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return m_parent; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        /// <summary>Moves to the end of the parent's children; null makes the object a scene root.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            GameObject go = gameObject;
            if (go.destroyed) return;
            for (Transform p = parent; !(p is null); p = p.m_parent)
                if (ReferenceEquals(p, this)) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
            bool was = go.activeInHierarchy;
            if (m_parent is null) EngineHost.roots.Remove(go); else m_parent.children.Remove(this);
            m_parent = parent;
            if (parent is null) EngineHost.roots.Add(go); else parent.children.Add(this);
            if (go.activeInHierarchy != was) EngineHost.Activation(go, !was);
        }

        /// <summary>Path of child names ("a/b/c"), inactive children too.</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t is null) return null;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        float width, height;
        internal float insetX, insetY;

        /// <summary>
        /// x and y are always zero here; in Unity they are measured from the pivot, so a centred
        /// pivot gives negative values.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, width, height); } }
        /// <summary>
        /// Taken as the rect's size; in Unity sizeDelta equals the size only when the anchors
        /// coincide.
        /// </summary>
        public Vector2 sizeDelta { get { return new Vector2(width, height); } set { width = value.x; height = value.y; } }
        /// <summary>Moved by ScrollRect drags.</summary>
        public Vector2 anchoredPosition { get; set; }

        /// <summary>Left/Right set the x inset and the width, Top/Bottom the y inset and the height.</summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            // Only the stored inset and size change; Unity's method also moves the anchors to that
            // edge and sets anchoredPosition, which here stays as it was.
            if (edge == Edge.Left || edge == Edge.Right) { insetX = inset; width = size; }
            else { insetY = inset; height = size; }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point minus the rect's insets; always true.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera is ignored and the insets act as the origin; Unity projects through the
            // camera, measures from the pivot and can return false.
            localPoint = new Vector2(screenPoint.x - rect.insetX, screenPoint.y - rect.insetY);
            return true;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static float Distance(Vector2 a, Vector2 b) { return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public record struct Rect(float x, float y, float width, float height);

    public record struct Color(float r, float g, float b, float a)
    {
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Camera : Behaviour { }

    public enum KeyCode { None = 0, Escape = 27 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The host sets keys and touches for one RunFrame (EngineHost.SetKeyDown/SetTouches).</summary>
    public static class Input
    {
        public static int touchCount { get { return EngineHost.touches.Length; } }
        public static Touch GetTouch(int index) { return EngineHost.touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
    }

    /// <summary>Writes to standard error; LogException also records the exception in EngineHost.exceptions.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception)
        {
            EngineHost.exceptions.Add(exception);
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>TextAsset: Resources/&lt;path&gt;.xml beside the program; Sprite: Resources/&lt;path&gt;.png.
        /// Null when the file is missing. The same path gives the same object.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            if (loaded.TryGetValue(key, out Object cached)) return (T)cached;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object asset = null;
            // Only .xml text and .png sprites are found, and a Sprite holds no image; Unity's
            // Resources.Load reads assets from the build's Resources folders.
            if (typeof(T) == typeof(TextAsset) && File.Exists(file + ".xml"))
                asset = new TextAsset(File.ReadAllText(file + ".xml"));
            else if (typeof(T) == typeof(Sprite) && File.Exists(file + ".png"))
                asset = new Sprite();
            if (asset is null) return null;
            asset.name = Path.GetFileName(path);
            loaded[key] = asset;
            return (T)asset;
        }
    }

    public static class Application
    {
        /// <summary>$PERSISTENT_DATA_PATH, else ~/.rcdesign; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".rcdesign");
                Directory.CreateDirectory(p);
                return p;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Pending: at the start of the next RunFrame all roots are destroyed and
        /// EngineHost.sceneBuilder builds the scene.</summary>
        public static void LoadScene(string sceneName) { EngineHost.pendingScene = sceneName; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    /// <summary>Listeners run in order; an exception goes to the caller.</summary>
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}
