// Stand-in for UnityEngine.GameObject: an object of the scene that holds components, placed in the hierarchy by its Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        // A type deriving from Transform (such as RectTransform) takes the Transform's place; the
        // others are added as by AddComponent.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type transformType = Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transform = (Transform)Attach((Component)Activator.CreateInstance(transformType, true));
            EngineHost.objects.Add(this);
            foreach (Type t in components)
            {
                if (t != transformType)
                {
                    AddComponent(t);
                }
            }
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // Sends OnEnable (after a first Awake) or OnDisable to the behaviours whose activity changes.
        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                EngineHost.ChangeActivity(this, () => activeSelf = value);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Adds the components that [RequireComponent] names first. Awake and OnEnable run at once
        // when the object is active, else when it becomes active.
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Exists(required.m_Type0.IsInstanceOfType))
                {
                    AddComponent(required.m_Type0);
                }
            }
            Component c = Attach((Component)Activator.CreateInstance(componentType, true));
            MonoBehaviour behaviour = c as MonoBehaviour;
            if (behaviour != null && activeInHierarchy)
            {
                EngineHost.Awaken(behaviour);
            }
            return c;
        }

        internal Component Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        // By the type's name, with or without its namespace.
        public Component GetComponent(string type)
        {
            return components.Find(c => c.GetType().Name == type || c.GetType().FullName == type);
        }

        // This object first, then its children; inactive objects are skipped.
        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            foreach (GameObject go in Tree())
            {
                if (go.activeInHierarchy)
                {
                    found.AddRange(go.components.FindAll(c => c is T).ConvertAll(c => (T)(object)c));
                }
            }
            return found.ToArray();
        }

        // This object and all below it, parents before children.
        internal List<GameObject> Tree()
        {
            var tree = new List<GameObject> { this };
            for (int i = 0; i < tree.Count; i++)
            {
                foreach (Transform child in tree[i].transform)
                {
                    tree.Add(child.gameObject);
                }
            }
            return tree;
        }

        // The first active object of the scene with that name.
        public static GameObject Find(string name)
        {
            return EngineHost.objects.Find(go => go.name == name && go.activeInHierarchy);
        }
    }
}
