/*
 * Drives a map unit's battle presentation and gives the battle code the unit's heroes, ship,
 * soldiers and damage factor. A server attack notice is turned into two BattleFightInfo records:
 * one stored on the attacker and one mirrored for the target. Both sides then play BattleStateComp
 * attack animations, and the fight settlement UI runs when the attacker's animation completes.
 * Most other members branch on Master.UnitType and forward to UnionShipComp, TroopComp,
 * UnionPirateComp or ReplayComp, returning a neutral value for other types. InitFromData must run
 * before any handler, because the handlers write into mBattleUnitInfo.
 */
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Numeric;
using static GameCommon.Const.CUnitType;
using GameEvent;
using System.Collections.Generic;
using GARBEZO;
using UI;

namespace Map
{
    public sealed class BattleUnitComp : UnitComp
    {
        /// <summary>
        /// After InitFromData, this is the same object as unitInfo.battleUnitInfo, so writes here
        /// change the unit's data.
        /// </summary>
        private BattleUnitInfo mBattleUnitInfo;

        #region 战斗

        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdateAttackFightInfoNtf(UpdateAttackFightInfoNtf ntf)
        {
            // The target is the hit side. If it is not loaded on the client, the whole notice is
            // ignored: nothing is recorded and no animation plays.
            var targetID = ntf.attackFightData.hit.unitID;
            var unit = GetSystem<UnitSystem>().GetUnit(targetID);
            if (unit == null)
                return;
            
            // The attacker's record is replaced on each notice; its targetID is the hit unit.
            mBattleUnitInfo.attackFightInfo = new BattleFightInfo
            {
                fightFinishTime = ntf.attackFightData.fightFinishTime,
                targetID = ntf.attackFightData.hit.unitID,
                result = ntf.attackFightData.result
            };
            
            // 播放攻击动画
            OnStartAttack();

            // 播放受击动画
            var fightInfo = new BattleFightInfo
            {
                fightFinishTime = ntf.attackFightData.fightFinishTime,
                targetID = ntf.attackFightData.attack.unitID,
                result = ntf.attackFightData.result == ResultType.Success? ResultType.Failed: ResultType.Success
            };
            // The target receives a mirrored record whose targetID is the attacker and whose
            // result is inverted. A Success for the attacker becomes Failed for the target, and
            // any other attacker result becomes Success.
            unit.GetComponent<BattleUnitComp>().OnUnitBeAttacked(fightInfo);
            // Animation starts only after both sides have dispatched their type-specific attack
            // and hit handlers.
            StartBattlePlay(ntf.attackFightData);
        }

        /// <summary>
        /// The attacker's march line is removed before it turns to attack. endEvent is handed to
        /// the attacker's BattleStateComp only. The target plays its side aimed back at Master with
        /// no callback, and a missing target unit or component is skipped.
        /// </summary>
        private void StartAttackPlay(UnitFightSummary target, System.Action endEvent = null)
        {
            GetSystem<MarchLineSystem>().RemoveLine(Master.ID);
            // 攻击方旋转朝向
            GetComponent<BattleStateComp>().Attack(target.unitID, -1, endEvent, target.ownerID);
            
            // 目标受击，播放受击动画
            var targetObj = GetSystem<UnitSystem>()?.GetUnit(target.unitID);
            targetObj?.GetComponent<BattleStateComp>()?.Attack(Master.ID, -1, null, Master.OwnerID);
        }

        /// <summary>
        /// Logs the result, then shows the settlement unless showUITips is false; StartBattlePlay's
        /// only shown call site relies on the default true.
        /// </summary>
        private void OnAttackPlayComplete(BattleFightData fightData, bool showUITips = true)
        {
            Logger.Info($"OnAttackPlayComplete{Master.ID} {fightData.result} {fightData.hit.unitType}");
            if (showUITips)
            {
                TroopUnitHelper.PlayFightSettlement(Master, fightData);
            }
        }
        
        public void PlayFightSettlement(BattleFightData fightData)
        {
            TroopUnitHelper.PlayFightSettlement(Master, fightData);
        }

