/*
 * Core part of HeroMeta, the player meta registered as "hero" over HeroesData. It answers hero
 * queries (by id, cfg id, injury, power cap, season value) and builds troop numerics from heroes
 * and their talents. It picks the strongest free heroes for a march, validates and sends level,
 * break, common-level, recruit and dress requests, and computes red points. Handlers that change a
 * hero's level, break, equips, skills or building level end in UpdateHeroNumeric. Lifecycle hooks
 * load Data, register season and buff events and reset daily free skill uses.
 */
namespace Logic
{
    using alteria;
    using DataModel;
    using GameCommon;
    using GameCommon.Cfg;
    using GameCommon.Const;
    using GameCommon.Hero;
    using GameCommon.Numeric;
    using GameCommon.Pool;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UI;
    using GameEvent;
    using Red;

    [Name("hero")]
    public sealed partial class HeroMeta : PlayerMetaBase<HeroesData>
    {
        #region 将领
        // 获取将领数据, 尽量避免使用该方法
        public HeroesData GetHeroesData()
        {
            return Data;
        }

        //将领是否伤兵中
        public bool IsInjured(long heroID)
        {
            // A hero counts as injured while it has an entry; the injury notification adds or
            // removes it, so the stored end time is not compared with the clock here.
            return Data.injureHeroEndTimes.ContainsKey(heroID);
        }
        //获取将领的伤兵结束时间
        public long GetInjuredEndTime(long heroID)
        {
            return Data.injureHeroEndTimes.GetValueOrDefault(heroID, 0);
        }
        // 检测某个将领是否可以激活个性化羁绊
        public bool CheckCanMatchHeroTalent(long heroId, int talentCfgID, HashSet<int> selectedHeroCfgIds)
        {
            HeroData heroData = GetHeroWithID(heroId);
            if (heroData == null)
                return false;

            // Matching needs the talent to be unlocked on this hero and a MarchType other than 0.
            if (heroData.unlockTalentIDs.Count == 0 || !heroData.unlockTalentIDs.Contains(talentCfgID))
                return false;

            CHeroTalentCfg cfg = CHeroTalent.I(talentCfgID);
            int type = cfg.MarchType;
            // 如果是0表示没有激活条件
            if (type == 0)
                return false;
            // 需要出战的将领来自英雄配置中, 用这个避免``invalid marchID``这种错误
            if (!selectedHeroCfgIds.Contains(cfg.MarchID[0]))
                return false;

            // timecycle
            if (cfg.PropTime > 0)
            {
                // A positive PropTime ties the talent to a time cycle that must be open.
                TimeCycleMeta timeCycleMeta = GetMeta<TimeCycleMeta>();
                if (!timeCycleMeta.IsTimeCycleOpen(cfg.PropTime, 0))
                    return false;
            }
            // !!! heroId和matchId有可能相同
            HeroData hd = GetHeroWithCfgID(cfg.MarchID[0]);
            // MarchID[0] names the partner, which this overload requires in the selected set and
            // then looks up by cfg id. For the Hunter type, MarchID[1] is a skill id and
            // MarchID[2] the minimum level the partner needs in it: [group, skill, 3] needs level
            // 3 or more.
            if (hd == null)
                return false;

            // 猎法师类型羁绊
            if (type == (int)TalentMarchType.HeroMarchTypeHunter)
            {
                if (HeroUtils.GetHeroSkillLevelBySkillID(cfg.MarchID[1], hd, false) < cfg.MarchID[2])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Variant for when the partner is known by instance id (matchId): it skips the
        /// selected-set check, and for the Hunter type it checks the skill level on heroId's own
        /// hero rather than on the partner.
        /// </summary>
        public bool CheckCanMatchHeroTalent(long heroId, int talentCfgID, long matchId)
        {
            HeroData heroData = GetHeroWithID(heroId);
            if (heroData == null)
                return false;
            if (heroData.unlockTalentIDs.Count == 0 || !heroData.unlockTalentIDs.Contains(talentCfgID))
                return false;

            CHeroTalentCfg cfg = CHeroTalent.I(talentCfgID);
            int type = cfg.MarchType;
            // 如果是0表示没有激活条件
            if (type == 0)
                return false;

            // timecycle
            if (cfg.PropTime > 0)
            {
                TimeCycleMeta timeCycleMeta = GetMeta<TimeCycleMeta>();
                if (!timeCycleMeta.IsTimeCycleOpen(cfg.PropTime, 0))
                    return false;
            }
            HeroData hd = GetHeroWithID(matchId);
            if (hd == null)
                return false;

            // 猎法师类型羁绊
            if (type == (int)TalentMarchType.HeroMarchTypeHunter)
            {
                if (HeroUtils.GetHeroSkillLevelBySkillID(cfg.MarchID[1], heroData, false) < cfg.MarchID[2])
                    return false;
            }
            return true;
        }

        //获取英雄所属的赛制
        public int SeasonNum
        {
            get
            {
                return this.GetMeta<ExpdMeta>().ExpdSeasonCfgID; ;
            }
        }
        #endregion

        #region command
        public bool GetHeroAffixInfos(HeroData heroData, ref Dictionary<int, long> affixInfos, HeroNumericEffectType effectType = HeroNumericEffectType.All, int skillTriggerScene = 0, HeroRecommendSceneType sceneType = HeroRecommendSceneType.None)
        {
            // Passes the hero group's season value and the current season id into HeroUtils;
            // affixInfos is filled by reference.
            var seasonVal = GetSeasonHeroVal(heroData.cfgID);
            return HeroUtils.GetHeroAffixInfos(SeasonNum, seasonVal, Data, heroData, ref affixInfos, effectType, skillTriggerScene, sceneType);
        }

        // 获取将领战力上限
        public long GetHeroPowerCap(long heroID)
        {
            HeroData hero = GetHeroWithID(heroID);
            if (hero == null) return 0;
            return hero.PowerCap;
        }
        // cfg id
        public long GetHeroPowerCapByCfgID(int cfgID)
        {
            HeroData hero = GetHeroWithCfgID(cfgID);
            if (hero == null) return 0;
            return hero.PowerCap;
        }
        // 获取将领穿戴装备的最终词条属性
        // affixId 词条属性ID
        public long GetHeroEquipAffixVal(long heroID, int affixId)
        {
            HeroData heroData = GetHeroWithID(heroID);
            // A hero with no equips returns 0 without taking a pooled dictionary.
            if (heroData == null || heroData.equips.Count == 0)
                return 0;

            using (DictionaryPool<long, long>.Get(out var equipAffixInfos))
            {
                // Affixes of all worn equips are gathered into a pooled dictionary that returns to
                // its pool after the lookup; a missing affix id gives 0.
                HeroUtils.GetHeroEquipAffixInfos(Data, heroData, equipAffixInfos);
                return equipAffixInfos.GetValueOrDefault(affixId, 0);
            }
        }
        #endregion

        #region common level
        private bool mShowCommonLevel;
        /// <summary>
        /// Set by UpdateCommonLevel once any hero reaches the level threshold, even before the
        /// common level is unlocked.
        /// </summary>
        public bool ShowCommonLevel => mShowCommonLevel;
        public bool IsUnlockCommonLevel => Data.isUnlockCommonLevel;
        public int CommonLevel => Data.commonLevel;
        #endregion

        #region lifecycle
        public override void OnInit()
        {
            // Data is initialised before the event registration and before UpdateCommonLevel,
            // which reads Data.heroes.
            base.OnInit();

            Data.InitData();
            Data.OnInit();
            Event.RegisterEvent<long, int>(TEventType.OnSetKvkSeasonData, OnSetKvkSeasonData, this);
            Event.RegisterEvent<long, int>(TEventType.OnClearKvkSeasonData, OnClearKvkSeasonData, this);
            UpdateCommonLevel();
        }

        public override void OnPostInit()
        {
            base.OnPostInit();

            // With the treaty buff already present, the reward counters are requested and the NPC
            // refreshed; buff add and remove events are then subscribed so later changes refresh
            // the NPC.
            if (GetMeta<BuffMeta>().HasPlayerBuff(CConstCfg.Instance.SkillReciprocalTreatyID))
            {
                ReqGetAddSkillTradeResReward();
                RefreshReciprocalTreatyNPC();
            }

            EventMgr.I.RegisterEvent<long>(TEventType.RemoveBuff, OnRemoveBuff, this);
            EventMgr.I.RegisterEvent<long>(TEventType.AddClientBuff, AddClientBuff, this);
        }

        public override void OnDayUpdate(long now)
        {
            // Each day the free active-skill uses return to the configured daily count, which also
            // replaces any negative value left by paid uses.
            Data.freeSkillCount = CConstCfg.Instance.HeroActiveSkillDailyFreeCounts;

            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.FreeHeroSkillCount);
        }

        #endregion

        #region query
        public HeroData GetHeroWithID(long id)
        {
            return Data.GetHeroWithID(id);
        }
        public HeroData GetHeroWithCfgID(int cfgID)
        {
            return Data.GetHeroWithCfgID(cfgID);
        }

        // 获取将领数据，如果将领cfid在将领组里，则获取最大的英雄数据
        public HeroData GetHeroContainCfgID(int cfgID)
        {
            // Returns the hero only when HeroUtils.IsContainsHero accepts the stored hero's cfg id
            // for the requested one.
            if (!IsHaveHero(cfgID))
                return null;
            return GetHeroWithCfgID(cfgID);
        }

        //获取将领的战斗加成数据
        public TroopCalcNumericExtraData GetTroopCalcNumericExtraData(long heroID)
        {
            TroopCalcNumericExtraData extraData = null;
            NumericMeta numericMeta = this.GetMeta<NumericMeta>();
            // extraData stays null unless some sub-numeric of parent 2060 has a non-zero value;
            // each such value is stored under the skill type from NumericUtils.SpecialID.
            CListInt64InnerMessage subNumericTypeIDs = CBuffTemplate.Instance.Parent2SubNumericIDs.GetValueOrDefault(2060L);
            if (subNumericTypeIDs != null && subNumericTypeIDs.Vals.Count > 0)
            {
                foreach (var subNumaricTypeID in subNumericTypeIDs.Vals)
                {
                    long numericVal = numericMeta.NumericData.GetAsLong(subNumaricTypeID);
                    if (numericVal == 0)
                        continue;
                    int heroSkillType = (int)NumericUtils.SpecialID(subNumaricTypeID);
                    if (extraData == null)
                        extraData = new TroopCalcNumericExtraData();
                    extraData.skillAdditions[heroSkillType] = (float)numericVal;
                }
            }
            return extraData;
        }

        /**
         * 获取将领的额外信息
         */
        public HeroExtraInfo GetHeroExtraInfo(int cfgID)
        {
            // Merges Data's stored extra info with the troop skill additions, creating an info
            // object only when needed; null comes back if neither exists.
            HeroExtraInfo extraInfo = Data.GetHeroExtraInfo(cfgID);
            long heroId = GetHeroWithCfgID(cfgID)?.id ?? 0;
            TroopCalcNumericExtraData skillExtraData = GetTroopCalcNumericExtraData(heroId);
            if (skillExtraData != null)
            {
                if (extraInfo == null)
                    extraInfo = new HeroExtraInfo();
                extraInfo.extraData = skillExtraData;
            }
            return extraInfo;
        }

        // 判断将领信息是否在将领组里面
        public bool IsHaveHero(int cfgID)
        {
            // Finds the stored hero for this cfg id and asks HeroUtils.IsContainsHero whether its
            // cfg id covers the requested one; IsHaveGroupHero below only checks that a hero was
            // found.
            HeroData hd = GetHeroWithCfgID(cfgID);
            if (hd == null)
                return false;
            return HeroUtils.IsContainsHero(hd.cfgID, cfgID);
        }

        // 获取器将领组里是否存在实例化的将领信息
        public bool IsHaveGroupHero(int cfgID)
        {
            HeroData hd = GetHeroWithCfgID(cfgID);
            if (hd == null)
                return false;
            return true;
        }

        // 判断将领是否存在
        public bool IsHaveHero(long heroID)
        {
            return Data.heroes.ContainsKey(heroID);
        }

        // 是否存在将领
        public bool HaveAnyHero()
        {
            return Data.heroes.Count > 0;
        }

        //获取任意一个英雄
        public HeroData GetAnyHero()
        {
            if (Data.heroes.Count <= 0)
                return null;

            // Returns the first value in the dictionary's enumeration order, so which hero comes
            // back is not defined by this code.
            return Data.heroes.First().Value;
        }

        //获取英雄赛季属性值,为什么参数为将领组编号,不是将领Ci呢
        public long GetSeasonHeroVal(int heroCfgID)
        {
            // The value is read from NumericMeta under a numeric type built from the hero's group
            // id, so all heroes of one group share it.
            var groupID = HeroUtils.GetHeroGroupIDByCfgID(heroCfgID);
            var numericType = NumericUtils.NewNumericTypeID(0, 7, 6, groupID);
            return this.GetMeta<NumericMeta>().NumericData.GetAsLong(numericType);
        }

        //获取最强英雄列表
        // sceneType 战争推荐场景标记
        public (List<long>, List<int>) GetStrongestHeroInfos(int num, HeroRecommendSceneType sceneType, List<long> excludeHeroIds, int recommendSoldierType, Func<long, bool> checkInTroop, bool includeInInjured = false)
        {
            // Selection runs in up to three stages until num heroes are chosen: heroes named for
            // the recommended scene, partners for talent marches of those heroes, then the
            // strongest remaining heroes by HeroUtils' weighting. At each stage, heroes already in
            // a troop, injured (unless allowed) or excluded are skipped.
            if (num <= 0)
            {
                return (new List<long>(), null);
            }

            // limit
            List<long> selectHeroIDs = new List<long>(num);
            List<int> retCfgIDs = new List<int>(num);
            // The exclusion set also records heroes taken in stage one: Add returns false for an
            // id already present, so no hero is picked twice there.
            HashSet<long> excludeHashIds =
                excludeHeroIds != null ? new HashSet<long>(excludeHeroIds) : new HashSet<long>();

            // 1. 战争推荐场景指定将领
            if (sceneType != HeroRecommendSceneType.None)
            {
                var targetHeroes =
                    CHero.Instance.RecommendScene2HeroIDs.GetValueOrDefault((int)sceneType)?.Vals ?? new List<int>();
                foreach (var targetHeroID in targetHeroes)
                {
                    HeroData heroData = GetHeroWithCfgID(targetHeroID);
                    if (heroData == null)
                        continue;
                    if (checkInTroop(heroData.id))
                        continue;
                    if (!includeInInjured && IsInjured(heroData.id))
                        continue;
                    if (excludeHashIds.Add(heroData.id))
                    {
                        selectHeroIDs.Add(heroData.id);
                        retCfgIDs.Add(targetHeroID);
                        if (selectHeroIDs.Count >= num)
                            break;
                    }
                }
            }

            // 2. 猎法师羁绊
            if (retCfgIDs.Count < num)
            {
                // Stage two walks only the scene heroes picked above and their group's march
                // partner ids. A partner is added when it can complete one of the scene hero's
                // unlocked talents, or, when the scene hero has no talents, when the partner has
                // unlocked talents itself. These partners go into selectHeroIDs only, so retCfgIDs
                // keeps just the scene heroes.
                foreach (int heroCfgID in retCfgIDs)
                {
                    HeroData hd = GetHeroWithCfgID(heroCfgID);
                    if (hd == null)
                        continue;
                    int heroGroup = CHero.I(heroCfgID).HeroGroup;
                    var ids = CHero.Instance.MarchHeroIds.GetValueOrDefault((int)heroGroup)?.Vals;
                    if (ids == null || ids.Count == 0)
                    {
                        continue;
                    }

                    // 将领已有个性化羁绊的话, 优先考虑将领已有个性化羁绊
                    foreach (var id in ids)
                    {
                        HeroData heroData = GetHeroWithCfgID(id);
                        if (heroData == null)
                            continue;
                        if (checkInTroop(heroData.id))
                            continue;
                        if (!includeInInjured && IsInjured(heroData.id))
                            continue;
                        if (excludeHashIds.Contains(heroData.id) || selectHeroIDs.Contains(heroData.id))
                            continue;

                        // 已有羁绊的需要判断能与激活的羁绊, 否则不考虑
                        if (CHero.I(hd.cfgID).HeroTalent.Count > 0 && hd.unlockTalentIDs.Count > 0)
                        {
                            foreach (var talentCfgID in hd.unlockTalentIDs)
                            {
                                CHeroTalentCfg talentCfg = CHeroTalent.I(talentCfgID);
                                if (talentCfg != null && talentCfg.MarchType != 0 &&
                                    CheckCanMatchHeroTalent(hd.id, talentCfgID, heroData.id))
                                {
                                    selectHeroIDs.Add(heroData.id);
                                    break;
                                }
                            }
                        }
                        else if( heroData.unlockTalentIDs.Count > 0 )
                        {
                            selectHeroIDs.Add(heroData.id);
                        }
                    }
                }
            }

            // 根据权重选择
            int needCount = num - selectHeroIDs.Count;
            // When stages one and two fill num or more, the second item of the tuple is null;
            // otherwise it holds the cfg ids HeroUtils chose for the remaining count.
            if (needCount <= 0)
            {
                return (selectHeroIDs, null);
            }

            // Lazy filter enumerated by GetStrongestHeroIds, applying the same skip rules as the
            // earlier stages.
            var allHeroData = Data.heroes.Values.Where(data =>
                !excludeHashIds.Contains(data.id) && !selectHeroIDs.Contains(data.id) && !checkInTroop(data.id) &&
                (includeInInjured || !IsInjured(data.id)));

            HeroUtils.GetStrongestHeroIds(SeasonNum, Data, allHeroData, recommendSoldierType, needCount,
                out var useHeroIds, out var useHeroCfgIds);
            selectHeroIDs.AddRange(useHeroIds);

            return (selectHeroIDs, useHeroCfgIds);
        }

        //获取多个将领最终的数值属性
        /**
        *@param heroIDs 将领ID列表
        *@param skillTriggerScene  将领技能的触发场景,This is ByteEnum X
        *@param sceneType 战争推荐场景类型
        *@param includeTryOutHero 是否获取未解锁的将领属性
        *@param useSeasonNumeric 是否包含赛季属性
        *@param extraData 计算的额外数据
        */
        public NumericValueDictionary GetHeroesNumericData(IEnumerable<long> heroIDs, int skillTriggerScene, HeroRecommendSceneType sceneType, bool includeTryOutHero = false, bool useSeasonNumeric = true, TroopCalcNumericExtraData extraData = null)
        {
            // Sums each hero's troop numerics into one MapNumericData. It then adds affixes from
            // march talents whose partner group is among the selected heroes and converts the
            // total for the caller. A null id list gives null.
            if (heroIDs == null)
            {
                return null;
            }

            HeroMeta hm = this.GetMeta<HeroMeta>();
            MapNumericData mapNumericData = new MapNumericData();
            var attrVals = mapNumericData.attrVals;
            using (HashSetPool<int>.Get(out var heroCfgIDs))
            using (HashSetPool<long>.Get(out var personalHeroTalentIds))
            {
                foreach (var heroID in heroIDs)
                {
                    // Ids of 0 or below are ignored. When try-out heroes are allowed, an id with
                    // no owned hero is cast to int and passed to GetMaxHeroData as a cfg id.
                    if (heroID <= 0)
                        continue;
                    HeroData heroData = hm.GetHeroWithID(heroID);
                    if (heroData == null && !includeTryOutHero)
                        continue;
                    //将领不存在的情况下，使用同组中同英雄组的将领数据(依旧使用原始的Cfg数据)
                    if (heroData == null)
                        heroData = HeroUtils.GetMaxHeroData((int)heroID, includeTryOutHero);

                    if (heroData != null)
                    {
                        heroCfgIDs.Add(heroData.cfgID);
                        //有个性化将领羁绊,不在这里面统一计算
                        if (heroData.unlockTalentIDs.Count > 0 && heroData.id > 0)
                        {
                            // Heroes with a talent whose MarchType is above 0 are recorded once
                            // for the second pass; the loop stops at the first such talent.
                            foreach (var talentCfgId in heroData.unlockTalentIDs)
                            {
                                var cfg = CHeroTalent.I(talentCfgId);
                                if ((cfg?.MarchType ?? 0) > 0)
                                {
                                    personalHeroTalentIds.Add(heroData.id);
                                    break;
                                }
                            }
                        }
                        //计算单个将领加成
                        var heroNumericData = hm.GetHeroMapNumericData(heroID, skillTriggerScene, sceneType, includeTryOutHero, useSeasonNumeric, extraData);
                        if (heroNumericData != null)
                        {
                            foreach (var attrVal in heroNumericData.attrVals)
                            {
                                // Per-hero values add into the shared total by numeric type: two
                                // heroes with 100 and 50 for one type give 150.
                                attrVals[attrVal.Key] = attrVals.GetValueOrDefault(attrVal.Key) + attrVal.Value;
                            }
                        }
                    }
                }

                using (HashSetPool<int>.Get(out var groupIdSet))
                {
                    // The group ids of all selected heroes form the set that decides whether each
                    // talent's partner, MarchID[0], is in the march.
                    HeroUtils.GetHeroGroupIDsByCfgIDs(heroCfgIDs, groupIdSet);

                    //有个性化将领羁绊,如果将领的克制职业将领个性化羁绊激活条件，则增加其对应的属性加成effeceID
                    foreach (var heroId in personalHeroTalentIds)
                    {
                        HeroData heroData = hm.GetHeroWithID(heroId);

                        if (heroData == null && !includeTryOutHero)
                            continue;
                        //将领不存在的情况下，使用同组中同英雄组的将领数据(依旧使用原始的Cfg数据)
                        if (heroData == null)
                            heroData = HeroUtils.GetMaxHeroData((int)heroId, includeTryOutHero);

                        //有效个性化将领数据
                        if (heroData != null && heroData.unlockTalentIDs.Count > 0)
                        {
                            foreach (var talentCfgID in heroData.unlockTalentIDs)
                            {
                                CHeroTalentCfg talentCfg = CHeroTalent.I(talentCfgID);
                                int type = talentCfg?.MarchType ?? 0;
                                // 如果是0表示没有激活条件
                                if (type <= 0)
                                    continue;

                                if (CheckCanMatchHeroTalent(heroId, talentCfgID, groupIdSet))
                                {
                                    var personalityTalentAffixInfo = talentCfg.AffixInfos;
                                    // 激活的转职让将领具备的属性
                                    foreach (var affix in personalityTalentAffixInfo)
                                    {
                                        int affixID = affix.Key;
                                        int affixValue = affix.Value;
                                        CBuffTemplateCfg template = CBuffTemplate.I(affixID);
                                        // Each affix id names a buff template; its AttrID and
                                        // AffixCalcType build the numeric type, and the affix
                                        // value is added to any existing total for that type.
                                        long numericType = NumericUtils.GetNewNumericType(template.AttrID, template.AffixCalcType);
                                        attrVals[numericType] = attrVals.GetValueOrDefault(numericType) + affixValue;
                                    }
                                }
                            }
                        }
                    }
                    return mapNumericData.ConvertMapNumericDataToNumericValueDictionary();
                }
            }
        }

        // hero⬆地形数据
        public MapNumericData GetHeroMapNumericData(long heroID, int skillTriggerScene, HeroRecommendSceneType sceneType, bool includeTryOutHero = false, bool useSeasonNumeric = true, TroopCalcNumericExtraData extraData = null)
        {
            HeroData hero = GetHeroWithID(heroID);
            if (hero == null && !includeTryOutHero)
                return null;
            //将领不存在的情况下，使用同组中同英雄组的将领数据(依旧使用原始的Cfg数据)
            if (hero == null)
                hero = HeroUtils.GetMaxHeroData((int)heroID, includeTryOutHero);

            MapNumericData mapNumericData = null;
            using (DictionaryPool<int, long>.Get(out var affixInfos))
            {
                // Only troop-effect affixes are gathered; an empty result leaves mapNumericData
                // null until a group bonus creates it.
                var seasonVal = GetSeasonHeroVal(hero.cfgID);
                HeroUtils.GetHeroAffixInfos(SeasonNum, seasonVal, Data, hero, ref affixInfos,
                    effectType: HeroNumericEffectType.Troop, skillTriggerScene, sceneType, useSeasonNumeric, extraData);
                if (affixInfos.Count > 0)
                {
                    mapNumericData = NumericUtils.ConvertAffixToMapNumericData<long>(
                        NumericChangeSourceType.Hero, hero.id, affixInfos, useSeasonNumeric);
                }

                var heroConfig = CHero.I(hero.cfgID);
                int heroGroup = heroConfig?.HeroGroup ?? 0;
                if (heroGroup > 0)
                {
                    // 该英雄组的数据记录信息
                    NumericMeta numericMeta = this.GetMeta<NumericMeta>();
                    // Two group-wide season values, troop and PVP, become Base-calculated Command
                    // bonuses for the hero's soldier type; each is added only when positive.
                    var groupTroopNumericType = NumericUtils.NewNumericTypeID(0, (long)NumericWatcherType.SeasonHeroNumeric, (long)SeasonHeroGroupField.TroopNumeric, heroGroup);
                    var groupTroopNumericValue = numericMeta.NumericData.GetAsLong(groupTroopNumericType);

                    var groupPvpNumericType = NumericUtils.NewNumericTypeID(0, (long)NumericWatcherType.SeasonHeroNumeric, (long)SeasonHeroGroupField.PvpNumeric, heroGroup);
                    var groupPvpNumericValue = numericMeta.NumericData.GetAsLong(groupPvpNumericType);

                    // 该英雄组有额外加成
                    if (groupTroopNumericValue > 0 || groupPvpNumericValue > 0)
                    {
                        if (mapNumericData == null)
                            mapNumericData = new MapNumericData()
                            {
                                sourceKey = NumericUtils.GetSourceKey(NumericChangeSourceType.Hero, hero.id),
                            };

                        int soldierType = hero.SoldierType;

                        // 该将领的兵种带兵数
                        if (groupTroopNumericValue > 0)
                        {
                            var numericType = NumericUtils.NewNumericTypeID(0, (long)NumericWatcherType.Command, (long)CommandTypeFrom.SoldierSpecialEffect, soldierType);
                            numericType = NumericUtils.GetNewNumericType(numericType, (long)AffixCalcType.Base);
                            mapNumericData.attrVals[numericType] = mapNumericData.attrVals.GetValueOrDefault(numericType) + groupTroopNumericValue;
                        }

                        // 该将领的兵种带兵数
                        if (groupPvpNumericValue > 0)
                        {
                            var numericType = NumericUtils.NewNumericTypeID(0, (long)NumericWatcherType.Command, (long)CommandTypeFrom.PvpWinningAddition, soldierType);
                            numericType = NumericUtils.GetNewNumericType(numericType, (long)AffixCalcType.Base);
                            mapNumericData.attrVals[numericType] = mapNumericData.attrVals.GetValueOrDefault(numericType) + groupPvpNumericValue;
                        }
                    }
                }
                return mapNumericData;
            }
        }

        // 找出当前已解锁的且英雄未部署的将领ID的信息，按战力降序排列
        public void GetHighPowerFreeHeroData(List<HeroData> heroDatas, int highPowerCount = 5)
        {
            using (ListPool<HeroData>.Get(out var heroMetaDatas))
            {
                heroMetaDatas.AddRange(Data.heroes.Values);
                heroMetaDatas.Sort((x, y) =>
                {
                    // The comparator reads y's power before x's, so the list sorts from high to
                    // low: caps 100 and 300 put 300 first.
                    var xValue = GetHeroPowerCap(y.id);
                    var yValue = GetHeroPowerCap(x.id);
                    return xValue.CompareTo(yValue);
                });

                // 打开界面自动推荐
                TroopMeta troopMeta = this.GetMeta<TroopMeta>();
                for (int i = 0; i < heroMetaDatas.Count; i++)
                {
                    // Stops once heroDatas holds highPowerCount entries, counting any it held on
                    // entry; heroes already in a troop are skipped.
                    if (heroDatas.Count >= highPowerCount)
                        break;
                    var heroData = heroMetaDatas[i];
                    if (troopMeta.IsInTroop(heroData.id))
                        continue;
                    heroDatas.Add(heroData);
                }
            }
        }

        public IEnumerable<long> EnumerateHeroIDs()
        {
            return Data.EnumerateHeroIDs();
        }

        public IEnumerable<int> GetNotHaveHeroCfgIDs()
        {
            TimeCycleMeta tm = this.GetMeta<TimeCycleMeta>();
            List<int> notHaveHeroIds = new List<int>(CHero.Instance.Configs.Count);
            foreach (var heroCfg in CHero.Instance.Configs.Values)
            {
                // Owned heroes and those with ShowTimecycleID -1 are skipped; an id of 0 adds the
                // hero, and an open time cycle for the id adds it as well.
                if (IsHaveHero(heroCfg.ID))
                    continue;
                if (heroCfg.ShowTimecycleID == -1)
                    continue;
                if (heroCfg.ShowTimecycleID == 0)
                {
                    notHaveHeroIds.Add(heroCfg.ID);
                }
                if (tm.IsTimeCycleOpen(heroCfg.ShowTimecycleID, 0))
                {
                    notHaveHeroIds.Add(heroCfg.ID);
                }
            }

            // UIHelper.CompareNotHaveHero decides the final order.
            notHaveHeroIds.Sort(UIHelper.CompareNotHaveHero);
            return notHaveHeroIds;
        }

        #region 升级相关
        public ErrorCode CheckHeroLevelUpWithCfgID(int heroCfgID, bool showObtain = false)
        {
            HeroData hd = Data.GetHeroWithCfgID(heroCfgID);
            if (hd == null)
                return ErrCode.ErrCodeHeroCfgNotFound;
            return CheckHeroLevelUp(hd.id, showObtain);
        }

        //检查英雄是否可以升级
        public ErrorCode CheckHeroLevelUp(long heroID, bool showObtain = false)
        {
            HeroData hd = Data.GetHeroWithID(heroID);
            if (hd == null)
                return ErrCode.ErrCodeHeroCfgNotFound;

            // Three caps apply: the config max, the limit for the current break level, and the
            // building-based limit from BuildingMeta; reaching either of the last two gives
            // ErrCodeHeroLevelUpperLimit. With a break limit of 40 and a building limit of 35, a
            // hero at level 35 is blocked.
            if (HeroUtils.IsMaxLevel(hd.cfgID, hd.level))
                return ErrCode.ErrCodeHeroMaxLevel;

            int curMaxLevel = HeroUtils.GetHeroLevelUpperLimit(hd.cfgID, hd.breakLevel); //当前突破等级上限
            int curBuildingLvlLimit = this.GetMeta<BuildingMeta>().GetCurHeroLvLimit();// 建筑物升级对将领等级上限的影响

            if (hd.level >= curMaxLevel || hd.level >= curBuildingLvlLimit)
                return ErrCode.ErrCodeHeroLevelUpperLimit;

            using (DictionaryPool<int, int>.Get(out var materials))
            {
                if (!HeroUtils.GetHeroLevelUpMaterials(hd.cfgID, hd.level, materials))
                    return ErrCode.ErrCodeHeroLevelConfigNotFound;

                var sm = this.GetMeta<StorageMeta>();
                // Materials are checked one by one and the first shortage's code is returned.
                foreach (var (itemCfgID, itemNum) in materials)
                {
                    ErrorCode errCode = sm.CheckItemEnough(itemCfgID, itemNum, showObtain: showObtain);
                    if (errCode != ErrCode.ErrCodeSuccess)
                        return errCode;
                }

                return ErrCodeCommon.ErrCodeSuccess;
            }
        }
        #endregion

        #region 突破相关
        // 检查英雄是否可以突破
        public ErrorCode CheckHeroBreakWithCfgID(int heroCfgID, bool showObtain = false)
        {
            HeroData hd = Data.GetHeroWithCfgID(heroCfgID);
            if (hd == null)
                return ErrCode.ErrCodeHeroCfgNotFound;
            return CheckHeroBreak(hd.id, showObtain);
        }

        // 检查英雄是否可以突破
        public ErrorCode CheckHeroBreak(long heroID, bool showObtain = false)
        {
            HeroData hd = Data.GetHeroWithID(heroID);
            if (hd == null)
                return ErrCode.ErrCodeHeroCfgNotFound;

            if (HeroUtils.IsMaxBreakLevel(hd.cfgID, hd.breakLevel))
                return ErrCode.ErrCodeHeroMaxBreakLevel;

            // Breaking needs HeroUtils.HeroCanBreak to accept the current level for this break
            // level, and the level must still be under the building limit.
            if (!HeroUtils.HeroCanBreak(hd.cfgID, hd.breakLevel, hd.level))
                return ErrCode.ErrCodeHeroBreakNotEnoughLevel;

            int curBuildingLvlLimit = this.GetMeta<BuildingMeta>().GetCurHeroLvLimit();// 建筑物升级对将领等级上限的影响

            if (hd.level >= curBuildingLvlLimit)
                return ErrCode.ErrCodeHeroLevelUpperLimit;

            using (DictionaryPool<int, int>.Get(out var materials))
            {
                if (!HeroUtils.GetHeroBreakMaterials(hd.cfgID, hd.breakLevel, materials))
                    return ErrCode.ErrCodeHeroLevelConfigNotFound;

                var sm = this.GetMeta<StorageMeta>();
                foreach (var (itemCfgID, itemNum) in materials)
                {
                    ErrorCode errCode = sm.CheckItemEnough(itemCfgID, itemNum, showObtain: showObtain);
                    if (errCode != ErrCode.ErrCodeSuccess)
                        return errCode;
                }

                return ErrCodeCommon.ErrCodeSuccess;
            }
        }
        #endregion

        #region 招募将领
        // 抽将获得将领
        public ErrorCode RequestGainHero(int heroCfgID)
        {
            // Only local ownership is checked before asking the server for the hero.
            if (Data.GetHeroWithCfgID(heroCfgID) != null)
                return ErrCode.ErrCodeHeroAlreadyExists;

            var msg = new GainHeroReq() { heroCfgID = heroCfgID };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        #endregion

        #region 请求
        // 请求英雄升级
        public ErrorCode RequestHeroLevelUp(long heroID)
        {
            // showObtain is true for real requests so a shortage can show an obtain prompt; the
            // check result is returned whether or not anything was sent.
            var result = CheckHeroLevelUp(heroID, true);
            if (result)
            {
                HeroLevelUpReq msg = new HeroLevelUpReq { heroID = heroID };
                SendGameMsg(msg);
            }
            return result;
        }

        // 请求英雄突破
        public ErrorCode RequestHeroBreak(long heroID)
        {
            var result = CheckHeroBreak(heroID, true);
            if (result)
            {
                HeroBreakReq msg = new HeroBreakReq { heroID = heroID };
                SendGameMsg(msg);
            }
            return result;
        }
        
        // 请求培养升级
        public ErrorCode RequestCommonLevelUp()
        {
            // The next level's NeedExp is the amount of the common practice material that must be
            // in storage; at common level 4, level 5's NeedExp is checked.
            if (!Data.isUnlockCommonLevel)
                return ErrCode.ErrCodeCommonLevelNotUnlock;

            if (Data.commonLevel >= CHeroPublicLevel.Instance.MaxLevel)
                return ErrCode.ErrCodeCommonLevelMax;

            var nextLevelConf = CHeroPublicLevel.I(Data.commonLevel + 1);
            if (nextLevelConf == null)
                return ErrCode.ErrCodeCommonLevelConfigNotFound;

            var result = this.GetMeta<StorageMeta>().CheckItemEnough((int)ItemIDType.CommonPracticeMaterial, nextLevelConf.NeedExp);
            if (!result)
                return result;

            CommonLevelUpReq ntf = new CommonLevelUpReq();
            SendGameMsg(ntf);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        // 请求更换将领的皮肤
        public ErrorCode ChangeDress(long heroID, int dressCfgID)
        {
            var data = Data.GetHeroWithID(heroID);
            if (data == null)
                return ErrCode.ErrCodeHeroCfgNotFound;

            // Check order: hero exists, group has usable skins, the requested skin is one of them,
            // and it is not already worn.
            var canUseSkinIds = GetCanUseHeroSkin(data.cfgID);
            if (canUseSkinIds.Count == 0)
                return ErrCode.ErrCodeNoHaveOtherHeroDress;

            if (!canUseSkinIds.Contains(dressCfgID))
                return ErrCode.ErrCodeHeroDressNotFound;

            if (data.dressCfgID == dressCfgID)
                return ErrCode.ErrCodeHeroDressAlreadyExists;

            HeroChangeDressReq req = new HeroChangeDressReq { heroID = heroID, dressCfgID = dressCfgID };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        #endregion

        #endregion

        #region 红点
        // 是否有将领可以升级或突破
        public bool ReadPointHeroUpgrade()
        {
            foreach (var heroID in Data.heroes.Keys)
            {
                // The casts use ErrorCode's bool conversion; any hero that can level up or break
                // lights the red point.
                if ((bool)CheckHeroLevelUp(heroID, false) || (bool)CheckHeroBreak(heroID, false))
                    return true;
            }
            return false;
        }

        // 是否有将领可以赠送礼物
        public bool RedPointHeroGift()
        {
            foreach (var heroID in Data.heroes.Keys)
            {
                if (GetAllHaveAndCanGiveGiftNumByHeroID(heroID) > 0)
                    return true;
            }
            return false;
        }

        // 是否有将领可以升级技能
        public bool RedPointHeroUpgradeSkill()
        {
            foreach (var heroID in Data.heroes.Keys)
            {
                if (CheckHeroSkillUp(heroID, false))
                    return true;
            }
            return false;
        }

        // 培养是否可以升级
        public bool RedPointCommonLevelUp()
        {
            if (!IsUnlockCommonLevel)
                return false;

            var nextLevelConf = CHeroPublicLevel.I(CommonLevel + 1);
            if (nextLevelConf == null)
                return false;

            return this.GetMeta<StorageMeta>().CheckItemEnough((int)ItemIDType.CommonPracticeMaterial, nextLevelConf.NeedExp, showObtain: false);
        }

        // 免费主动技能次数
        public bool RedPointFreeHeroSkill()
        {
            if (FreeSkillCount <= 0)
                return false;

            long now = GameTime.Time;
            // True when free uses remain, unless trigger data exists and every entry has a
            // cdEndTime above 0 that has already passed.
            return !(Data.SkillTriggerInfos.Count > 0 && Data.SkillTriggerInfos.Values.All(activeSkill =>
                activeSkill.cdEndTime > 0 && activeSkill.cdEndTime <= now));
        }
        #endregion

        #region 伤兵
        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateHeroInjureInfoNtf(UpdateHeroInjureInfoNtf ntf)
        {
            // isRemove clears the injury; otherwise the end time is inserted or replaced.
            if (ntf.isRemove)
            {
                Data.injureHeroEndTimes.Remove(ntf.heroID);
            }
            else
            {
                Data.injureHeroEndTimes[ntf.heroID] = ntf.endTime;
            }
            Event.FireEvent(TEventType.HeroHurtChanged, ntf.heroID);
        }
        #endregion

        #region 升级/突破 回应
        //将领升级回应
        [MsgHandler(MsgScopeType.Player)]
        private void OnHeroLevelUpAck(HeroLevelUpAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            HeroData heroData = Data.GetHeroWithID(msg.heroID);
            if (heroData == null)
                return;

            heroData.level = msg.toLevel;
            UpdateHeroNumeric(heroData);

            // Reaching the configured hero level may complete the common-level unlock, so the
            // count is run again.
            if (heroData.level >= CConstCfg.Instance.HeroPublicLevelNeedHeroLevelUnlock)
            {
                UpdateCommonLevel();
            }

            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroUpgrade);
            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.Character);

            Event.FireEvent(TEventType.HeroLevelUp, msg.heroID, (ErrorCode)msg.errCode, msg.fromLevel, msg.toLevel);
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnCommonLevelUpAck(CommonLevelUpAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            Data.commonLevel = ack.commonLevel;
            Event.FireEvent(TEventType.RefreshCommonLevelUp);
        }

        // 将领突破回应
        [MsgHandler(MsgScopeType.Player)]
        private void OnHeroBreakAck(HeroBreakAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            HeroData heroData = Data.GetHeroWithID(msg.heroID);
            if (heroData == null)
                return;

            heroData.breakLevel = msg.toBreakLevel;
            UpdateHeroNumeric(heroData);

            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroUpgrade);
            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.Character);

            Event.FireEvent(TEventType.HeroBreak, msg.heroID, (ErrorCode)msg.errCode, msg.fromBreakLevel, msg.toBreakLevel);
        }
        #endregion

        #region 抽将
        [MsgHandler(MsgScopeType.Player)]
        private void OnGainHeroAck(GainHeroAck msg)
        {
            Event.FireEvent(TEventType.GainHero, (ErrorCode)msg.errCode, msg.heroCfgID, msg.heroID);
            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.Adventure);
            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroStickerUnlock);
            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroStickerHeroUnlock);
        }

        [MsgHandler(MsgScopeType.Player, ignoreDungeon: false)]
        private void OnAddHeroNtf(AddHeroNtf msg)
        {
            foreach (var heroData in msg.heroes)
            {
                // The hero's previous cfg id is captured before SetHero replaces it; the promotion
                // window shows only when the hero existed before and the new config's
                // HeroPromotion is higher.
                int oldGroupID = Data.GetHeroWithID(heroData.id)?.cfgID ?? 0;
                Data.SetHero(heroData);

                CHeroCfg oldHeroCfg = CHero.I(oldGroupID);
                if (oldHeroCfg != null)
                {
                    CHeroCfg newHeroCfg = CHero.I(heroData.cfgID);
                    if (newHeroCfg != null && newHeroCfg.HeroPromotion > oldHeroCfg.HeroPromotion)
                        WndMgr.Push<UIGetHeroShow>(new UIGetHeroData() { HeroCfgID = heroData.cfgID, FromHeroCfgID = oldGroupID });
                }

                Event.FireEvent(TEventType.GainHero, ErrCodeCommon.ErrCodeSuccess, heroData.cfgID, heroData.id);
                // Each gained hero also updates the troop-edit red point's read data for its cfg
                // id.
                Singleton<Red.RedPointManager>.Instance.UpdateReadData(Red.RedPointType.CityTroopEdit, heroData.cfgID, true);
            }

            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroUpgrade);
            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroGift);
            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroGacha);
            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.Character);
            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.Activity);
        }
        #endregion

        #region 设施升级影响
        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateHeroBuildingLevelNtf(UpdateHeroBuildingLevelNtf ntf)
        {
            HeroData heroData = Data.GetHeroWithID(ntf.heroId);
            if (heroData == null)
                return;

            heroData.buildingLevel = ntf.buildingLevel;
            UpdateHeroNumeric(heroData);

            Event.FireEvent(TEventType.UpdateHeroBuildingLevel, ntf.heroId, ntf.buildingLevel);
        }
        #endregion

        #region 底层更新
        private void UpdateHeroNumeric(HeroData hero)
        {
            if (hero == null)
                return;

            // Recomputes derived values in order: soldier conversion and extra levels from equip
            // special affixes plus player-wide numerics, then the hero's own numerics with the
            // season id, season value and troop skill additions.
            var ns = this.GetMeta<NumericMeta>().NumericData;
            //4种特殊类型的词条属性
            var specialAffixInfos = HeroUtils.GetHeroEquipSpecialAffixInfos(Data, hero);

            // convertedSoldierType is reset to 0 first, so losing the last convert affix clears
            // it.
            int oldConvert = hero.convertedSoldierType;
            hero.convertedSoldierType = 0;
            if (specialAffixInfos.TryGetValue((int)EquipSpecialAttr.ConvertSoldierType, out var convertType))
                hero.convertedSoldierType = (int)convertType;

            // 额外增加的将领等级
            long extraLevel = specialAffixInfos.GetValueOrDefault((int)EquipSpecialAttr.HeroLevel, 0);
            // Extra level adds the player-wide HeroLevel and the equip affix, capped so level plus
            // extra never passes the config max: 3 + 2 = 5 on a level-58 hero with a max of 60
            // becomes 2.
            var heroLevel = (int)(ns.HeroLevel + extraLevel);
            if (heroLevel > 0)
            {
                int maxLevel = HeroUtils.GetMaxLevel(hero.cfgID);
                hero.extraLevel = Math.Min(heroLevel, maxLevel - hero.level);
            }
            else
                hero.extraLevel = 0;

            // 额外增加的将领技能等级
            long extraSkillLevel = specialAffixInfos.GetValueOrDefault((int)EquipSpecialAttr.HeroSkillLevel, 0);
            var heroSkillLevel = (int)(ns.HeroSkillLevel + extraSkillLevel);
            // Same cap for the main skill: the extra is limited to the config max minus the main
            // skill level read with the second argument true.
            if (heroSkillLevel > 0)
            {
                int maxSkillLevel = HeroUtils.GetMaxMainSkillLevel(hero.cfgID);
                int mainSkillLevel = HeroUtils.GetHeroMainSkillLevel(hero, true);
                hero.extraMainSkillLevel = Math.Min(heroSkillLevel, maxSkillLevel - mainSkillLevel);
            }
            else
                hero.extraMainSkillLevel = 0;

            var heroCfgID = G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID;
            var seasonVal = GetSeasonHeroVal(hero.cfgID);

            // 战斗加成表
            var extraData = GetTroopCalcNumericExtraData(hero.id);

            hero.UpdateHeroNumeric(heroCfgID, seasonVal, extraData);

            // A change in converted soldier type is announced after the numerics refresh.
            if (oldConvert != hero.convertedSoldierType)
            {
                Event.FireEvent(TEventType.HeroSoldierTypeChanged, hero.cfgID);
            }
        }

        //将领等级改变
        [NumericWatcher(1100, 0)]
        void OnHeroLevelChanged(long numericType, long oldValue, long newValue)
        {
            // Every hero is recomputed because UpdateHeroNumeric reads player-wide numerics for
            // each of them.
            UpdateAllHeroNumeric();
        }
        //英雄技能等级改变
        [NumericWatcher(1101, 0)]
        void OnHeroSkillLevelChanged(long numericType, long oldValue, long newValue)
        {
            UpdateAllHeroNumeric();
        }

        private void UpdateAllHeroNumeric()
        {
            foreach (var heroData in Data.heroes.Values)
            {
                UpdateHeroNumeric(heroData);
            }
        }

        //英雄赛季属性值变更
        [NumericWatcher((int)NumericWatcherType.SeasonHeroNumeric, 6)]
        void OnSeasonHeroNumericChanged(long heroGroup, long oldValue, long newValue)
        {
            // The watcher's first argument is used as a hero cfg id to find the affected hero.
            var heroData = GetHeroWithCfgID((int)heroGroup);
            if (heroData != null)
                UpdateHeroNumeric(heroData);
        }
        #endregion

        #region 培养升级
        private void UpdateCommonLevel()
        {
            // Once unlocked, only the show flag needs setting. Otherwise heroes at or above
            // HeroPublicLevelNeedHeroLevelUnlock are counted, and the unlock is set locally when
            // the count reaches HeroPublicLevelNeedHeroUnlock. With a level of 30 and a count of
            // 3, the third hero at level 30 or more unlocks it.
            if (Data.isUnlockCommonLevel)
            {
                mShowCommonLevel = true;
                return;
            }

            int count = 0;
            foreach (var data in Data.heroes.Values)
            {
                if (Data.isUnlockCommonLevel)
                    break;
                if (data.level >= CConstCfg.Instance.HeroPublicLevelNeedHeroLevelUnlock)
                {
                    mShowCommonLevel = true;
                    count++;
                    if (count >= CConstCfg.Instance.HeroPublicLevelNeedHeroUnlock)
                    {
                        Data.isUnlockCommonLevel = true;
                        break;
                    }
                }
            }
        }
        #endregion

        #region KVK赛季服
        private void OnSetKvkSeasonData(long activityID, int seasonCfgID)
        {
            UpdateKvkSeasonHeroNumerics(seasonCfgID);
        }
        private void OnClearKvkSeasonData(long activityID, int seasonCfgID)
        {
            // Clearing the season resets every stored equip's enchant level to 0, recomputes the
            // worn ones, then refreshes the season's heroes.
            foreach (var equipData in Data.storageEquips.Values)
            {
                equipData.enchantLevel = 0;
                //才更新有已经穿戴的装备
                if (equipData.heroId > 0)
                {
                    UpdateHeroEquipEnchantNumeric(equipData);
                }
            }
            UpdateKvkSeasonHeroNumerics(seasonCfgID);
        }
        private void UpdateKvkSeasonHeroNumerics(int seasonCfgID)
        {
            // Only heroes listed for the season are recomputed; an empty or null list does
            // nothing.
            var heroIDs = HeroUtils.GetSeasonHeroIDs(seasonCfgID);
            if (heroIDs == null || heroIDs.Count == 0)
            {
                return;
            }
            foreach (var cfgID in heroIDs)
            {
                var heroData = Data.GetHeroWithCfgID(cfgID);
                if (heroData != null)
                {
                    UpdateHeroNumeric(heroData);
                }
            }
        }
        #endregion
    }
}
