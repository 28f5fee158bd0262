// Stand-in for Unity's uGUI UnityEngine.EventSystems.BaseEventData (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    /// <summary>The data of an event sent through the EventSystem.</summary>
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }
}
