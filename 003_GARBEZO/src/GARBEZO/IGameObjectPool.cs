/*
 * Asynchronous GameObject pool contract. Instances are requested by display key or by asset path,
 * each with an int priority that defaults to 0 and an optional cancellation token. Callers hand
 * instances back through Release.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace GARBEZO
{
    public interface IGameObjectPool
    {
        UniTask<GameObject> GetWithDisplayKeyAsync(string displayKey, int priority = 0,
            CancellationToken cancellationToken = default);

        UniTask<GameObject> GetWithAssetPathAsync(string assetPath, int priority = 0,
            CancellationToken cancellationToken = default);

        void Release(GameObject go);
    }
}
