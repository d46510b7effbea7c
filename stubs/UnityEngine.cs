// Stand-in for the game engine the scripts were written for (a Unity 4-era UnityEngine): only the
// types and members that src/ calls, plus Engine, which runs the frames for the host. Nothing is
// rendered or heard; what would be is kept for the host and the tests to read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Holds the loaded scene's objects and runs its frames.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyed = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Clear()
        {
            objects.Clear();
            destroyed.Clear();
        }

        /// <summary>One frame of 1/60 s with the given keys held.</summary>
        public static void Frame(IEnumerable<KeyCode> held)
        {
            Time.deltaTime = 1 / 60f;
            Input.Hold(held);
            var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => b.enabled && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours.Where(b => b.enabled && b.started)) Call(b, "Update");
            StepBodies();
            GUI.labels.Clear();
            // OnGUI runs once per frame here, whereas Unity calls it several times a frame, once
            // for each GUI event such as layout and repaint.
            foreach (var b in behaviours.Where(b => b.enabled && b.started)) Call(b, "OnGUI");
            foreach (var o in destroyed)
            {
                if (o is GameObject g) objects.Remove(g);
                else if (o is Component c) c.gameObject.components.Remove(c);
            }
            destroyed.Clear();
        }

        static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name);
            // GetMethod with a name alone finds only public methods. A script's private Start,
            // Update or OnGUI is therefore never called here, unlike Unity, which calls them
            // whatever their access. Awake, FixedUpdate and LateUpdate are not called at all.
            if (!methods.TryGetValue(key, out var method)) methods[key] = method = b.GetType().GetMethod(name);
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // Bricks are unit cubes: a falling one lands on the ground (y = 0) or on a brick below it.
        static void StepBodies()
        {
            var boxes = objects.Where(o => o.GetComponent(typeof(BoxCollider)) != null).ToList();
            foreach (var o in objects.ToList())
            {
                var body = (Rigidbody)o.GetComponent(typeof(Rigidbody));
                if (body == null || body.isKinematic || body.resting) continue;
                var p = o.transform.position;
                float support = 0;
                foreach (var box in boxes)
                {
                    var q = box.transform.position;
                    if (box != o && q.y <= p.y && Math.Abs(q.x - p.x) < 1 && Math.Abs(q.z - p.z) < 1) support = Math.Max(support, q.y + .5f);
                }
                body.velocity -= 9.81f * Time.deltaTime;
                p.y += body.velocity * Time.deltaTime;
                if (p.y - .5f <= support)
                {
                    p.y = support + .5f;
                    body.velocity = 0;
                    body.resting = true;
                }
                o.transform.position = p;
                if (body.resting)
                    foreach (var script in o.components.OfType<MonoBehaviour>().ToList()) Call(script, "OnCollisionEnter", new Collision());
            }
        }
    }

    public class Object
    {
        public string name;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)");
            // Components are copied with MemberwiseClone, so a field holding an array or another
            // object still refers to the original's. Unity copies serialized arrays and redirects
            // references to the original's own objects to the clone's.
            foreach (var c in source.components.Skip(1))
            {
                var clone = (Component)c.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj) => Engine.destroyed.Add(obj);

        internal Object Copy() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public AudioSource audio => gameObject.audio;
        public GUITexture guiTexture => (GUITexture)GetComponent(typeof(GUITexture));
        public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));

        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        public Vector3 position;
        Quaternion turn = new Quaternion(0, 0, 0, 1);

        // Kept normalised, as the engine does with the unnormalised rotations it is given.
        public Quaternion rotation
        {
            get => turn;
            set
            {
                float n = MathF.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w);
                turn = new Quaternion(value.x / n, value.y / n, value.z / n, value.w / n);
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = turn * Quaternion.Euler(xAngle, yAngle, zAngle);

        public Vector3 TransformDirection(Vector3 direction)
        {
            var p = turn * new Quaternion(direction.x, direction.y, direction.z, 0) * new Quaternion(-turn.x, -turn.y, -turn.z, turn.w);
            return new Vector3(p.x, p.y, p.z);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        // Degrees about z, then x, then y.
        internal static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            float half = degrees * MathF.PI / 360, s = MathF.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(half));
        }

        public Vector3 eulerAngles => new Vector3(
            Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
            Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

        static float Degrees(float radians)
        {
            float d = radians * 180 / MathF.PI;
            return d < 0 ? d + 360 : d;
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color operator -(Color c, Color d) => new Color(c.r - d.r, c.g - d.g, c.b - d.b, c.a - d.a);
        public override string ToString() => $"({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static int seed { set => generator = new System.Random(value); }

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);

        /// <summary>The upper bound is included.</summary>
        public static float Range(float min, float max) => min + (max - min) * (generator.Next(int.MaxValue) / (float)(int.MaxValue - 1));
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public enum KeyCode
    {
        None, Backspace, Delete, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    /// <summary>Keys held in this frame and the last; axes and buttons as the game's Input Manager sets them.</summary>
    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();

        internal static void Hold(IEnumerable<KeyCode> keys)
        {
            last = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => held.Any(k => !last.Contains(k));
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);

        /// <summary>
        /// Keys give -1, 0 or 1 at once, and any other axis name gives 0. Unity smooths keyboard
        /// axes over several frames and throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) =>
            axisName == "Horizontal" ? Axis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow)
            : axisName == "Vertical" ? Axis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow) : 0;

        static float Axis(KeyCode up, KeyCode up2, KeyCode down, KeyCode down2) =>
            (GetKey(up) || GetKey(up2) ? 1 : 0) - (GetKey(down) || GetKey(down2) ? 1 : 0);

        public static bool GetButton(string buttonName) => GetKey(Button(buttonName));
        public static bool GetButtonDown(string buttonName) => GetKeyDown(Button(buttonName));

        /// <summary>
        /// An unknown button maps to KeyCode.None and reads as not pressed, where Unity throws for
        /// a button that is not set up.
        /// </summary>
        static KeyCode Button(string buttonName) =>
            buttonName == "Jump" ? KeyCode.Space : buttonName == "GetBack" ? KeyCode.Backspace : KeyCode.None;
    }

    public static class Screen
    {
        public static int width, height;
        public static bool showCursor = true, lockCursor;
    }

    /// <summary>Records the requests; the host loads the level or ends.</summary>
    public static class Application
    {
        public static object levelRequested;
        public static bool quitRequested;
        public static void LoadLevel(int index) => levelRequested = index;
        public static void LoadLevel(string name) => levelRequested = name;
        public static void Quit() => quitRequested = true;
    }

    public static class RenderSettings
    {
        public static float fogEndDistance, fogDensity;
        public static Color fogColor, ambientLight;
    }

    public class Camera : Behaviour
    {
        public float farClipPlane;
        public Color backgroundColor;
    }

    public class LensFlare : Behaviour
    {
        public float brightness;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
        public Color GetColor(string propertyName) => colors[propertyName];
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class GUITexture : Behaviour
    {
        public Color color;
        public Rect pixelInset;
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Keeps the labels drawn in the current frame, with their text's alpha.</summary>
    public static class GUI
    {
        public static readonly List<(Rect position, string text, float alpha)> labels = new List<(Rect, string, float)>();
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add((position, text, style.normal.textColor.a));
    }

    public class AudioClip : Object { }

    /// <summary>Play records the clip, volume and pitch in played.</summary>
    public class AudioSource : Behaviour
    {
        public static readonly List<(AudioClip clip, float volume, float pitch)> played = new List<(AudioClip, float, float)>();
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public void Play() => played.Add((clip, volume, pitch));
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        internal float velocity;
        internal bool resting;
        public void WakeUp() => resting = false;
    }

    public class BoxCollider : Component { }

    public class Collision { }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    /// <summary>Moves over the ground plane y = 0; there are no walls.</summary>
    public class CharacterController : Component
    {
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            var p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded) p.y = 0;
            transform.position = p;
            return collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    public class HideInInspector : Attribute { }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent adds no required component here, while Unity adds
        /// it along with the script.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}
