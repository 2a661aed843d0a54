// Stand-in for the Unity engine: Transform and RectTransform.
// World position is the parent chain of local positions and scales; rotation is kept (localEulerAngles,
// Rotate) but left out of positions. A RectTransform's pivot is its centre and its anchors are kept but
// not used for layout: its rectangle is its world position plus or minus half its sizeDelta times its
// lossy scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Vector3 m_LocalEulerAngles;

        public Transform parent { get { return m_Parent; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalEulerAngles; } set { m_LocalEulerAngles = value; } }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 position
        {
            // World position leaves rotation out. In Unity, each parent's rotation also turns the
            // child's local position.
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : Divide(value - m_Parent.position, m_Parent.lossyScale); }
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        public void Rotate(Vector3 eulers) { m_LocalEulerAngles += eulers; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            Vector3 worldPosition = position, worldScale = lossyScale;
            Detach();
            m_Parent = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.isAsset) Engine.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = worldPosition;
                // Only world position and scale are restored here, and localEulerAngles is left
                // unchanged. Unity also keeps the world rotation.
                m_LocalScale = p == null ? worldScale : Divide(worldScale, p.lossyScale);
            }
            if (!gameObject.isAsset && gameObject.activeInHierarchy) Engine.Awaken(gameObject);
        }

        internal void Detach()
        {
            if (m_Parent != null) m_Parent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            m_Parent = null;
        }

        /// <summary>Finds a descendant by a path of names separated by '/'.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                    if (child.name == part) { next = child; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform GetChild(int index) { return children[index]; }
        List<Transform> Siblings { get { return m_Parent != null ? m_Parent.children : null; } }
        public int GetSiblingIndex() { return Siblings == null ? Engine.roots.IndexOf(gameObject) : Siblings.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub. In Unity, root objects can be reordered
            // too.
            if (Siblings == null) return;
            Siblings.Remove(this);
            Siblings.Insert(Math.Max(0, Math.Min(index, Siblings.Count)), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        /// <summary>Replaces this transform with a RectTransform holding the same place, parent and children.</summary>
        internal RectTransform BecomeRect()
        {
            RectTransform rect = new RectTransform();
            rect.go = go;
            rect.CopyFrom(this);
            rect.m_Parent = m_Parent;
            if (m_Parent != null) m_Parent.children[m_Parent.children.IndexOf(this)] = rect;
            rect.children.AddRange(children);
            foreach (Transform child in children) child.m_Parent = rect;
            go.components[0] = rect;
            return rect;
        }

        internal virtual void CopyFrom(Transform source)
        {
            m_LocalPosition = source.m_LocalPosition;
            m_LocalScale = source.m_LocalScale;
            m_LocalEulerAngles = source.m_LocalEulerAngles;
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Edge { Left, Right, Top, Bottom }

        public Vector2 sizeDelta;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }

        /// <summary>Sets the size along the edge's axis and places this rectangle inset from that edge of the parent.</summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            // The anchors stay as they are, and the offset is measured from the parent's centre.
            // Unity moves both anchors to that edge.
            RectTransform p = parent as RectTransform;
            bool horizontal = edge == Edge.Left || edge == Edge.Right;
            float parentSize = p == null ? 0 : (horizontal ? p.sizeDelta.x : p.sizeDelta.y);
            float offset = -parentSize / 2 + inset + size / 2;
            if (edge == Edge.Right || edge == Edge.Top) offset = -offset;
            Vector3 pos = localPosition;
            if (horizontal) { sizeDelta.x = size; pos.x = offset; }
            else { sizeDelta.y = size; pos.y = offset; }
            localPosition = pos;
        }

        internal override void CopyFrom(Transform source)
        {
            base.CopyFrom(source);
            if (source is RectTransform r)
            {
                sizeDelta = r.sizeDelta;
                anchorMin = r.anchorMin;
                anchorMax = r.anchorMax;
            }
        }

        /// <summary>The world rectangle this transform covers.</summary>
        internal Rect WorldRect
        {
            get
            {
                Vector3 p = position, s = lossyScale;
                float w = Mathf.Abs(sizeDelta.x * s.x), h = Mathf.Abs(sizeDelta.y * s.y);
                return new Rect(p.x - w / 2, p.y - h / 2, w, h);
            }
        }
    }
}
