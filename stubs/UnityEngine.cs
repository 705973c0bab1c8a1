// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members that the scripts and the host call. The host (the example) builds the scene, sets the
// device values and runs the frames through PlayerLoop.Frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        static readonly List<(Object target, float due)> pending = new();

        public static T Instantiate<T>(T original) where T : Object => (T)original.Clone();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            (copy as GameObject).transform.position = position;
            (copy as GameObject).transform.rotation = rotation;
            return copy;
        }

        // A delayed Destroy is carried out by the first frame that reaches its time.
        public static void Destroy(Object target, float seconds = 0)
        {
            // Unity carries out a Destroy only after the current frame's updates. Here, one
            // without a delay removes the object and everything under it from the scene at once.
            if (seconds > 0) pending.Add((target, Time.time + seconds));
            else if (target is GameObject gameObject) Unload(SceneManager.objects.Where(g => g.IsUnder(gameObject)).ToList());
            else if (target is Component component) component.gameObject.components.Remove(component);
        }

        // Takes the objects out of the scene; their started scripts get OnDestroy.
        internal static void Unload(List<GameObject> gone)
        {
            SceneManager.objects.RemoveAll(gone.Contains);
            foreach (MonoBehaviour script in gone.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(s => s.started))
                script.Call("OnDestroy");
        }

        internal static void DestroyDue()
        {
            foreach (var entry in pending.Where(p => p.due <= Time.time).ToList())
            {
                pending.Remove(entry);
                Destroy(entry.target);
            }
        }

        internal static void ClearPending() => pending.Clear();

        public static T FindObjectOfType<T>() where T : Object =>
            SceneManager.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        internal virtual Object Clone() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;

        // A new object belongs to the open scene; a RectTransform among the types takes the
        // Transform's place, as in Unity.
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = (Transform)AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in types.Where(t => t != typeof(RectTransform))) AddComponent(type);
            SceneManager.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag; unlike Unity, no OnEnable or OnDisable is called.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public T GetComponentInChildren<T>() =>
            SceneManager.objects.Where(g => g.IsUnder(this) && g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

        internal bool IsUnder(GameObject root) => this == root || (transform.parent != null && transform.parent.gameObject.IsUnder(root));

        public static GameObject Find(string name) => SceneManager.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => SceneManager.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        // The copy gets copies of the components and stands at the root of the scene.
        internal override Object Clone()
        {
            // Unity's Instantiate copies the whole hierarchy. Here only this object's own
            // components are copied, shallowly, by MemberwiseClone: children stay behind, and
            // object references in their fields still point where the original's did.
            var copy = new GameObject(name + "(Clone)") { tag = tag, activeSelf = activeSelf };
            copy.components.Clear();
            foreach (Component component in components) copy.components.Add(component.CopyTo(copy));
            copy.transform = (Transform)copy.components[0];
            copy.transform.parent = null;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Unity calls these by name, private or public.
        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Local equals world here; in Unity the two differ under a rotated parent.
        /// </summary>
        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(new Vector3(x, y, z));
        /// <summary>
        /// Only relinks the parent: worldPositionStays is ignored, and position stays a plain field
        /// that no parent moves, unlike Unity's world position.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays) => parent = newParent;
    }

    public class RectTransform : Transform { }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({Show(x)}, {Show(y)}, {Show(z)})";
        static string Show(float v) => (Math.Round(v, 2) + 0).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Unity's order: about z, then x, then y.
        public static Quaternion Euler(Vector3 degrees) =>
            Axis(0, 1, 0, degrees.y) * Axis(1, 0, 0, degrees.x) * Axis(0, 0, 1, degrees.z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            float half = degrees * MathF.PI / 360, s = MathF.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(half));
        }

        public Vector3 eulerAngles => new Vector3(
            Degrees(MathF.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1))),
            Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

        static float Degrees(float radians) => (radians * 180 / MathF.PI % 360 + 360) % 360;

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Cross(u, v) * 2;
            return v + t * q.w + Cross(u, t);
        }

        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public record struct Color(float r, float g, float b, float a);

    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    // Device values: plain values that the host and the tests set.
    public static class Screen
    {
        public static int width, height;
    }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public class Gyroscope
    {
        Vector3 rate;
        public bool enabled;
        // Reads zero until the gyroscope is enabled.
        public Vector3 rotationRateUnbiased { get => enabled ? rate : default; set => rate = value; }
    }

    public static class Input
    {
        public static Gyroscope gyro = new Gyroscope();
        public static DeviceOrientation deviceOrientation;
    }

    public class WebCamDevice
    {
        public string name;
        public bool isFrontFacing;
        // What the camera delivers, whatever size is asked of it.
        public int width, height, videoRotationAngle;
        public bool videoVerticallyMirrored;
    }

    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices = { };
        readonly WebCamDevice device;

        public WebCamTexture(int width, int height) : this(devices.FirstOrDefault()?.name, width, height) { }

        public WebCamTexture(string deviceName, int width, int height)
        {
            name = deviceName;
            device = devices.FirstOrDefault(d => d.name == deviceName) ?? new WebCamDevice();
        }

        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public int width => device.width;
        public int height => device.height;
        public bool videoVerticallyMirrored => device.videoVerticallyMirrored;
        public int videoRotationAngle => device.videoRotationAngle;
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;
    }

    public static class Time
    {
        public static float deltaTime, time;
    }

    public static class Debug
    {
        static string last;

        // Prints each line, and a line that repeats the one before it once, as the console's
        // Collapse does.
        public static void Log(object message)
        {
            if (message.ToString() != last) Console.WriteLine(last = message.ToString());
        }
    }

    // The engine's own part of a frame: Start once, then Update on each MonoBehaviour of an active
    // object, the delayed Destroys that have come due, then OnPostRender on a camera's scripts and
    // OnGUI.
    public static class PlayerLoop
    {
        static List<MonoBehaviour> Live() =>
            SceneManager.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>
        /// Unlike Unity, no Awake, OnEnable or LateUpdate is ever called, and OnGUI runs once a
        /// frame rather than once per GUI event.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // A Start may make objects whose scripts start in the same frame.
            for (List<MonoBehaviour> fresh; (fresh = Live().Where(s => !s.started).ToList()).Count > 0;)
                foreach (MonoBehaviour script in fresh)
                {
                    script.started = true;
                    script.Call("Start");
                }
            foreach (MonoBehaviour script in Live().Where(s => s.started)) script.Call("Update");
            Object.DestroyDue();
            foreach (MonoBehaviour script in Live())
            {
                if (script.GetComponent<Camera>() != null) script.Call("OnPostRender");
                script.Call("OnGUI");
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public int fontSize = 14;
        public Color color;
    }

    public class Toggle : Component
    {
        public bool isOn;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public Image image => GetComponent<Image>();
    }

    public class RawImage : Component
    {
        public Texture texture;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class AspectRatioFitter : Component
    {
        public float aspectRatio;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        // The open scene's objects, and the builders that the host registered by scene name.
        public static readonly List<GameObject> objects = new();
        public static readonly Dictionary<string, Action> scenes = new();

        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // Unity loads the scene on the next frame. Here the old objects go and the builder
            // runs at once, with no frame run, and pending delayed Destroys are dropped with the
            // old scene.
            Object.Unload(objects.ToList());
            Object.ClearPending();
            scenes[name]();
        }
    }
}
