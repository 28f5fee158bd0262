// Stand-in for Unity's uGUI UnityEngine.EventSystems.IPointerDownHandler (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
