/*
 * Stand-in for Unity's object model: Object (a destroyed object compares equal to null and
 * converts to false), GameObject, Component, Behaviour, MonoBehaviour and the attributes that the
 * scripts carry. Only the members that the game's scripts call.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name;
        internal bool m_Destroyed;
        internal bool m_PendingDestroy;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied here: any other Object, such as a component, throws
            // InvalidCastException, while Unity copies the component's whole GameObject and
            // returns the copied component.
            GameObject source = (GameObject)original;
            return Serializer.Instantiate(source, source.transform.position, source.transform.rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Serializer.Instantiate((GameObject)original, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            EngineHost.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Component component = target as Component;
            GameObject go = component != null ? component.gameObject : (GameObject)target;
            // The root is kept even when target is a child object; Unity keeps only root objects
            // this way and logs a warning for any other.
            go.transform.root.gameObject.m_Kept = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            // Only components are searched, so asking for typeof(GameObject) gives null here,
            // unlike Unity.
            foreach (Component component in EngineHost.ActiveComponents())
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Component component in EngineHost.ActiveComponents())
            {
                if (component is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_IsAsset;
        internal bool m_Kept;

        public int layer { get; set; }

        public Transform transform { get; private set; }

        // A RectTransform among the types gives the object a RectTransform as its transform, as
        // for UI objects in Unity.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            EngineHost.Register(this);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        internal void Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
            if (component is Transform t)
            {
                transform = t;
            }
        }

        public bool activeSelf
        {
            get { return m_Active; }
        }

        public bool activeInHierarchy
        {
            get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Activation only runs Awake here; OnEnable and OnDisable are never sent, neither here
            // nor by the enabled setter, unlike Unity.
            m_Active = value;
            if (value)
            {
                EngineHost.Awaken(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Serializer.FillNulls(component, type, 0);
            Attach(component);
            EngineHost.Awaken(this);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in m_Components)
            {
                if (component is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            if (activeInHierarchy)
            {
                found.AddRange(GetComponents<T>());
                foreach (Transform child in transform)
                {
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>());
                }
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName)
        {
            // A message that no behaviour has is passed over silently; Unity's default options log
            // an error for a message with no receiver.
            foreach (Component component in m_Components.ToArray())
            {
                if (component is MonoBehaviour)
                {
                    EngineHost.Send(component, methodName);
                }
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored and AddComponent never adds it, unlike Unity.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
