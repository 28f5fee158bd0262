// Stand-in for Unity's uGUI UnityEngine.UI.Scrollbar (the engine is the host and is not rebuilt here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>A scroll position from 0 to 1 and the handle's size; setting the value raises onValueChanged.</summary>
    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [Range(0f, 1f)] [SerializeField] private float m_Value;
        [Range(0f, 1f)] [SerializeField] private float m_Size = 0.2f;
        [SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

        protected Scrollbar()
        {
        }

        public float value
        {
            get => m_Value;
            set => Set(value);
        }

        public float size
        {
            get => m_Size;
            set => m_Size = Mathf.Clamp01(value);
        }

        public ScrollEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        private void Set(float input, bool sendCallback = true)
        {
            var newValue = Mathf.Clamp01(input);
            if (m_Value == newValue)
                return;
            m_Value = newValue;
            if (sendCallback)
                m_OnValueChanged.Invoke(newValue);
        }

        public virtual void SetValueWithoutNotify(float input)
        {
            Set(input, false);
        }
    }
}
