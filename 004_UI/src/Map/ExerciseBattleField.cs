/*
 * Exercise battle against a boss in which only the attacker's damage is tracked. Initialisation
 * creates exactly two units, with the Hero entry as attacker. Each round computes the attacker's
 * base damage, runs the boss round, adds its damage to a running total and fires hurt and
 * total-damage events. The battle ends on the attacker unit's death, the trial-hero round limit, a
 * fatal strike or the maximum round count. The defender's result info is always null and its base
 * damage stays 0.
 */
using System.Collections.Generic;
using alteria;
using GameCommon.Cfg;
using GameEvent;
using UnityEngine;

namespace Map
{
    public class ExerciseBattleField : BattleFieldBase
    {
        /// <summary>
        /// Only ever increased, by each round's boss damage; nothing here resets it.
        /// </summary>
        public long TotalDamage { get; private set; }
        private long mAttackerMaxCombatPower;
        public long AttackerCombatPower => mAttackerMaxCombatPower;
        public bool IncludeTryOutHero { get; init; }
        /// <summary>
        /// Round limit that applies only when a trial hero takes part.
        /// </summary>
        private const int TRY_OUT_HERO_MAX_ROUND_COUNT = 5;
        public ExerciseBattleField(ReplayInfos replayInfos) : base(replayInfos)
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void OnBattleStart()
        {
            base.OnBattleStart();
            // Captured once at start and passed into every round's boss calculation.
            mAttackerMaxCombatPower = mAttackerUnit.GetComponent<NumericComp>().MaxCombatPower;
        }

        protected override void OnBattleEnd()
        {
            base.OnBattleEnd();
        }

        public override ReplayFightBattleResultInfo AttackerBattleResultInfos =>
            mAttackerUnit.GetComponent<FormulaAdapterComp>()?.BattleResultInfos;

        public override ReplayFightBattleResultInfo DefenderBattleResultInfos => null;
        /// <summary>
        /// Reads the fatal-strike count from score entry 0 of the attacker's results, giving 0 when
        /// any link in the chain is missing.
        /// </summary>
        public long TriggerSkillFatalStrikeCount => AttackerBattleResultInfos?.scoreInfos?.GetValueOrDefault(0L)?.scoreInfo
            ?.GetValueOrDefault((int)CombatScoreEvent.SkilFatalStrike) ?? 0L;

        protected override void OnInitBattleField()
        {
            // Any entry count other than two tears the battlefield down and leaves both units
            // unset.
            if (mReplayInfos.fightInfos.Count != 2)
            {
                Destroy();
                return;
            }
            UnitSystem unitSys = mReplayScene.GetSystem<UnitSystem>();
            for (int index = 0; index < mReplayInfos.fightInfos.Count; index++)
            {
                ReplayFightInfo fightInfo = mReplayInfos.fightInfos[index];
                int shipSkinId = fightInfo.shipSkinID;
                int typeId = fightInfo.typeID;
                if (fightInfo.unitType == (int)UnitType.Hero)
                {
                    // A hero's unit type comes from its ship skin's troop ID, falling back to a
                    // configured constant when the skin is not found.
                    typeId = CShipSkin.I(shipSkinId)?.UnitTroopID ?? CConstCfg.Instance.ShipTemporary;
                }

                UnitInfo unitInfo = new UnitInfo();
                // The Hero entry becomes the attacker and any other entry the defender.
                bool isAttacker = fightInfo.unitType == (int)UnitType.Hero;
                // Uses the view position already recorded for the display slot, or Vector3.zero if
                // none was recorded yet.
                int showIndex = GetShowIndexByIndex(index);
                unitInfo.position = new Coord()
                {
                    Pos3 = GetPosition(showIndex)
                };
                Unit unit = unitSys.CreateUnit((int)UnitOwner.OwnerReplay, typeId, SeaAreaFlag.East | SeaAreaFlag.South | SeaAreaFlag.West | SeaAreaFlag.North | SeaAreaFlag.Center | SeaAreaFlag.SGap | SeaAreaFlag.NGap,
                    unitInfo, false);
                if (isAttacker)
                {
                    mAttackerUnit = unit;
                    // Only the attacker shows a HUD.
                    mAttackerUnit.GetComponent<ReplayPerformComp>().ShowHUD = true;
                }
                else
                {
                    mDefenderUnit = unit;
                }
                unit.GetComponent<ReplayComp>().InitReplayFightInfo(fightInfo);
                mReplayUnitIds.Add(unit.ID);
            }

            // The defender's base damage is never computed here, so it is fixed at 0.
            DefenderBaseDamage = 0;
        }

