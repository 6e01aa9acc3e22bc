// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform, MonoBehaviour),
// which no registry serves: only the members the game's scripts call, kept in memory as Unity keeps them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Unity's Instantiate also clones a Component and returns the copy's component; here
            // anything but a GameObject fails the cast, and components are copied field by field,
            // so the copies share any objects they reference.
            GameObject clone = Clone((GameObject)original);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (Component component in clone.AllComponents().ToList())
                Component.Call(component, "Awake", null);
            return clone;
        }

        static GameObject Clone(GameObject original)
        {
            GameObject clone = new GameObject();
            clone.name = original.name;
            clone.SetActive(original.activeSelf);
            clone.transform.position = original.transform.position;
            clone.transform.rotation = original.transform.rotation;
            clone.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Skip(1))
            {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject).transform.parent = clone.transform;
            return clone;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // There are no scenes to unload here, so every object lives on.
        }
    }

    public class GameObject : Object
    {
        static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Unity names a new GameObject "New Game Object"; here the name stays null until it is
        /// set.
        /// </summary>
        public GameObject()
        {
            all.Add(this);
            AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Component.Call(component, "Awake", null);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Unity also calls OnEnable or OnDisable and deactivates the children in the hierarchy;
        /// here only this object's flag changes.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Unity logs an error when no component has the method, unless told not to; here the
        /// message is dropped silently.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToList())
                Component.Call(component, methodName, value);
        }

        public static GameObject Find(string name)
        {
            return all.Find(g => g.activeSelf && g.name == name);
        }

        internal IEnumerable<Component> AllComponents()
        {
            return components.Concat(transform.children.SelectMany(c => c.gameObject.AllComponents()));
        }

        internal static List<MonoBehaviour> ActiveBehaviours()
        {
            return all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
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

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        // Calls a method by name, public or not, as Unity calls messages; the value goes to a method that takes one.
        internal static object Call(Component target, string methodName, object value)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return null;
            return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component
    {
        Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return mParent; }
            set
            {
                if (mParent != null)
                    mParent.children.Remove(this);
                mParent = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public Transform FindChild(string name)
        {
            return children.Find(c => c.name == name);
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Start(this, null, routine);
        }

        public void StartCoroutine(string methodName, object value = null)
        {
            Engine.Start(this, methodName, (IEnumerator)Call(this, methodName, value));
        }

        public void StopCoroutine(string methodName)
        {
            Engine.Stop(this, methodName);
        }
    }
}
