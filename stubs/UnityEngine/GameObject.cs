// Stand-in for the engine (UnityEngine.GameObject): components, activation and the scene's root list.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> sceneRoots = new();
        internal readonly List<Component> components = new();
        internal bool activeSelfField = true;
        internal bool inScene; // false for prefab templates
        readonly Transform m_Transform;

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            // Every object gets a RectTransform here, even one that is not under a Canvas, unlike
            // Unity, where a new GameObject gets a plain Transform.
            m_Transform = new RectTransform { go = this };
            components.Add(m_Transform);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (!inScene) return;
            if (!was && activeInHierarchy) StandIn.Player.Awaken(this);
            if (was && !activeInHierarchy) StandIn.Player.StopInactiveCoroutines();
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            if (inScene && activeInHierarchy) StandIn.Player.AwakeComponent(c);
            return c;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            foreach (var c in go.components) if (c is T t) list.Add(t);
            foreach (var child in go.transform.children)
                if (includeInactive || child.gameObject.activeSelf) Collect(child.gameObject, list, includeInactive);
        }
    }
}
