/*
 * A handle to one reference held in an IAssetPool: it fetches the asset by id and gives the
 * reference back once through Release.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Utils
{
    public struct AssetPoolItem
    {
        private uint mID;
        private Utils.IAssetPool mPool;

        public AssetPoolItem(uint id, Utils.IAssetPool pool)
        {
            mID = id;
            mPool = pool;
        }

        public async UniTask<T> GetAssetAsync<T>(CancellationToken cancellation) where T : UnityEngine.Object
        {
            if(mPool == null)
            {
                return null;
            }
            return await mPool.GetAssetAsync<T>(mID, cancellation);
        }

        public bool IsValid => mPool != null;

        /// <summary>
        /// As a struct, each copy keeps its own mPool, so releasing each of two copies releases two
        /// references.
        /// </summary>
        public void Release()
        {
            var pool = mPool;
            if(pool != null)
            {
                mPool = null;
                pool.Release(mID);
            }
        }
    }
}
