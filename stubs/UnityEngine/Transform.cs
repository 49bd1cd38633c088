// Stand-in for the Unity engine: the Transform hierarchy and the UI's RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;
        [System.NonSerialized]
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        internal virtual void CopyFrom(Transform other)
        {
            m_localPosition = other.localPosition;
            m_localRotation = other.m_localRotation;
            m_localScale = other.m_localScale;
            m_parent = other.m_parent;
            m_children.AddRange(other.m_children);
            if (!ReferenceEquals(m_parent, null))
            {
                m_parent.m_children[m_parent.m_children.IndexOf(other)] = this;
            }
            foreach (Transform child in m_children)
            {
                child.m_parent = this;
            }
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (!ReferenceEquals(m_parent, null))
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = newParent;
            if (!ReferenceEquals(newParent, null))
            {
                newParent.m_children.Add(this);
            }
            if (worldPositionStays)
            {
                rotation = worldRotation;
                position = world;
                Vector3 parentScale = ReferenceEquals(m_parent, null) ? Vector3.one : m_parent.lossyScale;
                m_localScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                Engine.ActiveChanged(gameObject, !wasActive);
            }
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public Transform root
        {
            get { return ReferenceEquals(m_parent, null) ? this : m_parent.root; }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_children).GetEnumerator();
        }

        internal void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
            {
                return;
            }
            found.AddRange(gameObject.GetComponents<T>());
            foreach (Transform child in m_children)
            {
                child.Collect(found, includeInactive);
            }
        }

        public virtual Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 position
        {
            get { return ReferenceEquals(m_parent, null) ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = ReferenceEquals(m_parent, null) ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(m_parent, null) ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = ReferenceEquals(m_parent, null) ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return ReferenceEquals(m_parent, null) ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
        }

        public void Translate(float x, float y, float z)
        {
            position += rotation * new Vector3(x, y, z);
        }
    }

    public sealed class RectTransform : Transform
    {
        private Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        private Vector2 m_sizeDelta = new Vector2(100f, 100f);
        private Vector2 m_anchoredPosition;

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            localPosition = other.localPosition;
            if (other is RectTransform rect)
            {
                m_anchoredPosition = rect.m_anchoredPosition;
                m_anchorMin = rect.m_anchorMin;
                m_anchorMax = rect.m_anchorMax;
                m_pivot = rect.m_pivot;
                m_sizeDelta = rect.m_sizeDelta;
            }
        }

        private Rect ParentRect
        {
            get { return m_parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f); }
        }

        private Vector2 AnchorReference
        {
            get
            {
                Rect parentRect = ParentRect;
                return new Vector2(
                    parentRect.x + parentRect.width * (m_anchorMin.x + (m_anchorMax.x - m_anchorMin.x) * m_pivot.x),
                    parentRect.y + parentRect.height * (m_anchorMin.y + (m_anchorMax.y - m_anchorMin.y) * m_pivot.y));
            }
        }

        public Vector2 anchoredPosition
        {
            get { return m_anchoredPosition; }
            set { m_anchoredPosition = value; }
        }

        public override Vector3 localPosition
        {
            get
            {
                Vector2 local = m_anchoredPosition + AnchorReference;
                return new Vector3(local.x, local.y, m_localPosition.z);
            }
            set
            {
                m_anchoredPosition = (Vector2)value - AnchorReference;
                m_localPosition = new Vector3(0f, 0f, value.z);
            }
        }

        /// <summary>
        /// Write-only in this stub, as are pivot and anchorMax, unlike Unity, where these can also
        /// be read.
        /// </summary>
        public Vector2 anchorMin
        {
            set { m_anchorMin = value; }
        }

        public Vector2 anchorMax
        {
            set { m_anchorMax = value; }
        }

        public Vector2 pivot
        {
            set { m_pivot = value; }
        }

        public Vector2 sizeDelta
        {
            get { return m_sizeDelta; }
            set { m_sizeDelta = value; }
        }

        public Rect rect
        {
            get
            {
                Rect parentRect = ParentRect;
                float width = m_sizeDelta.x + parentRect.width * (m_anchorMax.x - m_anchorMin.x);
                float height = m_sizeDelta.y + parentRect.height * (m_anchorMax.y - m_anchorMin.y);
                return new Rect(-m_pivot.x * width, -m_pivot.y * height, width, height);
            }
        }
    }
}
