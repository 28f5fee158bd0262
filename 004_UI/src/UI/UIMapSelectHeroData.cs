/*
 * Settings for the hero selection panel: heroes already chosen, a callback that receives the
 * chosen hero ID list, a maximum count and the clicked slot index, a recommendation scene type
 * with its config IDs, and flags for try-out, injured and in-troop heroes, plus an optional
 * per-hero predicate.
 */
using System;
using System.Collections.Generic;
using GameCommon.Const;
using Logic;

namespace UI
{
    public class UIMapSelectHeroData : UIData
    {
        public List<long> alreadySelectedHeroIDs;
        public Action<List<long>> OnSelectHeroEvent;
        public int maxCount;
        public int clickIndex;

        /// <summary>
        /// 为避免面板打开的时候多次获取英雄列表信息，在这里处理
        /// </summary>
        public int firstIndexHeroSoldierType;
        public HeroRecommendSceneType heroRecommendSceneType;
        public HashSet<int> heroRecommendCfgIds;
        public bool includeCanTryOutHero;
        public int limitHeroSoldierType;//限定兵种英雄是否可用

        /// <summary>
        /// 包含在医院中
        /// </summary>
        public bool includeInInjured;

        /// <summary>
        /// 选择英雄时检查英雄是否在部队中
        /// </summary>
        public bool cheekIncludeInTroop;
        /// <summary>
        /// 此项检查与服务器数据有关，如果与服务器数据无关的不建议附加上去
        /// </summary>
        public Func<long, bool> HeroIsInTroop;
    }
}
