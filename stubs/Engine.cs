// Stands in for the Unity engine (not rebuilt): objects, components and the player loop, with
// only the members that the game's scripts and the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool Alive => !destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static implicit operator bool(Object o) => !(o is null) && o.Alive;
        public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object o)
        {
            // The object counts as gone at once here, while Unity destroys it at the end of the
            // frame. A component is only marked here and stays in its object's list.
            o.destroyed = true;
            if (o is GameObject g)
            {
                GameObject.all.Remove(g);
                foreach (var child in g.transform.children.ToArray())
                {
                    Destroy(child.gameObject);
                }
                g.transform.parent = null;
            }
        }

        public static void Destroy(Object o, float delay) => PlayerLoop.After(o, delay, () => Destroy(o));

        /// <summary>Copies the object with its components and children; the copy is placed where the original is.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.localEulerAngles = original.transform.localEulerAngles;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components)
            {
                if (!(c is Transform))
                {
                    // MemberwiseClone copies fields shallowly, so a field that points into the
                    // original's hierarchy still points there. Unity would point it at the
                    // matching part of the copy.
                    copy.components.Add(c.CopyTo(copy));
                }
            }
            foreach (var child in original.transform.children.ToArray())
            {
                Instantiate(child.gameObject).transform.parent = copy.transform;
            }
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            var found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>The live components of type T on active objects, in the order they were made.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var g in GameObject.all.ToArray())
            {
                if (g.activeInHierarchy)
                {
                    foreach (var c in g.components.ToArray())
                    {
                        if (c is T t && c)
                        {
                            found.Add(t);
                        }
                    }
                }
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            all.Add(this);
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            foreach (var type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds what the type's [RequireComponent] names first, as Unity does.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (components.Find(c => required.type.IsInstanceOfType(c) && c) == null)
                {
                    AddComponent(required.type);
                }
            }
            // Awake waits for the next PlayerLoop.Frame here, whereas Unity calls it inside
            // AddComponent on an active object.
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t && c)
                {
                    return t;
                }
            }
            return default;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal override bool Alive => !destroyed && gameObject.Alive;

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour b)
            {
                b.awoken = b.started = false;
            }
            return copy;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>Looks on this object first, then down its children.</summary>
        public T GetComponentInChildren<T>()
        {
            // Inactive children are searched here too, while Unity's default skips components on
            // inactive objects.
            var found = GetComponent<T>();
            foreach (var child in transform.children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool Running => this && enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls the script's method of that name, private ones too, as Unity's messages do.</summary>
        internal void Send(string message, params object[] args)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                messages[key] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(this, args);
        }

        public void Invoke(string methodName, float time) => PlayerLoop.After(this, time, () => Send(methodName));

        /// <summary>Runs the routine to its first yield now, then on from the frame its yield asks for.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Any yielded value other than WaitForSeconds resumes on the next frame, so
                // yielding another routine does not wait for it as it would in Unity.
                PlayerLoop.After(this, routine.Current is WaitForSeconds wait ? wait.seconds : 0, () => StartCoroutine(routine));
            }
        }

        public static void print(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        Transform parentTransform;
        Vector3 angles;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        // The parent's rotation and scale are left out of the world position.
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>Keeps the world position, as Unity does.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        /// <summary>Degrees, each kept within 0..360 as Unity reads them back.</summary>
        public Vector3 localEulerAngles
        {
            get => angles;
            set => angles = new Vector3((value.x % 360 + 360) % 360, (value.y % 360 + 360) % 360, (value.z % 360 + 360) % 360);
        }

        /// <summary>
        /// Here eulerAngles is the local rotation, while Unity's is the world rotation, parents
        /// included.
        /// </summary>
        public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }

        public Vector3 forward
        {
            get
            {
                double pitch = angles.x * Math.PI / 180, yaw = angles.y * Math.PI / 180;
                return new Vector3((float)(Math.Sin(yaw) * Math.Cos(pitch)), (float)-Math.Sin(pitch), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
            }
        }

        public Vector3 right
        {
            get
            {
                double yaw = angles.y * Math.PI / 180;
                // Roll about z is left out here, though it tilts Unity's right vector.
                return new Vector3((float)Math.Cos(yaw), 0, (float)-Math.Sin(yaw));
            }
        }

        public void Rotate(Vector3 eulers) => localEulerAngles += eulers;

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            localEulerAngles = new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
    }

    public class RectTransform : Transform
    {
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type type) => this.type = type;
    }

    public class HideInInspector : Attribute
    {
    }

    /// <summary>The engine's frame loop; the host calls Frame once a frame.</summary>
    public static class PlayerLoop
    {
        class Timer
        {
            public float at;
            public int frame;
            public Object owner;
            public Action run;
        }

        static int frame;
        static readonly List<Timer> timers = new List<Timer>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void After(Object owner, float delay, Action run) =>
            timers.Add(new Timer { at = Time.time + delay, frame = frame, owner = owner, run = run });

        /// <summary>
        /// Awake for new scripts, then Start, then Update (also at timeScale 0); then due Invokes,
        /// coroutines and delayed Destroys in scaled time; then contacts; then audio; then a
        /// scene change asked for in this frame.
        /// </summary>
        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            var scripts = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var b in scripts)
            {
                if (!b.awoken && b)
                {
                    b.awoken = true;
                    b.Send("Awake");
                }
            }
            foreach (var b in scripts)
            {
                if (!b.started && b.Running)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            foreach (var b in scripts)
            {
                if (b.started && b.Running)
                {
                    b.Send("Update");
                }
            }
            foreach (var t in timers.FindAll(t => t.at <= Time.time && t.frame < frame))
            {
                timers.Remove(t);
                if (t.owner)
                {
                    t.run();
                }
            }
            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!body.isKinematic)
                {
                    // Only velocity moves a body here, with no gravity as in Unity.
                    body.transform.position += body.velocity * Time.deltaTime;
                }
            }
            Contacts();
            foreach (var source in Object.FindObjectsOfType<AudioSource>())
            {
                if (source.isPlaying)
                {
                    // At the end of the clip, time stays at its length and isPlaying stays true,
                    // where Unity stops a clip that does not loop.
                    source.time = Math.Clamp(source.time + seconds * source.pitch, 0, source.clip.length);
                }
            }
            SceneManager.Switch();
        }

        /// <summary>Two boxes that begin to overlap send OnTriggerEnter, or OnCollisionEnter where one has a moving Rigidbody.</summary>
        static void Contacts()
        {
            var colliders = Object.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!Physics.Overlap(a.bounds, b.bounds) || !a || !b)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                    {
                        continue;
                    }
                    // A trigger fires here with no Rigidbody on either side, which Unity requires,
                    // and solid boxes that meet are not pushed apart.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a, "OnTriggerEnter", b);
                        Send(b, "OnTriggerEnter", a);
                    }
                    else if (Moving(a) || Moving(b))
                    {
                        Send(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        Send(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            }
            touching = now;
        }

        static bool Moving(Collider c)
        {
            var body = c.GetComponent<Rigidbody>();
            return body != null && !body.isKinematic;
        }

        static void Send(Collider to, string message, object argument)
        {
            foreach (var c in to.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour b && b)
                {
                    b.Send(message, argument);
                }
            }
        }
    }
}
