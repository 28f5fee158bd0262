// Stand-in for Unity's uGUI UnityEngine.EventSystems.IDropHandler (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }
}
