// Stand-in for Unity's uGUI UnityEngine.EventSystems.IPointerExitHandler (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
