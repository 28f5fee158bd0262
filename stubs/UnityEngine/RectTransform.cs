// Stand-in for Unity's UnityEngine.RectTransform (the engine is the host and is not rebuilt here): a Transform with
// anchors, pivot and size; rect and anchored position are worked out from the parent's rect.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Keeps Unity's anchor, pivot and size fields but stores the local position, deriving
    /// anchoredPosition from the parent's current rect. As a result, resizing a parent changes each
    /// child's anchoredPosition and leaves its localPosition fixed, the reverse of the engine. The
    /// Edge and Axis enums have no SetInsetAndSizeFromParentEdge or SetSizeWithCurrentAnchors to
    /// use them here, and driven properties and ForceUpdateRectTransforms are absent.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }

        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal RectTransform() { }


        private Rect ParentRect => m_Parent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);

        // Where the anchors put the pivot in the parent's space, before anchoredPosition is added.
        private Vector2 AnchorReference
        {
            get
            {
                var pr = ParentRect;
                return new Vector2(pr.x + pr.width * Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x),
                                   pr.y + pr.height * Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
            }
        }

        public Vector2 anchoredPosition
        {
            get { var r = AnchorReference; return new Vector2(m_LocalPosition.x - r.x, m_LocalPosition.y - r.y); }
            set { var r = AnchorReference; localPosition = new Vector3(value.x + r.x, value.y + r.y, m_LocalPosition.z); }
        }
        public Vector3 anchoredPosition3D
        {
            get { var a = anchoredPosition; return new Vector3(a.x, a.y, m_LocalPosition.z); }
            set { anchoredPosition = new Vector2(value.x, value.y); m_LocalPosition.z = value.z; }
        }
        public Vector2 anchorMin { get => m_AnchorMin; set => SetAnchors(value, m_AnchorMax); }
        public Vector2 anchorMax { get => m_AnchorMax; set => SetAnchors(m_AnchorMin, value); }

        private void SetAnchors(Vector2 min, Vector2 max)
        {
            if (min == m_AnchorMin && max == m_AnchorMax) return;
            var a = anchoredPosition;
            m_AnchorMin = min;
            m_AnchorMax = max;
            anchoredPosition = a;
            DimensionsChanged();
        }
        public Vector2 pivot { get => m_Pivot; set { var a = anchoredPosition; m_Pivot = value; anchoredPosition = a; } }
        public Vector2 sizeDelta
        {
            get => m_SizeDelta;
            set
            {
                if (m_SizeDelta == value) return;
                m_SizeDelta = value;
                hasChanged = true;
                DimensionsChanged();
            }
        }

        // OnRectTransformDimensionsChange for this rectangle and the stretched children whose size follows it.
        private void DimensionsChanged()
        {
            MonoBehaviour.Send(gameObject, MonoBehaviour.Message.OnRectTransformDimensionsChange);
            foreach (var child in m_Children.ToArray())
                if (child is RectTransform rt && (rt.m_AnchorMin.x != rt.m_AnchorMax.x || rt.m_AnchorMin.y != rt.m_AnchorMax.y)) rt.DimensionsChanged();
        }

        public Rect rect
        {
            get
            {
                var ps = ParentRect.size;
                var size = m_SizeDelta + Vector2.Scale(ps, m_AnchorMax - m_AnchorMin);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
            set
            {
                var offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
            set
            {
                var offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, m_Pivot);
            }
        }



        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }


        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform r)
            {
                m_AnchorMin = r.m_AnchorMin; m_AnchorMax = r.m_AnchorMax; m_Pivot = r.m_Pivot; m_SizeDelta = r.m_SizeDelta;
            }
        }
    }
}
