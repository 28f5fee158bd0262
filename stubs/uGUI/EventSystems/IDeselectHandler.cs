// Stand-in for Unity's uGUI UnityEngine.EventSystems.IDeselectHandler (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }
}
