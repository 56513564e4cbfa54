// Stands in for the Unity engine, which can't run here: only the members that src/, the example
// and the tests call. It runs the frames, the coroutines, trigger overlaps between spheres and
// straight-line navigation, and prints a console line for each change a player would see or hear,
// in place of the renderer and the speakers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    /// <summary>
    /// Only four keys exist here, while Unity's KeyCode lists every key.
    /// </summary>
    public enum KeyCode { E, F, H, R }

    public class SpaceAttribute : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    /// <summary>
    /// Holds Euler angles alone; a child's rotation doesn't follow its parent's.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Say(message.ToString());
        public static void LogError(object message) => Engine.Say("Error: " + message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Object
    {
        public string name;

        public static T[] FindObjectsOfType<T>() => Engine.Components<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                Engine.Print(this, value ? "shown" : "hidden");
            }
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { name = name, gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T>();
        }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    /// <summary>
    /// A child keeps its offset to its parent when the parent moves.
    /// </summary>
    public class Transform : Component
    {
        public Quaternion rotation;
        private Vector3 offset;
        private Transform parentTransform;

        public Vector3 position
        {
            // A child's world position is its parent's position plus the stored offset, and the
            // parent's rotation is ignored. In Unity the parent also rotates and scales the local
            // position.
            get => parentTransform == null ? offset : parentTransform.position + offset;
            set => offset = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform = value;
                position = world;
            }
        }

        /// <summary>
        /// Turns about the vertical axis alone.
        /// </summary>
        public void LookAt(Transform target)
        {
            Vector3 way = target.position - position;
            rotation = Quaternion.Euler(0, (MathF.Atan2(way.x, way.z) * 180 / MathF.PI + 360) % 360, 0);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it sends no OnEnable or OnDisable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Returns nothing here, while Unity returns a Coroutine that can be stopped or yielded on.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Step(routine);

        internal void Send(string message, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method?.Invoke(this, args) is IEnumerator routine)
            {
                StartCoroutine(routine);
            }
        }
    }

    public class Camera : Behaviour
    {
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class AudioSource : Behaviour
    {
        private float loudness = 1;

        public bool isPlaying { get; private set; }

        public float volume
        {
            get => loudness;
            set
            {
                loudness = value;
                Engine.Print(this, "volume " + value);
            }
        }

        public void Play()
        {
            isPlaying = true;
            Engine.Print(this, "plays");
        }

        public void Stop()
        {
            isPlaying = false;
            Engine.Print(this, "stops");
        }
    }

    public class AnimationClip : Object
    {
    }

    /// <summary>
    /// No clip's length is known, so each counts as 1 s and normalizedTime is the time itself.
    /// </summary>
    public class AnimationState
    {
        public int layer;
        public bool enabled;
        internal float time;

        public float normalizedTime => time;

        /// <summary>
        /// Does nothing in this stub; in Unity it limits the state to the given bone and its
        /// children.
        /// </summary>
        public void AddMixingTransform(Transform mix)
        {
        }
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState state))
                {
                    states[name] = state = new AnimationState();
                }
                return state;
            }
        }

        public void Play(string name) => Begin(name, "plays", true);
        /// <summary>
        /// CrossFade switches at once here, like Play, while Unity fades the other states out over
        /// time.
        /// </summary>
        public void CrossFade(string name) => Begin(name, "cross-fades to", true);
        public void Blend(string name) => Begin(name, "blends", false);

        public void Stop(string name)
        {
            if (this[name].enabled)
            {
                this[name].enabled = false;
                Engine.Print(this, "stops " + name);
            }
        }

        public void Stop()
        {
            foreach (string name in states.Keys)
            {
                Stop(name);
            }
        }

        private void Begin(string name, string how, bool alone)
        {
            AnimationState state = this[name];
            foreach (AnimationState other in states.Values.Where(s => alone && s != state && s.layer == state.layer))
            {
                other.enabled = false;
            }
            if (!state.enabled)
            {
                state.enabled = true;
                state.time = 0;
                Engine.Print(this, how + " " + name);
            }
        }

        internal void Tick(float seconds)
        {
            foreach (AnimationState state in states.Values.Where(s => s.enabled))
            {
                state.time += seconds;
            }
        }
    }

    /// <summary>
    /// The host that the example and the tests drive: a key press, a frame, and a clean start.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly List<(IEnumerator routine, float at)> waiting = new List<(IEnumerator, float)>();
        private static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

        /// <summary>
        /// The key is down for the next frame only.
        /// </summary>
        public static void Press(KeyCode key) => keys.Add(key);

        public static void Reset()
        {
            objects.Clear();
            keys.Clear();
            waiting.Clear();
            touching.Clear();
            Time.time = 0;
        }

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            Time.time += seconds;
            foreach (MonoBehaviour script in Components<MonoBehaviour>().Where(s => !s.awoken))
            {
                script.awoken = true;
                script.Send("Awake");
            }
            foreach (MonoBehaviour script in Components<MonoBehaviour>().Where(s => s.enabled && !s.started))
            {
                script.started = true;
                script.Send("Start");
            }
            List<SphereCollider> spheres = Components<SphereCollider>().Where(c => c.enabled).ToList();
            // Overlaps are found only between enabled sphere colliders, and neither side needs a
            // Rigidbody. Unity reports trigger contacts only when one side has a Rigidbody.
            HashSet<(SphereCollider, SphereCollider)> now = spheres.SelectMany((a, i) => spheres.Skip(i + 1).Select(b => (a, b)))
                .Where(p => p.a.gameObject != p.b.gameObject && (p.a.isTrigger || p.b.isTrigger)
                    && Vector3.Distance(p.a.transform.position, p.b.transform.position) < p.a.radius + p.b.radius)
                .ToHashSet();
            foreach ((Collider a, Collider b) in now.Except(touching).ToList())
            {
                Touch("OnTriggerEnter", a, b);
            }
            foreach ((Collider a, Collider b) in touching.Except(now).ToList())
            {
                Touch("OnTriggerExit", a, b);
            }
            touching = now;
            foreach (MonoBehaviour script in Components<MonoBehaviour>().Where(s => s.enabled))
            {
                script.Send("Update");
            }
            foreach ((IEnumerator routine, float at) in waiting.Where(w => w.at <= Time.time + 0.001f).ToList())
            {
                waiting.Remove((routine, at));
                Step(routine);
            }
            foreach (NavMeshAgent agent in Components<NavMeshAgent>())
            {
                agent.Move(seconds);
            }
            foreach (Animation animation in Components<Animation>())
            {
                animation.Tick(seconds);
            }
            keys.Clear();
        }

        internal static List<T> Components<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToList();

        /// <summary>
        /// Runs a coroutine up to its next yield.
        /// </summary>
        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Any yield other than WaitForSeconds, null included, is due at once. So a
                // coroutine started in Update that yields null resumes later in the same frame;
                // Unity would resume it in the next frame.
                waiting.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        /// <summary>
        /// Every script on each side hears of the other collider, disabled scripts too.
        /// </summary>
        private static void Touch(string message, Collider a, Collider b)
        {
            foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) })
            {
                foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    script.Send(message, other);
                }
            }
        }

        internal static void Print(Object thing, string what) => Say(thing.name + " " + what);
        internal static void Say(string line) => Console.WriteLine($"{Time.time:0.0}s {line}");
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Goes in a straight line towards its destination at its speed, and stops on it.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        private Vector3? target;

        /// <summary>
        /// Always false here; in Unity it is true while a path is still being computed.
        /// </summary>
        public bool pathPending => false;
        public float remainingDistance => Vector3.Distance(transform.position, destination);

        public Vector3 destination
        {
            get => target ?? transform.position;
            set => target = value;
        }

        public bool SetDestination(Vector3 point)
        {
            destination = point;
            return true;
        }

        internal void Move(float seconds)
        {
            float left = remainingDistance;
            if (enabled && !isStopped && left > 0)
            {
                // Moves at full speed from the first frame and lands exactly on the destination,
                // with none of the acceleration of Unity's agent.
                transform.position = left <= speed * seconds ? destination : transform.position + (destination - transform.position) * (speed * seconds / left);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class RawImage : Behaviour
    {
    }
}
