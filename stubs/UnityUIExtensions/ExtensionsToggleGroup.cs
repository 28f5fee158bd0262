// Stand-in for Unity UI Extensions' UnityEngine.UI.ExtensionsToggleGroup, a Unity UI plug-in (the engine is the host and is not rebuilt here).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Keeps at most one of its ExtensionsToggles on, and raises onToggleGroupChanged with whether
    /// any is on whenever one of them changes.
    /// </summary>
    [DisallowMultipleComponent]
    public class ExtensionsToggleGroup : UIBehaviour
    {
        [Serializable]
        public class ToggleGroupEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_AllowSwitchOff;

        private readonly List<ExtensionsToggle> m_Toggles = new List<ExtensionsToggle>();

        public ToggleGroupEvent onToggleGroupChanged = new ToggleGroupEvent();

        protected ExtensionsToggleGroup()
        {
        }

        public bool allowSwitchOff => m_AllowSwitchOff;

        /// <summary>Turns the group's other toggles off; they raise their own events as they change.</summary>
        public void NotifyToggleOn(ExtensionsToggle toggle)
        {
            foreach (var other in m_Toggles.ToArray())
            {
                if (other != toggle && other.IsOn)
                    other.IsOn = false;
            }
        }

        public void NotifyToggleChanged()
        {
            onToggleGroupChanged.Invoke(AnyTogglesOn());
        }

        public void UnregisterToggle(ExtensionsToggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        public void RegisterToggle(ExtensionsToggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
                m_Toggles.Add(toggle);
        }

        public bool AnyTogglesOn()
        {
            return m_Toggles.Find(x => x.IsOn) != null;
        }
    }
}
