// Stand-in for Unity's uGUI UnityEngine.UI.Dropdown (the engine is the host and is not rebuilt here).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A list of text options and the index chosen: setting the value clamps it to the options and
    /// raises onValueChanged, and the caption text shows the chosen option. The list itself is not
    /// built here.
    /// </summary>
    public class Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private Text m_CaptionText;
        [SerializeField] private int m_Value;
        [SerializeField] private List<string> m_Options = new List<string>();
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        protected Dropdown()
        {
        }

        public DropdownEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        public int value
        {
            get => m_Value;
            set => Set(value);
        }

        public void SetValueWithoutNotify(int input)
        {
            Set(input, false);
        }

        private void Set(int value, bool sendCallback = true)
        {
            if (value == m_Value || m_Options.Count == 0)
                return;
            m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
            RefreshShownValue();
            if (sendCallback)
                m_OnValueChanged.Invoke(m_Value);
        }

        private void RefreshShownValue()
        {
            if (m_CaptionText != null)
                m_CaptionText.text = m_Options.Count > 0 && m_Value < m_Options.Count ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)] : "";
        }

        public void AddOptions(List<string> options)
        {
            m_Options.AddRange(options);
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        /// <summary>Opens the option list; the list is not built in the stand-in, so nothing is shown.</summary>
        public void Show()
        {
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Show();
        }
    }
}
