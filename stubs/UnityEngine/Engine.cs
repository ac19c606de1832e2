// Stand-in for Unity's engine: objects, components, transforms, messages, coroutines and the frame
// loop, at fixed 0.02 s frames so runs are repeatable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        private T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        private Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (r.type == typeof(RectTransform) && !(transform is RectTransform))
                {
                    // UI objects swap their Transform for a RectTransform, keeping pose and family.
                    Transform old = transform;
                    components.Remove(old);
                    transform = Attach(new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation });
                    transform.SetParent(old.parent, false);
                    old.SetParent(null, false);
                    foreach (Transform child in old.children.ToArray())
                        child.SetParent(transform, false);
                }
                else if (GetComponent(r.type) == null)
                    AddComponent(r.type);
            }
            return Attach((Component)Activator.CreateInstance(type));
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        internal Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: toggling it sends no OnEnable or OnDisable, unlike Unity's enabled
        /// property, which does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine };
            Engine.routines.Add(c);
            c.Step();
            return c;
        }

        internal void Send(string message, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100), anchoredPosition;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal bool done;
        private int steppedFrame = -1;

        internal bool Ready => steppedFrame != Time.frameCount && routine.Current switch
        {
            WaitForSeconds w => Time.time >= w.until,
            Coroutine c => c.done,
            _ => true
        };

        internal void Step()
        {
            steppedFrame = Time.frameCount;
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                done = true;
                Console.Error.WriteLine(e);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float until;

        /// <summary>
        /// The wait is counted from construction, unlike Unity, where it starts when the coroutine
        /// yields it; a WaitForSeconds stored and yielded again later does not wait here.
        /// </summary>
        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public static class Time
    {
        public const float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Always 0.02 s, unlike Unity, where deltaTime is the measured duration of the last frame;
        /// Time.time here is the frame count times 0.02.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
        public static float time => frameCount * fixedDeltaTime;
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Only two key codes, unlike Unity's full set.
    /// </summary>
    public enum KeyCode { None, E }

    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<string> downs = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetKeyDown(KeyCode key) => downs.Contains(key.ToString());
        public static bool GetButtonDown(string buttonName) => downs.Contains(buttonName);

        // Host side: an axis held from now on, and a key or button down for the coming frame.
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void Press(string keyOrButton) { downs.Add(keyOrButton); }
        internal static void EndFrame() { downs.Clear(); }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        // Host side: the run goes on while this holds.
        public static bool isPlaying = true;

        /// <summary>
        /// Unity's isPlaying is read-only and Quit ends the player; here Quit only clears the flag,
        /// and the current frame runs to its end.
        /// </summary>
        public static void Quit() { isPlaying = false; }
    }

    public class Font : Object { }

    public static class Resources
    {
        /// <summary>
        /// Returns a new empty object named after the path, unlike Unity, which loads a built-in
        /// asset.
        /// </summary>
        public static T GetBuiltinResource<T>(string path) where T : Object, new() => new T { name = path };
    }

    /// <summary>
    /// Host side: the scene's objects and one frame of the player loop.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();

        private static List<MonoBehaviour> Behaviours() =>
            objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        private static void StartNew()
        {
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().Where(b => b.enabled && !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
        }

        /// <summary>
        /// Runs exactly one FixedUpdate pass and one physics step per frame, unlike Unity, where
        /// the number of fixed steps depends on elapsed time.
        /// </summary>
        public static void Frame()
        {
            SceneManagement.SceneManager.LoadPending();
            StartNew();
            foreach (MonoBehaviour b in Behaviours())
                if (b.enabled)
                    b.Send("FixedUpdate");
            Physics.Step();
            StartNew();
            foreach (MonoBehaviour b in Behaviours())
                if (b.enabled)
                    b.Send("Update");
            foreach (Coroutine c in routines.ToArray())
                if (!c.done && c.Ready)
                    c.Step();
            routines.RemoveAll(c => c.done);
            Input.EndFrame();
            Time.frameCount++;
        }
    }
}
