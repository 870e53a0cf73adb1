// Stand-in for the Unity engine's base object (UnityEngine.Object) and the small types beside it
// (HideFlags, ScriptableObject, MissingReferenceException): a destroyed object compares == null.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None, HideAndDontSave }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class ScriptableObject : Object
    {
    }

    public class Object
    {
        private string m_Name = string.Empty;
        internal bool m_Destroyed;

        public HideFlags hideFlags;

        public string name
        {
            get
            {
                Component c = this as Component;
                return c != null && c.m_GameObject != null ? c.m_GameObject.name : m_Name;
            }
            set
            {
                Component c = this as Component;
                if (c != null && c.m_GameObject != null) c.m_GameObject.name = value;
                else m_Name = value;
            }
        }

        // Both sides count as null when they are null or destroyed, as in the engine.
        private static bool CompareBaseObjects(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_Destroyed;
            bool bNull = (object)b == null || b.m_Destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
        public static implicit operator bool(Object exists) { return !CompareBaseObjects(exists, null); }

        public override bool Equals(object other)
        {
            if (other == null) return m_Destroyed;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // ---- registry queries ----

        public static Object FindObjectOfType(Type type)
        {
            // Only components are searched in this stub; Unity also finds GameObjects and other
            // loaded objects of the type.
            foreach (Component c in EngineHost.ActiveComponents())
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (Component c in EngineHost.ActiveComponents())
                if (type.IsInstanceOfType(c)) found.Add(c);
            return found.ToArray();
        }

        // ---- life ----

        /// <summary>Destroyed after the frame's updates, before OnGUI (at the end of the frame when destroyed later).</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null) EngineHost.DestroyLater(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj != null) EngineHost.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            Component c = target as Component;
            if (c != null) go = c.m_GameObject;
            if (go == null) return;
            go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        /// <summary>A copy: a GameObject with its children and components (their serialized fields copied).</summary>
        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (comp != null) go = comp.m_GameObject;
            if (go == null)
            {
                // This stub copies every field, private ones included, and keeps the name as it
                // is; Unity copies only serialized data and names the copy "(Clone)".
                Object copy = (Object)original.MemberwiseClone();
                copy.m_Destroyed = false;
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneHierarchy(go, null, map);
            clone.name = go.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component src = pair.Key as Component;
                if (src != null && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            }
            EngineHost.Activate(clone);
            return comp != null ? map[comp] : clone;
        }

        private static GameObject CloneHierarchy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name);
            map[src] = dst;
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            Transform st = src.transform, dt = dst.transform;
            map[st] = dt;
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            if (parent != null) { dt.m_Parent = parent; parent.m_Children.Add(dt); }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = dst;
                dst.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.m_Children.ToArray())
                CloneHierarchy(child.m_GameObject, dt, map);
            return dst;
        }

        // Serialized fields only (public, not [NonSerialized]), as the engine copies them; references
        // into the copied hierarchy point to the copies.
        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            Behaviour sb = src as Behaviour;
            if (sb != null) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                // Private fields marked SerializeField are skipped in this stub, though Unity
                // copies them.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    object v = f.GetValue(src);
                    Array arr = v as Array;
                    if (arr != null)
                    {
                        arr = (Array)arr.Clone();
                        for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                        v = arr;
                    }
                    f.SetValue(dst, Remap(v, map));
                }
            }
        }

        private static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            Object mapped;
            return (object)o != null && map.TryGetValue(o, out mapped) ? mapped : v;
        }
    }
}
