/*
 * General two-unit replay battle. Initialisation creates a unit for each fight entry; the entry
 * flagged with battleResult becomes the defender and the other the attacker. Each round first
 * checks the PowerBiggerWin shortcut; if it does not fire, both sides compute base damage and the
 * attacker's formula component runs the round. On finishing, the result is taken from the death
 * flags, both units' HP is reset, hurt events fire and BattleEnd runs. When the local player
 * belongs to one of the entries, that entry is shown in slot 0. Virtual properties let subclasses
 * set battle types and flags.
 */
using System.Linq;
using alteria;
using GameCommon.Cfg;
using GameCommon.Troop;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;

namespace Map
{
    public class ReplayBattleFiled : BattleFieldBase
    {
        /// <summary>
        /// Lazily computed in GetShowIndexByIndex; null means not yet computed, and after that it
        /// is kept for the life of the instance.
        /// </summary>
        private bool? mIsContainOwn = null;
        public ReplayBattleFiled(ReplayInfos replayInfos) : base(replayInfos)
        {
        }

        public virtual bool IsArena => false;
        public virtual TroopBattleType AttackBattleType => TroopBattleType.Monster;
        public virtual bool IsAttackNeedEnemyInjureAndDeathNumerics => false;
        public virtual TroopBattleType DefendBattleType => TroopBattleType.Monster;
        public virtual bool IsDefendNeedEnemyInjureAndDeathNumerics => false;
        public bool IsRoute { get; init; }
        public virtual bool IsTransportPlunder => false;
        public bool IsGvG { get; init; }
        private long mAttackerMaxCombatPower;
        private long mDefenderMaxCombatPower;
        /// <summary>
        /// Both powers are captured in OnBattleStart and stay 0 until then.
        /// </summary>
        public long AttackerMaxCombatPower => mAttackerMaxCombatPower;
        public long DefenderMaxCombatPower => mDefenderMaxCombatPower;
        /// <summary>
        /// These read the live NumericComp and fail before the units are created.
        /// </summary>
        public bool AttackerIsDie => mAttackerUnit.GetComponent<NumericComp>().IsDie;
        public long AttackerCurPower => mAttackerUnit.GetComponent<NumericComp>().HP;
        public long DefenderCurPower => mDefenderUnit.GetComponent<NumericComp>().HP;

        protected override void OnBattleStart()
        {
            base.OnBattleStart();
            mAttackerMaxCombatPower = mAttackerUnit.GetComponent<NumericComp>().MaxCombatPower;
            mDefenderMaxCombatPower = mDefenderUnit.GetComponent<NumericComp>().MaxCombatPower;
        }

        public override ReplayFightBattleResultInfo AttackerBattleResultInfos =>
            mAttackerUnit?.GetComponent<FormulaAdapterComp>()?.BattleResultInfos;

        public override ReplayFightBattleResultInfo DefenderBattleResultInfos =>
            mDefenderUnit?.GetComponent<FormulaAdapterComp>()?.BattleResultInfos;

        protected override void OnBattleEnd()
        {
            base.OnBattleEnd();
        }

        protected override void OnInitBattleField()
        {
            // A null replay or null entry list also fails this check, because the null-propagated
            // count does not equal 2.
            if (mReplayInfos?.fightInfos?.Count != 2)
            {
                Destroy();
                return;
            }

            UnitSystem unitSys = mReplayScene.GetSystem<UnitSystem>();
            SeaAreaFlag unitSeaAreaFlag = SeaAreaFlag.East | SeaAreaFlag.South | SeaAreaFlag.West | SeaAreaFlag.North | SeaAreaFlag.Center | SeaAreaFlag.SGap | SeaAreaFlag.NGap;
            for (int index = 0; index < mReplayInfos.fightInfos.Count; index++)
            {
                ReplayFightInfo fightInfo = mReplayInfos.fightInfos[index];
                int shipSkinId = fightInfo.shipSkinID;
                int typeId = fightInfo.typeID;
                UnitInfo unitInfo = new UnitInfo();
                switch ((UnitType)fightInfo.unitType)
                {
                    case UnitType.Hero:
                        // A hero's unit type comes from its ship skin's troop ID, falling back to
                        // a configured constant.
                        typeId = CShipSkin.I(shipSkinId)?.UnitTroopID ?? CConstCfg.Instance.ShipTemporary;
                        break;
                    case UnitType.Boss:
                        //为union boss运输船添加了一份配置 服务端也用了 因为是配置了单位的大小就添加了这个 如果用了不同建模需要删除此代码
                        float scale = CUnionShipLevel.I(typeId).ModelScale;
                        unitInfo.Scale = new Vector3(scale, scale, scale);
                        break;
                    case UnitType.EchoMonster:
                        // Echo monsters get a localised name built from the entry's name.
                        unitInfo.name = LocalizationMgr.Format("Text_KVKEchoMonster_Name", fightInfo.name);
                        break;
                    default:
                        break;
                }
                int showIndex = GetShowIndexByIndex(index);
                unitInfo.position = new Coord()
                {
                    Pos3 = GetPosition(showIndex)
                };
                
                
                // All sea-area flags are set so the unit is not limited to one area.
                Unit unit = unitSys.CreateUnit((int)UnitOwner.OwnerReplay, typeId, unitSeaAreaFlag, unitInfo);
                // The entry flagged with battleResult becomes the defender and the other the
                // attacker.
                if (fightInfo.battleResult)
                {
                    mDefenderUnit = unit;
                }
                else
                {
                    mAttackerUnit = unit;
                }

                unit.GetComponent<ReplayComp>().InitReplayFightInfo(fightInfo);
                mReplayUnitIds.Add(unit.ID);
            }
        }

