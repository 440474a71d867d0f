/*
 * Stand-in for Unity's Transform: parent and children, local position and scale, and a rotation
 * about z only. A child's world position applies its parents' scale, rotation and position.
 */
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform mParent;
        private float mAngle;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value); }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            SetParentInternal(p, worldPositionStays);
            PlayerLoop.Refresh(gameObject);
        }

        internal void SetParentInternal(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            float angle = WorldAngle;
            Vector3 scale = lossyScale;
            if (mParent != null)
            {
                mParent.children.Remove(this);
            }
            else
            {
                PlayerLoop.roots.Remove(gameObject);
            }
            mParent = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            else if (gameObject.inScene)
            {
                PlayerLoop.roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                mAngle = angle - (p == null ? 0 : p.WorldAngle);
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                position = pos;
            }
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var part in path.Split('/'))
            {
                current = current.children.Find(c => c.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place, because only children of a parent are reordered.
            // Unity's SetSiblingIndex also reorders root objects in the scene.
            var list = mParent != null ? mParent.children : null;
            if (list == null) return;
            list.Remove(this);
            list.Insert(System.Math.Min(index, list.Count), this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
            set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = mParent == null ? Vector3.one : mParent.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        private float WorldAngle { get { return mAngle + (mParent == null ? 0 : mParent.WorldAngle); } }

        public Vector3 localEulerAngles
        {
            get { return new Vector3(0, 0, Normalize(mAngle)); }
            set { mAngle = value.z; }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, Normalize(WorldAngle)); }
            set { mAngle = value.z - (mParent == null ? 0 : mParent.WorldAngle); }
        }

        public Vector3 right
        {
            get { return Rotate(Vector3.right, WorldAngle); }
            set { eulerAngles = new Vector3(0, 0, Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = Rotate(new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z), mAngle) + localPosition;
            return mParent == null ? q : mParent.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (mParent != null) p = mParent.InverseTransformPoint(p);
            Vector3 q = Rotate(p - localPosition, -mAngle);
            return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
        }

        private static Vector3 Rotate(Vector3 v, float degrees)
        {
            double rad = degrees * System.Math.PI / 180.0;
            double c = System.Math.Cos(rad), s = System.Math.Sin(rad);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }

        private static float Normalize(float degrees)
        {
            degrees %= 360f;
            return degrees < 0 ? degrees + 360f : degrees;
        }

        private static float Div(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }
    }
}
