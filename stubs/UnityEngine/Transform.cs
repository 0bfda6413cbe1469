// Stand-in for the Unity engine's Transform and RectTransform: the hierarchy with local and world position, rotation and scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        [NonSerialized] Vector3 m_LocalPosition;
        [NonSerialized] Quaternion m_LocalRotation = Quaternion.identity;
        [NonSerialized] Vector3 m_LocalScale = Vector3.one;
        [NonSerialized] Transform m_Parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        /// <summary>
        /// Getter only here, while Unity's Transform also lets localEulerAngles be set.
        /// </summary>
        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
        }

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

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>With worldPositionStays the world position, rotation and scale are kept.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent)
                return;
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Detach();
            if (p != null)
                Adopt(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                m_LocalScale = p == null ? scale : Vector3.Scale(scale, Inverse(p.lossyScale));
            }
            EngineHost.ParentChanged(gameObject, wasActive);
        }

        internal void Adopt(Transform p)
        {
            m_Parent = p;
            p.children.Add(this);
        }

        internal void Detach()
        {
            if (m_Parent != null)
                m_Parent.children.Remove(this);
            m_Parent = null;
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray())
                child.SetParent(null, true);
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform is left where it is here, while Unity reorders it among the scene's
            // root objects.
            if (m_Parent == null)
                return;
            m_Parent.children.Remove(this);
            m_Parent.children.Insert(Mathf.Clamp(index, 0, m_Parent.children.Count), this);
        }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            return Vector3.Scale(Inverse(lossyScale), Quaternion.Inverse(rotation) * (p - position));
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            rotation = relativeTo == Space.Self ? rotation * q : q * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero)
                rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        static Vector3 Inverse(Vector3 s)
        {
            return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
        }

        internal virtual void CopyLocal(Transform from)
        {
            m_LocalPosition = from.m_LocalPosition;
            m_LocalRotation = from.m_LocalRotation;
            m_LocalScale = from.m_LocalScale;
        }

        /// <summary>A UI component turns the object's Transform into a RectTransform in its place.</summary>
        internal void ReplaceWithRect()
        {
            var rect = new RectTransform();
            rect.CopyLocal(this);
            GameObject go = gameObject;
            rect.m_Parent = m_Parent;
            if (m_Parent != null)
                m_Parent.children[m_Parent.children.IndexOf(this)] = rect;
            rect.children = children;
            foreach (Transform child in children)
                child.m_Parent = rect;
            rect.Attach(go);
            go.components.RemoveAt(go.components.Count - 1);
            go.components[0] = rect;
            destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        [NonSerialized] Vector2 m_SizeDelta = new Vector2(100, 100);
        [NonSerialized] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Setter only here, while Unity's RectTransform also reads sizeDelta back.
        /// </summary>
        public Vector2 sizeDelta { set { m_SizeDelta = value; } }

        /// <summary>The rectangle in local space, around the pivot.</summary>
        public Rect rect
        {
            // Built from sizeDelta and pivot alone, with no anchors, so this matches Unity only
            // where the anchors meet at one point.
            get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); }
        }

        internal static bool Needed(Type type)
        {
            return typeof(UI.Graphic).IsAssignableFrom(type) || typeof(UI.Selectable).IsAssignableFrom(type)
                || typeof(Canvas).IsAssignableFrom(type) || type == typeof(RectTransform);
        }

        internal override void CopyLocal(Transform from)
        {
            base.CopyLocal(from);
            var r = from as RectTransform;
            if (r != null)
            {
                m_SizeDelta = r.m_SizeDelta;
                m_Pivot = r.m_Pivot;
            }
        }
    }
}