        protected override bool OnRoundBattle()
        {
            mRoundCount++;

            // Local copies of the start-of-battle powers, passed to the formula round.
            long attackerMaxCombatPower = mAttackerMaxCombatPower;
            long defenderMaxCombatPower = mDefenderMaxCombatPower;
            // HP before the round, used afterwards to measure each side's loss.
            long advSelfHp = mAttackerUnit.GetComponent<NumericComp>().HP;
            long advTargetHp = mDefenderUnit.GetComponent<NumericComp>().HP;
            bool battleFinish = false;
            
            NumericComp atkUnitNumericComp = mAttackerUnit.GetComponent<NumericComp>();
            NumericComp dfnUnitNumericComp = mDefenderUnit.GetComponent<NumericComp>();
            long atkUnitPowerBiggerWinValue = atkUnitNumericComp.NumericData.PowerBiggerWin;
            long dfnUnitPowerBiggerWinValue = dfnUnitNumericComp.NumericData.PowerBiggerWin;
            bool hasPowerBiggerWinSkillTriggered = false;
            // 检查PowerBiggerWin数值
            if (atkUnitPowerBiggerWinValue > 0 || dfnUnitPowerBiggerWinValue > 0)
            {
                D.I?.InfoFormat("RoundBattle PowerBiggerWin power:{0}, targetPower:{1}, PowerBiggerWin:{2}, targetPowerBiggerWin: {3}", 
                    mAttackerMaxCombatPower, mDefenderMaxCombatPower, 
                    atkUnitPowerBiggerWinValue, dfnUnitPowerBiggerWinValue);
                // 检查战力优势触发（PowerBiggerWin > 0 && Power > otherPower）
                if (atkUnitPowerBiggerWinValue > 0 && mAttackerMaxCombatPower > mDefenderMaxCombatPower)
                {
                    // The shortcut needs the skill itself as well as the numeric value. For
                    // example, with attacker power 5000 against 3000, DirectlyChangeHp is called
                    // on the defender with 3000, that amount is recorded as the attacker's base
                    // damage, and the battle ends this round.
                    SkillComp skillComp = mAttackerUnit.GetComponent<SkillComp>();
                    if (skillComp != null && skillComp.HasPowerBiggerWinSkill())
                    {
                        D.I?.Info("RoundBattle Attacker PowerBiggerWin triggered!");
                        dfnUnitNumericComp.DirectlyChangeHp(mDefenderMaxCombatPower);
                        AttackerBaseDamage = mDefenderMaxCombatPower;
                        hasPowerBiggerWinSkillTriggered = true;
                        skillComp?.UpdatePowerBiggerWinSkillCd();
                    }
                }
                // Both checks use a strict comparison, so equal powers trigger neither side and at
                // most one side can trigger.
                if (dfnUnitPowerBiggerWinValue > 0 && mDefenderMaxCombatPower > mAttackerMaxCombatPower)
                {
                    SkillComp skillComp = mDefenderUnit.GetComponent<SkillComp>();
                    if (skillComp != null && skillComp.HasPowerBiggerWinSkill())
                    {
                        D.I?.Info("RoundBattle Defender PowerBiggerWin triggered!");
                        atkUnitNumericComp.DirectlyChangeHp(mAttackerMaxCombatPower);
                        DefenderBaseDamage = mAttackerMaxCombatPower;
                        hasPowerBiggerWinSkillTriggered = true;
                        skillComp?.UpdatePowerBiggerWinSkillCd();
                    }
                }
            }

            // A triggered shortcut ends the battle at once, and normal damage is not computed for
            // the round.
            if (hasPowerBiggerWinSkillTriggered)
            {
                battleFinish = true;
            }
            else
            {
                long bossDamageFactor = mReplayInfos.seasonBattleDamageFactor;
                // Both sides' base damage is computed before the formula round runs, using the
                // season damage factor.
                AttackerBaseDamage = mAttackerUnit.GetComponent<FormulaAdapterComp>().CalculateHurt(mDefenderUnit.ID, mRoundCount, bossDamageFactor, false, false);
                DefenderBaseDamage = mDefenderUnit.GetComponent<FormulaAdapterComp>().CalculateHurt(mAttackerUnit.ID, mRoundCount, bossDamageFactor, false, false);
                int maxRoundCount = mReplayInfos.maxRoundCount;
                battleFinish = mAttackerUnit.GetComponent<FormulaAdapterComp>().RoundBattle(mRoundCount, mReplayInfos.seasonBattleDamageFactor, mDefenderUnit,
                    attackerMaxCombatPower, defenderMaxCombatPower, maxRoundCount);
                // Even if the formula does not end the battle, the round reaching the maximum
                // does; with a maximum of 10, round 10 ends it.
                if (!battleFinish && mRoundCount >= maxRoundCount)
                    battleFinish = true;
            }


            // The result is taken from the death flags before HP is reset, so it reflects the
            // actual outcome.
            if (battleFinish)
            {
                var attackerIsDead = mAttackerUnit.GetComponent<NumericComp>().IsDie;
                var defenderIsDead = mDefenderUnit.GetComponent<NumericComp>().IsDie;
                BattleResult = TroopUtils.HandleAttackerBattleResult(attackerIsDead, defenderIsDead);
            }

            if (battleFinish)
            {
                // Both units' HP is reset only once the battle has finished.
                mAttackerUnit.GetComponent<ReplayComp>().ResetHp();
                mDefenderUnit.GetComponent<ReplayComp>().ResetHp();
            }

            // Each side's HP loss this round, measured against the values read before the round.
            long advLoseSelfHp = advSelfHp - mAttackerUnit.GetComponent<NumericComp>().HP;
            long advLoseTargetHp = advTargetHp - mDefenderUnit.GetComponent<NumericComp>().HP;
            EventMgr.I.FireEvent(TEventType.OnReplayUnitHurt, mDefenderUnit.ID, mAttackerUnit.ID, advLoseSelfHp);
            EventMgr.I.FireEvent(TEventType.OnReplayUnitHurt, mAttackerUnit.ID, mDefenderUnit.ID, advLoseTargetHp);
            if (battleFinish)
                BattleEnd();
            return battleFinish;
        }

