// Stand-in for the Unity engine, the host that loads the game's scripts and cannot run here.
// It holds the members of UnityEngine, UnityEngine.UI and UnityStandardAssets.ImageEffects that
// the scripts call, written from their callers and ../shared/DESIGN.md, not from Unity's code.
// Engine is the host's side: it runs frames, keeps the scene and prints it as the screen would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        /// <summary>
        /// Each part is rounded to two decimals with no space after the commas, whereas Unity's
        /// Vector3.ToString puts a space after each comma.
        /// </summary>
        public override string ToString() => "(" + Engine.Number(x) + "," + Engine.Number(y) + "," + Engine.Number(z) + ")";
    }

    /// <summary>Holds Euler angles in degrees, each kept within 0..360 as Unity reports them.</summary>
    public struct Quaternion
    {
        Vector3 euler;

        public static Quaternion identity => new Quaternion();

        public Vector3 eulerAngles
        {
            get => euler;
            set => euler = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360));
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1, 1, 1, 1);

        public override string ToString() => "(" + Engine.Number(r) + "," + Engine.Number(g) + "," + Engine.Number(b) + "," + Engine.Number(a) + ")";
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);

        public static float Clamp01(float value) => value < 0 ? 0 : value > 1 ? 1 : value;

        public static float Repeat(float t, float length) => t - (float)Math.Floor(t / length) * length;
    }

    public static class Random
    {
        /// <summary>
        /// The generator is seeded with 1, here and on each Engine.Reset, so every run makes the
        /// same draws; Unity seeds its generator differently each time it starts.
        /// </summary>
        internal static System.Random generator = new System.Random(1);

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>The host sets the pointer and the buttons; the edges last one frame.</summary>
    public static class Input
    {
        static readonly bool[] pressed = new bool[3], held = new bool[3], down = new bool[3], up = new bool[3];

        public static Vector3 mousePosition { get; set; }

        public static void SetMouseButton(int button, bool isPressed) => pressed[button] = isPressed;

        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];

        internal static void NextFrame()
        {
            for (int i = 0; i < pressed.Length; i++)
            {
                down[i] = pressed[i] && !held[i];
                up[i] = !pressed[i] && held[i];
                held[i] = pressed[i];
            }
        }

        internal static void Reset()
        {
            Array.Clear(pressed); Array.Clear(held); Array.Clear(down); Array.Clear(up);
            mousePosition = new Vector3();
        }
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        /// <summary>A destroyed object compares equal to null, as Unity objects do.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o && this == o;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Clones the object, its children and a member-wise copy of each component.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            // Only a GameObject can be cloned here, and any other Object throws
            // InvalidCastException; Unity's Instantiate also clones a component and returns the
            // copy of it.
            GameObject source = (GameObject)original;
            GameObject copy = source.CloneUnder(parent, position - source.transform.position);
            copy.name = source.name + "(Clone)";
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                // The object is destroyed at once, whereas Unity destroys it only after the
                // current frame's updates.
                go.MarkDestroyed();
                go.transform.SetParent(null, true);
            }
            else if (obj is Component c && c.gameObject != null)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        bool active = true;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>A new object is in the scene, at the top of the hierarchy.</summary>
        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool inScene)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            if (inScene)
                Engine.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes, whereas Unity also calls OnEnable or OnDisable on the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable runs when a component is added, unlike in Unity; Start comes
            // later from Engine.Frame.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return null;
        }

        public T[] GetComponents<T>() where T : Component => components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();

        /// <summary>This object's and its active children's components, depth first.</summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found) where T : Component
        {
            if (!active)
                return;
            foreach (Component c in components)
                if (c is T match)
                    found.Add(match);
            foreach (Transform child in transform.children)
                child.gameObject.Collect(found);
        }

        internal GameObject CloneUnder(Transform parent, Vector3 shift)
        {
            GameObject copy = new GameObject(name, false) { tag = tag, layer = layer, active = active };
            Transform t = copy.transform;
            t.position = transform.position + shift;
            t.rotation = transform.rotation;
            t.localScale = transform.localScale;
            foreach (Component c in components)
                if (!(c is Transform))
                {
                    // The copy is member-wise, so lists, arrays and references into the original's
                    // hierarchy are shared with the original. Unity instead copies serialized
                    // lists and arrays and points such references at the clone's own objects.
                    Component clone = c.Copy();
                    clone.gameObject = copy;
                    copy.components.Add(clone);
                }
            t.SetParent(parent, true);
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.CloneUnder(t, shift);
            return copy;
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component c in components)
                c.destroyed = true;
            foreach (Transform child in transform.children)
                child.gameObject.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    /// <summary>Positions, rotations and scales are world values, kept as set.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Each object keeps its own world position and scale, so moving or scaling a parent leaves
        /// its children where they are; in Unity, children move and scale with their parent.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Quaternion localRotation { get => rotation; set => rotation = value; }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set { Quaternion q = new Quaternion(); q.eulerAngles = value; rotation = q; }
        }

        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        /// <summary>The child keeps its world position.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            // worldPositionStays is ignored and the world position is kept, whereas Unity keeps
            // the local position when the argument is false.
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            else
                Engine.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            else if (!gameObject.destroyed)
                Engine.roots.Add(gameObject);
        }

        /// <summary>Turns the object so that its z axis points at the target.</summary>
        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            float flat = (float)Math.Sqrt(d.x * d.x + d.z * d.z);
            eulerAngles = new Vector3((float)(-Math.Atan2(d.y, flat) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Material
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material();

        internal override Component Copy()
        {
            Renderer copy = (Renderer)MemberwiseClone();
            copy.material = new Material { color = material.color };
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>The box of its object's localScale, centred on its position.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public enum ForceMode
    {
        Impulse
    }

    /// <summary>Falls under gravity while not kinematic; mass 1.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public float maxAngularVelocity { get; set; }
        public Vector3 velocity { get; set; }

        /// <summary>
        /// The mode is ignored and the force is added to the velocity as is, which matches Unity's
        /// Impulse only for a mass of 1.
        /// </summary>
        public void AddForce(float x, float y, float z, ForceMode mode) => velocity += new Vector3(x, y, z);
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    /// <summary>Looks straight down from its height.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// The camera's rotation and projection are ignored: the pointer's x and y become world x
        /// and z, whereas Unity casts the ray through the camera's view.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, transform.position.y, pos.y), new Vector3(0, -1, 0));
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active object that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (Collider c in Engine.All<Collider>())
            {
                float distance;
                if (c.enabled && Meets(ray, c.transform, out distance) && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Meets(Ray ray, Transform box, out float distance)
        {
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] c = { box.position.x, box.position.y, box.position.z }, s = { box.localScale.x, box.localScale.y, box.localScale.z };
            float enter = 0, leave = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float low = c[i] - Math.Abs(s[i]) / 2, high = c[i] + Math.Abs(s[i]) / 2;
                if (d[i] == 0)
                {
                    if (o[i] < low || o[i] > high)
                    {
                        distance = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (low - o[i]) / d[i], t2 = (high - o[i]) / d[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                leave = Math.Min(leave, Math.Max(t1, t2));
            }
            distance = enter;
            return enter <= leave;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The host's side: the scene's top-level objects, frames, coroutines and falling bodies, and
    /// the printed view that stands in for the renderer.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
        static int frameCount;

        /// <summary>Set by Application.Quit; the host ends its run.</summary>
        public static bool quit;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float due;
        }

        /// <summary>Empties the scene and restarts time, input and the random generator.</summary>
        public static void Reset()
        {
            roots.Clear();
            routines.Clear();
            frameCount = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Input.Reset();
            Random.generator = new System.Random(1);
            quit = false;
        }

        /// <summary>Takes an object out of the scene to serve as a prefab: only its clones run.</summary>
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            return go;
        }

        /// <summary>The first object in the scene of that name, active or not.</summary>
        public static GameObject Find(string name)
        {
            // Inactive objects are found as well, whereas Unity's GameObject.Find returns only
            // active ones.
            foreach (Transform t in Everything())
                if (t.gameObject.name == name)
                    return t.gameObject;
            return null;
        }

        /// <summary>
        /// One frame: Start once, then Update, on every enabled behaviour of an active object;
        /// then due coroutines resume and falling bodies move.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.NextFrame();
            // Only Start and Update are sent, so Awake, OnEnable, FixedUpdate and LateUpdate never
            // run here, unlike in Unity.
            List<MonoBehaviour> live = All<MonoBehaviour>();
            foreach (MonoBehaviour b in live)
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Send(b, 0);
                }
            foreach (MonoBehaviour b in live)
                if (Runs(b))
                    Send(b, 1);
            foreach (Routine r in routines.ToArray())
                if (r.owner == null)
                    routines.Remove(r);
                else if (r.frame < frameCount && Time.time >= r.due - 0.0001f)
                {
                    routines.Remove(r);
                    Resume(r);
                }
            // Falling bodies pass through every collider here, whereas in Unity they collide.
            foreach (Rigidbody body in All<Rigidbody>())
                if (!body.isKinematic)
                {
                    body.velocity += new Vector3(0, -9.81f, 0) * deltaTime;
                    body.transform.position += body.velocity * deltaTime;
                }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Resume(new Routine { owner = owner, body = body });

        static void Resume(Routine r)
        {
            if (!r.body.MoveNext())
                return;
            r.frame = frameCount;
            r.due = Time.time + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            routines.Add(r);
        }

        static bool Runs(MonoBehaviour b) => b != null && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>Calls Start (0) or Update (1), found by name, public or private.</summary>
        static void Send(MonoBehaviour b, int message)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue(type, out MethodInfo[] methods))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                methods = new[] { type.GetMethod("Start", flags, Type.EmptyTypes), type.GetMethod("Update", flags, Type.EmptyTypes) };
                messages[type] = methods;
            }
            try
            {
                methods[message]?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>Every component of type T on the active objects of the scene.</summary>
        internal static List<T> All<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in roots.ToArray())
                found.AddRange(go.GetComponentsInChildren<T>());
            return found;
        }

        static IEnumerable<Transform> Everything()
        {
            Stack<Transform> todo = new Stack<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--)
                todo.Push(roots[i].transform);
            while (todo.Count > 0)
            {
                Transform t = todo.Pop();
                yield return t;
                for (int i = t.children.Count - 1; i >= 0; i--)
                    todo.Push(t.children[i]);
            }
        }

        /// <summary>
        /// The scene as the screen would show it: one line an object, in hierarchy order, with its
        /// name, whether it is on, position, rotation and size where set, layer and what shows.
        /// </summary>
        public static string Describe()
        {
            StringBuilder text = new StringBuilder();
            foreach (Transform t in Everything())
            {
                GameObject go = t.gameObject;
                int depth = 0;
                for (Transform p = t.parent; p != null; p = p.parent)
                    depth++;
                text.Append(' ', depth * 2).Append(go.name).Append(go.activeSelf ? " on " : " off ").Append(t.position);
                if (!t.eulerAngles.Equals(new Vector3()))
                    text.Append(" turned ").Append(t.eulerAngles);
                if (!t.localScale.Equals(new Vector3(1, 1, 1)))
                    text.Append(" size ").Append(t.localScale);
                text.Append(" layer ").Append(go.layer);
                foreach (Component c in go.components)
                {
                    if (c is Renderer r)
                        text.Append(" | renderer ").Append(r.enabled ? "on " : "off ").Append(r.material.color);
                    else if (c is UI.Image image)
                        text.Append(" | image a=").Append(Number(image.color.a));
                    else if (c is UI.Text label)
                        text.Append(" | text a=").Append(Number(label.color.a)).Append(" \"").Append(label.text).Append('"');
                    else if (c is TextMesh mesh)
                        text.Append(" | textmesh \"").Append(mesh.text).Append('"');
                    else if (c is Light light)
                        text.Append(" | light ").Append(Number(light.intensity));
                    else if (c is Collider collider)
                        text.Append(" | collider ").Append(collider.enabled ? "on" : "off");
                }
                text.Append('\n');
            }
            return text.ToString();
        }

        internal static string Number(float f) => (Math.Round(f, 2) + 0.0).ToString(CultureInfo.InvariantCulture);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Component
    {
        public Color color { get; set; } = Color.white;
        public string text { get; set; }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>A behaviour to enable and disable; it has no effect here.</summary>
    public class BlurOptimized : UnityEngine.MonoBehaviour
    {
    }
}
