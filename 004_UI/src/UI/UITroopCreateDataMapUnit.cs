/*
 * Troop-creation data for marching at a map unit. Both constructors run SetTargetInfo, which
 * copies the target's unit fields, may fill a nearby expedition teleport unit, creates ExtraData,
 * resolves the unit config, and derives the forced-recommendation flag, recommendation scene,
 * numeric effect type and skill trigger scene. The panel then reads TipContent, BuffContent,
 * GetTargetPower and GetArriveDuration, which build on those fields. It may run CheckGatherTroop
 * for gathering targets and finishes with SureCreateTroop, which hands everything to
 * TroopMeta.CreateTroop.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using alteria;
using GameCommon.Troop;
using GameCommon.Numeric;
using Extend;
using Map;

namespace UI
{
    public class UITroopCreateDataMapUnit : UITroopCreateData
    {
        //打开界面时强制推荐英雄
        private bool mForceRecommendHero = false;

        /// <summary>
        /// Only targets with a positive unit ID get a travel time; otherwise GetArriveDuration
        /// returns 0.
        /// </summary>
        public override bool NeedTime => UnitID > 0;
        public override bool NeedRecruit => true;
        public override bool IsForceRecommendHero
        {
            get
            {
                // Forcing applies only when SetTargetInfo flagged the target and at least one
                // recommended hero config exists.
                return mForceRecommendHero && RecommendHeroCfgIds.Count > 0;
            }
        }
        public override bool IsNeedCheckShipInTroop => true;

        /// <summary>
        /// IsAttack follows IsAttacker, which starts true and is overwritten by GetTroopBattleType
        /// when joining a rally.
        /// </summary>
        public override bool IsAttack => IsAttacker;
        public bool IsAttacker { get; set; } = true;
        public bool ShowTroopBattleType { get; set; } = true;

        /// <summary>
        /// 集结信息
        /// </summary>
        /// <value>The rally info.</value>
        public TroopRallyInfo RallyInfo { get; set; } = null;

        /// <summary>
        /// 加入集结的目标信息
        /// </summary>
        /// <value>The join rally target.</value>
        public TargetInfoData JoinRallyTarget { get; set; } = null;

        /// <summary>
        /// unitID
        /// </summary>
        public long UnitID { get; set; }

        /// <summary>
        /// unitType
        /// </summary>
        public int UnitType { get; set; }

        public UITroopCreateDataMapUnit(TargetInfoData targetInfoData)
        {
            SetTargetInfo(targetInfoData);
        }

        /// <summary>
        /// Rally variant: stores the rally info and the rally target being joined, then processes
        /// the target as the one-argument constructor does.
        /// </summary>
        public UITroopCreateDataMapUnit(TargetInfoData targetInfoData, TroopRallyInfo rallyInfo, TargetInfoData joinRallyTarget)
        {
            RallyInfo = rallyInfo;
            JoinRallyTarget = joinRallyTarget;
            SetTargetInfo(targetInfoData);
        }

        public override string TipContent
        {
            get
            {
                // Only normal and expedition monsters get a prediction text key; every other unit
                // type returns an empty string.
                switch (UnitType)
                {
                    case (int)UnitDefine.UnitTypes.UTYPE_MONSTER:
                    case (int)UnitDefine.UnitTypes.UTYPE_EXPEDITION_MONSTER:
                    {
                        long targetPower = GetTargetPower();
                        // The key comes from the ratio of the current troop power to the target
                        // power. With target 1000, power 900 gives 0.9 (Tips1), 960 gives 0.96
                        // (Tips2), 1200 gives 1.2 (Tips3) and 1600 gives 1.6 (Tips4).
                        double cp2TargetCp = (double)CurPower() / (double)targetPower;
                        if (cp2TargetCp < 1)
                        {
                            if (cp2TargetCp < 0.95f)
                                return "Text_War_Outcome_Prediction_Tips1";//"无胜算，充满恶意"
                            if (cp2TargetCp >= 0.95f)
                                return "Text_War_Outcome_Prediction_Tips2";//"挑战极限，无需胆怯"
                        }
                        else
                        {
                            if (cp2TargetCp < 1.5)
                                return "Text_War_Outcome_Prediction_Tips3"; //"预估过半，大展拳脚"
                            else
                                return "Text_War_Outcome_Prediction_Tips4"; //"预估无忧，全力以赴"
                        }
                        return "Text_War_Outcome_Prediction_Tips4";
                    }
                    default:
                        break;

                }
                return string.Empty;
            }
        }

        public override TroopBattleType GetTroopBattleType()
        {
            if (!ShowTroopBattleType)
            {
                return TroopBattleType.None;
            }
            // When joining a rally, the battle type comes from the rally target. As a side effect,
            // this marks the troop as attacking only if that target is an enemy.
            if (JoinRallyTarget != null)
            {
                IsAttacker = JoinRallyTarget.relation == TargetRelationType.Enemy;
                return TroopUtils.GetBattleTypeByTargetInfo(JoinRallyTarget);
            }
            return TroopUtils.GetBattleTypeByTargetInfo(Target);
        }

        public override string BuffContent
        {
            get
            {
                // Only expedition monsters show a buff line, taken from the expedition meta's
                // debuff count string.
                if (UnitType == (int)UnitDefine.UnitTypes.UTYPE_EXPEDITION_MONSTER)//探险怪
                {
                    var expdMeta = Logic.G.Player.GetMeta<Logic.ExpdMeta>();
                    return expdMeta.GetExpdMonsterDebuffCountStr();
                }
                return string.Empty;
            }
        }

        public override long GetTargetPower()
        {
            // A positive TargetPower is returned as is. Each branch below stores what it finds, so
            // a later call skips the lookup unless the stored value was zero.
            if (TargetPower > 0)
            {
                return TargetPower;
            }
            if (UnitType == (int)UnitDefine.UnitTypes.UTYPE_EXPEDITION_MONSTER)//探险怪
            {
                // Expedition monsters are looked up live in the expedition scene; a missing scene,
                // system or unit drops through to the config-based estimate.
                var unit = Logic.G.ExpdScene?.GetSystem<UnitSystem>()?.GetUnit(UnitID);
                if (unit != null)
                {
                    TargetPower = unit.GetComponent<NumericComp>().MaxCombatPower;
                    return TargetPower;
                }
            }
            // Monster configs estimate power from their configured soldiers; any other config
            // yields 0, which is not cached.
            if (Cfg is CUnitConfigMonsterCfg cfg)
            {
                TargetPower = TroopUtils.CalcMonsterSoldierCombatPower(cfg.Soldiers);
                return TargetPower;
            }
            return 0;
        }

        /// <summary>
        /// 用最新的服务器数据覆盖目标信息
        /// </summary>
        /// <param name="targetInfoData">Target info data.</param>
        private void SetTargetInfo(TargetInfoData targetInfoData)
        {
            // Without target info nothing is set, leaving Target, UnitID, Cfg and the derived
            // types at their prior values.
            if (targetInfoData == null)
            {
                return;
            }

            var expdMeta = Logic.G.Player.GetMeta<Logic.ExpdMeta>();
            // A missing mailbox gives scene 0, which never matches because the expedition scene ID
            // must be positive.
            var sceneId = targetInfoData.mailbox?.sceneId ?? 0;

            if (expdMeta.ExpdSceneID > 0 && expdMeta.ExpdSceneID == sceneId)
            {
                // The target object itself is modified. When it sits in the player's current
                // expedition scene and has no teleport unit yet, the nearest one is written into
                // it. GenerateRecommendSceneType later reads that value.
                if (targetInfoData.expdTpUnitID == 0)
                {
                    targetInfoData.expdTpUnitID = TroopUnitHelper.GetNearestExpdTpUnitID(expdMeta.ExpdSceneID);
                }
            }

            // ExtraData is only created when absent, and it then references the same target
            // object.
            if (ExtraData == null)
            {
                ExtraData = new TroopCalcNumericExtraData { targetInfo = targetInfoData };
            }
            Target = targetInfoData;
            UnitType = targetInfoData.unitType;
            UnitID = targetInfoData.unitID;
            // Cfg is resolved from unit type and type ID; GetTargetPower and CheckGatherTroop test
            // its concrete type.
            Cfg = UIHelper.GetUnitCfg<IUnitConfigBase>(targetInfoData.unitType, targetInfoData.typeID);

            // Two target kinds force the hero recommendation: a gathering city owned by a root
            // city, and a monster owned by an expedition machine.
            if (UnitType == (int)UnitDefine.UnitTypes.UTYPE_GATHERING_CITY && targetInfoData.ownerUnitType == (int)UnitDefine.UnitTypes.UTYPE_ROOT_CITY)//集结中的集结城，打开界面时强制英雄推荐界面
            {
                mForceRecommendHero = true;
            }
            else if (UnitType == (int)UnitDefine.UnitTypes.UTYPE_MONSTER && targetInfoData.ownerUnitType == (int)UnitDefine.UnitTypes.UTYPE_EXPEDITION_MACHINE)//探险机关
            {
                mForceRecommendHero = true;
            }
            // These run after Target, UnitType, UnitID and expdTpUnitID are set, since they read
            // them.
            GenerateRecommendSceneType(targetInfoData);
            GenerateNumericEffectType(targetInfoData);
            SkillTriggerScene = TroopUtils.GetTroopSkillTriggerScene(targetInfoData);
        }

        //部队推荐配置表id，只有几个固定的场景会用到
        private void GenerateRecommendSceneType(TargetInfoData targetInfoData)
        {
            var unitType = UnitType;
            // Specific unit types pick a recommendation scene and return. Cases that break, such
            // as a non-pirate monster or a machine with another owner, fall through to the
            // expedition check below.
            switch (unitType)
            {
                case (int)UnitDefine.UnitTypes.UTYPE_MONSTER:
                    {
                        var intelligenceMeta = Logic.G.Player.GetMeta<Logic.IntelligenceMeta>();
                        if (intelligenceMeta.IsPirateTaskMonster(UnitID))
                        {
                            RecommendSceneType = HeroRecommendSceneType.IntelligencePirate;//海盗入侵
                            return;
                        }
                        break;
                    }
                case (int)UnitDefine.UnitTypes.UTYPE_GATHERING:
                    {
                        RecommendSceneType = HeroRecommendSceneType.Gather;//集结
                        return;
                    }
                case (int)UnitDefine.UnitTypes.UTYPE_MACHINE://通过所有者判断陷阱和奇观
                    {
                        // Machines are told apart by owner type: a union trap owner gives
                        // UnionTrap, and a union compete unit owner gives Wonder.
                        var ownerUnitType = targetInfoData?.ownerUnitType;
                        if (ownerUnitType == (int)UnitDefine.UnitTypes.UTYPE_UNION_TRAP)//陷阱
                        {
                            RecommendSceneType = HeroRecommendSceneType.UnionTrap;
                            return;
                        }
                        else if (ownerUnitType == (int)UnitDefine.UnitTypes.UTYPE_UNION_COMPETE_UNIT)//奇观
                        {
                            RecommendSceneType = HeroRecommendSceneType.Wonder;
                            return;
                        }
                        break;
                    }
                case (int)UnitDefine.UnitTypes.UTYPE_UNION_COMPETE_UNIT:
                    {
                        RecommendSceneType = HeroRecommendSceneType.Wonder;
                        return;
                    }
            }

            // Fallback example: a normal monster with expdTpUnitID 42 gets Expd. With expdTpUnitID
            // 0 and InKvkWonderAndThrone false, it gets None.
            if (targetInfoData?.expdTpUnitID > 0 || // 探险TP点的部队
                Logic.G.Player.GetMeta<Logic.SceneMeta>().InKvkWonderAndThrone()) // kvk主城里相关部队
            {
                RecommendSceneType = HeroRecommendSceneType.Expd;
            }
            else
            {
                RecommendSceneType = HeroRecommendSceneType.None;
            }
        }

        //确认有符合预期的数值效果，允许配置类型，但一旦特定类型才有的属性维护的玩法有变化，要一起调整
        private void GenerateNumericEffectType(TargetInfoData targetInfoData)
        {
            if (targetInfoData == null)
            {
                return;
            }

            // Only an enemy root city sets ATTACK_CITY; any other target leaves EffectType
            // unchanged rather than resetting it.
            if (UnitType == (int)UnitDefine.UnitTypes.UTYPE_ROOT_CITY && targetInfoData.relation == TargetRelationType.Enemy) //打敌方主城需要应用【攻打城市类型】的属性
            {
                EffectType = NumericEffectType.ATTACK_CITY;
            }
        }

        /// <summary>
        /// 完成：服务端数据处理（入队列、涉及派遣时间、和属性相关的修改补齐）
        /// </summary>
        /// <returns></returns>
        public override bool SureCreateTroop(bool tips)
        {
            // The rally records the first sorted soldier type before the request is built.
            if (RallyInfo != null)
            {
                RallyInfo.recommendSoldierType = FirstSortedSoldierType;
            }

            var troopMeta = Logic.G.Player.GetMeta<Logic.TroopMeta>();
            // Slots holding 0 or a negative ID are dropped, so only positive hero IDs are sent.
            var heroIds = new List<long>(SelectHeroIDs.Values.Where(heroID => heroID > 0));
            var errorCode = troopMeta.CreateTroop(
                CurSelectShipID, Target, SelectSoldiers, heroIds, RallyInfo, 
                JoinRallyTarget, RecommendSceneType, EffectType, Distance, ExtraData, IncludeInInjured, CurPower(), this);
            // The error code and tips go to UIHelper.CheckErrorCode; the method returns true only
            // for ErrCodeSuccess.
            UIHelper.CheckErrorCode(errorCode, tips);
            return errorCode == ErrCodeCommon.ErrCodeSuccess;
        }

        public override long GetArriveDuration()
        {
            // Travel time is 0 when the target has no positive unit ID or no target is set.
            if (!NeedTime)
            {
                return 0;
            }

            if (Target == null)
            {
                return 0;
            }

            var distance = Distance;
            // 计算部队行军时间
            long arriveTime = CalcMarchTime(distance);
            // The hero-derived march time uses the same heroes, scene and numeric options as the
            // speed calculation, and is multiplied by 1000.
            long speedUpTime = Logic.G.Player.GetMeta<Logic.HeroMeta>().GetHeroesNumericData(SelectHeroIDs.Values, SkillTriggerScene, RecommendSceneType, 
                IncludeCanTryOutHero,
                UseSeasonNumeric, ExtraData)
                .TroopMarchTime * 1000;

            // The smaller of the two wins, and a non-positive hero value is ignored. A march of
            // 60000 with TroopMarchTime 30 gives 30000; with TroopMarchTime 0 it gives 60000.
            if (speedUpTime <= 0 || arriveTime <= speedUpTime)
            {
                return arriveTime;
            }
            else
            {
                return speedUpTime;
            }
        }

        private long CalcMarchTime(float distance)
        {
            if (!NeedTime)
            {
                return 0;
            }

            var target = Target;
            if (target == null)
            {
                return 0;
            }

            TroopTargetType spdTargetType = TroopUtils.GetTroopMarchSpdTargetType(target);
            double curSpeed = Logic.G.Player.GetMeta<Logic.TroopMeta>()
                .CalcTroopSpeed(CurSelectShipID, SelectHeroIDs.Values, spdTargetType, SkillTriggerScene,
                    RecommendSceneType, IncludeCanTryOutHero, UseSeasonNumeric, ExtraData);
            // Distance times 1000 over speed, truncated, with a floor of 3000. Distance 50 at
            // speed 10 gives 5000; distance 10 at speed 10 gives 1000, which is raised to 3000.
            return Math.Max((long)(distance * 1000.0f / curSpeed), 3000L);
        }

        /// <summary>
        /// 检测部队是否能采集资源
        /// </summary>
        /// <param name="tips"></param>
        /// <returns></returns>
        public bool CheckGatherTroop(bool tips = true)
        {
            // Only gathering-circle configs with a gathering config are checked; every other
            // target passes.
            if (Cfg is GatheringCircleConfig gatheringCircleConfig)
            {
                var gatherConfig = gatheringCircleConfig.GatheringCfg;
                if (gatherConfig != null)
                {
                    var unitSystem = Logic.G.CurScene?.GetSystem<UnitSystem>();
                    var exploreComp = unitSystem?.GetUnit(Target.unitID)?.GetComponent<ExploreComp>();
                    // Without the explore component on the target unit in the current scene, the
                    // check fails with no tip.
                    if (exploreComp == null)
                        return false;

                    // With more than one player, the resource needs a free gather slot at the
                    // target's resIndex.
                    if (exploreComp.PlayerNum > 1)
                    {
                        if(!exploreComp.HasFreeGather(Target.resIndex))
                        {
                            if (tips)
                            {
                                UIHelper.PopErrCodeTips(ErrCode.ErrCodeExploreResTroopFull);
                            }
                            return false;
                        }
                    }
                    else
                    {
                        // Otherwise, a troop already gathering at that index blocks the attempt if
                        // it is this player's own troop or one from the same positive union ID.
                        // Another player's troop outside the union does not block.
                        var gatherTroopID = exploreComp.GetGatherTroopID(Target.resIndex);
                        if (gatherTroopID > 0)
                        {
                            var unit = unitSystem.GetUnit(gatherTroopID);
                            var troopComp = unit?.GetComponent<TroopComp>();
                            if (troopComp != null)
                            {
                                if (troopComp.PlayerID == Logic.G.PlayerID)
                                {
                                    if (tips)
                                    {
                                        UIHelper.PopTips("Text_Explore_Have_Our_Team");
                                    }
                                    return false;
                                }
                                else if (troopComp.UnionID == Logic.G.Player.GetMeta<Logic.UnionMeta>().UnionID && troopComp.UnionID > 0)
                                {
                                    if (tips)
                                    {
                                        UIHelper.PopTips("Text_Explore_Have_Friend");
                                    }
                                    return false;
                                }
                            }
                        }
                    }

                    // Finally, the troop's load capacity must reach the config's MinWeight; tips
                    // only controls the popups, not the result.
                    if (CurLoadCapacity() < gatherConfig.MinWeight)
                    {
                        if (tips)
                        {
                            UIHelper.PopTips("Text_Explore_Load_Min_Tips");
                        }
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
