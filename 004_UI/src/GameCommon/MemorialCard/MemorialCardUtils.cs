/*
 * Builds and splits memorial card level IDs, packed as property group times 1000 plus level, and
 * reads level configs through them. Lookups by card config ID go through the card's PropertyGroup.
 * A missing card config gives group 0, so the ID equals the level.
 */
using System.Collections.Generic;
using GameCommon.Cfg;

namespace GameCommon.MemorialCard
{
    public class MemorialCardUtils
    {
        
        // 纪念卡生成特殊的唯一 ID 请注意ID的范围
        public const int MEMORIAL_CARD_MAGIC_NUM = 1000;
        
        public static int GenMemorialCardLevelID(int memorialCardCfgId, int level)
        {
            var memorialCardCfg = CMemorialCard.I(memorialCardCfgId);
            return GenMemorialCardLevelIDByGroupID(memorialCardCfg?.PropertyGroup ?? 0, level);
        }

        public static int GenMemorialCardLevelIDByGroupID(int groupID, int level)
        {
            // Example: group 12 with level 5 gives 12005. Level must stay below 1000 or it spills
            // into the group part.
            return groupID * MEMORIAL_CARD_MAGIC_NUM + level;
        }

        public static (int, int) ParseMemorialCardID(int memorialCardLevelID)
        {
            // Reverses the packing by division and remainder: 12005 splits into (12, 5).
            return (memorialCardLevelID / MEMORIAL_CARD_MAGIC_NUM, memorialCardLevelID % MEMORIAL_CARD_MAGIC_NUM);
        }
        
        public static int GetMemorialCardLevelPowerCap(int memorialCardCfgId, int level)
        {
            var memorialCardLevelCfg = CMemorialCardLevel.I(GenMemorialCardLevelID(memorialCardCfgId, level));
            // A missing level config yields 0, both here and for the upgrade cost below.
            return memorialCardLevelCfg?.Power ?? 0;
        }

        public static int GetMemorialCardLevelUpgradeCost(int memorialCardCfgId, int level)
        {
            var memorialCardLevelCfg = CMemorialCardLevel.I(GenMemorialCardLevelID(memorialCardCfgId, level));
            return memorialCardLevelCfg?.Num ?? 0;
        }
        
        public static int GetMemorialCardMaxLevel(int memorialCardCfgId)
        {
            var memorialCardCfg = CMemorialCard.I(memorialCardCfgId);
            // Max level per property group; 0 when the group has no entry.
            return CMemorialCardLevel.Instance.GroupInfoMaxLevels.GetValueOrDefault(memorialCardCfg?.PropertyGroup ?? 0);
        }

        public static bool GetMemorialCardAffixInfos(alteria.MemorialCard memorialCard,
            out IReadOnlyDictionary<int, long> affixInfos)
        {
            affixInfos = null;
            // memorialCard.id is used as the card config ID. When no level config exists, the
            // method returns false and leaves affixInfos null.
            var cfg = CMemorialCardLevel.I(GenMemorialCardLevelID(memorialCard.id, memorialCard.level));
            if (cfg == null)
            {
                return false;
            }

            affixInfos = cfg.AffixInfos;
            return true;
        }
    }
}
