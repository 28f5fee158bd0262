// Stand-in for Unity's uGUI UnityEngine.UI.ScrollRect (the engine is the host and is not rebuilt here).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Scrolls its content inside the viewport: a drag moves the content along the enabled axes,
    /// and the normalized position (0 = left / bottom, 1 = right / top) is kept, moves the content
    /// when the content is larger than the view, and raises onValueChanged when it changes.
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private bool m_Inertia = true;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
        private Vector2 m_PointerStartPosition;
        private Vector2 m_ContentStartPosition;
        private bool m_Dragging;

        protected ScrollRect()
        {
        }

        public RectTransform content
        {
            get => m_Content;
            set => m_Content = value;
        }

        public bool horizontal
        {
            get => m_Horizontal;
            set => m_Horizontal = value;
        }

        public bool vertical
        {
            get => m_Vertical;
            set => m_Vertical = value;
        }

        /// <summary>
        /// The value is only kept. With no velocity here, the content stops where the drag leaves
        /// it, while Unity keeps it gliding and slowing when inertia is on.
        /// </summary>
        public bool inertia
        {
            get => m_Inertia;
            set => m_Inertia = value;
        }

        public RectTransform viewport
        {
            get => m_Viewport;
            set => m_Viewport = value;
        }

        protected RectTransform viewRect => m_Viewport != null ? m_Viewport : (RectTransform)transform;

        public ScrollRectEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        public Vector2 normalizedPosition
        {
            get => m_NormalizedPosition;
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get => m_NormalizedPosition.x;
            set => SetNormalizedPosition(value, 0);
        }

        public float verticalNormalizedPosition
        {
            get => m_NormalizedPosition.y;
            set => SetNormalizedPosition(value, 1);
        }

        /// <summary>The length of the content that the view cannot show along an axis.</summary>
        private float HiddenLength(int axis)
        {
            if (m_Content == null)
                return 0f;
            return Mathf.Max(0f, m_Content.rect.size[axis] - viewRect.rect.size[axis]);
        }

        /// <summary>Keeps the position along one axis and places the content there.</summary>
        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            var hidden = HiddenLength(axis);
            if (m_Content != null && hidden > 0f)
            {
                var anchored = m_Content.anchoredPosition;
                anchored[axis] = axis == 0 ? -value * hidden : (1f - value) * hidden;
                m_Content.anchoredPosition = anchored;
            }
            // Unity works the position out from the content's bounds when it is read; this stub
            // stores the value given, even when the content fits the view and stays put.
            if (Mathf.Approximately(m_NormalizedPosition[axis], value))
                return;
            m_NormalizedPosition[axis] = value;
            // The event fires at once here; Unity raises it in LateUpdate once the content has
            // moved.
            m_OnValueChanged.Invoke(m_NormalizedPosition);
        }

        /// <summary>Works the normalized position out again from where the content now is.</summary>
        private void UpdateNormalizedFromContent()
        {
            var changed = false;
            for (var axis = 0; axis < 2; axis++)
            {
                var hidden = HiddenLength(axis);
                if (hidden <= 0f)
                    continue;
                var position = m_Content.anchoredPosition[axis];
                var value = axis == 0 ? -position / hidden : 1f - position / hidden;
                if (Mathf.Approximately(m_NormalizedPosition[axis], value))
                    continue;
                m_NormalizedPosition[axis] = value;
                changed = true;
            }
            if (changed)
                m_OnValueChanged.Invoke(m_NormalizedPosition);
        }

        protected override void OnDisable()
        {
            m_Dragging = false;
            base.OnDisable();
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
                return;
            m_PointerStartPosition = eventData.position;
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive())
                return;
            // Screen movement is used as it is, with no conversion into the view's local space and
            // no elastic or clamped limits, unlike Unity.
            var position = m_ContentStartPosition + (eventData.position - m_PointerStartPosition);
            var anchored = m_Content.anchoredPosition;
            if (m_Horizontal)
                anchored.x = position.x;
            if (m_Vertical)
                anchored.y = position.y;
            m_Content.anchoredPosition = anchored;
            UpdateNormalizedFromContent();
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            m_Dragging = false;
        }
    }
}
