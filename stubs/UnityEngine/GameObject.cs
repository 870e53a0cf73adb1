// Stand-in for the Unity engine's GameObject: a named, tagged holder of components in the registry of
// live objects; activating it wakes its components (Awake, OnEnable).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        private Transform m_Transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            EngineHost.Register(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = m_Transform.m_Parent;
                return m_ActiveSelf && !m_Destroyed && (p == null || p.m_GameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (value == m_ActiveSelf) return;
            if (value)
            {
                m_ActiveSelf = true;
                EngineHost.Activate(this);
            }
            else
            {
                EngineHost.Deactivate(this);
                m_ActiveSelf = false;
            }
        }

        public static GameObject Find(string name)
        {
            // Names are compared whole, so a name with '/' matches only an object named exactly
            // that, whereas Unity reads it as a path down the hierarchy.
            foreach (GameObject go in EngineHost.LiveObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        // ---- components ----

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (activeInHierarchy) EngineHost.Wake(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if ((c.GetType().Name == type || c.GetType().FullName == type) && !c.m_Destroyed) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_Components)
                if (c is T && !c.m_Destroyed) found.Add((T)(object)c);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
                if (c is T && !c.m_Destroyed) found.Add((T)(object)c);
            foreach (Transform child in go.m_Transform.m_Children)
                CollectInChildren(child.m_GameObject, includeInactive, found);
        }

        // ---- shortcuts ----

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            EngineHost.SendMessage(this, methodName, null, false, true);
        }

        public void SendMessage(string methodName, object value)
        {
            EngineHost.SendMessage(this, methodName, value, true, true);
        }
    }
}
