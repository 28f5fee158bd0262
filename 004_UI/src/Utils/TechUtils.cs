/*
 * Packs and unpacks tech IDs as researchId * factor + level. The factor comes from the research's
 * group type through TechConst.GroupType2Factor, and defaults to 100; the group type defaults to
 * 1. Season tech stage IDs use a fixed factor of 100. The remaining methods return localized
 * research text, or an empty string for an unknown research ID.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Const;
using GARBEZO.Localization;
using GARBEZO.UI;

namespace Utils
{
    public static class TechUtils
    {
        /// <summary>
        /// 解析科技Id
        /// </summary>
        /// <returns>item1 科技Id, item2 科技Level</returns>
        public static (int, int) ParseId(int techId)
        {
            // The factor is resolved from the tech's own config, e.g. factor 100 turns 1205 into
            // (12, 5). A level at or above the factor would not round-trip.
            var factor = GetResearchFactorByTechId(techId);
            return (techId / factor, techId % factor);
        }
        public static int GenTechId(int researchId, int level)
        {
            // Resolves the factor from the research ID, so it matches ParseId only when both
            // lookups give the same group type.
            var factor = GetResearchFactorByResearchId(researchId);
            return researchId * factor + level;
        }

        //阶段id => item1: 赛季科技ID，Item2 : 阶段
        public static (int, int) ParseKvKStageId(int groupStageId)
        {
            // Stage IDs are seasonTechId * 100 + stage, e.g. 703 parses to (7, 3), so stages must
            // stay below 100.
            return (groupStageId / 100, groupStageId % 100);
        }

        public static int GenKvKStageId(int seasonId, int stage)
        {
            var config = CKvkTemplate.I(seasonId);
            // Returns 0 when the season has no KVK template.
            if (config == null)
                return 0;
            return GenSeasonTechStageId(config.SeasonTech, stage);
        }

        public static int GenSeasonTechStageId(int seasonTechId, int stage)
        {
            return seasonTechId * 100 + stage; 
        }
        
        private static int GetResearchFactorByResearchId(int researchId)
        {
            var groupType = GetGroupTypeByResearchId(researchId);
            return TechConst.GroupType2Factor.GetValueOrDefault(groupType, 100);
        }
        
        private static int GetResearchFactorByTechId(int techId)
        {
            var groupType = GetGroupTypeByTechId(techId);
            return TechConst.GroupType2Factor.GetValueOrDefault(groupType, 100);
        }

        #region 科技GroupType
        
        public static int GetGroupTypeByResearchId(int researchingId)
        {
            return CResearch.Instance.TypeInfos.GetValueOrDefault(researchingId, 1);
        }

        public static int GetGroupTypeByTechId(int techId)
        {
            // Returns 1 when the tech has no config or its ResearchID has no research info.
            var cfg = CResearch.I(techId);
            if (cfg != null && CResearch.Instance.ResearchInfos.TryGetValue(cfg.ResearchID, out var info))
            {
                return info.Type;
            }
            return 1;
        }
        #endregion
        
        public static string GetResearchName(int researchId)
        {
            if (CResearch.Instance.ResearchInfos.TryGetValue(researchId, out var cfg))
            {
                return LocalizationMgr.Get(cfg.ResearchName);
            }

            return string.Empty;
        }
        
        public static string GetResearchDesc(int researchId)
        {
            if (CResearch.Instance.ResearchInfos.TryGetValue(researchId, out var cfg))
            {
                return LocalizationMgr.Get(cfg.ResearchDesc);
            }

            return string.Empty;
        }
        
        public static string GetResearchIcon(int researchId)
        {
            // The DisplayKey is passed through LocalizationMgr in the same way as the name and
            // description.
            if (CResearch.Instance.ResearchInfos.TryGetValue(researchId, out var cfg))
            {
                return LocalizationMgr.Get(cfg.DisplayKey);
            }

            return string.Empty;
        }
    }
}
