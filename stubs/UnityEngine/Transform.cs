/*
 * Stand-in for Unity's Transform and RectTransform: the hierarchy and the world position (the
 * parent's plus the local one; rotation and scale are kept but do not compose).
 */
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_Rotation = Quaternion.identity;
        internal Vector3 m_LocalScale = new Vector3(1, 1, 1);

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Quaternion rotation
        {
            get { return m_Rotation; }
            set { m_Rotation = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_Rotation.eulerAngles; }
            set { m_Rotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localEulerAngles = localEulerAngles + new Vector3(xAngle, yAngle, zAngle);
        }

        public Transform parent
        {
            get { return m_Parent; }
        }

        public Transform root
        {
            get { return m_Parent == null ? this : m_Parent.root; }
        }

        // A child put under a prefab becomes part of that asset.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
                if (p.gameObject.m_IsAsset)
                {
                    EngineHost.MakeAsset(gameObject);
                }
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        /// <summary>
        /// Only a direct child whose name matches exactly is found, while Unity's Find also follows
        /// a path such as "a/b" down the hierarchy.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform child in m_Children)
            {
                if (child.name == n)
                {
                    return child;
                }
            }
            return null;
        }

        public Transform FindChild(string n)
        {
            return Find(n);
        }

        public void SetAsLastSibling()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent.m_Children.Add(this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
