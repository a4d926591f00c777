// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// UI transform whose rect and anchoredPosition are computed on each read from the parent
    /// RectTransform's rect, which counts as zero-sized at the origin when the parent is of another
    /// type.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        internal Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 _sizeDelta = new Vector2(100f, 100f);
        internal Vector2 _pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin
        {
            get => _anchorMin;
            set => KeepAnchored(() => _anchorMin = value);
        }

        public Vector2 anchorMax
        {
            get => _anchorMax;
            set => KeepAnchored(() => _anchorMax = value);
        }

        public Vector2 pivot
        {
            get => _pivot;
            set => KeepAnchored(() => _pivot = value);
        }

        public Vector2 sizeDelta
        {
            get => _sizeDelta;
            set => KeepAnchored(() => _sizeDelta = value);
        }

        // The local position is the anchored position plus the point the anchors give in the parent's rect.
        public Vector2 anchoredPosition
        {
            get => (Vector2)_localPosition - AnchorReference();
            set
            {
                var p = value + AnchorReference();
                _localPosition = new Vector3(p.x, p.y, _localPosition.z);
            }
        }

        public Rect rect
        {
            get
            {
                var size = _sizeDelta + Vector2.Scale(ParentSize(), _anchorMax - _anchorMin);
                return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var i = (int)axis;
            var delta = _sizeDelta;
            delta[i] = size - ParentSize()[i] * (_anchorMax[i] - _anchorMin[i]);
            sizeDelta = delta;
        }

        /// <summary>
        /// A null array or one shorter than four throws here, whereas Unity logs an error and
        /// returns.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
            var m = localToWorldMatrix;
            for (var i = 0; i < 4; i++)
            {
                fourCornersArray[i] = m.MultiplyPoint3x4(fourCornersArray[i]);
            }
        }

        private Vector2 ParentSize() => _parent is RectTransform p ? p.rect.size : Vector2.zero;

        private Vector2 AnchorReference()
        {
            if (!(_parent is RectTransform p))
            {
                return Vector2.zero;
            }
            var r = p.rect;
            var anchor = new Vector2(Mathf.LerpUnclamped(_anchorMin.x, _anchorMax.x, _pivot.x), Mathf.LerpUnclamped(_anchorMin.y, _anchorMax.y, _pivot.y));
            return r.min + Vector2.Scale(anchor, r.size);
        }

        // Unity keeps the anchored positions of this rect and the rects under it when a rect changes.
        private void KeepAnchored(System.Action change)
        {
            var saved = new List<KeyValuePair<RectTransform, Vector2>>();
            Save(this, saved);
            change();
            foreach (var pair in saved)
            {
                pair.Key.anchoredPosition = pair.Value;
            }
        }

        private static void Save(RectTransform rt, List<KeyValuePair<RectTransform, Vector2>> saved)
        {
            saved.Add(new KeyValuePair<RectTransform, Vector2>(rt, rt.anchoredPosition));
            foreach (var child in rt._children)
            {
                if (child is RectTransform c)
                {
                    Save(c, saved);
                }
            }
        }
    }
}
