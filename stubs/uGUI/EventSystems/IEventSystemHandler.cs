// Stand-in for Unity's uGUI UnityEngine.EventSystems.IEventSystemHandler (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
