// Stands in for Unity's Transform and RectTransform: the hierarchy (parent, ordered children, "a/b"
// lookups) and position/rotation/scale through the parent chain. A RectTransform's anchoredPosition
// is its local x/y (anchors and pivot at the centre); sizeDelta is a stored size.
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] internal Vector3 localPos;
        [SerializeField] internal Quaternion localRot = Quaternion.identity;
        [SerializeField] internal Vector3 scale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }

        public Vector3 position
        {
            get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
            set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
            set { localRot = parentTr == null ? value : Inverse(parentTr.rotation) * value; }
        }

        internal Vector3 LossyScale => parentTr == null ? scale : Mul(parentTr.LossyScale, scale);

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPos + localRot * Mul(scale, p);
            return parentTr == null ? v : parentTr.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTr != null) p = parentTr.InverseTransformPoint(p);
            Vector3 v = Inverse(localRot) * new Vector3(p.x - localPos.x, p.y - localPos.y, p.z - localPos.z);
            return new Vector3(Div(v.x, scale.x), Div(v.y, scale.y), Div(v.z, scale.z));
        }

        public Transform parent
        {
            get { return parentTr; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTr) return;
            Vector3 pos = position, lossy = LossyScale;
            Quaternion rot = rotation;
            bool was = go.ActiveInHierarchy;
            if (parentTr != null) parentTr.children.Remove(this);
            else World.roots.Remove(go);
            parentTr = p;
            if (p != null) { p.children.Add(this); go.asset = false; }
            else if (!go.asset) World.roots.Add(go);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                scale = p == null ? lossy : Div(lossy, p.LossyScale);
            }
            World.ActivityChanged(go, was);
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = World.Child(t, part);
                if (next == null && t.go.auto && !t.go.seal) next = World.NewChild(t.go, part).tr;
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) => Find(name);

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetAsFirstSibling()
        {
            // A root object keeps its place here, unlike Unity, which also reorders root objects
            // among the scene's roots.
            if (parentTr == null) return;
            parentTr.children.Remove(this);
            parentTr.children.Insert(0, this);
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentTr) if (t == p) return true;
            return false;
        }

        internal Transform Root() => parentTr == null ? this : parentTr.Root();

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
        static float Div(float a, float b) => b == 0f ? 0f : a / b;
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal RectTransform() { }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPos.x, localPos.y); }
            set { localPos = new Vector3(value.x, value.y, localPos.z); }
        }

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        public Rect rect => new Rect(-m_SizeDelta.x / 2f, -m_SizeDelta.y / 2f, m_SizeDelta.x, m_SizeDelta.y);

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            float w = m_SizeDelta.x / 2f, h = m_SizeDelta.y / 2f;
            fourCornersArray[0] = TransformPoint(new Vector3(-w, -h, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(-w, h, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(w, h, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(w, -h, 0f));
        }
    }
}
