// Stand-in for Unity's Transform and RectTransform: the hierarchy and positions (world = parent's TRS applied to local).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        /// <summary>
        /// Only a setter exists here; Unity's localEulerAngles can also be read.
        /// </summary>
        public Vector3 localEulerAngles { set { localRotation = Quaternion.Euler(value); } }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            for (Transform t = p; t != null; t = t.parentT) if (t == this) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                position = pos;
            }
            if (gameObject != null) Engine.Refresh(gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            if (parentT != null) Move(parentT.children, this, index);
            else { Engine.objects.Remove(gameObject); Engine.objects.Insert(Math.Max(0, Math.Min(index, Engine.objects.Count)), gameObject); }
        }
        public void SetAsLastSibling() { SetSiblingIndex(parentT == null ? Engine.objects.Count : parentT.children.Count); }
        static void Move(List<Transform> list, Transform t, int index)
        {
            list.Remove(t);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), t);
        }

        internal virtual void CopyFrom(Transform o)
        {
            localPosition = o.localPosition; localRotation = o.localRotation; localScale = o.localScale;
        }
    }

    // anchoredPosition is the local x/y (anchors and pivot taken as centred).
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Here offsetMin and offsetMax are plain stored values. In Unity they are derived from the
        /// anchors, sizeDelta, pivot and anchoredPosition, and setting them changes those.
        /// </summary>
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        internal override void CopyFrom(Transform o)
        {
            base.CopyFrom(o);
            if (o is RectTransform r) { sizeDelta = r.sizeDelta; pivot = r.pivot; anchorMin = r.anchorMin; anchorMax = r.anchorMax; offsetMin = r.offsetMin; offsetMax = r.offsetMax; }
        }
    }
}
