// Stand-in for the Unity engine's core (UnityEngine): objects, components, transforms, coroutines and
// the frame loop, written from what the game's scripts call. It is not the engine: a plain model that
// lets the scripts run without it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        internal bool destroyed;
        // While a scene or a clone is being put together, Awake waits until it is complete.
        internal static int building;
        static readonly List<GameObject> doomed = new List<GameObject>();

        public virtual string name { get; set; }

        public int GetInstanceID()
        {
            return id;
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = a, aliveB = b;
            return aliveA && aliveB ? ReferenceEquals(a, b) : aliveA == aliveB;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return id;
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Clone(original, null, null);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Clone(original, parent, null);
        }

        /// <summary>
        /// The rotation argument is ignored here, whereas Unity applies it to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, null, position);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Clone(original, parent, position);
        }

        static GameObject Clone(GameObject original, Transform parent, Vector3? position)
        {
            building++;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component source && !(source is Transform))
                {
                    CopyFields(source, (Component)pair.Value, map);
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }
            building--;
            GameObject.Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Skip(1))
            {
                map[component] = copy.Attach(component.GetType());
            }
            foreach (Transform child in source.transform)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        // Public and [SerializeField] fields are what a scene or prefab keeps; the rest start fresh.
        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields of types Unity does not serialize, such as dictionaries or
                    // delegates, are copied here too, whereas Unity's Instantiate leaves them as
                    // the copy's own initializers set them.
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        field.SetValue(copy, Map(field.GetValue(source), map));
                    }
                }
            }
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object reference)
            {
                return map.TryGetValue(reference, out Object mapped) ? mapped : reference;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Map(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Map(item, map));
                }
                return copy;
            }
            // Any other value, including an instance of a plain serializable class, is shared with
            // the original, whereas Unity's Instantiate gives the copy its own copy of such an
            // object.
            return value;
        }

        /// <summary>
        /// Only whole GameObjects can be destroyed here, with no delay and no OnDestroy call,
        /// whereas Unity's Destroy also takes components and a delay and calls OnDestroy.
        /// </summary>
        public static void Destroy(GameObject target)
        {
            doomed.Add(target);
        }

        internal static void DestroyDoomed()
        {
            foreach (GameObject target in doomed.ToList())
            {
                target.transform.parent?.children.Remove(target.transform);
                Kill(target);
            }
            doomed.Clear();
            Forget();
        }

        internal static void DestroyAll()
        {
            foreach (GameObject target in GameObject.all)
            {
                Kill(target);
            }
            doomed.Clear();
            Forget();
        }

        static void Kill(GameObject target)
        {
            target.destroyed = true;
            foreach (Component component in target.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in target.transform)
            {
                Kill(child.gameObject);
            }
        }

        static void Forget()
        {
            GameObject.all.RemoveAll(g => g.destroyed);
            MonoBehaviour.all.RemoveAll(m => m.destroyed);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        /// <summary>
        /// Any tag string is accepted here and by FindGameObjectWithTag, whereas Unity throws for a
        /// tag that is not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new RectTransform { gameObject = this });
            all.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            Wake(this);
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Attach(typeof(T));
            Wake(this);
            return component;
        }

        // A component with no parameterless constructor is still made, from its first one.
        internal Component Attach(Type type)
        {
            ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes) ?? type.GetConstructors()[0];
            object[] arguments = constructor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            var component = (Component)constructor.Invoke(arguments);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                MonoBehaviour.all.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        // Awake runs once, when a behaviour's object is first active in the hierarchy.
        internal static void Wake(GameObject target)
        {
            // OnEnable and OnDisable are never called here, whereas Unity calls them each time a
            // behaviour becomes enabled and active or stops being so.
            if (building > 0 || target.destroyed || !target.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in target.components.ToList())
            {
                if (component is MonoBehaviour behaviour && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    behaviour.Call("Awake");
                }
            }
            foreach (Transform child in target.transform)
            {
                Wake(child.gameObject);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>() where T : class
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found is not null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> all = new List<MonoBehaviour>();
        internal bool awoken;
        internal bool started;

        internal void Call(string method)
        {
            // The returned value is dropped, so a Start written to return IEnumerator never runs
            // its body, whereas Unity runs such a Start as a coroutine.
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal bool Live
        {
            get { return !destroyed && enabled && awoken && gameObject.activeInHierarchy; }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Coroutine.running.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            Coroutine.running.Remove(coroutine);
        }
    }

    public sealed class Coroutine
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        float wait;

        internal void Step()
        {
            if (!routine.MoveNext())
            {
                running.Remove(this);
                return;
            }
            // Any value other than WaitForSeconds sets no wait, so the coroutine resumes at the
            // next Coroutine.Tick, which comes later in the same frame when it was started from
            // Start or Update. Unity resumes after yield return null in the next frame and waits
            // for a yielded Coroutine to finish.
            wait = routine.Current is WaitForSeconds seconds ? seconds.seconds : 0f;
        }

        internal static void Tick()
        {
            foreach (Coroutine coroutine in running.ToList())
            {
                // Only a destroyed owner stops its coroutines here, whereas Unity also stops them
                // when the owner's GameObject is deactivated.
                if (!coroutine.owner)
                {
                    running.Remove(coroutine);
                }
                else if (running.Contains(coroutine) && (coroutine.wait -= Time.deltaTime) <= 0f)
                {
                    coroutine.Step();
                }
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Every transform is a RectTransform; rotation and scale do not enter the world position.
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
            GameObject.Wake(gameObject);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found?.children.FirstOrDefault(c => c.name == part);
            }
            return found;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    // The frame, as the engine runs it: Start, Update, coroutines, tweens, destroys, a scene load.
    public static class PlayerLoop
    {
        /// <summary>
        /// Only Start and Update are called, whereas Unity also sends FixedUpdate, LateUpdate and
        /// other messages.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.unscaledTime += seconds;
            List<MonoBehaviour> behaviours = MonoBehaviour.all.ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.Live && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.Live && behaviour.started)
                {
                    behaviour.Call("Update");
                }
            }
            Coroutine.Tick();
            LeanTween.Tick();
            Object.DestroyDoomed();
            SceneManagement.SceneManager.LoadPending();
            Input.keysDown.Clear();
        }
    }
}
