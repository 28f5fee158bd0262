/*
 * Holds the fight record of a battle-replay pseudo troop and feeds it to the unit's other
 * components. InitReplayFightInfo has to run first, because every property and method reads
 * mReplayFightInfo. It loads NumericComp with the recorded numeric data and any monster affixes,
 * loads FormulaAdapterComp with hero stars and soldier data, and fills in missing power values.
 * BattleStart and BattleEnd pass the recorded skills to SkillComp, and ResetHp sets HP from the
 * record's current power.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Numeric;
using GameEvent;
using UnityEngine;

namespace Map
{
    //战报伪部队UnitComp
    [Name("ReplayComp")]
    public sealed class ReplayComp : UnitComp
    {
        private ReplayFightInfo mReplayFightInfo;

        public long PlayerID => mReplayFightInfo.leaderPlayerID;

        public long UnionID => mReplayFightInfo.unionInfo?.unionID ?? 0;
        /// <summary>
        /// Counts as an enemy when the local player's ID is not among the replay's joined players.
        /// </summary>
        public bool IsEnemy => !mReplayFightInfo.joinPlayerIDs.Contains(Logic.G.PlayerID);
        public long TotalPower => mReplayFightInfo.totalPower;
        public long StartPower => mReplayFightInfo.startPower;
        public long ArenaScore => mReplayFightInfo.arenaScore;
        public int UnitType => mReplayFightInfo.unitType;

        public string GetHeadIcon()
        {
            // The ghost ship type uses a fixed avatar instead of the config head.
            if (mReplayFightInfo.unitType == (int)alteria.AllianceBehemothMonsterType.GhostShip)
            {
                return "DK_img_research_monsteravatar";
            }
            return Master.UnitConfig.DKHead;
        }

        public void InitReplayFightInfo(ReplayFightInfo fightInfo)
        {
            mReplayFightInfo = fightInfo;

            var numericComp = GetComponent<NumericComp>();
            numericComp.InitNumericHandler();
            numericComp.InitNumericData(fightInfo.troopNumericData);

            var monsterCfg = CUnitConfigMonster.I(Master.TypeID);
            // Affixes are applied only when a monster config exists and lists at least one.
            if (monsterCfg != null && monsterCfg.AffixInfos.Count > 0)
            {
                numericComp.UpdateAffixChanges(NumericChangeSourceType.Monster, Master.ID, monsterCfg.AffixInfos);
            }

            var formulaAdapterComp = GetComponent<FormulaAdapterComp>();
            formulaAdapterComp.InitHeroStars(fightInfo.heroDatas);
            formulaAdapterComp.InitSoldierPowerAndNumPercents(fightInfo.soldiers);

            // Fallback chain: a zero totalPower takes startPower, or MaxHP if startPower is also
            // zero. For example, totalPower 0 with startPower 5000 gives 5000, and both 0 with
            // MaxHP 8000 gives 8000. The result is written back into fightInfo, so TotalPower
            // reports the filled value.
            fightInfo.totalPower = fightInfo.totalPower == 0l ? (fightInfo.startPower != 0 ? fightInfo.startPower : numericComp.MaxHP) : fightInfo.totalPower;
            numericComp.SetInitAttr((int)MainCityEntryType.TotalPower, fightInfo.totalPower);
            // Must follow the previous line: a zero startPower copies the already filled
            // totalPower, so HP starts at full power.
            fightInfo.startPower = fightInfo.startPower == 0l ? fightInfo.totalPower : fightInfo.startPower;
            numericComp.SetHp(fightInfo.startPower);
        }

        public override void EnterScene()
        {
            base.EnterScene();
            if (mReplayFightInfo.unitType == (int)alteria.AllianceBehemothMonsterType.GhostShip)
            {
                var displayComp = GetComponent<DisplayComp>();
                displayComp.SetMaterial("DK_GhostShip01");
            }
        }

        public void ResetHp()
        {
            // A negative current power is clamped to zero HP.
            var hp = Math.Max(0, mReplayFightInfo.curPower);
            var numericComp = GetComponent<NumericComp>();
            numericComp.SetHp(hp);
        }

        public void BattleStart(HeroRecommendSceneType recommendSceneType,long targetID, int seed)
        {
            var skillComp = GetComponent<SkillComp>();
            var heroes = mReplayFightInfo.skillIDs;
            var battleType = mReplayFightInfo.battleType;
            skillComp.BattleStart(recommendSceneType, targetID, seed, heroes, battleType, mReplayFightInfo.skillTriggerGuaranteed);
        }

        public void BattleEnd()
        {
            var skillComp = GetComponent<SkillComp>();
            skillComp.BattleEnd();
        }

        public int GetSkillEffectCount(int skillCfgID)
        {
            var skillCfg = CHeroSkill.I(skillCfgID);
            if (skillCfg == null)
                return 0;
            // Looked up by the config's SkillId rather than the config ID passed in; a missing
            // config or missing trigger data yields 0.
            if (!mReplayFightInfo.skillTriggerData.TryGetValue(skillCfg.SkillId, out var skillTriggerData))
                return 0;
            return skillTriggerData.effectTime;
        }

        /// <summary>
        /// 仅用于召集令计算加法词条属性，魔灵的词条属性统一通过部队属性传递。
        /// </summary>
        public void GetRallyMemberAffixes(ref Dictionary<int, long> affixes)
        {
        }
    }
}
