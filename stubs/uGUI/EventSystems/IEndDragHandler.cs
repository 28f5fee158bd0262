// Stand-in for Unity's uGUI UnityEngine.EventSystems.IEndDragHandler (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
