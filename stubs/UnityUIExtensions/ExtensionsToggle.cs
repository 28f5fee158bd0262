// Stand-in for Unity UI Extensions' UnityEngine.UI.ExtensionsToggle, a Unity UI plug-in (the engine is the host and is not rebuilt here).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// A toggle that reports itself: a click flips IsOn, raises onValueChanged with the state and
    /// onToggleChanged with the toggle, and tells its group.
    /// </summary>
    public class ExtensionsToggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [Serializable]
        public class ToggleEventObject : UnityEvent<ExtensionsToggle>
        {
        }

        [SerializeField] private ExtensionsToggleGroup m_Group;
        [SerializeField] private bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleEventObject onToggleChanged = new ToggleEventObject();

        protected ExtensionsToggle()
        {
        }

        public ExtensionsToggleGroup Group
        {
            get => m_Group;
            set
            {
                if (m_Group != null)
                    m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null && IsActive())
                    m_Group.RegisterToggle(this);
            }
        }

        public bool IsOn
        {
            get => m_IsOn;
            set => Set(value);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Group != null)
                m_Group.RegisterToggle(this);
        }

        protected override void OnDisable()
        {
            if (m_Group != null)
                m_Group.UnregisterToggle(this);
            base.OnDisable();
        }

        /// <summary>
        /// No checkmark graphic is shown or faded on change here, unlike the library's toggle.
        /// </summary>
        private void Set(bool value, bool sendCallback = true)
        {
            if (m_IsOn == value)
                return;
            m_IsOn = value;
            if (m_Group != null && IsActive() && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this);
            }
            if (sendCallback)
            {
                onValueChanged.Invoke(m_IsOn);
                onToggleChanged.Invoke(this);
            }
            if (m_Group != null)
                m_Group.NotifyToggleChanged();
        }

        /// <summary>
        /// Only a left click flips the state here. The library's toggle also flips on a submit
        /// event, which this stub does not handle.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
                return;
            IsOn = !IsOn;
        }
    }
}
