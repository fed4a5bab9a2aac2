// Stand-in for the Unity engine (GameObject): not the engine itself. A GameObject holds its components
// and its Transform; activation and creation send the messages Unity sends.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf;
        /// <summary>A placeholder made for a field: it gives the components asked of it.</summary>
        internal bool m_Blank;
        /// <summary>A loaded prefab: not in the scene, so it gets no messages.</summary>
        internal bool m_Asset;
        private readonly Transform m_Transform;

        public GameObject(string name) : this(name, true, false)
        {
        }

        internal GameObject(string name, bool active, bool blank)
        {
            this.name = name;
            m_ActiveSelf = active;
            m_Blank = blank;
            // Every GameObject here gets a RectTransform, unlike Unity, where a GameObject made
            // with new gets a plain Transform.
            m_Transform = new RectTransform();
            Attach(m_Transform);
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
        }

        internal bool IsAsset
        {
            get { return m_Transform.root.gameObject.m_Asset; }
        }

        internal bool IsLive
        {
            get { return !m_Destroyed && !IsAsset && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            Engine.ActivationChanged(this, was);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            int before = m_Transform.childCount;
            Engine.s_Hold++;
            try
            {
                // Here, null serialized fields of engine types get blank child objects. Unity's
                // AddComponent leaves those fields null.
                Resources.FillPlaceholders(c);
            }
            finally
            {
                Engine.s_Hold--;
            }
            if (!IsAsset && activeInHierarchy && Engine.s_Hold == 0)
            {
                if (c is MonoBehaviour mb)
                {
                    Engine.Awaken(mb);
                }
                for (int i = before; i < m_Transform.childCount; i++)
                {
                    m_Transform.GetChild(i).gameObject.SendCreationMessages();
                }
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component found = FindComponent(type);
            if (found != null)
            {
                return found;
            }
            // Here, a blank placeholder adds and returns a component it lacks. Unity's
            // GetComponent returns null when the object has no such component.
            if (m_Blank && Resources.IsConcreteComponent(type))
            {
                return AddComponent(type);
            }
            return null;
        }

        private Component FindComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            // This stub also searches inactive objects. Unity's GetComponentInParent, called
            // without includeInactive, returns only components on active objects.
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                Component found = t.gameObject.FindComponent(typeof(T));
                if (found != null)
                {
                    return (T)(object)found;
                }
            }
            return default(T);
        }

        internal void SendCreationMessages()
        {
            if (!IsAsset && activeInHierarchy)
            {
                Engine.ActivationChanged(this, false);
            }
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Engine.Retire(mb, activeInHierarchy);
            }
            m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        internal void DestroyNow()
        {
            if (m_Destroyed)
            {
                return;
            }
            bool live = activeInHierarchy;
            foreach (Transform child in new List<Transform>(m_Transform.m_Children))
            {
                child.gameObject.DestroyNow();
            }
            foreach (Component c in new List<Component>(m_Components))
            {
                if (c is MonoBehaviour mb)
                {
                    Engine.Retire(mb, live);
                }
                c.m_Destroyed = true;
            }
            m_Transform.DetachFromParent();
            m_Destroyed = true;
            Engine.Unregister(this);
        }
    }
}
