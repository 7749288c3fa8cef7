// Stand-in for the Unity engine (UnityEngine.dll), written from what the game's scripts and the start call:
// objects and components, the transform hierarchy, time, player prefs, scenes and the player loop with triggers.
// It runs the scripts as the engine would; it draws nothing and has no physics beyond trigger volumes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal bool destroyed;
        string ownName;

        public virtual string name { get => ownName; set => ownName = value; }
        public override string ToString() => name;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // The engine's null rule: a destroyed object equals null and is false.
        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public static void Destroy(Object obj)
        {
            if (obj)
                toDestroy.Add(obj);
        }

        internal virtual void DestroyNow() => destroyed = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        /// <summary>
        /// Unlike Unity, whose clones are named after the original with "(Clone)" appended, this
        /// stub gives each copied object the original's name unchanged.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => Clone(original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, t => { t.position = position; t.rotation = rotation; });

        // Copies the whole hierarchy with its components' fields; references into the original point into the clone.
        static T Clone<T>(T original, Action<Transform> place) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be cloned here, and a component passed in fails this cast.
            // Unity also takes a component, clones its whole GameObject and returns the matching
            // component of the copy.
            GameObject clone = Copy((GameObject)(Object)original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Private fields without [SerializeField] are copied here too, unlike Unity,
                    // which copies only serialized fields. Remap redirects references held in
                    // plain fields and arrays, but not in lists as Unity does.
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((field.Attributes & FieldAttributes.NotSerialized) == 0)
                            field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                    }
                }
            }
            place?.Invoke(clone.transform);
            PlayerLoop.Wake(clone);
            return (T)(Object)clone;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name, original.transform.GetType()) { tag = original.tag };
            go.activeSelf = original.activeSelf;
            go.transform.Attach(parent);
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (Component component in original.components.Skip(1))
                map[component] = go.AddComponent(component.GetType());
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, go.transform, map);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object inside))
                return inside;
            if (value is Object[] array)
            {
                var copy = (Object[])array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy[i] = (Object)Remap(copy[i], map);
                return copy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        // Set by a scene for a prefab asset: kept out of the scene (not updated, not found) until cloned.
        public bool prefab;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Add(transform);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
            all.Add(this);
        }

        public bool activeInHierarchy =>
            activeSelf && !prefab && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Unity also sends OnEnable or OnDisable when the active state changes; this stub
            // sends neither and only runs Awake for objects waking for the first time.
            activeSelf = value;
            PlayerLoop.Wake(this);
        }

        /// <summary>
        /// Unity reports an error for a tag that is not defined; this stub just compares the
        /// strings.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Add((Component)Activator.CreateInstance(type));
        /// <summary>
        /// Unity also accepts a slash-separated path through the hierarchy; this stub matches only
        /// a whole name.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Unity sends OnDestroy to each behaviour of a destroyed object; this stub sends no
        /// message.
        /// </summary>
        internal override void DestroyNow()
        {
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyNow();
            foreach (Component component in components)
                component.destroyed = true;
            transform.Attach(null);
            all.Remove(this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        internal override void DestroyNow()
        {
            gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// In Unity, enabled is a property whose change sends OnEnable or OnDisable; this plain
        /// field sends nothing.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component
    {
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // Unity's world position also applies the parents' scale; this stub uses only their
            // position and rotation, so localScale has no effect.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;

        // Keeps the world position and rotation, as the engine does.
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Attach(newParent);
            position = worldPosition;
            rotation = worldRotation;
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            if (direction.sqrMagnitude > 0)
                rotation = Quaternion.LookRotation(direction);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self)
                localRotation = localRotation * Quaternion.Euler(eulers);
            else
                rotation = Quaternion.Euler(eulers) * rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    // A trigger volume: a vertical column of this radius around its transform.
    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 1f;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
    }

    public class Canvas : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;
        public EmissionModule emission => new EmissionModule { system = this };

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public MinMaxCurve rate { get => new MinMaxCurve(system.emissionRate); set => system.emissionRate = value.constant; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) => this.constant = constant;
        }
    }

    // Art is not part of the stand-in: a sprite is a blank placeholder with a name.
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public enum Space { World, Self }

    public struct Color
    {
        public float r, g, b, a;
        public static Color green => new Color { g = 1f, a = 1f };
    }

    public static class Gizmos
    {
        public static Color color;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    // Kept in a file in the working folder, as a device keeps them across restarts.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, double> prefs;

        static Dictionary<string, double> Prefs => prefs ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => double.Parse(p[1], CultureInfo.InvariantCulture))
            : new Dictionary<string, double>();

        static void Set(string key, double value)
        {
            Prefs[key] = value;
            // Unity keeps changes in memory and writes them on PlayerPrefs.Save or on quitting;
            // this stub rewrites the file on every set.
            File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "=" + p.Value.ToString("R", CultureInfo.InvariantCulture)));
        }

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out double v) ? (int)v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out double v) ? (float)v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static void DeleteAll()
        {
            Prefs.Clear();
            File.Delete(FileName);
        }
    }

    public static class Application
    {
        public static event Action quitting;
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
        /// <summary>
        /// Unity's Quit ends the player; this stub only raises the event, and the frames go on.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    // The player loop, which the engine owns: the start calls Frame, each frame a fixed step of game time.
    public static class PlayerLoop
    {
        public const float Step = 0.02f;
        internal static bool loading;
        internal static readonly List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
                Frame();
        }

        public static void Frame()
        {
            SceneManager.LoadPending();
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours)
            {
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // Unity also calls FixedUpdate and LateUpdate each frame; this stub calls only Update.
            foreach (MonoBehaviour b in behaviours)
            {
                if (Runs(b) && b.started)
                    Send(b, "Update");
            }
            // Unity runs trigger callbacks in the physics step before Update, and also sends
            // OnTriggerStay; here they come after Update, and only enter and exit are sent.
            Triggers();
            foreach (var call in invokes.Where(c => c.time <= Time.time).ToArray())
            {
                invokes.Remove(call);
                if (call.behaviour)
                    Send(call.behaviour, call.method);
            }
            foreach (Object o in Object.toDestroy.ToArray())
                o.DestroyNow();
            Object.toDestroy.Clear();
        }

        static bool Runs(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        // Awake, once, when an object is first active in the loaded scene.
        internal static void Wake(GameObject go)
        {
            if (loading || !go.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                Wake(child.gameObject);
        }

        internal static void Load(Action buildScene)
        {
            foreach (GameObject go in GameObject.all.ToArray())
                go.DestroyNow();
            invokes.Clear();
            touching.Clear();
            loading = true;
            buildScene();
            loading = false;
            foreach (GameObject go in GameObject.all.ToArray())
                Wake(go);
        }

        // A trigger and another collider start or stop overlapping (or one leaves the scene), one of them with a Rigidbody.
        static void Triggers()
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    if (Overlap(colliders[i], colliders[j]))
                        now.Add((colliders[i], colliders[j]));
                }
            }
            foreach ((Collider a, Collider b) in now.Except(touching))
                Contact("OnTriggerEnter", a, b);
            foreach ((Collider a, Collider b) in touching.Except(now))
                Contact("OnTriggerExit", a, b);
            touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (!(a.isTrigger || b.isTrigger) || !(a.GetComponent<Rigidbody>() || b.GetComponent<Rigidbody>()))
                return false;
            Vector3 d = a.transform.position - b.transform.position;
            return d.x * d.x + d.z * d.z < (a.radius + b.radius) * (a.radius + b.radius);
        }

        static void Contact(string message, Collider a, Collider b)
        {
            foreach ((Collider to, Collider other) in new[] { (a, b), (b, a) })
            {
                if (to)
                {
                    foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
                        Send(behaviour, message, other);
                }
            }
        }

        // The engine calls its messages by name, private ones too; an exception is logged and the frame goes on.
        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            if (!methods.TryGetValue((b.GetType(), message), out MethodInfo method))
                methods[(b.GetType(), message)] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // Scenes by build index; a scene is the code that builds its objects, as the engine's scene file would hold them.
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int pending = -1;

        public static void Register(int buildIndex, Action buildScene) => scenes[buildIndex] = buildScene;

        // Loads at the start of the next frame, destroying the objects of the scene before.
        public static void LoadScene(int buildIndex) => pending = buildIndex;

        internal static void LoadPending()
        {
            if (pending < 0)
                return;
            // Unity logs an error for a build index that is not in the build; this stub throws a
            // KeyNotFoundException.
            Action build = scenes[pending];
            pending = -1;
            PlayerLoop.Load(build);
        }
    }
}