        protected override bool OnRoundBattle()
        {
            mRoundCount++;
            long bossDamageFactor = mReplayInfos.seasonBattleDamageFactor;
            long oldSelfHp = mAttackerUnit.GetComponent<NumericComp>().HP;
            AttackerBaseDamage = mAttackerUnit.GetComponent<FormulaAdapterComp>().CalculateHurt(mDefenderUnit.ID, mRoundCount, bossDamageFactor,
                false, false);
            long bossDamage = mAttackerUnit.GetComponent<FormulaAdapterComp>().RoundExerciseBossBattle(mRoundCount, mReplayInfos.seasonBattleDamageFactor, mDefenderUnit,
                mAttackerMaxCombatPower, IncludeTryOutHero);
            TotalDamage += bossDamage;

            // The finish check reads IsDie from the attacker unit's NumericComp.
            bool defenderIsDie = mAttackerUnit.GetComponent<NumericComp>().IsDie;
            bool finished = defenderIsDie;
            // With a trial hero, reaching round 5 ends the battle even while the unit is alive.
            if (IncludeTryOutHero && !defenderIsDie && mRoundCount >= TRY_OUT_HERO_MAX_ROUND_COUNT)
            {
                //试用英雄已经达到最大回合数，因为只有一次战斗，所以试用英雄的战斗肯定结束了
                finished = true;
            }

            // Any fatal strike so far ends the battle.
            if (TriggerSkillFatalStrikeCount > 0)
            {
                finished = true;
            }

            // Hard cap: the round reaching the configured maximum always ends the battle.
            if (mRoundCount >= MaxRoundCount)
            {
                finished = true;
            }

            // HP the attacker lost this round; the two hurt events carry this loss and the boss
            // damage, with the unit IDs swapped between them.
            long attackerLoseHp = oldSelfHp - mAttackerUnit.GetComponent<NumericComp>().HP;
            EventMgr.I.FireEvent(TEventType.OnReplayUnitHurt, mDefenderUnit.ID, mAttackerUnit.ID, attackerLoseHp);
            EventMgr.I.FireEvent(TEventType.OnReplayUnitHurt, mAttackerUnit.ID, mDefenderUnit.ID, bossDamage);
            EventMgr.I.FireEvent(TEventType.OnExerciseTotalDamage, mAttackerUnit.ID, TotalDamage);
            if (finished)
                BattleEnd();
            return finished;
        }

        /// <summary>
        /// Hero entries always show in slot 0 and all others in slot 1, whatever their order in the
        /// list; out-of-range indices are returned unchanged.
        /// </summary>
        public override int GetShowIndexByIndex(int index)
        {
            if (index < 0 || index >= mReplayInfos.fightInfos.Count)
                return index;

            if (mReplayInfos.fightInfos[index].unitType != (int)UnitType.Hero)
                return 1;

            return 0;
        }

        public override int GetBattleIndex(long unitID)
        {
            // When this config ID is positive the defender takes battle index 0; otherwise the
            // attacker does.
            if (mReplayInfos.shipEquipSellMonsterCfgId > 0)
            {
                return unitID == mDefenderUnit.ID ? 0 : 1;
            }
            return unitID == mAttackerUnit.ID ? 0 : 1;
        }
    }
}
