// Stand-in for UnityEngine.Transform and RectTransform: place, scale and rotation in the hierarchy of GameObjects.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self,
    }

    public class Transform : Component, IEnumerable
    {
        Transform m_Parent;
        readonly List<Transform> children = new List<Transform>();
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        [SerializeField] Vector3 m_LocalEulerAngles;

        public Transform parent { get { return m_Parent; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        // Walks the children in sibling order (a copy, so the loop may change the hierarchy).
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        // The local position, scale and rotation are kept (worldPositionStays is always false here).
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            EngineHost.ChangeActivity(gameObject, () => Attach(parent));
        }

        internal void Attach(Transform parent)
        {
            if (m_Parent != null)
            {
                m_Parent.children.Remove(this);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent != null)
            {
                m_Parent.children.Remove(this);
                m_Parent.children.Insert(System.Math.Max(0, System.Math.Min(index, m_Parent.children.Count)), this);
            }
        }

        // A child by name, or a path of names separated by '/'; null when missing.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t == null ? null : t.children.Find(c => c.name == part);
            }
            return t;
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        // Parents' positions added up; their rotation and scale are not applied.
        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        // Each angle is kept in [0, 360).
        public Vector3 localEulerAngles
        {
            get { return m_LocalEulerAngles; }
            set { m_LocalEulerAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle;
        }

        public void Rotate(Vector3 eulers) { localEulerAngles = localEulerAngles + eulers; }

        // Moves along world axes (the callers pass Space.World).
        public void Translate(Vector3 translation, Space relativeTo) { position = position + translation; }
    }

    // Anchors and pivot are fixed at the middle of the parent and of the rect, so rect.size
    // equals sizeDelta and anchoredPosition is localPosition's x and y.
    public class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta;

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        public Rect rect { get { return new Rect(m_SizeDelta * -0.5f, m_SizeDelta); } }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }

        // The lower left corner relative to the anchor; setting it keeps the upper right corner.
        public Vector2 offsetMin
        {
            get { return anchoredPosition - m_SizeDelta * 0.5f; }
            set { Vector2 d = value - offsetMin; m_SizeDelta = m_SizeDelta - d; anchoredPosition = anchoredPosition + d * 0.5f; }
        }

        // The upper right corner relative to the anchor; setting it keeps the lower left corner.
        public Vector2 offsetMax
        {
            get { return anchoredPosition + m_SizeDelta * 0.5f; }
            set { Vector2 d = value - offsetMax; m_SizeDelta = m_SizeDelta + d; anchoredPosition = anchoredPosition + d * 0.5f; }
        }
    }
}
