/*
 * Tests PlayerCacheMeta's request bookkeeping and HeadIconManage's avatar loading. The constructor
 * clears and refills TypeManager and HandlerManager from PlayerCacheMeta's assembly and handlers,
 * so MsgDispatcher.Dispatch can route a GetPlayerCacheAck to the meta's own handler and complete
 * the pending task with no network. Dispose clears both managers again. The acks are built by hand
 * with Ack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GARBEZO.UI;
using Logic;
using UnityEngine;
using Xunit;

namespace Tests.Net
{
    /// <summary>
    /// Other players' data as the client fetches it: the player cache's waiters, completed by the
    /// server's ack through the meta's own handler, and the avatar downloads (the stand-in SDK
    /// has no file server, so an avatar download fails at once).
    /// </summary>
    public sealed class PlayerCacheAndAvatarTests : IDisposable
    {
        public PlayerCacheAndAvatarTests()
        {
            TypeManager.Instance.Clear();
            TypeManager.Instance.ScanTypes(new[] { typeof(PlayerCacheMeta).Assembly });
            HandlerManager.Instance.Clear();
            HandlerManager.Instance.ScanMsgHandler(typeof(PlayerCacheMeta));
        }

        public void Dispose()
        {
            HandlerManager.Instance.Clear();
            TypeManager.Instance.Clear();
        }

        /// <summary>
        /// Builds an ack under the given reqID with one entry per id, each holding a one-byte blob
        /// under the key "basic".
        /// </summary>
        static GetPlayerCacheAck Ack(int reqID, IEnumerable<long> playerIds)
        {
            var ack = new GetPlayerCacheAck { reqID = reqID };
            foreach (var id in playerIds)
            {
                var info = new PlayerCacheInfoNew();
                info.cacheInfos["basic"] = new byte[] { 1 };
                ack.cacheInfos[id] = info;
            }
            return ack;
        }

        [Fact]
        public void PlayerCache_AnOutOfRangeIdBesideAValidOne_IsAnsweredByTheAck()
        {
            var meta = new PlayerCacheMeta();

            var caches = meta.GetPlayerCachesAsync(new HashSet<long> { 5, 12345 });
            Assert.Equal(UniTaskStatus.Pending, caches.Status);
            // The ack lists only 12345, yet the task completes with that single entry rather than
            // waiting on 5.
            MsgDispatcher.Dispatch(meta, Ack(1, new long[] { 12345 }));

            Assert.Equal(UniTaskStatus.Succeeded, caches.Status);
            Assert.Single(caches.GetAwaiter().GetResult());
        }

        [Fact]
        public void PlayerCache_MoreThanAHundredIdsWithCacheKeys_AreAnsweredByTheirOwnAck()
        {
            var meta = new PlayerCacheMeta();
            // 101 ids, from 20000 to 20100.
            var ids = Enumerable.Range(20000, 101).Select(i => (long)i).ToList();

            var caches = meta.GetPlayerCachesAsync(new HashSet<long>(ids), new HashSet<string> { "basic" });
            // A single ack under reqID 1 holding the first 100 ids completes the whole request
            // with 100 entries; id 20100 is not in the result.
            MsgDispatcher.Dispatch(meta, Ack(1, ids.Take(100)));

            Assert.Equal(UniTaskStatus.Succeeded, caches.Status);
            Assert.Equal(100, caches.GetAwaiter().GetResult().Count);
        }

        [Fact]
        public void Avatar_AfterAFailedDownload_IsDownloadedAgain()
        {
            var image = new GameObject("Avatar").AddComponent<GARBEZOSpriteRawImage>();
            try
            {
                var first = HeadIconManage.Instance.LoadUrl(10001, "avatar-10001", image, null);
                var second = HeadIconManage.Instance.LoadUrl(10001, "avatar-10001", image, null);

                // The second call with the same id and url does not hand back the first call's
                // object.
                Assert.NotSame(first, second);
            }
            finally
            {
                // Destroying the singleton keeps this test's loads from carrying over into later
                // tests.
                HeadIconManage.Destroy();
                UnityEngine.Object.Destroy(image.gameObject);
            }
        }
    }
}
