// Stand-in for Unity's uGUI UnityEngine.EventSystems.EventTrigger (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The component that inspector-set event entries hang on. The project only requires it on
    /// objects (RequireComponent) and registers its handlers through its own listeners.
    /// </summary>
    public class EventTrigger : MonoBehaviour
    {
    }
}
