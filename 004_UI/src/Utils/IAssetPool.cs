/*
 * An asset pool that hands out items by asset path, loads assets asynchronously by uint id with
 * cancellation, and releases them by id.
 */
using System.Threading;
using Cysharp.Threading.Tasks;

namespace Utils
{
    /// <summary>
    /// 资源池接口
    /// </summary>
    public interface IAssetPool
    {
        AssetPoolItem Acquire<T>(string assetPath) where T : UnityEngine.Object;

        UniTask<T> GetAssetAsync<T>(uint id, CancellationToken cancellation) where T : UnityEngine.Object;

        void Release(uint id);
    }
}
