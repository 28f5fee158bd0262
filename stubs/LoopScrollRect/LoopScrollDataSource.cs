// Stand-in for the LoopScrollRect plug-in's UnityEngine.UI.LoopScrollDataSource, a Unity UI plug-in (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>Fills a loop list's cell with the data of an index.</summary>
    public interface LoopScrollDataSource
    {
        void ProvideData(Transform transform, int idx);
    }
}
