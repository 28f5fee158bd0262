// Stand-in for Unity's uGUI UnityEngine.EventSystems.IBeginDragHandler (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
}