        private bool CheckIsContainOwn(ReplayFightInfo fightInfo)
        {
            // A Boss entry belongs to the local player when its union matches the player's
            // positive union ID; any other entry does when the player joined it or led it.
            if (fightInfo.unitType== (int)alteria.UnitType.Boss)
            {
                var unionID = G.Player.GetMeta<UnionMeta>().UnionID;
                return fightInfo.unionInfo.unionID == unionID && unionID > 0;
            }
            else
            {
                return fightInfo.joinPlayerIDs.Contains(G.PlayerID) || fightInfo.leaderPlayerID == G.PlayerID;
            }
        }
        public override int GetShowIndexByIndex(int index)
        {
            if (index < 0 || index >= mReplayInfos.fightInfos.Count)
                return index;
            // Computed once by scanning all entries for the local player.
            if (mIsContainOwn == null)
            {
                mIsContainOwn = false;
                foreach (var obj in mReplayInfos.fightInfos)
                {
                    if (CheckIsContainOwn(obj))
                    {
                        mIsContainOwn = true;
                        break;
                    }
                }
            }

            // When no entry contains the local player, the display slot equals the list index.
            if (mIsContainOwn.HasValue && mIsContainOwn.Value == true)
            {
                var fightInfo = mReplayInfos.fightInfos[index];
                // For example, with the local player only in entry 1, entry 1 shows in slot 0 and
                // entry 0 in slot 1.
                if (fightInfo.unitType == (int)alteria.UnitType.Boss)
                {
                    var unionID = G.Player.GetMeta<UnionMeta>().UnionID;
                    if (fightInfo.unionInfo.unionID != unionID || unionID <= 0)
                        return 1;

                    return 0; 
                }
                else
                {
                    if (fightInfo.joinPlayerIDs.Contains(G.PlayerID) || fightInfo.leaderPlayerID == G.PlayerID)
                        return 0;
                    return 1;
                }
            }

            return index;
        }

    }
}
