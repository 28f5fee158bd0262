using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    /// <summary>
    /// Scrolls a list by a position counted in cells. Dragging over the viewport moves Position by
    /// the dragged distance over one visible cell's share of the viewport (ViewportSize divided by
    /// maxVisibleCellCount), times ScrollSensitivity, kept within 0 and the number of cells that
    /// do not fit (totalCount - maxVisibleCellCount). Each change is passed to OnValueChanged;
    /// subclasses set totalCount and maxVisibleCellCount and lay the cells out from the position.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class StackScroller : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform Viewport;
        public RectTransform Content;
        public ScrollDirection ScrollDirection = ScrollDirection.Horizontal;
        public float ScrollSensitivity = 1f;

        public Action<float> OnValueChanged;

        protected int totalCount;
        protected int maxVisibleCellCount;

        private float mPosition;
        private bool mDragging;

        public float Position => mPosition;

        public float ViewportSize => ScrollDirection == ScrollDirection.Horizontal
            ? Viewport.rect.width
            : Viewport.rect.height;

        /// <summary>
        /// Back to the first cell, without notifying: the callers lay the cells out right after.
        /// </summary>
        public void ResetPosition()
        {
            mPosition = 0f;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            mDragging = eventData.button == PointerEventData.InputButton.Left;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!mDragging || Viewport == null || maxVisibleCellCount <= 0)
            {
                return;
            }

            var delta = ScrollDirection == ScrollDirection.Horizontal ? eventData.delta.x : eventData.delta.y;
            var cellSpan = ViewportSize / maxVisibleCellCount;
            if (cellSpan <= 0f)
            {
                return;
            }

            // Dragging towards the start of the axis brings the later cells in.
            SetPosition(mPosition - delta / cellSpan * ScrollSensitivity);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            mDragging = false;
        }

        private void SetPosition(float position)
        {
            var max = Mathf.Max(0, totalCount - maxVisibleCellCount);
            position = Mathf.Clamp(position, 0f, max);
            if (Mathf.Approximately(position, mPosition))
            {
                return;
            }

            mPosition = position;
            OnValueChanged?.Invoke(mPosition);
        }
    }
}
