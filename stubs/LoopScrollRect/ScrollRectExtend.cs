// Stand-in for the LoopScrollRect plug-in's UnityEngine.UI.ScrollRectExtend, the scroll base of its loop lists, a Unity UI plug-in (the engine is the host and is not rebuilt here).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// The scrolling part of a loop list: its content and viewport, the axes it moves along, and a
    /// drag that moves the content with the pointer, raising onValueChanged and onDrag.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class ScrollRectExtend : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private ScrollRect.ScrollRectEvent m_OnValueChanged = new ScrollRect.ScrollRectEvent();

        /// <summary>Raised with each drag event the list receives.</summary>
        public Action<PointerEventData> onDrag;

        private Vector2 m_PointerStartPosition;
        private Vector2 m_ContentStartPosition;
        private bool m_Dragging;

        public RectTransform content
        {
            get => m_Content;
            set => m_Content = value;
        }

        public RectTransform viewport
        {
            get => m_Viewport;
            set => m_Viewport = value;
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

        public ScrollRect.ScrollRectEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
                return;
            m_PointerStartPosition = eventData.position;
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        /// <summary>Moves the content with the pointer along the enabled axes and raises onDrag.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive())
                return;
            var position = m_ContentStartPosition + (eventData.position - m_PointerStartPosition);
            var anchored = m_Content.anchoredPosition;
            if (m_Horizontal)
                anchored.x = position.x;
            if (m_Vertical)
                anchored.y = position.y;
            if (anchored != m_Content.anchoredPosition)
            {
                m_Content.anchoredPosition = anchored;
                m_OnValueChanged.Invoke(anchored);
            }
            onDrag?.Invoke(eventData);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            m_Dragging = false;
        }

        protected override void OnDisable()
        {
            m_Dragging = false;
            base.OnDisable();
        }
    }
}
