// A stand-in for the Unity engine, which no registry serves: not Unity, only the plain parts that the game's scripts,
// Deployer and the example call. Scene.Step runs one frame as the engine would: Start, 2D trigger contacts, Update,
// coroutines, then Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Unity
{
    // The engine's own namespace, which CellAgent names.
    internal static class Engine { }
}

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Compares exactly, unlike Unity's Vector3 ==, which counts vectors within a tiny squared
        /// distance of each other as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public static float Distance(Vector3 a, Vector3 b) { Vector3 d = a - b; return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector3Int
    {
        public int x, y, z;
        public Vector3Int(int x, int y, int z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3Int FloorToInt(Vector3 v) => new Vector3Int((int)MathF.Floor(v.x), (int)MathF.Floor(v.y), (int)MathF.Floor(v.z));
        public static implicit operator Vector3(Vector3Int v) => new Vector3(v.x, v.y, v.z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Turns by z, then x, then y degrees, in Unity's order.
        public static Quaternion Euler(float x, float y, float z) => Turn(0, 1, 0, y) * Turn(1, 0, 0, x) * Turn(0, 0, 1, z);
        static Quaternion Turn(float ax, float ay, float az, float degrees)
        {
            float half = degrees * Mathf.Deg2Rad / 2, sin = MathF.Sin(half);
            return new Quaternion(ax * sin, ay * sin, az * sin, MathF.Cos(half));
        }

        public Vector3 eulerAngles => new Vector3(
            Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
            Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
        static float Degrees(float radians) => (radians * Mathf.Rad2Deg + 360) % 360;

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion turned = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(turned.x, turned.y, turned.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
        public static implicit operator Color32(Color c) => new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
        static byte Byte(float f) => (byte)MathF.Round(Math.Clamp(f, 0, 1) * 255);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class ColorUtility
    {
        public static string ToHtmlStringRGB(Color color) { Color32 c = color; return $"{c.r:X2}{c.g:X2}{c.b:X2}"; }
        public static string ToHtmlStringRGBA(Color color) { Color32 c = color; return ToHtmlStringRGB(color) + $"{c.a:X2}"; }
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
        public static int Abs(int value) => Math.Abs(value);
        public static float Abs(float value) => Math.Abs(value);
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static int RoundToInt(float value) => (int)MathF.Round(value);
    }

    public static class Time
    {
        // Set by Scene.Step: the frame's length and the time at its start, in seconds.
        public static float deltaTime, time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // Fed by the example or a test: the buttons held this frame (0 left, 1 right, 2 middle), the mouse and the axes.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly bool[] mouseButtons = new bool[3];
        internal static readonly bool[] lastButtons = new bool[3];
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetMouseButton(int button) => mouseButtons[button];
        public static bool GetMouseButtonDown(int button) => mouseButtons[button] && !lastButtons[button];
        /// <summary>
        /// An axis that was never set reads as 0 in this stub. Unity throws an ArgumentException
        /// for an axis name that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public class Object
    {
        internal bool destroyed;
        static bool Alive(Object o) => o is not null && !o.destroyed;

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // Destroys the object and its children at the end of the frame.
        public static void Destroy(GameObject obj) => Scene.destroying.Add(obj);

        // An active copy of the object and its children, with copies of their components.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy keeps the original's name, where Unity's Instantiate adds "(Clone)" to the
            // root's name. This is why GameObject.Find finds deployed cells by their prefab's name
            // here.
            GameObject copy = original.Copy(null);
            // Always activates the copy. Unity gives an inactive original an inactive copy.
            copy.SetActive(true);
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string name;
        bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Scene.objects.Add(this);
        }

        public void SetActive(bool value) => active = value;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
        Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Matches the name only. Unity's GameObject.Find also takes a path of names split by '/'.
        /// </summary>
        public static GameObject Find(string name) => Scene.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { active = active };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            // Components are shallow copies, so fields that refer to objects inside the original
            // keep pointing there. Unity's Instantiate points such references at the matching
            // copies.
            foreach (Component component in components.Skip(1)) copy.Add((Component)component.Clone());
            foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        /// <summary>
        /// Both include components on inactive objects, where Unity's forms without includeInactive
        /// skip inactive children.
        /// </summary>
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                foreach (T component in t.gameObject.components.OfType<T>()) return component;
            return default;
        }

        internal object Clone() => MemberwiseClone();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            // Keeps localPosition and localRotation, so the world position changes. Unity's parent
            // setter keeps the world position instead.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        internal Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;

        // World position, through the parents' positions and rotations.
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Looks only at direct children by name. Unity's Transform.Find also follows paths.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(child => child.name == name);
        internal IEnumerable<Transform> Tree() => children.SelectMany(child => child.Tree()).Prepend(this);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Scene.Resume(this, routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class SpriteRenderer : Component { public Color color; }

    public class Camera : Component
    {
        const float pixelWidth = 800, pixelHeight = 600;
        public bool orthographic;
        public float orthographicSize = 5, fieldOfView = 60;

        // The world point under a screen point (pixels; z ahead of the camera), for a camera looking along +z.
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float halfHeight = orthographic ? orthographicSize : point.z * MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float scale = 2 * halfHeight / pixelHeight;
            // Ignores the camera's rotation, which Unity's ScreenToWorldPoint applies, and fixes
            // the screen at 800 by 600 pixels.
            return transform.position + new Vector3((point.x - pixelWidth / 2) * scale, (point.y - pixelHeight / 2) * scale, point.z);
        }
    }

    public enum RigidbodySleepMode2D { NeverSleep }
    public enum CollisionDetectionMode2D { Discrete }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public RigidbodySleepMode2D sleepMode;
        public CollisionDetectionMode2D collisionDetectionMode;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    // An axis-aligned box at the transform's position plus the offset.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// The box ignores the transform's rotation, whereas Unity's BoxCollider2D turns with it.
        /// </summary>
        internal Vector3 center => transform.position + new Vector3(offset.x, offset.y);
    }

    public struct RaycastHit2D { public Collider2D collider; }

    public static class Physics2D
    {
        // The nearest box on the ray, triggers included; a ray that starts inside a box hits it at distance 0.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D hit = default;
            float nearest = float.PositiveInfinity;
            foreach (BoxCollider2D box in Scene.Boxes())
            {
                Vector3 center = box.center;
                float near = 0, far = float.PositiveInfinity;
                foreach ((float from, float along, float mid, float half) in new[] {
                    (origin.x, direction.x, center.x, box.size.x / 2), (origin.y, direction.y, center.y, box.size.y / 2) })
                {
                    if (along == 0)
                    {
                        if (Math.Abs(from - mid) > half) near = float.PositiveInfinity;
                        continue;
                    }
                    float t1 = (mid - half - from) / along, t2 = (mid + half - from) / along;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < nearest)
                {
                    nearest = near;
                    hit.collider = box;
                }
            }
            return hit;
        }
    }

    // The scene and its frames: what the engine does. Prefab templates are kept inactive and do not run.
    public static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float wake)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // Empties the scene, for the next test.
        public static void Clear()
        {
            objects.Clear();
            destroying.Clear();
            routines.Clear();
            contacts.Clear();
        }

        // Runs one frame of the given length in seconds.
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            List<MonoBehaviour> starting;
            while ((starting = Behaviours().Where(b => !b.started).ToList()).Count > 0)
                foreach (MonoBehaviour behaviour in starting)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }

            Touch();
            foreach (MonoBehaviour behaviour in Behaviours()) Send(behaviour, "Update");

            var due = routines.Where(r => r.wake < Time.time).ToList();
            routines.RemoveAll(r => r.wake < Time.time);
            foreach (var (owner, routine, _) in due) if (owner != null) Resume(owner, routine);

            foreach (GameObject obj in destroying) if (obj != null) Remove(obj);
            destroying.Clear();
            Array.Copy(Input.mouseButtons, Input.lastButtons, 3);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        static List<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        static List<MonoBehaviour> Behaviours() => Active<MonoBehaviour>();
        internal static List<BoxCollider2D> Boxes() => Active<BoxCollider2D>();

        static void Send(Component target, string message, params object[] args) =>
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);

        static void SendAll(Collider2D target, string message, Collider2D other)
        {
            if (target != null)
                foreach (MonoBehaviour behaviour in target.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(behaviour, message, other);
        }

        // Trigger messages between overlapping boxes of which one at least is a trigger.
        static void Touch()
        {
            List<BoxCollider2D> boxes = Boxes();
            var touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    Vector3 d = a.center - b.center;
                    // No Rigidbody2D is needed here. In Unity, trigger messages are sent only when
                    // one of the two objects has a Rigidbody2D.
                    if ((a.isTrigger || b.isTrigger) && Math.Abs(d.x) < (a.size.x + b.size.x) / 2 && Math.Abs(d.y) < (a.size.y + b.size.y) / 2)
                        touching.Add((a, b));
                }
            foreach (var (a, b) in contacts.Except(touching))
            {
                SendAll(a, "OnTriggerExit2D", b);
                SendAll(b, "OnTriggerExit2D", a);
            }
            foreach (var (a, b) in touching)
            {
                string message = contacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                SendAll(a, message, b);
                SendAll(b, message, a);
            }
            contacts = touching;
        }

        static void Remove(GameObject obj)
        {
            obj.transform.parent = null;
            foreach (Transform t in obj.transform.Tree().ToList())
            {
                t.gameObject.destroyed = true;
                t.gameObject.components.ForEach(component => component.destroyed = true);
                objects.Remove(t.gameObject);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component { public Color color; }
}
