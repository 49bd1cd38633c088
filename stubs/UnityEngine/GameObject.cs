// Stand-in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        private Transform m_transform;

        /// <summary>
        /// Any string is accepted here with no check, whereas Unity's tag property throws when set
        /// to a tag that is not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            m_transform = (Transform)Engine.Create(rectTransform ? typeof(RectTransform) : typeof(Transform), this);
            m_components.Add(m_transform);
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf)
                {
                    return false;
                }
                Transform parent = m_transform.parent;
                return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_activeSelf = value;
            if (wasActive != activeInHierarchy)
            {
                Engine.ActiveChanged(this, !wasActive);
            }
        }

        internal void SwapTransform(Transform transform)
        {
            m_components[m_components.IndexOf(m_transform)] = transform;
            m_transform = transform;
        }

        public Component AddComponent(Type componentType)
        {
            // Asking for the abstract Collider2D gives a BoxCollider2D in this stub, whereas Unity
            // cannot add an abstract component and returns null with an error.
            if (componentType == typeof(Collider2D))
            {
                componentType = typeof(BoxCollider2D);
            }
            if (componentType == typeof(RectTransform))
            {
                if (!(m_transform is RectTransform))
                {
                    RectTransform rect = (RectTransform)Engine.Create(typeof(RectTransform), this);
                    rect.CopyFrom(m_transform);
                    SwapTransform(rect);
                }
                return m_transform;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component component = Engine.Create(componentType, this);
            m_components.Add(component);
            Engine.ComponentAdded(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return m_components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component[] GetComponents(Type type)
        {
            return m_components.Where(c => type.IsInstanceOfType(c) && !c.m_destroyed).ToArray();
        }

        public T[] GetComponents<T>()
        {
            return GetComponents(typeof(T)).Cast<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            m_transform.Collect(found, includeInactive);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws; as in
        /// Unity, only objects active in the hierarchy are matched.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.SceneObjects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        [System.NonSerialized]
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_gameObject.GetComponentInParent<T>();
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Collider2D collider2D
        {
            get { return GetComponent<Collider2D>(); }
        }

        public Rigidbody2D rigidbody2D
        {
            get { return GetComponent<Rigidbody2D>(); }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled != value)
                {
                    m_enabled = value;
                    Engine.EnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && !m_destroyed && m_gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [System.NonSerialized]
        internal bool m_awoken;
        [System.NonSerialized]
        internal bool m_started;
        [System.NonSerialized]
        internal bool m_onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }
}