        /// <summary>
        /// The local OnComplete captures fightData and showUITips, so the parameterless callback
        /// given to BattleStateComp can still run the settlement once the attack animation ends.
        /// </summary>
        private void StartBattlePlay(BattleFightData fightData, bool showUITips = true)
        {
            var target = fightData.hit;
            // 攻击方开始攻击
            StartAttackPlay(target, OnComplete);
            return;

            void OnComplete()
            {
                OnAttackPlayComplete(fightData, showUITips);
            }
        }
        
        /// <summary>
        /// Unit types other than union ship, troop and union pirate play nothing.
        /// </summary>
        public void OnStartAttack()
        {
            switch (Master.UnitType)
            {
                case CUnitType.UNION_SHIP:
                    GetComponent<UnionShipComp>().OnStartAttack();
                    break;
                case CUnitType.TROOP:
                    GetComponent<TroopComp>().OnStartAttack();
                    break;
                case CUnitType.UNION_PIRATE:
                    GetComponent<UnionPirateComp>().OnStartAttack();
                    break;
            }
        }

        public void OnUnitBeAttacked(BattleFightInfo fightInfo)
        {
            // Hits are appended, not replaced, so the list grows by one for each attack received;
            // the record is stored before the type handler runs.
            mBattleUnitInfo.beAttackedFightInfo.Add(fightInfo);
            switch (Master.UnitType)
            {
                case CUnitType.UNION_SHIP:
                    GetComponent<UnionShipComp>().OnUnitBeAttacked(fightInfo);
                    break;
                case CUnitType.TROOP:
                    GetComponent<TroopComp>().OnUnitBeAttacked(fightInfo);
                    break;
                case CUnitType.UNION_PIRATE:
                    GetComponent<UnionPirateComp>().OnUnitBeAttacked(fightInfo);
                    break;
            }
        }

        #endregion

        public override void InitFromData(UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            // ??= creates and attaches an empty BattleUnitInfo when the data has none, so
            // mBattleUnitInfo is non-null after init.
            mBattleUnitInfo = unitInfo.battleUnitInfo ??= new BattleUnitInfo();
        }

        public override void EnterScene()
        {
            base.EnterScene();
        }

        public override void ExitScene()
        {
            base.ExitScene();
        }
        
        /// <summary>
        /// Only troops can have a recommend scene type; a troop without TroopComp falls back to
        /// None.
        /// </summary>
        public HeroRecommendSceneType RecommendSceneType
        {
            get
            {
                switch(Master.UnitType)
                {
                    case CUnitType.TROOP:
                        return GetComponent<TroopComp>()?.RecommendSceneType ??
                               HeroRecommendSceneType.None;
                    default:
                        return HeroRecommendSceneType.None;
                }
            }
        }
        /// <summary>
        /// 10000 is the fallback in three cases: no expedition season config ID (0), a unit type
        /// other than troop or union ship, or a union ship whose CKvkTemplate lookup gives nothing.
        /// </summary>
        public long GetSeasonBattleDamageFactor()
        {
            var unionSys = GetSystem<UnionSystem>();
            if (unionSys.ExpdSeasonCfgID == 0)
                return 10000L;
            
            switch (Master.UnitType)
            {
                case CUnitType.TROOP:
                    return GetComponent<TroopComp>().GetSeasonBattleDamageFactor();
                case CUnitType.UNION_SHIP:
                    return CKvkTemplate.I(unionSys.ExpdSeasonCfgID)?.BattleDamageFactor ?? 10000L;
                default:
                    return 10000L;
            }
        }
        
        public void NotifyBattleEnd(bool success, long targetID) { }
        
        public void UpdateSkillCD(int skillCfgId) { }

        public List<int> GetTroopSkillCfgIDs(TroopBattleType battleType,
            HashSet<int> ignoreHeroIndexes, List<int> skillIDs)
        {
            return new List<int>();
        }

        public IReadOnlyDictionary<int, SkillTriggerData> GetTroopSkillTriggerInfos() { return null; }

        public void RecordSkillEffectCount(int skillCfgID, int count)
        {
        }
        
