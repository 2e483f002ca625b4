// A plain stand-in of the Unity engine (no rendering, physics or sound): objects, components and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Copies a GameObject with its components and children; fields that point into the copy's hierarchy point at the copies.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy((GameObject)original, copies);
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object o && copies.ContainsKey(o) ? copies[o] : value);
                    }
            copy.name = original.name + "(Clone)";
            // The clone is always made active here, whereas Unity's Instantiate keeps the
            // original's active state; the rotation argument is ignored too.
            copy.SetActive(true);
            copy.transform.position = position;
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.GetComponents<Component>().Where(c => !(c is Transform)))
                copies[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
            foreach (Transform child in original.transform)
                Copy(child.gameObject, copies).transform.parent = copy.transform;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool active = true;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public GameObject gameObject { get { return this; } }

        // Only objects in play (they and their parents active) are found or run.
        internal bool inPlay { get { return active && (transform.parent == null || transform.parent.gameObject.inPlay); } }

        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new() { return (T)Add(new T()); }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public void SendMessage(string methodName, object value)
        {
            // A message no component has is dropped silently, whereas Unity by default logs an
            // error when there is no receiver.
            foreach (Component component in components.ToList())
                Loop.Call(component, methodName, value);
        }

        // A name, or a path "A/B" down the hierarchy.
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            GameObject found = all.FirstOrDefault(o => o.inPlay && o.name == path[0]);
            for (int i = 1; i < path.Length && found != null; i++)
                found = found.transform.FindChild(path[i])?.gameObject;
            return found != null && found.inPlay ? found : null;
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public static GameObject[] FindGameObjectsWithTag(string tag) { return all.Where(o => o.inPlay && o.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInParent<T>()
        {
            Transform t = transform;
            while (t.parent != null && t.GetComponent<T>() == null) t = t.parent;
            return t.GetComponent<T>();
        }

        public bool CompareTag(string tag) { return gameObject.tag == tag; }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) { Loop.Resume(routine); }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Parent rotation and scale are ignored here; Unity applies them when mapping between
            // local and world position.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }
}
