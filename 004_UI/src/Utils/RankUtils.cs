/*
 * Turns a rank type and ID into a "type_id" string and back. It also finds the reward ID for a
 * rank position from the reward slot configs of a rank type.
 */
using alteria;
using GameCommon.Cfg;

namespace Utils
{
    public static class RankUtils
    {
        public static string GenRankUniqueFlag(int rankType, long id)
        {
            return $"{rankType}_{id}";
        }

        public static string GenRankUniqueFlag(RankKey key)
        {
            return GenRankUniqueFlag(key.rankType, key.ID);
        }

        /// <summary>
        /// Returns null for an empty flag, for anything that does not split into exactly two parts,
        /// or for a rank type missing from CRankCfg. A part that fails to parse becomes 0, so
        /// "5_abc" gives ID 0 when type 5 exists.
        /// </summary>
        public static RankKey GetRankKeyByUniqueFlag(string flag)
        {
            if (string.IsNullOrEmpty(flag))
                return null;
            
            var strs = flag.Split('_');
            if (strs.Length != 2)
                return null;

            int.TryParse(strs[0], out var rankType);
            long.TryParse(strs[1], out var ID);

            var valid = CRankCfg.ContainsKey(rankType);
            return valid ? new RankKey()
            {
                rankType = rankType,
                ID = ID
            } : null;
        }

        /// <summary>
        /// Returns the RewardID of the first slot whose inclusive range [RankSlotBegin,
        /// RankSlotEnd] holds the rank. It returns 0 for ranks of 0 or below, for an unknown rank
        /// type, or when no slot matches.
        /// </summary>
        public static int GetRankRewardIDByRank(int rankType, int rank)
        {
            if (rank <= 0)
                return 0;

            if (!CRankRewardSlotCfg.Instance.RankTypeRewardIds.TryGetValue(rankType, out var cfgIds))
                return 0;
            
            foreach (var id in cfgIds.Vals)
            {
                var cfg = CRankRewardSlotCfg.I(id);
                var begin = cfg.RankSlotBegin;
                var end = cfg.RankSlotEnd;
                if (rank >= begin && rank <= end)
                {
                    return cfg.RewardID;
                }
            }

            return 0;
        }
    }
}
