// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy, local and world position, scale and rotation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTrans;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        internal void CopyTreeFrom(Transform old)
        {
            localPosition = old.localPosition; localScale = old.localScale; localRotation = old.localRotation;
            parentTrans = old.parentTrans;
            if (parentTrans != null) parentTrans.children[parentTrans.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (var c in children) c.parentTrans = this;
        }

        public Transform parent { get { return parentTrans; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTrans) return;
            Vector3 pos = position; Vector3 scale = lossyScale; Quaternion rot = rotation;
            var before = Engine.ActiveStates(gameObject);
            if (parentTrans != null) parentTrans.children.Remove(this);
            parentTrans = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                rotation = rot;
                position = pos;
            }
            Engine.ActiveChanged(before);
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public Transform root { get { var t = this; while (t.parentTrans != null) t = t.parentTrans; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        /// <summary>
        /// With no parent this stub returns 0; Unity returns the index among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() { return parentTrans == null ? 0 : parentTrans.children.IndexOf(this); }
        /// <summary>
        /// With no parent this stub does nothing, while Unity reorders the scene's root objects;
        /// with a parent, an index past the end is clamped to the last place, as in Unity.
        /// </summary>
        public void SetSiblingIndex(int index) { if (parentTrans == null) return; parentTrans.children.Remove(this); parentTrans.children.Insert(Mathf.Clamp(index, 0, parentTrans.children.Count), this); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 lossyScale
        {
            get { return parentTrans == null ? localScale : Vector3.Scale(parentTrans.lossyScale, localScale); }
        }
        public Vector3 position
        {
            get { return parentTrans == null ? localPosition : parentTrans.TransformPoint(localPosition); }
            set { localPosition = parentTrans == null ? value : parentTrans.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentTrans == null ? localRotation : parentTrans.rotation * localRotation; }
            set { localRotation = parentTrans == null ? value : Quaternion.Inverse(parentTrans.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchorMin, anchorMax, pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Here anchoredPosition3D and anchoredPosition are simply localPosition, with anchors and
        /// pivot ignored; Unity measures them from the anchor reference point.
        /// </summary>
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Vector2 anchoredPosition { get { return new Vector2(localPosition.x, localPosition.y); } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        /// <summary>
        /// This stub builds rect from sizeDelta and pivot alone; Unity adds the anchor spread times
        /// the parent's size, so the two agree only when anchorMin equals anchorMax.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
    }
}
