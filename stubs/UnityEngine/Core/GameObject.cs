// Engine stand-in: UnityEngine.GameObject (activity, tags, components, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsPrefabRoot;
        internal bool m_DontDestroy;
        internal bool m_WasActive;
        internal bool m_Dying;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.s_Suppress++;
            try
            {
                Type tt = typeof(Transform);
                if (components != null)
                    foreach (Type t in components) if (typeof(Transform).IsAssignableFrom(t)) tt = t;
                m_Transform = (Transform)Activator.CreateInstance(tt, true);
                m_Transform.m_GameObject = this;
                m_Components.Add(m_Transform);
                Engine.AddGameObject(this);
                if (components != null)
                    foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            }
            finally { Engine.s_Suppress--; }
            Engine.UpdateActive(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        internal bool IsAsset { get { return m_Transform.root.m_GameObject.m_IsPrefabRoot; } }
        internal bool InScene { get { return !m_Destroyed && !m_Dying && !IsAsset; } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.s_Version++;
            Engine.UpdateActive(this);
        }

        /// <summary>
        /// Any string is accepted and stored as the tag here, while Unity throws for a tag that is
        /// not defined in the Tag Manager; CompareTag here only compares strings, while Unity
        /// reports an error for an undefined tag.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        public bool CompareTag(string tag) { return m_Tag == tag; }
        /// <summary>
        /// Any int is stored as the layer here, while Unity rejects a layer outside 0 to 31 with an
        /// error.
        /// </summary>
        public int layer { get { return m_Layer; } set { m_Layer = value; Engine.s_Version++; } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(m_Transform)) return m_Transform;
                var nt = (Transform)Activator.CreateInstance(componentType, true);
                nt.m_GameObject = this;
                m_Transform.MoveTo(nt);
                m_Components[m_Components.IndexOf(m_Transform)] = nt;
                m_Transform.m_Destroyed = true;
                m_Transform = nt;
                Engine.s_Version++;
                return nt;
            }
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.s_Version++;
            if (c is MonoBehaviour mb) Engine.AddBehaviour(mb);
            Engine.UpdateActive(this);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(m_Transform, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.m_GameObject.m_ActiveSelf) return;
            foreach (Component c in t.m_GameObject.m_Components)
                if (!c.m_Destroyed && c is T x) list.Add(x);
            foreach (Transform ch in t.m_Children) Collect(ch, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                T c = t.m_GameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>
        /// Only an exact name match on an active object is found here, while Unity also accepts a
        /// hierarchy path separated by '/'.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }

        internal void Internal_SendMessage(string method, object arg)
        {
            if (!InScene || !activeInHierarchy) return;
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.enabled)
                    Engine.Call(mb, method, arg, true);
        }
    }
}
