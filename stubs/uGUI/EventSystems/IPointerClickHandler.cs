// Stand-in for Unity's uGUI UnityEngine.EventSystems.IPointerClickHandler (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
