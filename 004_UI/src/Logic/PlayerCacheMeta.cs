/*
 * Keeps a client-side cache of player info keyed by player id, and fetches entries that are
 * missing, stale or asked for with specific keys from the server. GetPlayerCachesAsync decides
 * which ids need a GetPlayerCacheReq and sends at most one request per call. It then parks a
 * completion source in mPlayerCacheTasks under the incremented request id. OnGetPlayerCacheAck
 * stores the returned entries, clears the in-flight marks in mReqPlayerIds and completes each
 * parked task whose ids are now all answered or cached. The single-id helpers wrap
 * GetPlayerCachesAsync and take its first result, and OnDestroy completes every parked task with
 * null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Pool;
using GARBEZO;
using alteria;

namespace Logic
{
    [Order(9998)]
    public sealed class PlayerCacheMeta : PlayerMetaBase
    {
        /// <summary>
        /// Incremented before each send, starting at 1 for the first call; the value tags the
        /// outgoing request and keys the parked task.
        /// </summary>
        private int mReqId;
        /// <summary>
        /// Once OnDestroy sets this, GetPlayerCachesAsync returns null instead of parking a task
        /// that no ack would complete.
        /// </summary>
        private bool mIsDestroyed;
        
        public override void OnDestroy()
        {
            mIsDestroyed = true;
            // Parked callers are resumed with null rather than left awaiting, and the single-id
            // wrappers then also return null.
            foreach (var task in mPlayerCacheTasks)
            {
                task.Value.task.TrySetResult(null);
            }
            mPlayerCacheTasks.Clear();
        }
        
        public PlayerCacheInfoNew GetLocalPlayerCache(long playerId)
        {
            // Reads only what is already cached, with no staleness check and no request; an
            // unknown id yields null.
            return mPlayerCaches.GetValueOrDefault(playerId);
        }
        
        public async UniTask<PlayerCacheInfoNew> GetPlayerVisitCacheAsync(long playerId, bool skipCheckSeaArea  = false,
            CancellationToken cancellationToken = default)
        {
            var playerIds = new HashSet<long>(){playerId};
            // A non-empty key set forces a fresh request tied to its own request id, even when a
            // cached entry already exists.
            var caches = await GetPlayerCachesAsync(playerIds, specialCacheKeys: new HashSet<string> {"visitInfo"},
                skipCheckSeaArea: skipCheckSeaArea, cancellationToken: cancellationToken);
            // Null when the meta is destroyed; the single element can itself be null when the
            // server answered this id without data.
            return caches?.FirstOrDefault();
        }
        
        public async UniTask<PlayerCacheInfoNew> GetPlayerHeroStickerCacheAsync(long playerId, bool skipCheckSeaArea  = false,
            CancellationToken cancellationToken = default)
        {
            var playerIds = new HashSet<long>(){playerId};
            var caches = await GetPlayerCachesAsync(playerIds, specialCacheKeys: new HashSet<string> {"heroStickerInfo", "basicInfo"},
                skipCheckSeaArea: skipCheckSeaArea, cancellationToken: cancellationToken);
            return caches?.FirstOrDefault();
        }
        
        public async UniTask<PlayerCacheInfoNew> GetPlayerCacheAsync(long playerId, HashSet<string> specialCacheKeys = null, bool skipCheckSeaArea  = false,
            CancellationToken cancellationToken = default)
        {
            var playerIds = new HashSet<long>(){playerId};
            var caches = await GetPlayerCachesAsync(playerIds, specialCacheKeys: specialCacheKeys, skipCheckSeaArea: skipCheckSeaArea, cancellationToken: cancellationToken);
            return caches?.FirstOrDefault();
        }


        /// <summary>
        /// Resolves with one entry per waited id, and ids outside the accepted range are dropped.
        /// Concurrent calls for the same ids share one request, because later callers wait on the
        /// in-flight ack instead of sending again.
        /// </summary>
        public async UniTask<IReadOnlyList<PlayerCacheInfoNew>> GetPlayerCachesAsync(HashSet<long> playerIds, HashSet<string> specialCacheKeys = null, bool skipCheckSeaArea  = false,
            CancellationToken cancellationToken = default)
        {
            if (mIsDestroyed)
            {
                D.I?.Error("PlayerCacheMeta is destroyed, cannot get player caches.", true);
                return null;
            }
            
            // Pruning runs first, so an evicted entry is treated as missing below and requested
            // again.
            ClearExpireCaches();
            GetPlayerCacheReq req = null;
            var haveReqCount = 0;
            var waitPlayerIds = new HashSet<long>();
            foreach (var playerId in playerIds)
            {
                // Only ids from 10000 up to int.MaxValue are accepted; 9999, for example, is
                // logged and left out of both the request and the wait set.
                if (playerId > int.MaxValue || playerId < 10000)
                {
                    D.I?.ErrorFormat("GetPlayerCachesAsync playerCache is null playerId:{0}", playerId);
                    TraceExceptionUtils.TraceWithCaptureStacktrace("ShowPlayerBasicCacheInfoAsync playerCache is null", false);
                    continue;
                }
                waitPlayerIds.Add(playerId);

                // With specific keys, every valid id is requested, bypassing the in-flight and
                // freshness checks below.
                if (specialCacheKeys?.Count > 0)
                {
                    req ??= new GetPlayerCacheReq();
                    req.playerIDs.Add(playerId);
                }
                else
                {
                    // An id already requested by an earlier call is not sent again; haveReqCount
                    // stops this call from returning early, so it waits for that ack instead.
                    if (mReqPlayerIds.Contains(playerId))
                    {
                        haveReqCount++;
                        continue;
                    }
                    //缓存不存在
                    if (!mPlayerCaches.ContainsKey(playerId))
                    {
                        req ??= new GetPlayerCacheReq();
                        req.playerIDs.Add(playerId);
                        continue;
                    }
                    
                    
                    //缓存过期
                    var updateTime = mCacheUpdateTimes.GetValueOrDefault(playerId);
                    // Entries older than 29700 on GameTime.Time are refetched: an entry updated at
                    // 100000 and read at 130000 gives 30000, which triggers a request.
                    if (GameTime.Time - updateTime > 29700)
                    {
                        req ??= new GetPlayerCacheReq();
                        req.playerIDs.Add(playerId);
                        continue;
                    }
                }
            }
            
            // Nothing to send and nothing in flight means every valid id is cached, so the cached
            // entries are returned at once; invalid ids that are not cached are simply absent from
            // the result.
            if (req is null && haveReqCount == 0)
            {
                var List = new List<PlayerCacheInfoNew>(playerIds.Count);
                foreach (var playerId1 in playerIds)
                {
                    if (mPlayerCaches.TryGetValue(playerId1, out var cache))
                    {
                        List.Add(cache);
                    }
                }
                
                // 已经缓存了所有的数据，直接返回
                return List;
            }
            
            // 发送请求
            mReqId++;
            // req is null here when every id needing data is already in flight; the call then only
            // parks a task.
            if (req is not null)
            {
                var maxCount = 100;
                // A request carries at most 100 ids: with 130 ids, the last 30 are cut from this
                // request.
                if (req.playerIDs.Count > maxCount)
                {
                    D.I?.Error($"GetPlayerCachesAsync {req.playerIDs.Count} > {maxCount}", true);
                    req.playerIDs.RemoveRange(maxCount, req.playerIDs.Count - maxCount);
                }
                req.reqID = mReqId;
                req.skipCheckSeaArea = skipCheckSeaArea;
                // Marking these ids as in flight lets concurrent calls count them in haveReqCount
                // instead of sending a duplicate request.
                mReqPlayerIds.UnionWith(req.playerIDs);
                if (specialCacheKeys is not null)
                {
                    req.cacheKeys.AddRange(specialCacheKeys);
                }
                
                SendGameMsg(req);
            }

            var playerCacheTask = new PlayerCacheTask()
            {
                task = new UniTaskCompletionSource<IReadOnlyList<PlayerCacheInfoNew>>(),
                playerIds = waitPlayerIds
            };

            // Reaching this branch implies req is non-null, since the special-key path never
            // increments haveReqCount. The task then waits only for its own request's ack and only
            // for the ids actually sent after truncation.
            if (specialCacheKeys?.Count > 0)
            {
                playerCacheTask.waitReqID = mReqId; // 特殊更新最新的数据
                playerCacheTask.playerIds = new HashSet<long>(req.playerIDs);
            }
            
            // Without a waitReqID, the task completes on whichever ack first leaves all its ids
            // answered or cached.
            mPlayerCacheTasks[mReqId] = playerCacheTask;

            // Cancellation ends only this await; the parked task stays in mPlayerCacheTasks until
            // an ack or OnDestroy completes it.
            if (cancellationToken != CancellationToken.None)
            {
                return await playerCacheTask.task.Task.AttachExternalCancellation(cancellationToken);
            }
            else
            {
                return await playerCacheTask.task.Task;
            }
        }
        
        /// <summary>
        /// Evicts entries not updated within 30 * 1000 of GameTime.Time, but only once more than
        /// 500 players are cached; at 500 or fewer, nothing is removed.
        /// </summary>
        private void ClearExpireCaches()
        {
            if (mPlayerCaches.Count == 0 || mPlayerCaches.Count <= 500)
            {
                return;
            }
            
            var expireTime = GameTime.Time - 30 * 1000;
            using var cooldownScope = ListPool<long>.Get(out var cooldownList);
            cooldownList.Clear();
            // Keys to drop from mCacheUpdateTimes are collected and removed after the loop,
            // because removing from the dictionary being enumerated would break the enumeration.
            // mPlayerCaches is a different dictionary, so it is pruned inline.
            foreach (var cacheKV in mCacheUpdateTimes.Keys)
            {
                if (mCacheUpdateTimes[cacheKV] < expireTime)
                {
                    cooldownList.Add(cacheKV);
                    mPlayerCaches.Remove(cacheKV);
                }
            }
            
            foreach (var cachedatakey in cooldownList)
            {
                mCacheUpdateTimes.Remove(cachedatakey);
            }
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnGetPlayerCacheAck(GetPlayerCacheAck ack)
        {
            var cacheInfos = ack.cacheInfos;
            // Seeded with every cached id, so a task waiting on players that are already cached is
            // not held up by their absence from this ack.
            using var scope = HashSetPool<long>.Get(out var ackPlayerIdHashSet);
            ackPlayerIdHashSet.UnionWith(mPlayerCaches.Keys);
            var now = GameTime.Time;
            foreach (var cacheItem in cacheInfos)
            {
                var playerId = cacheItem.Key;
                //不处理空数据
                var count = cacheItem.Value?.cacheInfos?.Count;
                // A null or empty entry leaves any older cached value and its update time
                // untouched, yet the id still counts as answered below.
                if (count > 0)
                {
                    mPlayerCaches[cacheItem.Key] = cacheItem.Value;
                    mCacheUpdateTimes[playerId] = now;
                }
                
                ackPlayerIdHashSet.Add(playerId);
                mReqPlayerIds.Remove(playerId);
            }

            using var _ = ListPool<int>.Get(out var taskIds);
            // Task ids are copied first because completed tasks are removed from the dictionary
            // inside the loop.
            taskIds.AddRange(mPlayerCacheTasks.Keys);
            foreach (var taskId in taskIds)
            {
                var task = mPlayerCacheTasks.GetValueOrDefault(taskId);
                if (task is null)
                {
                    continue;
                }
                
                if (task.waitReqID != 0 && task.waitReqID != ack.reqID)
                {
                    continue;
                }
                
                if (!task.playerIds.IsSubsetOf(ackPlayerIdHashSet))
                {
                    continue;
                }
                var List = new List<PlayerCacheInfoNew>(task.playerIds.Count);
                foreach (var playerId in task.playerIds)
                {
                    // Ids that were answered but have no stored data produce null here.
                    List.Add(mPlayerCaches.GetValueOrDefault(playerId));
                }
                
                task.task.TrySetResult(List);
                mPlayerCacheTasks.Remove(taskId);
            }
            
            // Pruning happens after results are built, so evictions cannot drop entries that a
            // task about to complete still needs.
            ClearExpireCaches();
        }

        private Dictionary<long, PlayerCacheInfoNew> mPlayerCaches = new();
        /// <summary>
        /// Time of the last non-empty ack per id, read for both the staleness check and eviction.
        /// </summary>
        private Dictionary<long, long> mCacheUpdateTimes = new();
        /// <summary>
        /// Ids sent in a request whose ack has not arrived yet.
        /// </summary>
        private HashSet<long> mReqPlayerIds = new HashSet<long>();
        readonly Dictionary<int, PlayerCacheTask> mPlayerCacheTasks = new();
        
        private class PlayerCacheTask
        {
            public UniTaskCompletionSource<IReadOnlyList<PlayerCacheInfoNew>> task;
            public HashSet<long> playerIds;
            /// <summary>
            /// Zero means any ack may complete the task; otherwise only the ack carrying this
            /// request id can.
            /// </summary>
            public long waitReqID;
        }
    }
}
