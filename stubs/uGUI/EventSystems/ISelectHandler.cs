// Stand-in for Unity's uGUI UnityEngine.EventSystems.ISelectHandler (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }
}
