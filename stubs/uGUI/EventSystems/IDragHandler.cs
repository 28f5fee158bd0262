// Stand-in for Unity's uGUI UnityEngine.EventSystems.IDragHandler (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
