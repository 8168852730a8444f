// Stand-in for the engine (UnityEngine): Transform hierarchy and RectTransform (anchors at the parent's centre).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new();
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Vector3 m_LocalScale = new Vector3(1, 1, 1);
        [SerializeField] internal Vector3 m_LocalEulerAngles;

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalEulerAngles; set => m_LocalEulerAngles = value; }
        public Transform parent { get => m_Parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        // Local values are kept either way (the stand-in has no world space).
        public void SetParent(Transform p, bool worldPositionStays)
        {
            // Unity, given worldPositionStays true, changes local position, rotation and scale so
            // the world placement stays, while this stub never changes them.
            bool was = go.activeInHierarchy;
            if (m_Parent is not null) m_Parent.children.Remove(this); else GameObject.sceneRoots.Remove(go);
            m_Parent = p;
            if (p is not null) p.children.Add(this); else if (go.inScene) GameObject.sceneRoots.Add(go);
            if (!go.inScene) return;
            if (!was && go.activeInHierarchy) StandIn.Player.Awaken(go);
            if (was && !go.activeInHierarchy) StandIn.Player.StopInactiveCoroutines();
        }

        public void SetAsFirstSibling()
        {
            var list = m_Parent is not null ? m_Parent.children : null;
            if (list == null) { GameObject.sceneRoots.Remove(go); GameObject.sceneRoots.Insert(0, go); return; }
            list.Remove(this);
            list.Insert(0, this);
        }

        // Path of child names separated by '/', inactive children included.
        public Transform Find(string path) => Find(this, path.Split('/'), 0);

        static Transform Find(Transform t, string[] parts, int i)
        {
            if (i == parts.Length) return t;
            foreach (var c in t.children)
                if (c.name == parts[i] && Find(c, parts, i + 1) is Transform r) return r;
            return null;
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] internal Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField] internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        // With centred anchors the anchored position is the local position's x and y.
        public Vector2 anchoredPosition
        {
            get => new Vector2(m_LocalPosition.x, m_LocalPosition.y);
            set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
        }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);
    }
}
