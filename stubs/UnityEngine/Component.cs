// Stand-in for the Unity engine's Component, Behaviour and Transform: parts of a GameObject;
// Behaviour.enabled gates the per-frame messages, Transform keeps position/rotation/scale/parent.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;
        internal bool m_Started;

        public GameObject gameObject
        {
            get
            {
                if (m_Destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
                return m_GameObject;
            }
        }

        public Transform transform { get { return gameObject.transform; } }

        public Component GetComponent(System.Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (value == m_Enabled) return;
                bool live = m_Awoken && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy;
                m_Enabled = value;
                if (live) EngineHost.CallMessage(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        /// <summary>
        /// This stub can only read eulerAngles, unlike Unity, where setting it also sets the world
        /// rotation.
        /// </summary>
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                if (value == m_Parent) return;
                Vector3 p = position;
                Quaternion r = rotation;
                if (m_Parent != null) m_Parent.m_Children.Remove(this);
                m_Parent = value;
                if (value != null) value.m_Children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

        /// <summary>
        /// This stub keeps lossyScale private, while Unity makes it public; here it is the plain
        /// product of the local scales up the parent chain.
        /// </summary>
        private Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
                return new Vector3(s.x * m_LocalScale.x, s.y * m_LocalScale.y, s.z * m_LocalScale.z);
            }
        }

        /// <summary>
        /// This stub keeps TransformPoint and InverseTransformPoint private, while in Unity scripts
        /// can call both.
        /// </summary>
        private Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            return position + rotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
        }

        private Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
        }

        /// <summary>Turns about an axis of the object's own frame.</summary>
        public void Rotate(Vector3 axis, float angle)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(float x, float y, float z)
        {
            position = position + rotation * new Vector3(x, y, z);
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }

        /// <summary>The child with this name ("a/b" goes down the path), or null.</summary>
        public Transform FindChild(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.m_Children)
                    if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
    }
}
