// Stand-in for Unity's uGUI UnityEngine.EventSystems.BaseEventData (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    /// <summary>The data of an event sent through the EventSystem.</summary>
    public class BaseEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        /// <summary>Set by Use(); a used event is not handled further.</summary>
        public bool used { get; private set; }

        public void Use()
        {
            used = true;
        }

        public void Reset()
        {
            used = false;
        }

        /// <summary>The object the EventSystem has selected.</summary>
        public GameObject selectedObject
        {
            get => m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null;
            set => m_EventSystem?.SetSelectedGameObject(value, this);
        }
    }
}
