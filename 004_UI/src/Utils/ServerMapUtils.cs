/*
 * Maps a server score to a segment ID, and a KVK rank to the points set in a segment's config.
 */
using GameCommon.Cfg;

namespace Utils
{
    public static class ServerMapUtils
    {
        /// <summary>
        /// Scores below 1 count as 1. The walk through SortIDs keeps the last segment whose
        /// PointsMin is at or below the score and stops at the first segment whose PointsMax
        /// reaches it. If none qualifies, the first ID is used.
        /// </summary>
        public static int GetServerMapLevel(long score)
        {
            score = System.Math.Max(score, 1);
            var serverMapLevel = CServerSegment.Instance.SortIDs[0];
            foreach (var id in CServerSegment.Instance.SortIDs)
            {
                var serverMapCfg = CServerSegment.I(id);
                if (serverMapCfg.PointsMin <= score)
                {
                    serverMapLevel = id;
                }

                if (serverMapCfg.PointsMax >= score)
                    break;
            }
            return serverMapLevel;
        }

        /// <summary>
        /// KvkLevel holds rank thresholds matched by index to KvkLevelPoints. With thresholds [1,
        /// 3, 10] and points [100, 60, 20], rank 2 gets 60. A rank past every threshold gets the
        /// last points value; a missing config or empty list gives 0.
        /// </summary>
        public static int GetServerMapKvkScore(int cfgId, int rank)
        {
            var cfg = CServerSegment.I(cfgId);
            if (cfg == null)
                return 0;
            var score = 0;
            for (int i = 0; i < cfg.KvkLevel.Count; i++)
            {
                var rankCfg = cfg.KvkLevel[i];
                score = cfg.KvkLevelPoints[i];
                if (rank <= rankCfg)
                {
                    return score;
                }
            }

            return score;
        }
    }
}
