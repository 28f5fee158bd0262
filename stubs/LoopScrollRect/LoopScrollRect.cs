// Stand-in for the LoopScrollRect plug-in's UnityEngine.UI.LoopScrollRect, a Unity UI plug-in (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>A loop list whose cells come from prefabSource and whose data comes from dataSource.</summary>
    public abstract class LoopScrollRect : LoopScrollRectBase
    {
        [HideInInspector] [System.NonSerialized] public LoopScrollPrefabSource prefabSource;

        [HideInInspector] [System.NonSerialized] public LoopScrollDataSource dataSource;

        protected override GameObject GetFromTempPool(int itemIdx)
        {
            return prefabSource?.GetObject(itemIdx);
        }

        protected override void ReturnToTempPool(Transform trans)
        {
            if (prefabSource != null)
                prefabSource.ReturnObject(trans);
            else
                Destroy(trans.gameObject);
        }

        protected override void ProvideData(Transform transform, int index)
        {
            dataSource?.ProvideData(transform, index);
        }
    }
}
