// Stand-in for the LoopScrollRect plug-in's UnityEngine.UI.LoopScrollPrefabSource, a Unity UI plug-in (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>Hands a loop list the cell object for an index, and takes cells back when they leave the list.</summary>
    public interface LoopScrollPrefabSource
    {
        GameObject GetObject(int index);

        void ReturnObject(Transform trans);
    }
}
