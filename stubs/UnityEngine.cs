// Stand-in for the Unity engine: the UnityEngine members that src/ calls, written from those calls,
// and Host, the hooks by which Unity builds a named scene and runs its frames. No registry serves
// Unity outside the editor, so this keeps the scene as a list of objects and calls the scripts'
// Awake, Start, FixedUpdate, Update and InvokeRepeating methods by name, as the engine does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude == 0 ? zero : this / magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public class Object
    {
        public string name;

        internal Object Copy() => (Object)MemberwiseClone();

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var clone = ((GameObject)original).Clone(null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            // Awake is called on every component of the clone, inactive objects included; Unity
            // calls it on instantiation only for active objects and leaves the rest until first
            // activation.
            Host.Awake(clone.Hierarchy().SelectMany(o => o.components).ToList());
            return clone;
        }

        /// <summary>
        /// Removes the object at once; Unity destroys it only after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.parent = null;
                foreach (var o in go.Hierarchy()) Host.objects.Remove(o);
            }
            else if (obj is Component c) c.gameObject.components.Remove(c);
        }

        public static Object FindObjectOfType(Type type) =>
            Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only sets the flag, unlike Unity, which also calls Awake on first activation and
        /// OnEnable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();
        public Light light => GetComponent<Light>();
        public Animation animation => GetComponent<Animation>();

        public static GameObject Find(string name)
        {
            var path = name.Split('/');
            return Host.objects.FirstOrDefault(o => o.activeInHierarchy && Matches(o.transform, path));
        }

        static bool Matches(Transform t, string[] path)
        {
            for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.gameObject.name != path[i]) return false;
            return true;
        }

        internal IEnumerable<GameObject> Hierarchy() =>
            new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Hierarchy()));

        internal GameObject Clone(Transform parent)
        {
            var clone = new GameObject(name) { activeSelf = activeSelf };
            clone.components.Clear();
            foreach (var c in components)
            {
                // MemberwiseClone copies fields as they are, so references to objects of the
                // original hierarchy still point at the originals; Unity's Instantiate remaps them
                // to the clone's objects.
                var copy = c is Transform ? new Transform() : (Component)c.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
                if (copy is Behaviour b) b.started = false;
            }
            clone.transform = clone.GetComponent<Transform>();
            clone.transform.position = transform.position;
            clone.transform.rotation = transform.rotation;
            clone.transform.parent = parent;
            foreach (var child in transform.children) child.gameObject.Clone(clone.transform);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public Renderer renderer => gameObject.renderer;
        public Light light => gameObject.light;
        public Animation animation => gameObject.animation;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public bool active { get => gameObject.activeSelf; set => gameObject.SetActive(value); }
    }

    public class Transform : Component
    {
        Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => parent_;
            set
            {
                parent_?.children.Remove(this);
                parent_ = value;
                parent_?.children.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Host.invokes.Add(new Host.Invocation { target = this, method = methodName, due = Host.time + time, rate = repeatRate });
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public void AddForce(Vector3 force) => velocity += Time.fixedDeltaTime / mass * force;
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Texture mainTexture;
        public Color color;
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            color = source.color;
            floats = new Dictionary<string, float>(source.floats);
        }
        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
        public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out var v) ? v : 0;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool instanced;
        public Material material
        {
            get
            {
                if (!instanced) { sharedMaterial = new Material(sharedMaterial); instanced = true; }
                return sharedMaterial;
            }
        }
    }

    public class Light : Behaviour { }

    public class Animation : Behaviour
    {
        public string clip;
        string playing;
        public void Play() => Play(clip);
        public void Play(string animation) => playing = animation;
        /// <summary>
        /// Stays true after Play until another clip is played; in Unity it turns false once a
        /// non-looping clip has finished.
        /// </summary>
        public bool IsPlaying(string animation) => playing == animation;
    }

    public class GUIText : Behaviour
    {
        public string text;
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        /// <summary>
        /// Tests pixelInset alone; Unity's hit test also places the rect by the object's transform
        /// position.
        /// </summary>
        public bool HitTest(Vector2 screenPosition) => pixelInset.Contains(screenPosition);
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>The touches of this frame; the host sets them.</summary>
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280, unlike Unity, which gives the actual screen width.
        /// </summary>
        public static int width = 1280;
    }

    public static class Handheld
    {
        public static void StartActivityIndicator() { }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(string name) => Host.pending = name;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        /// <summary>
        /// Does nothing; values live only in memory and are lost when the process ends, while Unity
        /// writes them to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active;
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }

    /// <summary>
    /// The host's hooks, what Unity itself does for the game: how each named scene is built, the
    /// scene's objects, and the frames, on scaled time.
    /// </summary>
    public static class Host
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due, rate;
        }

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static float time;
        internal static string pending;

        /// <summary>Registers how the scene of this name is built.</summary>
        public static void Register(string scene, Action build) => scenes[scene] = build;

        /// <summary>Empties the scene, builds the named one and wakes its components.</summary>
        public static void Load(string scene)
        {
            objects.Clear();
            invokes.Clear();
            Application.loadedLevelName = scene;
            scenes[scene]();
            Awake(objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList());
        }

        /// <summary>Takes a built object out of the scene, to be instantiated as a prefab.</summary>
        public static GameObject Prefab(GameObject prefab)
        {
            foreach (var o in prefab.Hierarchy()) objects.Remove(o);
            return prefab;
        }

        /// <summary>Empties the scene and forgets PlayerPrefs, touches and time scale.</summary>
        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            PlayerPrefs.values.Clear();
            Input.touches = new Touch[0];
            Time.timeScale = 1;
            pending = null;
        }

        /// <summary>Runs one frame of the given length, then loads the level asked for in it.</summary>
        public static void Frame(float seconds)
        {
            var live = Live();
            foreach (var b in live.Where(b => !b.started && Alive(b)))
            {
                b.started = true;
                Call(b, "Start");
            }
            // FixedUpdate runs once per frame whatever the frame's length; Unity runs it per fixed
            // time step, zero or more times a frame.
            foreach (var b in live.Where(Alive)) Call(b, "FixedUpdate");
            foreach (var b in live.Where(Alive)) Call(b, "Update");
            time += seconds * Time.timeScale;
            foreach (var i in invokes.ToList())
                for (; i.due <= time && invokes.Contains(i); i.due += i.rate)
                {
                    if (InScene(i.target)) Call(i.target, i.method);
                    else invokes.Remove(i);
                }
            if (pending != null)
            {
                var scene = pending;
                pending = null;
                Load(scene);
            }
        }

        internal static void Awake(List<Component> components)
        {
            foreach (var c in components) Call(c, "Awake");
        }

        static List<Behaviour> Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Behaviour>().Where(b => b.enabled).ToList();

        static bool Alive(Behaviour b) => b.enabled && InScene(b) && b.gameObject.activeInHierarchy;

        static bool InScene(Component c) => c.gameObject.components.Contains(c) && objects.Contains(c.gameObject);

        static void Call(Component c, string method) =>
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(c, null);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}
