// A plain stand-in for the Unity engine: only what the scripts use, doing the work they rely on, plus Scene,
// with which a host lays out a scene and plays it frame by frame. It renders nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal bool dead;

        public static implicit operator bool(Object o) => o is not null && !o.dead;

        static GameObject Of(Object o) => o as GameObject ?? ((Component)o).gameObject;

        // Fields that point into the original point into the copy.
        static T Copy<T>(T original, Transform parent, Vector3 position, Quaternion rotation) where T : Object
        {
            var go = new GameObject { tag = Of(original).tag, layer = Of(original).layer };
            var map = new Dictionary<object, object> { [Of(original)] = go };
            go.components = Of(original).components.Select(c => (Component)(map[c] = c.MemberwiseClone())).ToList();
            foreach (var c in go.components)
                foreach (var f in c.GetType().GetFields(Members))
                    if (f.GetValue(c) is Object v && map.TryGetValue(v, out var n)) f.SetValue(c, n);
            go.transform.parent = parent;
            go.transform.localPosition = position;
            go.transform.rotation = rotation;
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Copy(original, null, position, rotation);
        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            Copy(original, parent, Of(original).transform.position, Of(original).transform.rotation);

        public static void Destroy(Object obj, float t = 0) // the earliest time wins
        {
            // Destroy on a component removes its whole GameObject here, unlike Unity, which
            // removes just that component.
            if (obj && !(Scene.doomed.TryGetValue(Of(obj), out var at) && at <= Time.time + t)) Scene.doomed[Of(obj)] = Time.time + t;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal List<Component> components = new();

        public GameObject(bool prefab = false)
        {
            if (!prefab) Scene.objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];
        public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; components.Add(c); return c; }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        /// <summary>
        /// World position is the parent's position plus the local one, ignoring the parent's
        /// rotation and scale, both of which Unity applies.
        /// </summary>
        public Vector3 position
        {
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }

        public Vector3 forward => Forward(rotation.eulerAngles * (MathF.PI / 180));
        static Vector3 Forward(Vector3 e) => new Vector3(MathF.Sin(e.y) * MathF.Cos(e.x), -MathF.Sin(e.x), MathF.Cos(e.y) * MathF.Cos(e.x));

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            rotation = Quaternion.Euler(MathF.Atan2(-d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// Rotation is kept as the Euler angles given, unnormalized, whereas Unity's eulerAngles
        /// come back in the range 0 to 360 degrees.
        /// </summary>
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public void Normalize() => this = ((Vector3)this).normalized;
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3();
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Bounds { public Vector3 min, size; }
    /// <summary>
    /// Both colours are all zeros here, unlike Unity, where green and red have full colour and
    /// alpha.
    /// </summary>
    public struct Color { public static Color green, red; }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public enum KeyCode { None, Space, A, D, E, Q, W }
    public enum CollisionDetectionMode2D { Discrete, Continuous }

    public static class Mathf
    {
        public const float Rad2Deg = 180 / MathF.PI;
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing, unlike Unity, which draws the line in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Time { public static float time, deltaTime, timeScale = 1, fixedDeltaTime = 0.02f; }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static HashSet<KeyCode> held = new(), last = held;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);
    }

    // An orthographic view, 800 x 600 pixels at 50 a unit.
    public class Camera : Component
    {
        public static Camera main => Scene.All<Camera>().FirstOrDefault();
        static readonly Vector3 centre = new Vector3(400, 300, 0);
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + (p - centre) * (1f / 50);
        public Vector3 WorldToScreenPoint(Vector3 p) => (p - transform.position) * 50 + centre;
    }

    public class Animation : Component
    {
        string clip;
        public bool isPlaying => clip != null;
        /// <summary>
        /// Play only records the name, so isPlaying turns true even for a name with no clip, unlike
        /// Unity, where an unknown clip name plays nothing.
        /// </summary>
        public void Play(string animation) => clip = animation;
        public void Stop(string name) { if (clip == name) clip = null; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool freezeRotation;
        public CollisionDetectionMode2D collisionDetectionMode;
        internal Vector2? moveTo;
        public void MovePosition(Vector2 position) => moveTo = position;
    }

    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds => new Bounds { min = transform.position - (Vector3)(size * 0.5f), size = size };
        internal float top => transform.position.y + size.y / 2;
        internal bool hasBody => GetComponent<Rigidbody2D>() != null;
    }

    public class CapsuleCollider2D : Collider2D { }
    public class Collision2D { public GameObject gameObject; }

    public static class Physics2D
    {
        internal static HashSet<(int, int)> ignored = new();
        internal static HashSet<(Collider2D, Collider2D)> touching = new();

        public static void IgnoreLayerCollision(int layer1, int layer2) { ignored.Add((layer1, layer2)); ignored.Add((layer2, layer1)); }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => Scene.All<Collider2D>().FirstOrDefault(c =>
            (layerMask >> c.gameObject.layer & 1) != 0 && (point - new Vector2(Math.Clamp(point.x, c.bounds.min.x, c.bounds.min.x + c.size.x),
                Math.Clamp(point.y, c.bounds.min.y, c.top))).magnitude <= radius);

        /// <summary>
        /// Colliders are compared as axis-aligned boxes, so a capsule's rounded ends count as
        /// square corners, unlike Unity.
        /// </summary>
        static bool Touch(Collider2D a, Collider2D b)
        {
            var d = a.transform.position - b.transform.position;
            return !ignored.Contains((a.gameObject.layer, b.gameObject.layer))
                && MathF.Abs(d.x) <= (a.size.x + b.size.x) / 2 + 1e-4f && MathF.Abs(d.y) <= (a.size.y + b.size.y) / 2 + 1e-4f;
        }

        static void Enter(Collider2D a, Collider2D b) => Scene.Send(a.gameObject.components, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });

        // A falling body that reaches the top of a collider with no Rigidbody2D rests on it.
        internal static void Step()
        {
            var colliders = Scene.All<Collider2D>().ToList();
            foreach (var body in Scene.All<Rigidbody2D>().ToList())
            {
                var t = body.transform;
                float dt = Time.fixedDeltaTime, from = t.position.y;
                body.velocity.y -= 9.81f * body.gravityScale * dt;
                t.position = body.moveTo is Vector2 p ? new Vector3(p.x, p.y, t.position.z) : t.position + (Vector3)(body.velocity * dt);
                body.moveTo = null;
                var c = body.GetComponent<Collider2D>();
                // Only landing on a collider without a body is resolved. Bodies pass through each
                // other and through walls sideways, where Unity's solver would push them apart.
                if (c != null && body.velocity.y <= 0)
                    foreach (var o in colliders.Where(o => !o.hasBody && Touch(c, o) && from - c.size.y / 2 >= o.top - 0.01f))
                    {
                        t.position = new Vector3(t.position.x, o.top + c.size.y / 2, t.position.z);
                        body.velocity.y = 0;
                    }
            }
            var now = (from a in colliders from b in colliders.Skip(colliders.IndexOf(a) + 1)
                       where (a.hasBody || b.hasBody) && Touch(a, b) select (a, b)).ToHashSet();
            foreach (var (a, b) in now.Except(touching))
            {
                Enter(a, b);
                Enter(b, a);
            }
            touching = now;
        }
    }

    public static class Scene
    {
        public static List<GameObject> objects = new();
        internal static Dictionary<GameObject, float> doomed = new();
        static HashSet<MonoBehaviour> started = new();

        public static IEnumerable<T> All<T>() => objects.SelectMany(o => o.components.OfType<T>());

        internal static void Send(IEnumerable<Component> to, string message, params object[] args) =>
            to.OfType<MonoBehaviour>().ToList().ForEach(b => b.GetType().GetMethod(message, Object.Members)?.Invoke(b, args));

        public static void Clear()
        {
            objects.Clear(); doomed.Clear(); started.Clear();
            Physics2D.ignored.Clear(); Physics2D.touching.Clear();
            Time.time = 0; Time.timeScale = 1;
            Input.held = Input.last = new();
            Input.mousePosition = new Vector3();
        }

        // Start runs before a script's first FixedUpdate or Update; for objects made in Update, at the frame's end.
        public static void Step(HashSet<KeyCode> keys)
        {
            Input.last = Input.held;
            Input.held = keys;
            // Each frame is one fixed step scaled by timeScale, so deltaTime is 0.02 at full speed
            // and Time.time advances 1 second per 50 frames. Unity measures real frame time
            // instead.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Send(All<MonoBehaviour>().Where(started.Add), "Start");
            // One FixedUpdate and physics step run per frame while timeScale is positive. Unity
            // runs as many fixed steps as the scaled time covers, which may be none or several.
            if (Time.timeScale > 0)
            {
                Send(All<Component>(), "FixedUpdate");
                Physics2D.Step();
            }
            Send(All<Component>(), "Update");
            Send(All<MonoBehaviour>().Where(started.Add), "Start");
            foreach (var go in doomed.Where(d => d.Value <= Time.time).Select(d => d.Key).ToList())
            {
                doomed.Remove(go);
                objects.Remove(go);
                go.components.Append<Object>(go).ToList().ForEach(o => o.dead = true);
            }
        }
    }
}
