/*
 * Client-side ship state and server requests, kept in the inherited Data: ship levels, skins and
 * names, assembly parts with their stars, assembly skills, stored ship equipment, equipment
 * materials, collection rewards, and equipment tasks and chapters. Each public request method
 * first runs a matching private check that returns an ErrorCode, and it sends a message to the
 * game server only when that check succeeds, so Data is not changed when a request is made. The
 * [MsgHandler] methods take the server's acks and notices; acks return early on a non-success
 * errCode. Otherwise they write the server's values into Data and fire events that refresh views
 * and red points. Derived ship numbers are cached per ship in mShipNumericDict, and the handlers
 * rebuild an entry whenever level, parts, equipment or effective durability change, before firing
 * their events.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using alteria;
using GameCommon.Numeric;
using NumericType = GameCommon.Numeric.NumericType;
using GameCommon.Pool;
using GameEvent;
using Game.Extensions;
using UI;
using Utils;

namespace Logic
{
    [Name("ship")]
    public sealed class ShipMeta : PlayerMetaBase<ShipData>
    {
        /// <summary>
        /// Per-ship cache of the default numeric set (scene 0, no recommend scene, season numerics
        /// on). GetShipNumeric fills entries lazily, and UpdateShipNumericInfo and several ack
        /// handlers overwrite them. No code here removes an entry, so a ship keeps its last
        /// computed set.
        /// </summary>
        private Dictionary<int, NumericValueDictionary> mShipNumericDict = new Dictionary<int, NumericValueDictionary>();

        public bool CheckShipIncludeTerm(int shipId, int termId)
        {
            return ShipUtils.CheckShipIncludeTerm(Data, shipId, termId);
        }

        /// <summary>
        /// Delegates the change to ShipUtils on Data. This method does not touch mShipNumericDict
        /// itself, so the cached numbers for the ship stay as they were until something rebuilds
        /// them.
        /// </summary>
        public void AddShipEquipSkillLevel(int shipId, int termId, int addLevel = 1)
        {
            ShipUtils.AddShipEquipSkillLevel(Data, shipId, termId, addLevel);
        }

        /// <summary>
        /// These four getters read the cached default set, so they report the values from the last
        /// rebuild of that ship's entry, not a fresh computation.
        /// </summary>
        public long GetShipTroopCapacity(int shipId)
        {
            return GetShipNumeric(shipId).TroopCapacity;
        }
        
        public float GetShipTroopMarchSpd(int shipId)
        {
            return GetShipNumeric(shipId).TroopMarchSpd;
        }
        
        public long GetShipPowerCap(int shipId)
        {
            return GetShipNumeric(shipId).PowerCap;
        }
        
        public long GetShipLoadCapacity(int shipId)
        {
            return GetShipNumeric(shipId).LoadCapacity;
        }
        
        /// <summary>
        /// The cache is used only for the default case: skillTriggerScene 0, sceneType None and
        /// useSeasonNumeric true. Any other combination is recomputed on every call and never
        /// stored, so those results cannot overwrite the shared default entry.
        /// </summary>
        public NumericValueDictionary GetShipNumeric(int shipId, int skillTriggerScene = 0, HeroRecommendSceneType sceneType = HeroRecommendSceneType.None, bool useSeasonNumeric = true)
        {
            // Non-default arguments land here. useSeasonNumeric is passed on to the converter,
            // while the cached path below relies on the converter's own defaults.
            if (skillTriggerScene != 0 || sceneType != HeroRecommendSceneType.None || !useSeasonNumeric)
            {
                ShipUtils.GetShipMapNumericData(Data, shipId, skillTriggerScene, sceneType, out var infos);
                return NumericUtils.ConvertAffixToNumericValueDictionary(infos, null, useSeasonNumeric);
            }
            
            // A hit returns the same dictionary instance held in the cache, so callers see later
            // in-place changes only if the entry is not replaced.
            if (mShipNumericDict.TryGetValue(shipId, out var numeric))
            {
                return numeric;
            }

            // Cache miss: the default set is built once and stored. Add cannot collide with an
            // existing key because TryGetValue just failed for this shipId.
            ShipUtils.GetShipMapNumericData(Data, shipId, 0, HeroRecommendSceneType.None, out var infoDict);
            numeric = NumericUtils.ConvertAffixToNumericValueDictionary(infoDict);
            
            mShipNumericDict.Add(shipId, numeric);

            return numeric;
        }

        /// <summary>
        /// Rebuilds the default entry unconditionally, inserting or replacing it. Handlers call
        /// this after any change that alters a ship's numbers, so the getters above stay current.
        /// </summary>
        public void UpdateShipNumericInfo(int shipId)
        {
            ShipUtils.GetShipMapNumericData(Data, shipId, 0, HeroRecommendSceneType.None, out var infoDict);
            mShipNumericDict[shipId] = NumericUtils.ConvertAffixToNumericValueDictionary(infoDict);
        }

        #region ShipAssembly

        public bool IsReceivedShipAssemblyStarReward(int subId)
        {
            return Data.receivedAssembleStarRewards.Contains(subId);
        }

        public int GetTotalAssemblyStarLevel()
        {
            return Data.allAssemblyStarLevel;
        }

        public int GetShipAssemblyStarLevel(int shipId)
        {
            // A ship with no detail data reads as star level 0.
            return Data.GetShipDetailData(shipId)?.assemblyStarLevel ?? 0;
        }

        public ShipAssemblyPartData GetShipAssemblyPartData(int shipId, int partId)
        {
            // Null when the ship is missing or the part has no entry yet. Callers read a missing
            // part as level 0 and star 0.
            return Data.GetShipDetailData(shipId)?.GetShipAssemblyPartData(partId);
        }

        /// <summary>
        /// Collects the affixes of all levelled parts into a pooled dictionary and returns only the
        /// MatrixPower entry. If no part contributes that entry, the result is 0.
        /// </summary>
        public long GetShipAssemblyStarPower(int shipId)
        {
            var shipDetailData = Data.GetShipDetailData(shipId);
            // The pooled dictionary goes back to the pool when the method exits through this using
            // declaration. The MatrixPower value is read out before that happens.
            using var _ = DictionaryPool<int, long>.Get(out var affixInfos);
            
            foreach (var pair in shipDetailData.assemblyParts)
            {
                // Parts at level 0 or below contribute nothing, even if they hold a star level.
                if (pair.Value.level <= 0)
                {
                    continue;
                }
                
                // The trailing true is passed for every part, so all levelled parts are summed the
                // same way.
                ShipUtils.GetShipAssemblyAffixInfos(
                    pair.Value.partId,
                    pair.Value.level,
                    pair.Value.starLevel,
                    affixInfos,
                    true);
            }

            return affixInfos.GetValueOrDefault((int) NumericType.MatrixPower);
        }

        /// <summary>
        /// Success means the request was sent, not applied. Part data changes only in
        /// OnUpgradeShipAssemblyLevelAck.
        /// </summary>
        public ErrorCode ReqUpgradeShipAssemblyLevel(int shipId, int partId)
        {
            var errCode = CheckCanUpgradeShipAssemblyLevel(shipId, partId);

            if (ErrCodeCommon.ErrCodeSuccess != errCode)
            {
                return errCode;
            }

            var req = new UpgradeShipAssemblyLevelReq
            {
                shipId   = shipId,
                partId = partId
            };
            SendGameMsg(req);

            return errCode;
        }

        /// <summary>
        /// useProtected picks ProtectCostItems over CostItems in the check, and it is forwarded to
        /// the server unchanged.
        /// </summary>
        public ErrorCode ReqUpgradeShipAssemblyStar(int shipId, int partId, bool useProtected)
        {
            var errCode = CheckCanUpgradeShipAssemblyStar(shipId, partId, useProtected);

            if (ErrCodeCommon.ErrCodeSuccess != errCode)
            {
                return errCode;
            }

            var req = new UpgradeShipAssemblyStarReq
            {
                shipId   = shipId,
                partId = partId,
                useProtected = useProtected
            };
            SendGameMsg(req);

            return errCode;
        }

        /// <summary>
        /// The subId is added to receivedAssembleStarRewards only when
        /// OnReceiveShipAssemblyStarRewardAck succeeds.
        /// </summary>
        public ErrorCode ReqReceiveShipAssemblyStarReward(int subId)
        {
            var errCode = CheckCanReceiveShipAssemblyStarReward(subId);
            
            if (ErrCodeCommon.ErrCodeSuccess != errCode)
            {
                return errCode;
            }
            
            var req = new ReceiveShipAssemblyStarRewardReq
            {
                subId = subId
            };
            SendGameMsg(req);

            return errCode;
        }

        /// <summary>
        /// Silent bool form of the two assembly checks. When the star gate blocks the next level,
        /// it checks the cost of the needed star. Otherwise it checks the cost of the next level.
        /// It is true only when that next action is affordable now.
        /// </summary>
        public bool ShipCanAssemblyLevelUp(int shipId, int assemblyPartId)
        {
            var unlockCfg = CShipPartsInfo.I(assemblyPartId);
            var shipUnlockLevel = unlockCfg.UnlockShipLevel;
            
            var shipDetailData = Data.GetShipDetailData(shipId);
            
            if (shipDetailData is null ||
                shipDetailData.invalid)
            {
                return false;
            }
            
            // The part unlocks at the ship level from CShipPartsInfo, the same gate that both
            // request checks use.
            if (shipDetailData.lv < shipUnlockLevel)
            {
                return false;
            }
            
            var shipAssemblyPartData = GetShipAssemblyPartData(shipId, assemblyPartId);

            var partLevel = shipAssemblyPartData?.level ?? 0;
            var partStarLevel = shipAssemblyPartData?.starLevel ?? 0;

            var partMaxLevel = CShipPartsLevelUp.Instance.GroupMaxLevels[assemblyPartId];
            // Each block of five levels needs one more star: levels 0 to 4 need 0 stars, 5 to 9
            // need 1, and 10 to 14 need 2. For example, a part at level 10 with star 1 gets
            // needStarNum 2, which is more than 1, so the star-up cost is checked instead of the
            // level-up cost.
            var needStarNum = partLevel / 5;
            var partStarMaxLevel = CShipPartsStarUpAttr.Instance.GroupMaxStars[assemblyPartId];

            // A part already at its star cap returns false here, before the level branch is
            // reached.
            if (partStarLevel >= partStarMaxLevel)
            {
                return false;
            }

            if (partStarLevel < needStarNum)
            {
                // Star-up configs are keyed by the target star count, so needStarNum doubles as
                // the config id. CheckCanUpgradeShipAssemblyStar looks up starLevel + 1 the same
                // way.
                var starCfg = CShipPartsStarUp.I(needStarNum);

                if (starCfg == null)
                {
                    return false;
                }

                return GetMeta<StorageMeta>().CheckItemEnoughForDict(starCfg.CostItems, null, false);
            }

            // Reached only when the star gate is met. A part at its level cap then has nothing
            // left to do.
            if (partMaxLevel <= partLevel)
            {
                return false;
            }

            // Level configs are keyed by part and target level through GetShipAssemblyLevelCfgId.
            // partLevel + 1 is the level the upgrade would reach.
            var levelCfg     = CShipPartsLevelUp.I(ShipUtils.GetShipAssemblyLevelCfgId(assemblyPartId, partLevel + 1));
            
            if (levelCfg == null)
            {
                return false;
            }

            return GetMeta<StorageMeta>().CheckItemEnoughForDict(levelCfg.CostItems, null, false);
        }

        /// <summary>
        /// Walks reward ids in AllIDs order and decides on the first one not yet received. It is
        /// true when the total star level meets that reward's ALLStarsCondition. Later unreceived
        /// rewards are not consulted. It returns false when all rewards are received or AllIDs is
        /// empty.
        /// </summary>
        public bool ShipStarTaskCanReceive()
        {
            var starLevel       = GetTotalAssemblyStarLevel();
            var allReceiveStars = Data.receivedAssembleStarRewards;

            foreach (var id in CShipALLStarsReward.Instance.AllIDs)
            {
                if (allReceiveStars.Contains(id))
                {
                    continue;
                }

                return CShipALLStarsReward.I(id).ALLStarsCondition <= starLevel;
            }

            return false;
        }

        /// <summary>
        /// The check order sets which error the player sees first: ship validity, part unlock by
        /// ship level, part level cap, star gate, then the item cost.
        /// </summary>
        private ErrorCode CheckCanUpgradeShipAssemblyLevel(int shipId, int partId)
        {
            var shipDetailData = Data.GetShipDetailData(shipId);
            
            if (shipDetailData is null || shipDetailData.invalid)
            {
                return ErrCode.ErrCodeShipInvalid;
            }
            
            var unlockCfg = CShipPartsInfo.I(partId);
            if (unlockCfg.UnlockShipLevel > shipDetailData.lv)
            {
                return ErrCode.ErrCodeShipPartNotUnlock;
            }
            
            var shipAssemblyPartData = shipDetailData.GetShipAssemblyPartData(partId);

            var level              = shipAssemblyPartData?.level ?? 0;
            var partMaxLevel       = CShipPartsLevelUp.Instance.GroupMaxLevels[partId];
            if (level >= partMaxLevel)
            {
                return ErrCode.ErrCodeShipAssemblyMaxLevelLimit;
            }
            // Same five-levels-per-star gate as ShipCanAssemblyLevelUp. For example, a part at
            // level 5 needs star 1 before it can reach level 6.
            var needStarNum   = level / 5;
            var starLevel     = shipAssemblyPartData?.starLevel ?? 0;
            if (needStarNum > starLevel)
            {
                return ErrCode.ErrCodeShipUpgradeAssemblyLevelStarNotEnough;
            }

            // Only the cost of the next level is checked. The storage result becomes the result of
            // the whole check.
            var lvUpLevel         = level + 1;
            var lvUpCfgId         = ShipUtils.GetShipAssemblyLevelCfgId(partId, lvUpLevel);
            var lvUpCfg = CShipPartsLevelUp.I(lvUpCfgId);
            
            return GetMeta<StorageMeta>()
                  .CheckItemEnoughForDict(lvUpCfg.CostItems);
        }

        /// <summary>
        /// The check order is ship validity, part unlock, star cap, part level gate, then the cost
        /// of whichever item set useProtected selects.
        /// </summary>
        private ErrorCode CheckCanUpgradeShipAssemblyStar(int shipId, int partId, bool useProtected)
        {
            var shipDetailData = Data.GetShipDetailData(shipId);
            
            if (shipDetailData is null || shipDetailData.invalid)
            {
                return ErrCode.ErrCodeShipInvalid;
            }
            
            var unlockCfg = CShipPartsInfo.I(partId);
            var shipUnlockLevel = unlockCfg.UnlockShipLevel;
            if (shipUnlockLevel > shipDetailData.lv)
            {
                return ErrCode.ErrCodeShipPartNotUnlock;
            }
            
            var shipAssemblyPartData = shipDetailData.GetShipAssemblyPartData(partId);

            var starLevel          = shipAssemblyPartData?.starLevel ?? 0;
            var partStarMaxLevel   = CShipPartsStarUpAttr.Instance.GroupMaxStars[partId];
            if (starLevel >= partStarMaxLevel)
            {
                return ErrCode.ErrCodeShipAssemblyMaxStarLimit;
            }
            var starUpLevel        = starLevel + 1;
            var starUpCfg     = CShipPartsStarUp.I(starUpLevel);
            
            // The inverse of the level gate: star n needs part level 5n. Going from star 1 to star
            // 2 therefore needs part level 10, and a part at level 9 gets
            // ErrCodeShipUpgradeAssemblyStarLevelNotEnough.
            var needPartLevel = starUpLevel * 5;
            var level         = shipAssemblyPartData?.level ?? 0;
            if (needPartLevel > level)
            {
                return ErrCode.ErrCodeShipUpgradeAssemblyStarLevelNotEnough;
            }

            var meta = GetMeta<StorageMeta>();

            // Both branches use the config of the target star. Only the cost dictionary differs.
            return useProtected ? 
                meta.CheckItemEnoughForDict(starUpCfg.ProtectCostItems) : 
                meta.CheckItemEnoughForDict(starUpCfg.CostItems);
        }

        /// <summary>
        /// The already-received test runs before the config lookup, so a received id reports that
        /// error even if its config is gone.
        /// </summary>
        private ErrorCode CheckCanReceiveShipAssemblyStarReward(int subId)
        {
            if (Data.receivedAssembleStarRewards.Contains(subId))
            {
                return ErrCode.ErrCodeAssemblyAlreadyGetReward;
            }

            var cfg = CShipALLStarsReward.I(subId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeAssemblyCfgIsNotExisted;
            }
            
            // The condition compares against the account-wide total star level, not the star level
            // of any single ship.
            if (GetTotalAssemblyStarLevel() < cfg.ALLStarsCondition)
            {
                return ErrCode.ErrCodeAssemblyRewardStarLevelNotEnough;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnUpgradeShipAssemblyLevelAck(UpgradeShipAssemblyLevelAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // An ack for a ship missing locally is dropped without events or a numeric rebuild.
            var shipData = Data.GetShipDetailData(ack.shipId);

            if (shipData is null)
            {
                return;
            }

            // A part that was never levelled may have no entry in assemblyParts. The first
            // successful level ack creates it with only partId set, and then the server's level is
            // stored.
            if (!shipData.assemblyParts.TryGetValue(ack.partId, out var partData))
            {
                partData = new ShipAssemblyPartData
                {
                    partId = ack.partId
                };

                shipData.assemblyParts[ack.partId] = partData;
            }

            partData.level = ack.level;
            
            // Rebuilds the ship's default numeric entry inline, the same steps as
            // UpdateShipNumericInfo. This happens before the events fire, so listeners read the
            // new numbers.
            ShipUtils.GetShipMapNumericData(Data, ack.shipId, 0, HeroRecommendSceneType.None, out var infoDict);
            mShipNumericDict[ack.shipId] = NumericUtils.ConvertAffixToNumericValueDictionary(infoDict);

            Event.FireEvent(TEventType.OnShipAssemblyUpgradeLevel,
                ack.shipId,
                ack.partId,
                ack.level);
            
            // Both red points are refreshed. The star check's part-level gate depends on the level
            // just written, so a level change can open a star upgrade.
            Event.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ShipStarTask);
            Event.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ShipStarLevelUpgrade);
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnUpgradeShipAssemblyStarAck(UpgradeShipAssemblyStarAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The account-wide total is taken from the ack even when the ship is unknown locally.
            // This keeps GetTotalAssemblyStarLevel and the star-reward checks aligned with the
            // server.
            Data.allAssemblyStarLevel = ack.allStarLevel;
            
            var shipData = Data.GetShipDetailData(ack.shipId);
            
            if (shipData != null)
            {
                shipData.assemblyStarLevel = ack.shipStarLevel;
                // The star level is written only into an existing part entry. A star upgrade needs
                // part level 5 or more, which a level ack has already recorded into an entry.
                if (shipData.assemblyParts.TryGetValue(ack.partId, out var partData))
                {
                    partData.starLevel = ack.starLevel;
                }
            }

            // Numbers are rebuilt only when ack.success is true. An attempt with success false
            // still stores the star fields from the ack and fires the event carrying success
            // false.
            if (ack.success)
            {
                ShipUtils.GetShipMapNumericData(Data, ack.shipId, 0, HeroRecommendSceneType.None, out var infoDict);
                mShipNumericDict[ack.shipId] = NumericUtils.ConvertAffixToNumericValueDictionary(infoDict);
            }
            
            Event.FireEvent(TEventType.OnShipAssemblyUpgradeStar,
                ack.shipId,
                ack.partId, 
                ack.starLevel,
                ack.success);
            
            Event.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ShipStarTask);
            Event.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ShipStarLevelUpgrade);
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnReceiveShipAssemblyStarRewardAck(ReceiveShipAssemblyStarRewardAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // Recording the id removes it from ShipStarTaskCanReceive's scan and makes the receive
            // check reject it.
            Data.receivedAssembleStarRewards.Add(ack.subId);
            
            Event.FireEvent(TEventType.OnReceivedShipAssemblyStarReward, ack.subId);
            Event.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ShipStarTask);
        }

        #endregion
        
        #region ShipAssemblySkill

        /// <summary>
        /// Silent cousin of the skill checks. An uncomposed skill reads as level 0 here, so this
        /// looks up the level 1 config, the same amount the compose check uses. The method
        /// therefore answers whether composing or strengthening is affordable.
        /// </summary>
        public bool ShipCanAssemblySkillUpgrade(int skillId)
        {
            var skillCfg = CShipSkill.I(skillId);
            if (skillCfg == null)
            {
                return false;
            }
            var curLevel = GetShipAssemblySkillUpLevel(skillId);
            var maxLevel = CHeroSkill.Instance.MaxSkillLevels[skillId];
            if (curLevel >= maxLevel)
            {
                return false;
            }

            // Strengthen configs are keyed only by target level and shared by every skill. Only
            // the item type, skillCfg.UpItem, is skill specific.
            var lvCfg = CShipSkillStrengthenLevel.I(curLevel + 1);
            if (lvCfg == null)
            {
                return false;
            }
            var itemNum = lvCfg.ItemNum;
            return GetMeta<StorageMeta>().CheckItemEnough(skillCfg.UpItem, itemNum, showObtain: false);
        }
        
        /// <summary>
        /// Derived from the ship's assembly star level through ShipUtils. Ship id 0 and star level
        /// 0 both return 0 without consulting ShipUtils.
        /// </summary>
        public int GetShipAssemblySkillLevel(int shipId)
        {
            if (shipId == 0)
            {
                return 0;
            }
            var level = GetShipAssemblyStarLevel(shipId);
            if (level == 0)
            {
                return 0;
            }
            return ShipUtils.GetShipAssemblySkillLevel(level);
        }
        
        /// <summary>
        /// 0 means not composed. A composed skill starts at level 1, as set in
        /// OnComposeShipAssemblySkillAck.
        /// </summary>
        public int GetShipAssemblySkillUpLevel(int skillCfgId)
        {
            var data = GetShipAssemblySkillData(skillCfgId);
            if (data == null)
            {
                return 0;
            }
            return data.level;
        }

        /// <summary>
        /// Null when the skill id is not in assemblySkills.
        /// </summary>
        public ShipAssemblySkillData GetShipAssemblySkillData(int skillCfgId)
        {
            return Data.assemblySkills.GetValueOrDefault(skillCfgId);
        }

        public ErrorCode ReqComposeShipAssemblySkill(int skillCfgId)
        {
            var errCode = CheckCanComposeShipAssemblySkill(skillCfgId);

            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }
            
            var msg = new ComposeShipAssemblySkillReq
            {
                skillCfgId = skillCfgId
            };
            
            SendGameMsg(msg);
            
            return errCode;
        }

        public ErrorCode ReqUpgradeShipAssemblySkillLevel(int skillCfgId)
        {
            var errCode = CheckCanUpgradeShipAssemblySkillLevel(skillCfgId);

            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            var msg = new UpgradeShipAssemblySkillLevelReq {skillCfgId = skillCfgId};
            
            SendGameMsg(msg);
            
            return errCode;
        }

        /// <summary>
        /// A skillCfgId of 0 is what the ack treats as a removal when it picks its tip text. A
        /// shipID of 0 leaves the skill on no ship.
        /// </summary>
        public ErrorCode ReqReplaceShipAssemblySkill(int skillCfgId, int shipID)
        {
            var errCode = CheckCanReplaceShipAssemblySkill(skillCfgId, shipID);

            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            var msg = new ReplaceShipAssemblySkillReq
            {
                skillCfgId = skillCfgId,
                shipID = shipID
            };
            
            SendGameMsg(msg);
            
            return errCode;
        }

        private ErrorCode CheckCanComposeShipAssemblySkill(int skillCfgId)
        {
            // A skill can be composed only once. After that its entry lives in assemblySkills and
            // further progress goes through the level upgrade.
            if (Data.assemblySkills.ContainsKey(skillCfgId))
            {
                return ErrCode.ErrCodeAssemblySkillAlreadyComposed;
            }
            
            var skillCfg = CShipSkill.I(skillCfgId);
            if (skillCfg == null)
            {
                return ErrCode.ErrCodeAssemblySkillNotExist;
            }

            // Composing costs the level 1 strengthen amount of the skill's UpItem.
            var itemNum = CShipSkillStrengthenLevel.I(1).ItemNum;
            return GetMeta<StorageMeta>().CheckItemEnough(skillCfg.UpItem, itemNum);
        }

        private ErrorCode CheckCanUpgradeShipAssemblySkillLevel(int skillCfgId)
        {
            if (!Data.assemblySkills.TryGetValue(skillCfgId, out var data))
            {
                return ErrCode.ErrCodeAssemblySkillNotComposed;
            }
            
            var skillCfg = CShipSkill.I(skillCfgId);
            if (skillCfg == null)
            {
                return ErrCode.ErrCodeAssemblySkillNotExist;
            }

            // Uses the locally stored level. For example, at level 3 the cost of the level 4
            // config is checked below, unless 3 already meets the max from CHeroSkill.
            var curLevel = data.level;
            var maxLevel = CHeroSkill.Instance.MaxSkillLevels[skillCfgId];
            if (curLevel >= maxLevel)
            {
                return ErrCode.ErrCodeAssemblySkillMaxLevelLimit;
            }
            
            var itemNum = CShipSkillStrengthenLevel.I(curLevel + 1).ItemNum;
            return GetMeta<StorageMeta>().CheckItemEnough(skillCfg.UpItem, itemNum);
        }

        /// <summary>
        /// Blocks the change if either ship involved is in a troop: the ship the skill currently
        /// sits on and the target ship. A skill id of 0 or below skips the composed check and
        /// leaves lastShipID at 0.
        /// </summary>
        private ErrorCode CheckCanReplaceShipAssemblySkill(int skillCfgId, int shipId)
        {
            var lastShipID = 0;
            if (skillCfgId > 0)
            {
                if (!Data.assemblySkills.TryGetValue(skillCfgId, out var data))
                {
                    return ErrCode.ErrCodeAssemblySkillNotComposed;
                }

                lastShipID = data.equippedShipID;
            }
            var troopMeta = GetMeta<TroopMeta>();
            if (lastShipID != 0 && troopMeta.ShipIsInTroop(lastShipID))
            {
                return ErrCode.ErrCodeShipInTroop;
            }

            if (shipId != 0)
            {
                if (troopMeta.ShipIsInTroop(shipId))
                {
                    return ErrCode.ErrCodeShipInTroop;
                }
                // IsShipInvalid is false for ids not in shipDatas, so a target ship missing
                // locally passes this check.
                if (IsShipInvalid(shipId))
                {
                    return ErrCode.ErrCodeShipInvalid;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        [MsgHandler(MsgScopeType.GameServer)]
        private void OnComposeShipAssemblySkillAck(ComposeShipAssemblySkillAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var skillCfgId = ack.skillCfgId;
            // An existing entry is kept as it is. Only a missing entry is created, at level 1 with
            // no ship.
            if (!Data.assemblySkills.TryGetValue(skillCfgId, out var data))
            {
                data = new ShipAssemblySkillData
                {
                    skillCfgId = skillCfgId,
                    level = 1
                };
                Data.assemblySkills[skillCfgId] = data;
            }
            
            Event.FireEvent(TEventType.OnShipAssemblySkillComposed, skillCfgId);

            WndMgr.Show<UIShipSkillGain>(new UIShipSkillGainData
            {
                skillCfgId = skillCfgId
            });
        }
        
        [MsgHandler(MsgScopeType.GameServer)]
        private void OnUpgradeShipAssemblySkillLevelAck(UpgradeShipAssemblySkillLevelAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var skillCfgId = ack.skillCfgId;
            // If the skill is not known locally, no level is stored, but the event and the success
            // tip still fire.
            if (Data.assemblySkills.TryGetValue(skillCfgId, out var data))
            {
                data.level = ack.level;
            }
            
            Event.FireEvent(TEventType.OnShipAssemblySkillUpgraded, skillCfgId, ack.level);
            
            UIHelper.PopTips("Text_Skill_Strengthen_Success");
        }
        
        [MsgHandler(MsgScopeType.GameServer)]
        private void OnReplaceShipAssemblySkillAck(ReplaceShipAssemblySkillAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // Keeps the two links consistent: a skill's equippedShipID and a ship's
            // equippedShipSkillId. For example, if skill S sits on ship A and moves to ship B,
            // which holds skill T, then A loses S, T loses B, B gets S, and S points to B.
            var data = Data.assemblySkills.GetValueOrDefault(ack.skillCfgId);
            // Read before any change, so lastShipID is the ship the skill sat on before this ack.
            var lastShipID = data?.equippedShipID ?? 0;
            if (lastShipID != 0)
            {
                var lastShipData = GetShipData(lastShipID);
                if (lastShipData != null)
                {
                    lastShipData.equippedShipSkillId = 0;
                }
            }

            // With shipID 0 no ship receives the skill, and the skill's equippedShipID below
            // becomes 0.
            if (ack.shipID != 0)
            {
                var shipData = GetShipData(ack.shipID);
                if (shipData != null)
                {
                    // The target ship's previous skill is released so that it no longer claims
                    // this ship.
                    var lastSkillId = shipData.equippedShipSkillId;
                    if (lastSkillId != 0)
                    {
                        var lastData = Data.assemblySkills.GetValueOrDefault(lastSkillId);
                        if (lastData != null)
                        {
                            lastData.equippedShipID = 0;
                        }
                    }
                    shipData.equippedShipSkillId = ack.skillCfgId;
                }
            }

            // With skillCfgId 0, data is null unless assemblySkills holds a key 0, so only the
            // ship-side links above change.
            if (data != null)
            {
                data.equippedShipID = ack.shipID;
            }
            
            Event.FireEvent(TEventType.OnShipAssemblySkillReplaced, ack.skillCfgId);
            // The tip text depends on the skill id alone: 0 shows the removal text, and any other
            // id shows the equipped text.
            UIHelper.PopTips(ack.skillCfgId == 0 ? "Text_Ship_Skill_Remove_Tips" : "Text_Skill_Equiped_Success");
        }

        #endregion

        /// <summary>
        /// Runs UpdateShipSuitEffect once per ship after the base init. The put-on and take-off
        /// acks make the same call, so suit state starts consistent with the equipment loaded into
        /// Data.
        /// </summary>
        public override void OnInit()
        {
            base.OnInit();

            foreach (var sid in Data.shipDatas.Keys)
            {
                ShipUtils.UpdateShipSuitEffect(Data, sid);
            }
        }
        
        /// <summary>
        /// Success means sent. The new level arrives in OnShipUpgradeAck.
        /// </summary>
        public ErrorCode OnShipUpgradeReq(int shipID)
        {
            var errCode = CheckShipUpgrade(shipID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess) return errCode;

            ShipUpgradeReq req = new ShipUpgradeReq();
            req.shipId = shipID;

            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// The check order is ship owned, not invalid, below the ship type's max level, below the
        /// building-derived cap, then the item cost of level lv + 1. showTips is forwarded as
        /// showObtain, and the polling callers below pass false.
        /// </summary>
        private ErrorCode CheckShipUpgrade(int shipID, bool showTips = true)
        {
            // A ship missing from Data reports ErrCodeShipQueueNotUnlock, the same code the skin,
            // name and put-on checks return for that case.
            if (!Data.IsContainShip(shipID)) return ErrCode.ErrCodeShipQueueNotUnlock;
            var shipData = Data.shipDatas[shipID];
            if (shipData.invalid) return ErrCode.ErrCodeShipInvalid;
            if (shipData.lv >= shipData.ShipID.MaxLevel) return ErrCode.ErrCodeShipMaxLevel;

            int curLVLimit = GetMeta<BuildingMeta>().GetCurShipLVLimit();
            // The cap from BuildingMeta is reported as ErrCodePlayerLevelTooLow, separate from the
            // ship's own MaxLevel.
            if (shipData.lv >= curLVLimit) return ErrCode.ErrCodePlayerLevelTooLow;

            var metaStorage = GetMeta<StorageMeta>();
            var levelCfg = shipData.ShipID.GetShipLevelCfg(shipData.lv + 1);
            return metaStorage.CheckItemEnough(levelCfg.Item, levelCfg.Num, showObtain: showTips);
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnShipUpgradeAck(ShipUpgradeAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess) return;

            // Stores the server's level, then rebuilds the numeric cache before
            // OnShipUpgradeComplete fires, so listeners read the new numbers.
            var shipData = Data.GetShipDetailData(ack.shipId);
            shipData.lv = ack.lv;
            
            UpdateShipNumericInfo(ack.shipId);
            
            EventMgr.I.FireEvent(TEventType.OnShipUpgradeComplete, ack.shipId);
        }

        public ErrorCode OnShipChangeSkin(int shipID, int skinID)
        {
            var errCode = CheckShipCanChangeSkin(shipID, skinID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess) return errCode;

            ShipChangeSkinReq req = new ShipChangeSkinReq();
            req.shipId = shipID;
            req.skinId = skinID;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Skin usability goes through Data.IsSkinCanUse, the test CheckShipExpire also applies.
        /// The move-skin check below asks SkinMeta instead.
        /// </summary>
        private ErrorCode CheckShipCanChangeSkin(int shipID, int skinID)
        {
            if (!Data.IsContainShip(shipID)) return ErrCode.ErrCodeShipQueueNotUnlock;
            var shipData = Data.GetShipDetailData(shipID);
            if (shipData.invalid) return ErrCode.ErrCodeShipInvalid;
            if (!Data.IsSkinCanUse(skinID)) return ErrCode.ErrCodeShipSkinNotActive;

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnShipChangeSkinAck(ShipChangeSkinAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess) return;

            var shipData = Data.GetShipDetailData(ack.shipId);
            // The skin is replaced locally only on a successful ack. Ship numbers are not rebuilt
            // for a skin change.
            shipData.skinId = ack.skinId;
            
            EventMgr.I.FireEvent(TEventType.OnShipChangeSkin, ack.shipId);
        }

        public ErrorCode OnShipChangeMoveSkin(int shipID, int skinID)
        {
            var errCode = CheckShipCanChangeMoveSkin(shipID, skinID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess) return errCode;

            ShipChangeMoveSkinReq req = new ShipChangeMoveSkinReq();
            req.shipId = shipID;
            req.skinId = skinID;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckShipCanChangeMoveSkin(int shipID, int skinID)
        {
            if (!Data.IsContainShip(shipID)) return ErrCode.ErrCodeShipQueueNotUnlock;
            var shipData = Data.GetShipDetailData(shipID);
            if (shipData.invalid) return ErrCode.ErrCodeShipInvalid;
            // Choosing the move skin already set is rejected before the unlock check.
            if (shipData.moveEffectId == skinID) return ErrCode.ErrCodeUnChangeMoveSkin;
            if (!GetMeta<SkinMeta>().IsUnlockSkin(skinID)) return ErrCode.ErrCodeShipSkinNotActive;

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnShipChangeMoveSkinAck(ShipChangeMoveSkinAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess) return;

            var shipData = Data.GetShipDetailData(ack.shipId);
            shipData.moveEffectId = ack.skinId;
            EventMgr.I.FireEvent(TEventType.OnShipChangeMoveSkin, ack.shipId);
        }

        /// <summary>
        /// The check awaits the name filter, so callers must await this method to learn whether the
        /// request was sent.
        /// </summary>
        public async UniTask<ErrorCode> OnShipChangeNameReq(int shipID, string name)
        {
            var errCode = await CheckCanChangeName(shipID, name);
            if (errCode != ErrCodeCommon.ErrCodeSuccess) return errCode;

            ShipChangeNameReq req = new ShipChangeNameReq();
            req.shipId = shipID;
            req.name = name;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Spaces are removed only from this local copy, for the checks. OnShipChangeNameReq sends
        /// the caller's string unchanged. A name made only of spaces becomes empty and gets
        /// ErrCodeInvalidName.
        /// </summary>
        private async UniTask<ErrorCode> CheckCanChangeName(int shipID, string name)
        {
            name = name.Replace(" ", "");
            if (string.IsNullOrEmpty(name)) return ErrCode.ErrCodeInvalidName;
            if (!Data.IsContainShip(shipID)) return ErrCode.ErrCodeShipQueueNotUnlock;
            var shipData = Data.GetShipDetailData(shipID);
            if (shipData.invalid) return ErrCode.ErrCodeShipInvalid;
            // The comparison uses the stripped name, so a name that differs from the current one
            // only by spaces reports ErrCodeUnChangeName.
            if (name == shipData.name) return ErrCode.ErrCodeUnChangeName;

            var metaRes = GetMeta<ResMeta>();
            // The resource id and amount come from code and config. A shortfall returns before the
            // asynchronous filter runs, so the filter only sees changed names that are affordable.
            var errCode = metaRes.IsResEnough(1002, CConstCfg.Instance.ChangeNameGems);
            if (!errCode) return errCode;

            // The filter's ErrorCode is the final result of the check.
            return await GARBEZO.TgsHelper.Instance.FilterNickName(name);
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnShipChangeNameAck(ShipChangeNameAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess) return;

            var shipData = Data.GetShipDetailData(ack.shipId);
            shipData.name = ack.name;
            EventMgr.I.FireEvent(TEventType.OnShipChangeName, ack.shipId, ack.name);
        }

        /// <summary>
        /// Each ship in the notice replaces its entry whole, and then its default numeric entry is
        /// rebuilt. The unlock and to-do events fire once after the loop, even for an empty list.
        /// </summary>
        [MsgHandler(MsgScopeType.GameServer)]
        private void OnShipDetailInfoNtf(ShipDetailInfoNtf ntf)
        {
            foreach (var shipData in ntf.ships)
            {
                Data.shipDatas[shipData.ID] = shipData;

                UpdateShipNumericInfo(shipData.ID);
            }

            EventMgr.I.FireEvent(TEventType.OnShipUnlock);
            
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ToDoList);
        }

        /// <summary>
        /// Each unlocked skin stores the value that SkinExpiredTime reads as its expiry and opens a
        /// gain window. CheckShipExpire then resets any ship skin that is no longer usable.
        /// </summary>
        [MsgHandler(MsgScopeType.GameServer)]
        private void OnShipSkinUnlockNtf(ShipSkinUnlockNtf ntf)
        {
            foreach (var pair in ntf.unlockSkinIds)
            {
                Data.unlockSkinMap[pair.Key] = pair.Value;
                UIGetSkin.Open(0, pair.Key, UIGetSkinData.SkinType.ShipSkin);
            }
            CheckShipExpire();
            EventMgr.I.FireEvent(TEventType.OnShipSkinUnlock, ntf.unlockSkinIds);
        }

        /// <summary>
        /// Skins at 0 or below are left alone. Any other skin that Data.IsSkinCanUse rejects is
        /// replaced by skin id 1, in local data only, with no request sent.
        /// </summary>
        private void CheckShipExpire()
        {
            foreach (var pair in Data.shipDatas)
            {
                int skinId = pair.Value.skinId;
                if (skinId > 0 && !Data.IsSkinCanUse(skinId))
                {
                    pair.Value.skinId = 1;
                }
            }
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnShipHeroSlotUnlockNtf(ShipHeroSlotUnlockNtf ntf)
        {
            // The notified slots are appended to the ship's list as sent.
            var shipData = Data.GetShipDetailData(ntf.shipId);
            shipData.heroSlots.Add(ntf.heroSlots);

            EventMgr.I.FireEvent(TEventType.OnShipHeroSlotUnlock, ntf.shipId, ntf.heroSlots);
        }

        #region Setter & Getter

        /// <summary>
        /// Counts every entry in shipDatas, including ships flagged invalid.
        /// </summary>
        public int ShipCount { get { return Data.shipDatas.Count; } }

        /// <summary>
        /// Sum of two config values, independent of what the player owns.
        /// </summary>
        public int MaxShipCount { get { return CConstCfg.Instance.ShipAccount + CConstCfg.Instance.ShipPayAccount; } }
        
        /// <summary>
        /// Compares counts only. It is true when more ships exist than TroopMeta reports as
        /// occupied, without checking which ships those are.
        /// </summary>
        public bool HaveFreeShip { get { return ShipCount > GetMeta<TroopMeta>().TroopOccupiedCount; } }

        public IEnumerable<int> ShipIDs { get { return Data.shipDatas.Keys; } }

        // 付费船只数量
        public int PayShipCount { get { return Data.shipDatas.Keys.Count(shipId => shipId > 100); } }
        // 免费船只数量
        public int FreeShipCount { get { return (int)GetMeta<NumericMeta>().NumericData.QuestSlots; } } 
        // 可使用的船只数量
        public int CanUseShipCount { get { return FreeShipCount + PayShipCount; } }

        public IEnumerable<ShipDetailData> ForeachShipData { get { return Data.shipDatas.Values; } }

        public bool IsShipUnlock(int shipId)
        {
            return Data.IsContainShip(shipId);
        }

        /// <summary>
        /// Equipment parts unlock by CShipPart.UnlockLevel, which is separate from the
        /// CShipPartsInfo gate used for assembly parts.
        /// </summary>
        public bool IsShipPartUnlock(int shipId, int partId)
        {
            var shipData = Data.GetShipDetailData(shipId);
            if (shipData is null)
            {
                return false;
            }
            
            var unlockCfg = CShipPart.I(partId);
            var unlockLevel = unlockCfg.UnlockLevel;

            return shipData.lv >= unlockLevel;
        }

        /// <summary>
        /// A skin counts as owned when Data has it and its stored time is 0 or less, or later than
        /// GameTime.Time. A skin with no entry in unlockSkinMap reads -1 and so does not expire
        /// here.
        /// </summary>
        public bool IsHaveSkin(int skinID)
        {
            if (!Data.IsHaveSkin(skinID)) return false;
            long expiredTime = SkinExpiredTime(skinID);
            return expiredTime <= 0 || expiredTime > GameTime.Time;
        }

        /// <summary>
        /// -1 when the skin id has no entry in unlockSkinMap.
        /// </summary>
        public long SkinExpiredTime(int skinID)
        {
            return Data.unlockSkinMap.GetValueOrDefault(skinID, -1);
        }
        
        /// <summary>
        /// Permanent means Data.GetExpiredTime returns exactly -1. Any other value, however far
        /// ahead, is not permanent.
        /// </summary>
        public bool IsHavePermanentSkin(int skinId)
        {
            if (!Data.IsHaveSkin(skinId))
            {
                return false;
            }
            
            return Data.GetExpiredTime(skinId) == -1;
        }

        public ShipDetailData GetShipData(int shipID)
        {
            return Data.GetShipDetailData(shipID);
        }

        public ShipEquipData GetShipPartEquipData(int shipID, int partID)
        {
            return Data.GetShipPartEquipData(shipID, partID);
        }

        /// <summary>
        /// Reuses the caller's list, creating it only when null and clearing it first. With
        /// includeInTroop true every ship is added; with false, ships that TroopMeta reports in a
        /// troop are left out.
        /// </summary>
        public void GetFreeShipList(ref List<ShipDetailData> list, bool includeInTroop)
        {
            list ??= new List<ShipDetailData>();
            list.Clear();
            
            foreach (var info in Data.shipDatas.Values)
            {
                if(includeInTroop || !(GetMeta<TroopMeta>().ShipIsInTroop(info.ID)))
                    list.Add(info);
            }
        }

        /// <summary>
        /// Skips ships for which CheckInTroop returns true. With a positive affixTermId, the first
        /// remaining ship holding that term is returned at once. Otherwise, or when none holds it,
        /// the highest-level remaining ship is returned, the earliest on ties, or null when every
        /// ship is skipped.
        /// </summary>
        public ShipDetailData GetHighLvShip(int affixTermId, Func<long, bool> CheckInTroop)
        {
            ShipDetailData detailData = null;
            foreach (var info in Data.shipDatas.Values)
            {
                long shipGuid = info.ID;
                bool include = CheckInTroop(shipGuid);
                if (include) continue;
                if (affixTermId > 0 && ShipUtils.CheckShipIncludeTerm(Data, info.ID, affixTermId)) return info;
                if (detailData == null || info.lv > detailData.lv) detailData = info;
            }

            return detailData;
        }

        public int GetHeroNum(int shipId)
        {
            // 0 for ships not owned. Otherwise the value is the ship's CurMaxHeroNum.
            if (!IsShipUnlock(shipId)) return 0;
            ShipDetailData detailData = GetShipData(shipId);
            return detailData.CurMaxHeroNum;
        }

        public bool IsShipInvalid(int id)
        {
            // False for unknown ids. It is true only for ships present and flagged invalid.
            return Data.shipDatas.TryGetValue(id, out var data) && data.invalid;
        }

        /// <summary>
        /// Stops at the first ship whose silent CheckShipUpgrade result passes the if condition.
        /// The ErrorCode is used directly as that condition.
        /// </summary>
        public bool AnyShipCanUpgrade()
        {
            foreach (var pair in Data.shipDatas)
            {
                var shipId = pair.Key;
                
                if (CheckShipUpgrade(shipId, false))
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Uses the silent form of the check, so polling this does not show obtain prompts.
        /// </summary>
        public bool ShipCanUpgrade(int shipId)
        {
            return CheckShipUpgrade(shipId, false) == ErrCodeCommon.ErrCodeSuccess;
        }

        public bool AnyShipCanEquip()
        {
            foreach (var pair in Data.shipDatas)
            {
                if (ShipCanEquip(pair.Key))
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// True when some part the ship has unlocked is empty, meaning it has no equip data or an
        /// equipId of 0 or below. Locked parts are ignored, so a ship below every unlock level
        /// reports false.
        /// </summary>
        public bool ShipCanEquip(int shipId)
        {
            foreach (var partId in CShipPart.Instance.AllIDs)
            {
                if (!IsShipPartUnlock(shipId, partId))
                {
                    continue;
                }
                
                var equipData = GetShipPartEquipData(shipId, partId);
                if (equipData == null || equipData.equipId <= 0)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region EquipMeta

        /// <summary>
        /// The storage cap comes from the player's numeric data, while Capacity is the current
        /// amount held in Data.
        /// </summary>
        public long MaxCapacity { get { return GetMeta<NumericMeta>().NumericData.ShipEquipStorageCap; }}
        
        public int Capacity { get { return Data.Capacity; }}

        public long GetLeftCapacity() { return MaxCapacity - Capacity; }

        public long EquipCollectScore { get { return Data.shipEquipCollectScore; }}

        public int CollectRewardReceivedIndex { get { return Data.collectRewardReceivedIndex; }}

        /// <summary>
        /// Only the highest claimed reward index is stored. Any id at or below it counts as
        /// received, even one that was skipped.
        /// </summary>
        public bool EquipCollectHasReceive(int receiveCfgId)
        {
            return Data.collectRewardReceivedIndex >= receiveCfgId;
        }
        
        public IReadOnlyDictionary<long, ShipEquipData> Equips { get { return Data.storageEquips; } }

        public ShipEquipData GetShipEquip(long id)
        {
            return Data.GetShipEquipData(id);
        }

        /// <summary>
        /// True when any stored piece has equipedShipId of 0 or below, meaning it is on no ship.
        /// </summary>
        public bool HaveFreeEquip()
        {
            foreach (var pair in Data.storageEquips)
            {
                if (pair.Value.equipedShipId <= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns 0 when the ship is missing or below the teardown level. Otherwise it returns the
        /// part's cooldown end time from the ship data. The put-on ack records takeOffTimes only
        /// from that same level up.
        /// </summary>
        public long GetCanTakeOffShipEquipEndTime(int shipId, int partId)
        {
            var shipData = Data.GetShipDetailData(shipId);
            if (shipData == null)
            {
                return 0;
            }

            if (shipData.lv < CConstCfg.Instance.ShipEquipTeardownTimeOpenCondition)
            {
                return 0;
            }

            return shipData.GetPartEquippedCd(partId);
        }

        public long GetTakeOffShipEquipCost(int shipId, int partId)
        {
            // The gem cost is derived by ShipUtils from the end time above, including an end time
            // of 0.
            return ShipUtils.GetTakeOffShipEquipCdCost(GetCanTakeOffShipEquipEndTime(shipId, partId));
        }

        // 某品质的装备是否有未读标记
        public bool CheckCanShowRedPointTab(int quality)
        {
            // Only pieces flagged isNew with a resolvable config count. A quality of 0 matches any
            // quality.
            foreach (var pair in Equips)
            {
                if (!pair.Value.isNew)
                {
                    continue;
                }
                var equipCfg = CShipEquip.I(pair.Value.cfgId);
                if (equipCfg == null)
                {
                    continue;
                }
                // 没有该装备品质，找下一个
                if (equipCfg.EquipQuality != quality && quality != 0)
                {
                    continue;
                }
                // 有新的装备，显示红点
                return true;
            }

            return false;
        }
        
        // 统计舰船不同类型装备的件数
        public int GetEquipCountByType(int shipId, int equipType)
        {
            // A missing ship gives 0. Only slots holding an id above 0 whose equipment and config
            // both resolve are counted.
            var ship = Data.GetShipDetailData(shipId);
            if (ship == null)
            {
                return 0;
            }
            int count = 0;
            foreach (var pair in ship.equips)
            {
                if (pair.Value > 0)
                {
                    var equip = Data.GetShipEquipData(pair.Value);
                    if (equip != null)
                    {
                        var cfg = CShipEquip.I(equip.cfgId);
                        if (cfg != null && cfg.EquipType == equipType)
                        {
                            count++;
                        }
                    }
                }
            }

            return count;
        }

        public bool SuitEffectIsActivated(int shipId, int suitId)
        {
            // False for a missing ship or when ActivateSuitIds is null.
            var ship = Data.GetShipDetailData(shipId);
            if (ship == null || ship.ActivateSuitIds == null)
            {
                return false;
            }
            return ship.ActivateSuitIds.Contains(suitId);
        }

        // 仓库中是否有装备包含指定词条
        public bool CheckContainTerm(int termId)
        {
            // Searches only stored equipment, across every affix of every piece, and ends at the
            // first match.
            foreach (var pair in Data.storageEquips)
            {
                var equip = pair.Value;
                if (equip == null)
                {
                    continue;
                }
                foreach (var affixData in equip.affixDatas)
                {
                    if (affixData.termId == termId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // 判断舰船是否满足换装的最低舰船等级。
        public bool CanWearShipEquip(int shipId, out int needMinLevel)
        {
            // The required level is the unlock level of the first id in CShipPart.AllIDs. A
            // missing ship reads as level 0, so it fails whenever that level is positive.
            var cfg = CShipPart.I(CShipPart.Instance.AllIDs.FirstOrDefault());
            needMinLevel = cfg.UnlockLevel;
            return (GetShipData(shipId)?.lv ?? 0)  >= needMinLevel;
        }

        // 船只装备材料可转化的数量预估：
        // cfgId - 装备材料的配置 Id；
        // convertedNum - 转化的目标数量；
        // costMaterial - 统计下级装备材料的消耗（必须；由外面提供用于统计的槽位）；
        // containGold - 统计下级装备材料的资源操作（可选；传入将需要下级材料的时候同时统计资源）；
        // tempResult - 统计可转化装备材料的最终数量（可选；传入则累积添加 cfgId 及其可转化数量）。
        public bool GetShipEquipMaterialCompose(int cfgId, long convertedNum, Dictionary<int, long> costMaterial, bool containGold = false, Dictionary<int, long> tempResult = null)
        {
            // Without a slot dictionary to write into, the estimate fails at once.
            if (costMaterial == null)
            {
                return false;
            }
            // ResultMap maps cfgId to newItemId, the material whose stock this step consumes. No
            // entry, or no config for newItemId, ends the chain and makes the estimate fail.
            if (!CShipEquipUpMaterial.Instance.ResultMap.TryGetValue(cfgId, out var newItemId))
            {
                return false;
            }
            var lvUpCfg = CShipEquipUpMaterial.I(newItemId);
            if (lvUpCfg == null)
            {
                return false;
            }
            // For example, ToUpMaterialNum 3 and convertedNum 2 give needNum 6. Holding 4 writes
            // costMaterial[newItemId] = 4 and recurses for the missing 2 one step further down the
            // chain. Holding 6 or more writes 6 and returns true.
            var needNum = lvUpCfg.ToUpMaterialNum * convertedNum;
            var myNum = GetMeta<StorageMeta>().GetItemNum(newItemId, ItemQualityType.White, true);
            // tempResult receives each step's cfgId and amount as the recursion descends.
            // Dictionary.Add throws on a key already present, so the dictionary passed in must not
            // already hold any id of this chain.
            tempResult?.Add(cfgId, convertedNum);
            if (myNum < needNum)
            {
                if (myNum > 0)
                {
                    // This is an assignment, not an addition: the whole stock of this material is
                    // counted as spent, and only the shortfall, needNum - myNum, is passed down.
                    costMaterial[newItemId] = myNum;
                }
                if (containGold)
                {
                    // Coins accumulate across every step under the key used here, convertedNum
                    // times ToUpCoinNum per step, only when containGold is set.
                    costMaterial[1001] = costMaterial.GetValueOrDefault(1001) + (convertedNum * lvUpCfg.ToUpCoinNum);
                }
                // The result comes from the deeper step. It is true only if some step down the
                // chain covers its remaining shortfall.
                return GetShipEquipMaterialCompose(newItemId, needNum - myNum, costMaterial, containGold,
                    tempResult);
            }

            if (containGold)
            {
                costMaterial[1001] = costMaterial.GetValueOrDefault(1001) + (convertedNum * lvUpCfg.ToUpCoinNum);
            }

            // The last step records its full need, stored through an int cast.
            costMaterial[newItemId] = (int) needNum;
            return true;
        }

        #region Setter & Getter

        /// <summary>
        /// The gem cost that the check computed from the part's cooldown is sent with the request.
        /// </summary>
        public ErrorCode ReqShipPartSpeedUp(int shipId, int partId)
        {
            var (errCode, costGem) = CheckCanShipPartSpeedUp(shipId, partId);

            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }
            
            var req = new ShipPartSpeedUpReq
            {
                shipId = shipId, 
                partId = partId, 
                costGem = costGem
            };
            SendGameMsg(req);
                
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Sends only when the requested lock state differs from the current one. Asking for the
        /// state already set fails as a parameter error.
        /// </summary>
        public ErrorCode ReqSetShipEquipUnlock(long id, bool locked)
        {
            var errCode = CheckCanSetShipEquipUnlock(id, locked);
            if (errCode != ErrCodeCommon.ErrCodeSuccess) return errCode;

            var req = new SetShipEquipUnlockReq();
            req.id = id;
            req.locked = locked;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Allowed only for pieces still flagged isNew. The flag clears in
        /// OnChangeShipEquipIsNewAck.
        /// </summary>
        public ErrorCode ReqChangeShipEquipIsNew(long id)
        {
            var errCode = CheckCanChangeShipEquipIsNew(id);
            if (errCode != ErrCodeCommon.ErrCodeSuccess) return errCode;

            var req = new ChangeShipEquipIsNewReq();
            req.id = id;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// useGem picks between the fixed gem cost and the piece's gold repair cost in the check,
        /// and it is forwarded.
        /// </summary>
        public ErrorCode ReqRepairShipEquip(long id, bool useGem)
        {
            var errCode = CheckCanRepairShipEquip(id, useGem);
            if (errCode != ErrCodeCommon.ErrCodeSuccess) return errCode;

            var req = new RepairShipEquipReq();
            req.id = id;
            req.useGem = useGem;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqUpgradeShipEquip(long id)
        {
            var errCode = CheckCanUpgradeShipEquip(id);
            if (errCode != ErrCodeCommon.ErrCodeSuccess) return errCode;

            var req = new UpgradeShipEquipReq();
            req.id = id;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// ids must match the quality's NeedCount and be distinct. Each piece must also be of the
        /// given type and quality, unlocked and unequipped.
        /// </summary>
        public ErrorCode ReqComposeShipEquip(IReadOnlyList<long> ids, int qualityLevel, int equipType)
        {
            var errCode = CheckCanComposeShipEquip(ids, qualityLevel, equipType);
            if (errCode != ErrCodeCommon.ErrCodeSuccess) return errCode;

            var req = new ComposeShipEquipReq { quality = qualityLevel, equipType = equipType };
            req.equipIds.AddRange(ids);
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Every id must exist and be unlocked, unequipped and decomposable by config, and the
        /// first failing id decides the error. An empty list passes and is still sent.
        /// </summary>
        public ErrorCode ReqDecomposeShipEquip(List<long> ids)
        {
            var errCode = CheckCanDecomposeShipEquip(ids);
            if (errCode != ErrCodeCommon.ErrCodeSuccess) return errCode;

            var req = new DecomposeShipEquipReq();
            req.ids.AddRange(ids);
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqPutOnShipEquip(long id, int shipId, int partId)
        {
            var errCode = CheckCanPutOnShipEquip(id, shipId, partId);
            if (errCode != ErrCodeCommon.ErrCodeSuccess) return errCode;

            var req = new PutOnShipEquipReq();
            req.id = id;
            req.shipId = shipId;
            req.partId = partId;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// costGem is 0 when the part has no take-off cost, and the request then carries 0.
        /// </summary>
        public ErrorCode ReqTakeOffShipEquip(long id, int shipId, int partId)
        {
            var (errCode, costGem) = CheckCanTakeOffShipEquip(id, shipId, partId);
            if (errCode != ErrCodeCommon.ErrCodeSuccess) return errCode;

            var req = new TakeOffShipEquipReq();
            req.id = id;
            req.shipId = shipId;
            req.partId = partId;
            req.costGem = costGem;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Single-step compose: only cfgId's own CostItems, multiplied by convertedNum, are
        /// checked.
        /// </summary>
        public ErrorCode ReqComposeEquipMaterial(int cfgId, long convertedNum)
        {
            var errCode = CheckCanComposeEquipMaterial(cfgId, convertedNum);
            if (errCode != ErrCodeCommon.ErrCodeSuccess) return errCode;

            var req = new ComposeEquipMaterialReq();
            req.cfgId = cfgId;
            req.num = convertedNum;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqReceiveShipEquipCollect(int rewardIndex)
        {
            var errCode = CheckCanReceiveShipEquipCollect(rewardIndex);
            if (errCode != ErrCodeCommon.ErrCodeSuccess) return errCode;

            var req = new ReceiveShipEquipCollectReq();
            req.rewardIndex = rewardIndex;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// The one-key form checks the whole chain of lower materials plus coins, as estimated by
        /// GetShipEquipMaterialCompose.
        /// </summary>
        public ErrorCode ReqOneKeyComposeEquipMaterialReq(int cfgId, long convertedNum)
        {
            var errCode = CheckOneKeyCanComposeEquipMaterial(cfgId, convertedNum);
            if (errCode != ErrCodeCommon.ErrCodeSuccess) return errCode;

            var req = new OneKeyComposeEquipMaterialReq();
            req.cfgId = cfgId;
            req.num = convertedNum;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Public precheck for adding equipment: the config exists, num is positive, and Capacity +
        /// num stays within MaxCapacity. For example, with a cap of 200 and 198 held, num 3 gives
        /// 201 and fails.
        /// </summary>
        public ErrorCode CheckCanAddShipEquips(int cfgId, int num)
        {
            if (CShipEquip.I(cfgId) == null)
            {
                return ErrCode.ErrCodeShipEquipCfgIsNotExisted;
            }

            if (num <= 0)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }

            var maxCapacity = MaxCapacity;
            if (Data.Capacity + num > maxCapacity)
            {
                return ErrCode.ErrCodeShipEquipStorageNotEnough;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        #endregion

        #region Check

        /// <summary>
        /// The cooldown end time is both the guard and the cost input. Once GameTime.Time reaches
        /// it, there is nothing to speed up.
        /// </summary>
        private (ErrorCode errorCode, long costGem) CheckCanShipPartSpeedUp(int shipId, int partId)
        {
            var shipData = Data.GetShipDetailData(shipId);
            if (shipData == null)
            {
                return (ErrCode.ErrCodeShipInvalid, 0);
            }

            long partCd = shipData.GetPartEquippedCd(partId);
            if (GameTime.Time >= partCd)
            {
                return (ErrCode.ErrCodeShipPartCDFinish, 0);
            }

            // The gem amount returned with success is the same amount checked against storage
            // here.
            long needGem = ShipUtils.GetTakeOffShipEquipCdCost(partCd);
            var ec = GetMeta<StorageMeta>().CheckItemEnough(1002, needGem);
            if (ec != ErrCodeCommon.ErrCodeSuccess)
            {
                return (ec, 0);
            }

            return (ErrCodeCommon.ErrCodeSuccess, needGem);
        }

        private ErrorCode CheckCanSetShipEquipUnlock(long id, bool locked)
        {
            var equipData = Data.GetShipEquipData(id);
            if (equipData == null)
            {
                return ErrCode.ErrCodeShipEquipIsNotExisted;
            }

            if (equipData.locked == locked)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanChangeShipEquipIsNew(long id)
        {
            var equipData = Data.GetShipEquipData(id);
            if (equipData == null)
            {
                return ErrCode.ErrCodeShipEquipIsNotExisted;
            }

            if (!equipData.isNew)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Full durability rejects any repair. Gem repairs cost a fixed config amount, while gold
        /// repairs use the piece's GoldRepairCost. Both storage checks are silent.
        /// </summary>
        private ErrorCode CheckCanRepairShipEquip(long id, bool useGem)
        {
            var equipData = Data.GetShipEquipData(id);
            if (equipData == null)
            {
                return ErrCode.ErrCodeShipEquipIsNotExisted;
            }

            if (equipData.durability >= equipData.maxDurability)
            {
                return ErrCode.ErrCodeShipEquipDurabilityIsFull;
            }

            if (useGem)
            {
                var ec = GetMeta<StorageMeta>().CheckItemEnough(1002, CConstCfg.Instance.ShipEquipDiamondFix, showObtain: false);
                if (ec != ErrCodeCommon.ErrCodeSuccess)
                {
                    return ec;
                }
            }
            else
            {
                int needGold = equipData.GoldRepairCost;
                var ec = GetMeta<StorageMeta>().CheckItemEnough(1001, needGold, showObtain: false);
                if (ec != ErrCodeCommon.ErrCodeSuccess)
                {
                    return ec;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanUpgradeShipEquip(long id)
        {
            var equipData = Data.GetShipEquipData(id);
            if (equipData == null)
            {
                return ErrCode.ErrCodeShipEquipIsNotExisted;
            }

            // The level cap comes from ShipUtils for this config. The cost checked is that of
            // level + 1.
            if (equipData.level >= ShipUtils.GetShipEquipMaxLevel(equipData.cfgId))
            {
                return ErrCode.ErrCodeShipEquipLevelIsMaxLimit;
            }
            
            var cfg = CShipEquipUp.I(ShipUtils.GetShipEquipUpCfgId(equipData.cfgId, equipData.level + 1));
            // The config's cost pairs are copied into a fresh Dictionary<int, long>, which is then
            // passed to CheckItemEnoughForDict.
            var itemNums = new Dictionary<int, long>();
            foreach (var pair in cfg.CostItems)
            {
                itemNums[pair.Key] = pair.Value;
            }
            return GetMeta<StorageMeta>().CheckItemEnoughForDict(itemNums);
        }

        private ErrorCode CheckCanComposeShipEquip(IReadOnlyList<long> ids, int qualityLevel, int equipType)
        {
            // 验证数量：数量不匹配
            var composeQualityCfg = CShipEquipQuality.I(qualityLevel);
            // The quality config fixes the exact number of pieces. Any other count fails before
            // any piece is examined.
            var needCount = composeQualityCfg.NeedCount;
            if (ids.Count != needCount)
            {
                return ErrCode.ErrCodeShipEquipComposeCountNotMatch;
            }

            // The pooled set returns on the first repeated id and goes back to the pool when the
            // method exits.
            using var _ = HashSetPool<long>.Get(out var idHashSet);
            foreach (var id in ids)
            {
                if (!idHashSet.Add(id))
                {
                    return ErrCode.ErrCodeShipEquipComposeDuplicate;
                }

                var equipData = Data.storageEquips.GetValueOrDefault(id);
                if (equipData == null)
                {
                    return ErrCode.ErrCodeShipEquipIsNotExisted;
                }

                var equipCfg = CShipEquip.I(equipData.cfgId);
                if (equipCfg == null)
                {
                    return ErrCode.ErrCodeShipEquipCfgIsNotExisted;
                }

                if (equipCfg.EquipType != equipType)
                {
                    return ErrCode.ErrCodeShipEquipTypeNotMatch;
                }

                if (equipCfg.EquipQuality != qualityLevel)
                {
                    return ErrCode.ErrCodeShipEquipQualityNotMatch;
                }

                if (equipData.locked)
                {
                    return ErrCode.ErrCodeShipEquipIsLocked;
                }

                // Equipped pieces get the decompose error code, which is shared with
                // CheckCanDecomposeShipEquip.
                if (equipData.equipedShipId != 0)
                {
                    return ErrCode.ErrCodeShipEquipDecomposeEquipped;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanDecomposeShipEquip(List<long> ids)
        {
            foreach (var id in ids)
            {
                var equipData = Data.GetShipEquipData(id);
                if (equipData == null)
                {
                    return ErrCode.ErrCodeShipEquipIsNotExisted;
                }

                if (equipData.locked)
                {
                    return ErrCode.ErrCodeShipEquipIsLocked;
                }

                if (equipData.equipedShipId != 0)
                {
                    return ErrCode.ErrCodeShipEquipDecomposeEquipped;
                }

                var cfgEquip = CShipEquip.I(equipData.cfgId);
                if (cfgEquip.DecomposeLimit)
                {
                    return ErrCode.ErrCodeShipEquipDecomposeLimit;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// The check order is: piece exists, not already on a ship, durability above 0, ship owned,
        /// part config exists, ship valid, part unlocked by level, slot empty.
        /// </summary>
        private ErrorCode CheckCanPutOnShipEquip(long id, int shipId, int partId)
        {
            var equipData = Data.GetShipEquipData(id);
            if (equipData == null)
            {
                return ErrCode.ErrCodeShipEquipIsNotExisted;
            }

            if (equipData.equipedShipId != 0)
            {
                return ErrCode.ErrCodeShipEquipIsEquipped;
            }

            if (equipData.durability <= 0)
            {
                return ErrCode.ErrCodeShipEquipDurabilityIsZero;
            }

            if (!Data.IsContainShip(shipId))
            {
                return ErrCode.ErrCodeShipQueueNotUnlock;
            }

            var cfgPart = CShipPart.I(partId);
            if (cfgPart == null)
            {
                return ErrCode.ErrCodeShipPartNotExist;
            }

            var shipData = Data.GetShipDetailData(shipId);
            if (shipData.invalid)
            {
                return ErrCode.ErrCodeShipInvalid;
            }

            if (cfgPart.UnlockLevel > shipData.lv)
            {
                return ErrCode.ErrCodeShipPartNotUnlock;
            }

            // A slot holding 0 or less counts as empty.
            if (shipData.equips.TryGetValue(partId, out var partEquipId) && partEquipId > 0)
            {
                return ErrCode.ErrCodeShipPartHasEquip;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        private (ErrorCode errorCode, long costGem) CheckCanTakeOffShipEquip(long id, int shipId, int partId)
        {
            var equipData = Data.GetShipEquipData(id);
            if (equipData == null)
            {
                return (ErrCode.ErrCodeShipEquipIsNotExisted, 0);
            }

            if (equipData.equipedShipId == 0)
            {
                return (ErrCode.ErrCodeShipEquipIsNotEquipped, 0);
            }

            // The cost depends on the ship and part, not on the piece. No cooldown, or a ship
            // below the teardown level, gives 0, and the take-off is then free.
            var costGem = GetTakeOffShipEquipCost(shipId, partId);
            if (costGem <= 0)
            {
                return (ErrCodeCommon.ErrCodeSuccess, 0);
            }

            var ec = GetMeta<StorageMeta>().CheckItemEnough(1002, costGem);
            return (ec, costGem);
        }

        private ErrorCode CheckCanComposeEquipMaterial(int cfgId, long convertedNum)
        {
            var cfgEquipMaterial = CShipEquipUpMaterial.I(cfgId);
            if (cfgEquipMaterial == null)
            {
                return ErrCode.ErrCodeShipEquipMaterialCfgIsNotExisted;
            }

            if (convertedNum <= 0)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }

            // A NewItemID of 0 marks a material with no next tier, which cannot be composed
            // further.
            if (cfgEquipMaterial.NewItemID == 0)
            {
                return ErrCode.ErrCodeShipEquipMaterialIsMaxLevel;
            }
            
            // Each cost is multiplied by convertedNum. For example, a cost of 5 of an item with
            // convertedNum 3 checks 15 of it.
            var itemNums = new Dictionary<int, long>();
            foreach (var pair in cfgEquipMaterial.CostItems)
            {
                itemNums[pair.Key] = pair.Value * convertedNum;
            }
            
            return GetMeta<StorageMeta>().CheckItemEnoughForDict(itemNums);
        }

        /// <summary>
        /// Any index at or below collectRewardReceivedIndex is refused. A higher index passes when
        /// the score reaches its Ponits threshold, even if it skips lower ones. The score is not
        /// spent here.
        /// </summary>
        private ErrorCode CheckCanReceiveShipEquipCollect(int rewardIndex)
        {
            // 没有对应的配置
            var cfgReward = CShipEquipCollect.I(rewardIndex);
            if (cfgReward == null)
            {
                return ErrCode.ErrCodeShipEquipCollectCfgIsNotExisted;
            }

            // 是否领取
            if (rewardIndex <= Data.collectRewardReceivedIndex)
            {
                return ErrCode.ErrCodeShipEquipCollectReceived;
            }

            var cost = cfgReward.Ponits;
            var myPoint = Data.shipEquipCollectScore;
            if (cost > myPoint)
            {
                return ErrCode.ErrCodeShipEquipCollectScoreNotEnough;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Builds the chain estimate with coins included. A failed estimate is reported as
        /// ErrCodeStorageNotEnough. Otherwise the summed materials and coins are checked against
        /// storage.
        /// </summary>
        private ErrorCode CheckOneKeyCanComposeEquipMaterial(int cfgId, long convertedNum)
        {
            if (convertedNum <= 0)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }

            using var _ = DictionaryPool<int, long>.Get(out var costMaterial);
            if (GetShipEquipMaterialCompose(cfgId, convertedNum, costMaterial, true))
            {
                return GetMeta<StorageMeta>().CheckItemEnoughForDict(costMaterial);
            }

            return ErrCode.ErrCodeStorageNotEnough;
        }

        #endregion

        #region MsgHandle

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnShipPartSpeedUpAck(ShipPartSpeedUpAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var shipData = Data.GetShipDetailData(ack.shipId);
            if (shipData != null)
            {
                // Removing the part's recorded time clears its cooldown locally. Events fire even
                // when the ship is missing.
                shipData.takeOffTimes.Remove(ack.partId);
            }
            
            EventMgr.I.FireEvent(TEventType.ShipPartSpeedUpSuccess, ack.shipId, ack.partId);
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnSetShipEquipUnlockAck(SetShipEquipUnlockAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // Unknown ids are ignored without an event.
            var equipData = Data.GetShipEquipData(ack.id);
            if (equipData != null)
            {
                equipData.locked = ack.locked;
                EventMgr.I.FireEvent(TEventType.ShipEquipUnlockChanged, ack.id);
            }
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnChangeShipEquipIsNewAck(ChangeShipEquipIsNewAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var equipData = Data.GetShipEquipData(ack.id);
            if (equipData != null)
            {
                // Clearing isNew takes the piece out of CheckCanShowRedPointTab, which is why both
                // red points are refreshed.
                equipData.isNew = false;
                EventMgr.I.FireEvent(TEventType.ShipEquipIsNewChanged, ack.id);
                // 刷新红点
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ShipWarehouseTab);
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ShipEquip);
            }
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnRepairShipEquipAck(RepairShipEquipAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var id = ack.id;
            var equipData = Data.GetShipEquipData(id);
            if (equipData != null)
            {
                // Goes through UpdateShipEquipDurability, so an equipped piece whose effective
                // affix count changes also rebuilds its ship's numbers. The gold repair count is
                // taken from the ack.
                UpdateShipEquipDurability(id, ack.durability);
                equipData.goldRepairCount = ack.goldRepairCount;
            }
            
            EventMgr.I.FireEvent(TEventType.RepairShipEquipSuccess, id);
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnUpdateShipEquipDurabilityNtf(UpdateShipEquipDurabilityNtf ntf)
        {
            // Immediate form: update defaults to true, so any needed numeric rebuild happens
            // inside the call.
            UpdateShipEquipDurability(ntf.id, ntf.durability);
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnBatchUpdateShipEquipDurabilityNtf(BatchUpdateShipEquipDurabilityNtf ntf)
        {
            // Numeric rebuilds are deferred here. Each piece is updated with update false, and the
            // ship named in the notice is rebuilt once if any piece reported a change in effective
            // affix count.
            bool needUpdateNumeric = false;
            foreach (var pair in ntf.equipDurabilities)
            {
                if (UpdateShipEquipDurability(pair.Key, pair.Value, false))
                {
                    needUpdateNumeric = true;
                }
            }

            if (needUpdateNumeric)
            {
                UpdateShipNumericInfo(ntf.shipId);
            }
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnUpgradeShipEquipAck(UpgradeShipEquipAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The server's object replaces the local one. levelIsUp compares against the level
            // read before the replacement, so an unchanged level reports a failed strengthen.
            var id = ack.equipData.equipId;
            var myEquipData = Data.GetShipEquipData(id);
            bool levelIsUp = false;
            if (myEquipData != null)
            {
                int oldLevel = myEquipData.level;
                Data.storageEquips[id] = ack.equipData;
                levelIsUp = ack.equipData.level > oldLevel;
                // The rebuild targets the ship recorded on the object that was replaced.
                if (levelIsUp && myEquipData.equipedShipId > 0)
                {
                    UpdateShipNumericInfo(myEquipData.equipedShipId);
                }
            }
            
            EventMgr.I.FireEvent(TEventType.StrengthenShipEquipResult, id, levelIsUp);
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnComposeShipEquipAck(ComposeShipEquipAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // 拆解材料
            Dictionary<int, int> items = new Dictionary<int, int>();
            // Return items are gathered from each consumed piece above level 0 before it is
            // removed, because the removal loses its level and config id.
            foreach (var id in ack.equipIds)
            {
                var oldEquip = Data.GetShipEquipData(id);
                if (oldEquip?.level > 0)
                {
                    ShipUtils.GetShipEquipComposeReturnItems(oldEquip.cfgId, oldEquip.level, ref items);
                }
                Data.storageEquips.Remove(id);
            }

            // 新装备展示
            var newEquip = ack.newEquipData;
            // The new piece is stored and shown first, and the window for returned items is pushed
            // after it.
            if (newEquip != null)
            {
                Data.storageEquips[newEquip.equipId] = newEquip;
                WndMgr.Push<UIShipEquipReceive>(new UIShipEquipReceiveData{equipData = newEquip, isCompose = true});
                EventMgr.I.FireEvent(TEventType.ComposeSuccess, newEquip);
            }
            
            // 道具拆解返回
            if (items.Count > 0)
            {
                List<EndowItemData> endowItems = new List<EndowItemData>();
                foreach (var pair in items)
                {
                    endowItems.Add(new EndowItemData{itemType = 1, itemID = pair.Key, num = pair.Value});
                }

                WndMgr.Push<UIItemReceive>(new UIItemReceiveData{items = endowItems});
            }
            
            EventMgr.I.FireEvent(TEventType.ShipEquipNumChanged); 
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnDecomposeShipEquipAck(DecomposeShipEquipAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // Only storage entries are removed. The decompose check requires unequipped pieces, so
            // no ship data needs to change.
            foreach (var id in ack.ids)
            {
                Data.storageEquips.Remove(id);
            }
            EventMgr.I.FireEvent(TEventType.ShipEquipNumChanged);
            EventMgr.I.FireEvent(TEventType.ShipEquipDecomposeSuccess, ack.ids);
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnAddShipEquipsNtf(AddShipEquipsNtf ntf)
        {
            // Incoming pieces overwrite entries with the same id. The collection score is replaced
            // by the server's total, and the previous value is kept for the receive window.
            foreach (var equip in ntf.equips)
            {
                Data.storageEquips[equip.equipId] = equip;
            }

            var lastScore = Data.shipEquipCollectScore;
            Data.shipEquipCollectScore = ntf.collectScore;

            // A single piece opens the receive window showing the score change. Batches of two or
            // more fire only the events.
            if (ntf.equips.Count == 1)
            {
                WndMgr.Push<UIShipEquipReceive>(new UIShipEquipReceiveData { equipData = ntf.equips[0], lastCollectScore = lastScore, nowCollectScore = ntf.collectScore});
            }
            EventMgr.I.FireEvent(TEventType.ShipEquipNumChanged);                       // 通知更新装备数量
            EventMgr.I.FireEvent(TEventType.GetNewShipEquip, ntf.equips);               // 通知采集页新获取装备
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ShipCollect);   // 通知采集页签红点       
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnTakeOffShipEquipAck(TakeOffShipEquipAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // Unlinks both sides: the piece's ship id, and the ship's slot and take-off time. Suit
            // effects are recomputed before numbers, the same order as in the put-on ack.
            var equipData = Data.GetShipEquipData(ack.id);
            equipData.equipedShipId = 0;
            
            var shipData = Data.GetShipDetailData(ack.shipId);
            shipData.equips.Remove(ack.partId);
            shipData.takeOffTimes.Remove(ack.partId);

            ShipUtils.UpdateShipSuitEffect(Data, ack.shipId);
            UpdateShipNumericInfo(ack.shipId);
            EventMgr.I.FireEvent(TEventType.ShipEquipNumChanged);
            EventMgr.I.FireEvent(TEventType.TakeOffShipEquipSuccess, ack.id, ack.shipId, ack.partId);
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnPutOnShipEquipAck(PutOnShipEquipAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var shipData = Data.GetShipDetailData(ack.shipId);
            shipData.equips[ack.partId] = ack.id;

            // The put-on time is recorded only from the teardown level up, matching the level test
            // in GetCanTakeOffShipEquipEndTime.
            if (shipData.lv >= CConstCfg.Instance.ShipEquipTeardownTimeOpenCondition)
            {
                shipData.takeOffTimes[ack.partId] = GameTime.Time;
            }

            var equipData = Data.GetShipEquipData(ack.id);
            equipData.equipedShipId = ack.shipId;

            // Suit effects first, then the numeric rebuild, so the rebuilt numbers follow the suit
            // state just set.
            ShipUtils.UpdateShipSuitEffect(Data, ack.shipId);
            UpdateShipNumericInfo(ack.shipId);
            
            EventMgr.I.FireEvent(TEventType.ShipEquipNumChanged);
            EventMgr.I.FireEvent(TEventType.PutOnShipEquipSuccess, ack.id);
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnComposeEquipMaterialAck(ComposeEquipMaterialAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The config id is widened to long for the event argument.
            EventMgr.I.FireEvent(TEventType.ComposeEquipMaterialSuccess, (long) ack.cfgId);
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnReceiveShipEquipCollectAck(ReceiveShipEquipCollectAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The claimed index becomes the new high mark used by EquipCollectHasReceive,
            // RedPointShipCollect and the collect check.
            Data.collectRewardReceivedIndex = ack.rewardIndex;
            EventMgr.I.FireEvent(TEventType.ShipEquipCollectReceive, ack.rewardIndex);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ShipCollect);
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnOneKeyComposeEquipMaterialAck(OneKeyComposeEquipMaterialAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // No local data changes here. Listeners receive the ack's cfgId and num.
            EventMgr.I.FireEvent(TEventType.OneKeyShipEquipMaterial, ack.cfgId, ack.num);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ShipCollect);
        }

        #endregion
    
        /// <summary>
        /// Returns true only when the caller asked to defer (update false), the piece is equipped,
        /// and its effective affix count changes. In every other case false is returned, and any
        /// needed rebuild has already been done. For example, if GetShipEquipEffectAffixCount gives
        /// 3 before and 2 after, an equipped piece with update true rebuilds its ship now and
        /// returns false.
        /// </summary>
        private bool UpdateShipEquipDurability(long equipId, int durability, bool update = true)
        {
            var equipData = Data.GetShipEquipData(equipId);
            if (equipData == null)
            {
                return false;
            }

            // Unknown ids and equal durability are no-ops, with no event.
            if (equipData.durability == durability)
            {
                return false;
            }
            
            // Unequipped pieces affect no ship numbers, so only the field and the info event
            // change.
            if (equipData.equipedShipId == 0)
            {
                equipData.durability = durability;
                EventMgr.I.FireEvent(TEventType.UpdateShipEquipInfo, equipId);
                return false;
            }

            // The affix count is read before and after the write. Numbers change only when
            // durability crosses a boundary that ShipUtils uses.
            int oldEffectAffixCount = ShipUtils.GetShipEquipEffectAffixCount(equipData.durability);
            equipData.durability = durability;
            int newEffectAffixCount = ShipUtils.GetShipEquipEffectAffixCount(equipData.durability);
            
            EventMgr.I.FireEvent(TEventType.UpdateShipEquipInfo, equipId);
            // 有效词条数量变化，耐久度变化，引起数值变化
            if (oldEffectAffixCount != newEffectAffixCount)
            {
                if (update)
                {
                    UpdateShipNumericInfo(equipData.equipedShipId);
                    return false;
                }
                return true;
            }
            
            return false;
        }

        #endregion
        
        #region Task
        
        // 当前船舰主线章节 Id
        public int CurChapterCfgID { get { return Data.curChapterCfgID; }}

        /// <summary>
        /// Clamped to MaxChapterId, because curChapterCfgID moves one past the last chapter once
        /// that chapter's reward is received.
        /// </summary>
        public int CurShowChapterCfgID 
        { 
            get 
            { 
                if (CurChapterCfgID <= CShipEquipMainTaskChapterTask.Instance.MaxChapterId)
                {
                    return CurChapterCfgID;
                }
                return CShipEquipMainTaskChapterTask.Instance.MaxChapterId; 
            }
        }
        public long GetTaskProgress(int taskCfgID)
        {
            return Data.GetTaskProgress(taskCfgID);
        }

        public bool IsTaskFinished(int taskCfgID)
        {
            return Data.finishedTask.Contains(taskCfgID);
        }

        public bool IsTaskReceived(int taskCfgID)
        {
            return Data.receivedTask.Contains(taskCfgID);
        }

        // 章节是否已领取
        // 因为把已经领取的章节直接删了，所以判断章节也是已领取的一种
        // 配置中的章节可能已经不存在
        public bool IsChapterRewardReceived(int chapterCfgId)
        {
            // Chapters beyond the configured range are not reported as received. Lower ids count
            // as received once curChapterCfgID has passed them, since their task data was removed
            // at that point.
            if (chapterCfgId > CShipEquipMainTaskChapterTask.Instance.MaxChapterId)
            {
                return false;
            }
            return Data.curChapterCfgID > chapterCfgId;
        }

        // 章节任务是否已全部完成
        public bool ChapterTaskCompleted()
        {
            // True once the chapter pointer has moved beyond the last configured chapter.
            return Data.curChapterCfgID > CShipEquipMainTaskChapterTask.Instance.MaxChapterId;
        }

        // 章节是否可领取
        // 配置中的章节不存在视为不可领取
        public bool IsChapterCanReceive(int chapterCfgId)
        {
            // Only the current chapter can pass, because the check rejects any other id.
            return CheckCanReceiveShipChapterReward(chapterCfgId) == ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Returns 1 for the first finished but unreceived task of the given type. Failing that,
        /// type 1 checks whether the current chapter reward can be claimed, type 2 checks the next
        /// collection reward, and any other type returns 0.
        /// </summary>
        public int RedPointChapterTask(int taskType)
        {
            foreach (var taskId in Data.finishedTask)
            {
                if (ShipUtils.GetShipTaskType(taskId) != taskType)
                {
                    continue;
                }
                if (Data.receivedTask.Contains(taskId))
                {
                    continue;
                }
                return 1;
            }            
            if (taskType == 1)  // 主线
            {
                if (IsChapterCanReceive(CurChapterCfgID))
                {
                    return 1;
                }
            }
            else if (taskType == 2)
            {
                return RedPointShipCollect();
            }
            

            return 0;
        }

        /// <summary>
        /// Static, so it reads the meta through G.Player instead of this instance.
        /// </summary>
        private static int RedPointShipCollect()
        {
            ShipMeta meta = G.Player.GetMeta<ShipMeta>();
            var curScore = meta.EquipCollectScore;
            int currentRewardReceivedIndex = meta.CollectRewardReceivedIndex;
            // Finds the reward after the last claimed id in AllIDs order. When that id is not
            // listed, IndexOf gives -1 and the first reward is examined. For example, with AllIDs
            // [10, 20, 30] and 20 claimed, reward 30's Ponits is compared with the score.
            var nextRewardIndex = CShipEquipCollect.Instance.AllIDs.IndexOf(currentRewardReceivedIndex) + 1;
            if (nextRewardIndex < CShipEquipCollect.Instance.AllIDs.Count)
            {
                var nextRewardId = CShipEquipCollect.Instance.AllIDs[nextRewardIndex];
                if (curScore >= CShipEquipCollect.I(nextRewardId).Ponits)
                {
                    return 1;
                }
            }
            return 0;
        }

        #endregion

        #region Task Setter & Getter

        public IReadOnlyList<int> GetTaskIds(int taskType)
        {
            // A new list is returned on every call.
            var taskIds = new List<int>();
            switch (taskType)
            {
                case 1:     // 主线任务按章节排序返回
                {
                    int chapterCfgId = CurChapterCfgID;
                    // Uses the same clamp as CurShowChapterCfgID, so after the last chapter its
                    // tasks are still listed, although their data has been cleared.
                    chapterCfgId = chapterCfgId > CShipEquipMainTaskChapterTask.Instance.MaxChapterId ? CShipEquipMainTaskChapterTask.Instance.MaxChapterId : chapterCfgId;
                    if (CShipEquipMainTask.Instance.GroupTaskIds.TryGetValue(chapterCfgId, out var taskCfgIds))
                    {
                        taskIds.AddRange(taskCfgIds.Vals);
                    }
                    break;
                }
                case 2:   // 采集点任务
                {
                    // 找出所有未领取的，而且可以解锁的任务
                    foreach (var taskId in CShipEquipTask.Instance.Ids)
                    {
                        // Received tasks are dropped. A task with UnlockNeedTask of 0 or below is
                        // listed at once, while other tasks appear only after their prerequisite's
                        // reward has been received.
                        var le = Data.receivedTask.Contains(taskId);
                        if(le) continue;
                        var unlockTaskId = CShipEquipTask.I(taskId).UnlockNeedTask;
                        if (unlockTaskId > 0)
                        {
                            // 除了第一个任务，其他的都需要解锁
                            var receive = Data.receivedTask.Contains(unlockTaskId);
                            if (receive)
                            {
                                taskIds.Add(taskId);
                            }
                            continue;
                        }
                        taskIds.Add(taskId);
                    }
                    break;
                }
            }
            return taskIds;
        }

        /// <summary>
        /// A task reward needs the task finished and not yet received.
        /// </summary>
        public ErrorCode ReqReceiveShipTaskReward(int taskCfgID)
        {
            var errCode = CheckCanReceiveShipTaskReward(taskCfgID);
            if (!errCode) return errCode;
            ReceiveShipTaskRewardReq req = new ReceiveShipTaskRewardReq { taskCfgId = taskCfgID };
            SendGameMsg(req);
            return errCode;
        }

        /// <summary>
        /// A chapter reward needs the current chapter with every one of its tasks finished and
        /// received.
        /// </summary>
        public ErrorCode ReqReceiveShipChapterReward(int chapterCfgId)
        {
            var errCode = CheckCanReceiveShipChapterReward(chapterCfgId);
            if (!errCode) return errCode;
            ReceiveShipChapterRewardReq req = new ReceiveShipChapterRewardReq { chapterCfgId = chapterCfgId};
            SendGameMsg(req);
            return errCode;
        }

        private ErrorCode CheckCanReceiveShipTaskReward(int taskCfgID)
        {
            if (!Data.finishedTask.Contains(taskCfgID))
            {
                return ErrCode.ErrCodeShipEquipTaskNotFinished;
            }
            if (Data.receivedTask.Contains(taskCfgID))
            {
                return ErrCode.ErrCodeShipEquipTaskAlreadyReceived;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanReceiveShipChapterReward(int chapterCfgId)
        {
            // Only the current chapter can be claimed. Earlier or later ids fail as a parameter
            // error.
            if (chapterCfgId != Data.curChapterCfgID)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }
            if (!CShipEquipMainTask.Instance.GroupTaskIds.TryGetValue(chapterCfgId, out var taskCfgIds))
            {
                return ErrCode.ErrCodeShipEquipChapterNotExisted;
            }
            // An empty task group passes the loop and succeeds.
            foreach (var taskId in taskCfgIds.Vals)
            {
                // 未完成
                if (!Data.finishedTask.Contains(taskId)) 
                {
                    return ErrCode.ErrCodeShipEquipTaskNotFinished;
                }
                // 存在未领取的任务
                if (!Data.receivedTask.Contains(taskId))
                {
                    return ErrCode.ErrCodeShipEquipTaskNotReceived;
                }
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnUpdateShipTaskProgressNtf(UpdateShipTaskProgressNtf ntf)
        {
            int taskId = ntf.taskCfgID;
            // Progress is stored on every notice. Completion adds the id to finishedTask.
            Data.SetTaskProgress(taskId, ntf.progress);
            if (ntf.isCompleted)
            {
                Data.finishedTask.Add(taskId);
                int shipTaskType = ShipUtils.GetShipTaskType(taskId);
                if (shipTaskType == 2)
                {
                    // The task list refresh fires only for type 2 tasks listed in
                    // UnlockNeedTaskIds. Progress and red-point events fire for every notice.
                    if (CShipEquipTask.Instance.UnlockNeedTaskIds.Contains(taskId))
                    {
                        EventMgr.I.FireEvent(TEventType.RefreshShipTasks, shipTaskType);
                    }
                }
            }
            EventMgr.I.FireEvent(TEventType.RefreshShipTaskProgress, taskId, ntf.progress);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ShipEquipTask);   // 通知红点更新
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnReceiveShipChapterRewardAck(ReceiveShipChapterRewardAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            // 目前不会回送已领取的子任务，这里可以处理清除逻辑
            if (CShipEquipMainTask.Instance.GroupTaskIds.TryGetValue(ack.chapterCfgId, out var taskCfgIds))
            {
                // Clears progress, finished and received state for each task of the claimed
                // chapter, then advances the pointer by one. This is why IsChapterRewardReceived
                // compares ids instead of looking tasks up.
                foreach (var taskId in taskCfgIds.Vals)
                {
                    Data.taskProgresses.Remove(taskId);
                    Data.finishedTask.Remove(taskId);
                    Data.receivedTask.Remove(taskId);
                }
            }
            Data.curChapterCfgID = ack.chapterCfgId + 1;
            EventMgr.I.FireEvent(TEventType.RefreshShipTasks, 1);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ShipEquipTask);   // 通知红点更新
        }

        [MsgHandler(MsgScopeType.GameServer)]
        private void OnReceiveShipTaskRewardAck(ReceiveShipTaskRewardAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // Marks the task received. For type 2 tasks, the local collection score also rises by
            // the task's CompletePoint, so RedPointShipCollect and the collect check see the added
            // points.
            Data.receivedTask.Add(ack.taskCfgId);
            
            // 采集点任务
            if(ShipUtils.GetShipTaskType(ack.taskCfgId) == 2)
            {
                var cfgTask = CShipEquipTask.I(ack.taskCfgId);
                if (cfgTask?.CompletePoint > 0)
                {
                    Data.shipEquipCollectScore += cfgTask.CompletePoint;
                }
            }
            
            EventMgr.I.FireEvent(TEventType.RefreshShipTaskStatus, ack.taskCfgId);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ShipEquipTask);   // 通知红点更新
        }
        #endregion
    }
}
