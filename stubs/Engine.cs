// Stand-in for the Unity engine (UnityEngine), the host of the game: scene objects, behaviours and
// the frame loop, with only the members that the scripts in src/ call. It is no renderer and has
// no physics: positions and angles are translations only. Host is not Unity's API: it plays the
// frames, sets the pointer and resets everything, as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // As in Unity, asking for a RectTransform gives the object one in place of its Transform.
            Transform t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.gameObject = this;
            this.components.Add(t);
            foreach (Type type in components.Where(c => c != typeof(RectTransform)))
                AddComponent(type);
            Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here: no OnEnable or OnDisable is sent, unlike Unity, which sends
        /// them when the active state changes.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Components on this object and its children, active objects only, as Unity's default.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            collect(transform, found);
            return found.ToArray();
        }

        static void collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t)
                collect(child, found);
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));

        /// <summary>Calls a message such as Awake or Update by name, private ones too, if the script has it.</summary>
        internal void call(string methodName)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (m != null)
                {
                    m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }

    public class ScriptableObject
    {
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        Vector3 angles;
        public Vector3 localPosition;

        /// <summary>
        /// World position here is the parent's position plus localPosition, ignoring the parent's
        /// rotation and scale, unlike Unity, which applies the parent's whole transform.
        /// </summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 localEulerAngles
        {
            get => wrap(angles);
            set => angles = value;
        }

        /// <summary>
        /// Angles add per axis here, unlike Unity, which combines parent and child rotations as
        /// quaternions.
        /// </summary>
        public Vector3 eulerAngles
        {
            get => wrap(parentTransform == null ? angles : parentTransform.eulerAngles + angles);
            set => angles = parentTransform == null ? value : value - parentTransform.eulerAngles;
        }

        static Vector3 wrap(Vector3 v) => new Vector3((v.x % 360 + 360) % 360, (v.y % 360 + 360) % 360, (v.z % 360 + 360) % 360);

        /// <summary>Setting the parent keeps the world position and angles, as in Unity.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position, worldAngles = eulerAngles;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                eulerAngles = worldAngles;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parentTransform == null ? 0 : parentTransform.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null)
                return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Min(index, parentTransform.children.Count), this);
        }

        /// <summary>
        /// Only the position is subtracted, unlike Unity, which also undoes rotation and scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 point) => point - position;

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }

    public class Canvas : Behaviour
    {
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Input
    {
        internal static bool held, down, up;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// The button number is ignored: every button reads the one pointer state set through Host,
        /// unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920, unlike Unity, which gives the current screen or window height in pixels.
        /// </summary>
        public static int height => 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android,
        LinuxPlayer
    }

    public static class Application
    {
        public static string identifier => "com.example.game";
        /// <summary>Settable here, for the host: the platform the game runs on.</summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string openedURL { get; private set; }

        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, and again on Host.Reset, so draws repeat between runs, unlike Unity,
        /// whose seed differs each run.
        /// </summary>
        internal static System.Random generator = new System.Random(0);
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string fileName;
        public string menuName;
    }

    /// <summary>Not Unity's API: what the engine itself does around the scripts.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour behaviour, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static bool pointerPressed;
        static Vector3 pointerPosition;

        /// <summary>Plays one frame: Awake, Start and Update as Unity orders them, then tweens and Invoke calls that fall due.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.down = pointerPressed && !Input.held;
            Input.up = !pointerPressed && Input.held;
            Input.held = pointerPressed;
            Input.mousePosition = pointerPosition;

            // Awake waits for the next frame here, unlike Unity, which calls it as an active
            // object's script is created.
            List<MonoBehaviour> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.awoken))
            {
                b.awoken = true;
                b.call("Awake");
            }
            foreach (MonoBehaviour b in live.Where(b => b.enabled && !b.started))
            {
                b.started = true;
                b.call("Start");
            }
            foreach (MonoBehaviour b in live)
            {
                if (b.enabled && b.gameObject.activeInHierarchy)
                    b.call("Update");
            }
            DG.Tweening.DOTween.step(deltaTime);
            foreach (var invoke in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                invoke.behaviour.call(invoke.method);
            }
        }

        /// <summary>The pointer (mouse or touch) is pressed or not, at that screen position.</summary>
        public static void SetPointer(bool pressed, Vector3 position)
        {
            pointerPressed = pressed;
            pointerPosition = position;
        }

        /// <summary>Forgets every object, timer, tween, saved pref and service state, and sets time to 0.</summary>
        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            PlayerPrefs.ints.Clear();
            Time.time = Time.deltaTime = 0;
            Input.held = Input.down = Input.up = false;
            SetPointer(false, Vector3.zero);
            RenderSettings.fog = false;
            RenderSettings.fogColor = default;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Random.generator = new System.Random(0);
            FirebaseController.reset();
            UnityEngine.Purchasing.StandInStore.reset();
        }
    }
}
