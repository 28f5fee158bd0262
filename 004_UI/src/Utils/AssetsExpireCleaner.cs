/*
 * Shares loaded assets by path with reference counts: Acquire hands out an AssetPoolItem and
 * starts a load on first use, and each Release lowers the count. At zero the id goes into
 * ExpireQueue with a deadline of GameTime.Time plus CleanDelay. HandleExpire, the callback given
 * to the queue, then drops the entry and unloads the path, unless an Acquire in between took the
 * id back out of the queue. The two dictionaries map path to id and id to state, and they are
 * always changed together.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Timer;
using GARBEZO;

namespace Utils
{
    public class AssetsExpireCleaner : IAssetPool
    {
        private enum LoadState : byte
        {
            NONE = 0,
            LOADING = 1,
            LOADED = 2,

        }

        private class AssetInfo
        {
            public string assetPath;
            public UnityEngine.Object asset;
            public int refCount;
            public LoadState loadState;

            public AssetInfo(string assetPath, int refCount, LoadState loadState)
            {
                this.assetPath = assetPath;
                this.refCount = refCount;
                this.loadState = loadState;
            }

            public void SetAsset(UnityEngine.Object o)
            {
                this.asset = o;
                this.loadState = LoadState.LOADED;
            }
        }

        /// <summary>
        /// Clear does not reset ids, so a handle from before Clear finds no entry instead of naming
        /// a newer one.
        /// </summary>
        private uint mNextID;
        private readonly Dictionary<string, uint> AssetPath2IDs = new Dictionary<string, uint>();
        private readonly Dictionary<uint, AssetInfo> AssetInfos = new Dictionary<uint, AssetInfo>();
        private readonly long CleanDelay;
        private readonly ExpireQueue<uint> ExpireQueue;

        public AssetsExpireCleaner(long cleanDelay, ITimerManager timer, int capacity = 32)
        {
            this.CleanDelay = cleanDelay;
            ExpireQueue = new ExpireQueue<uint>(HandleExpire,timer, capacity);
        }

        public AssetPoolItem Acquire<T>(string assetPath) where T : UnityEngine.Object
        {
            AssetInfo assetInfo;
            uint id;
            if(AssetPath2IDs.TryGetValue(assetPath, out id))
            {
                assetInfo = AssetInfos[id];
                assetInfo.refCount += 1;
                // A count back above zero cancels a pending expiry, and an entry still loading is
                // shared as is, with no second load.
                if(ExpireQueue.CheckIsIn(id))
                {
                    ExpireQueue.Pop(id);
                }
            }
            else
            {
                id = mNextID++;
                AssetPath2IDs.Add(assetPath, id);
                assetInfo = new AssetInfo(assetPath, 1, LoadState.LOADING);
                AssetInfos.Add(id, assetInfo);
                LoadAssetAsync<T>(id, assetPath).Forget();
            }
            return new Utils.AssetPoolItem(id, this);
        }

        /// <summary>
        /// Preload entries start at refCount 0, so they stay only until loading ends and the delay
        /// then passes, unless they are acquired first.
        /// </summary>
        public void Preload<T>(string assetPath) where T : UnityEngine.Object
        {
            uint id;
            if(AssetPath2IDs.TryGetValue(assetPath, out id))
            {
                return;
            }
            id = mNextID++;
            AssetPath2IDs.Add(assetPath, id);
            var assetInfo = new AssetInfo(assetPath, 0, LoadState.LOADING);
            AssetInfos.Add(id, assetInfo);
            LoadAssetAsync<T>(id, assetPath).Forget();
        }

        public void Clear()
        {
            ExpireQueue.Clear();
            AssetPath2IDs.Clear();
            // Every entry is unloaded, including ones still loading; those loads later find no
            // entry and store nothing.
            foreach(var item in AssetInfos.Values)
            {
                GARBEZO.ResourceMgr.Unload(item.assetPath);
            }
            AssetInfos.Clear();
        }

        async UniTask<T> IAssetPool.GetAssetAsync<T>(uint id, CancellationToken cancellation)
        {
            AssetInfo assetInfo;
            // Polls once per frame until the load finishes; it returns null if the entry is
            // removed meanwhile, and also null if the asset is not a T.
            while(true)
            {
                if(!AssetInfos.TryGetValue(id, out assetInfo))
                {
                    return null;                    //对象已释放
                }
                if(assetInfo.loadState == LoadState.LOADED)
                {
                    break;      //加载完成
                }
                //等待加载完成
                await UniTask.NextFrame(cancellation, false);
            }
            return assetInfo.asset as T;
        }

        void Utils.IAssetPool.Release(uint id)
        {
            AssetInfo assetInfo;
            if(!AssetInfos.TryGetValue(id, out assetInfo))
            {
                GARBEZO.D.I?.ErrorFormat("Can't find asset id '{0}' to release", id);
                return;
            }
            // Preloaded entries have refCount 0, so releasing one that was never acquired lands
            // here.
            if(assetInfo.refCount < 1)
            {
                GARBEZO.D.I?.ErrorFormat("Asset '{0}' refCount is {1}, can't release", assetInfo.assetPath, assetInfo.refCount);
                return;
            }
            --assetInfo.refCount;
            if(assetInfo.refCount == 0)
            {
                // Example: with CleanDelay 5000 and GameTime.Time 100000, the id is queued with
                // deadline 105000.
                var deadline = GameTime.Time + CleanDelay;
                ExpireQueue.Put(deadline, id);
            }
        }

        void HandleExpire(uint id)
        {
            AssetInfo assetInfo;
            if(!AssetInfos.TryGetValue(id, out assetInfo))
            {
                GARBEZO.D.I?.ErrorFormat("Can't find asset id '{0}' to expire", id);
                return;
            }
            // An entry that is counted again is kept; only unreferenced entries are unloaded.
            if(assetInfo.refCount != 0)
            {
                GARBEZO.D.I?.ErrorFormat("Asset '{0}' refCount is {1}, can't expire", assetInfo.assetPath, assetInfo.refCount);
                return;
            }
            AssetInfos.Remove(id);
            var assetPath = assetInfo.assetPath;
            AssetPath2IDs.Remove(assetPath);
            GARBEZO.ResourceMgr.Unload(assetPath);
        }

        async UniTaskVoid LoadAssetAsync<T>(uint id, string assetPath) where T : UnityEngine.Object
        {
            var asset = await GARBEZO.ResourceMgr.LoadResourceAsync<T>(assetPath);
            if(AssetInfos.TryGetValue(id, out var assetInfo))
            {
                assetInfo.SetAsset(asset);
                // An entry released to zero while still loading is already queued, so the check
                // avoids adding it twice; a preloaded entry is queued here for the first time.
                if(assetInfo.refCount == 0 && !ExpireQueue.CheckIsIn(id))
                {
                    var deadline = GameTime.Time + CleanDelay;
                    ExpireQueue.Put(deadline, id);
                }
            }
        }
    }
}