        /// <summary>
        /// Only replay units report counts, and a replay unit without ReplayComp gives 0.
        /// </summary>
        public int GetSkillEffectCount(int skillCfgID)
        {
            switch (Master.UnitType)
            {
                case CUnitType.REPLAY:
                    return GetComponent<ReplayComp>()?.GetSkillEffectCount(skillCfgID) ?? 0;
                default:
                    return 0;
            }
        }

        public NumericEffectType EffectType => NumericEffectType.NONE;
        /// <summary>
        /// For troops this is a live Values view of the heroDatas dictionary, not a copy; other
        /// types get a new empty list each call.
        /// </summary>
        public IEnumerable<MapHeroData> GetHeroDatas()
        {
            switch (Master.UnitType)
            {
                case CUnitType.UNION_SHIP:
                    return GetComponent<UnionShipComp>().GetHeroDatas();
                case CUnitType.TROOP:
                    return GetComponent<TroopComp>().TroopInfo.troopInfo.heroDatas.Values;
                default:
                    return new List<MapHeroData>();
            }
        }

        public ShipMapData GetShipData()
        {
            switch (Master.UnitType)
            {
                case CUnitType.UNION_SHIP:
                    return GetComponent<UnionShipComp>().GetShipData();
                case CUnitType.TROOP:
                    return GetComponent<TroopComp>().TroopInfo.troopInfo.ship;
                default:
                    return null;
            }
        }
        
        public ReplayFightBattleResultInfo GetReplayFightBattleResultInfo()
        {
            return default;
        }

        public NumericComp GetBattleNumericComp()
        {
            return GetComponent<NumericComp>();
        }

        public SkillComp GetBattleSkillComp()
        {
            return GetComponent<SkillComp>();
        }

        /// <summary>
        /// Union ships and troops return their stored soldier dictionaries directly, not copies;
        /// other types get a new empty dictionary.
        /// </summary>
        public IReadOnlyDictionary<int, int> GetSoldiers()
        {
            switch (Master.UnitType)
            {
                case CUnitType.UNION_SHIP:
                    return GetComponent<UnionShipComp>().ShipUnitInfo.soldiers;
                case CUnitType.TROOP:
                    return GetComponent<TroopComp>().TroopInfo.troopInfo.soldiers;
                default:
                    return new Dictionary<int, int>();
            }
        }

        /// <summary>
        /// Merges this unit's soldiers with those of rally troops, summing counts by soldier ID.
        /// Example: own {1: 100}, rally troop {1: 50, 2: 20} gives {1: 150, 2: 20}. A null list
        /// returns just the copy of the unit's own soldiers.
        /// </summary>
        public Dictionary<int, int> GetTroopSoldiers(List<long> rallyTroopIDs)
        {
            var soldiers = new Dictionary<int, int>();
            // Copies into a new dictionary so the sums below never alter the stored soldier data
            // returned by GetSoldiers.
            foreach (var kv in GetSoldiers())
            {
                soldiers[kv.Key] = kv.Value;
            }
            
            if (rallyTroopIDs == null)
                return soldiers;

            var unitSys = GetSystem<UnitSystem>();
            foreach (var troopID in rallyTroopIDs)
            {
                // Rally IDs that are not loaded, that equal Master.ID, or that have no TroopComp
                // add nothing. Skipping Master.ID keeps this unit's soldiers from being counted
                // twice.
                var unit = unitSys.GetUnit(troopID);
                if (unit == null)
                    continue;
                if (troopID == Master.ID)
                    continue;
                
                var troopComp = unit.GetComponent<TroopComp>();
                if (troopComp == null)
                    continue;

                foreach (var kv in troopComp.TroopInfo.TroopInfo.soldiers)
                {
                    soldiers[kv.Key] = soldiers.GetValueOrDefault(kv.Key, 0) + kv.Value;
                }
            }
            return soldiers;
        }

        public void GetReplayFightInfo(TroopBattleType battleType, ref ReplayFightInfo replayFightInfo)
        {
        }

        public void HandleSoldierHurtInfo(long mailUniqueID, bool isLeader,
            NumericValueDictionary numericData,
            List<TroopSoldierDetailInfo> soldierDetails,
            out MailTroopInfo mailTroopInfo)
        {
            mailTroopInfo = null;
        }
    }
}
