// Stand-in for Unity's uGUI UnityEngine.EventSystems.IPointerUpHandler (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
