/*
 * Client-side state and checks for an idle fishing mode. It reads the server-synced FishingData
 * (finish level, weapon levels, heroes on weapons, hangup periods, pulled hangup items, goal
 * rewards) and the idle config tables to work out unlocks, weapon damage, a level's damage ceiling
 * and the expected hangup rewards. Each request method checks what it can locally and returns an
 * error code, sending a message only when every check passes. Data is never changed here except
 * for empty HangupRewardInfo entries created during reward estimation; replies are applied by the
 * handlers in the other partial file. A single pending notification for the end of the hangup
 * window is tracked in mNotificationID and rebuilt whenever that window may move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameCommon.Pool;
using Logic;
using GARBEZO;
using UnityEngine;
using Const = GameCommon.Const;

namespace Entity.Player
{
    [Name("fishing")]
    public partial class FishingMeta : PlayerMetaBase<FishingData>
    {
        /// <summary>
        /// Id returned by ScheduleNotification; 0 means nothing is scheduled, so cancelling becomes
        /// a no-op.
        /// </summary>
        private int mNotificationID = 0;
        private bool mShowWeaponUpgradeRedPoint = false;
        private bool mIsReadWeaponUpgradeRedPoint = false;
        public int FinishLevel
        {
            get { return Data.finishLevel; }
        }

        /// <summary>
        /// The level to play next: one past the finished level, held at MaxLevel. For example,
        /// finishLevel 5 gives 6, and at MaxLevel the value stays at MaxLevel.
        /// </summary>
        public int CurLevel
        {
            get
            {
                int curLevel = Data.finishLevel + 1;
                int max = Const.FishingConst.MaxLevel;
                if (curLevel > max)
                {
                    curLevel = max;
                }
                return curLevel;
            }
        }

        /// <summary>
        /// Start time of the first entry in hangupInfos' enumeration order, or 0 when there are no
        /// entries; PullHangupReward treats 0 as nothing to pull.
        /// </summary>
        public long HangupStartTime
        {
            get
            {
                if (Data.hangupInfos.Count <= 0)
                {
                    return 0;
                }

                return Data.hangupInfos.First().Value.startTime;
            }
        }

        /// <summary>
        /// The hangup window closes IdleTimeUpLimit after it starts. Reward estimation stops
        /// counting here, and the notification fires at this time.
        /// </summary>
        public long HangupEndTime
        {
            get
            {
                if (Data.hangupInfos.Count <= 0)
                {
                    return 0;
                }

                return Data.hangupInfos.First().Value.startTime + CConstCfg.Instance.IdleTimeUpLimit;
            }
        }

        public Dictionary<int, long> GoalRewards => Data.goalRewards;

        public bool IsGetHeroReward => Data.isGetHeroReward;

        /// <summary>
        /// Schedules the end-of-hangup notification from the current data.
        /// </summary>
        public override void OnPostInit()
        {
            base.OnInit();
            Fishing_ScheduleNotification();
        }

        /// <summary>
        /// Weapons with no stored level read as level 0.
        /// </summary>
        public int GetWeaponLevel(int weaponID)
        {
            if (Data.weaponLevels.TryGetValue(weaponID, out int level))
            {
                return level;
            }

            return 0;
        }

        /// <summary>
        /// A weapon unlocks once FinishLevel reaches its UnlockNum; an id with no config is never
        /// unlocked.
        /// </summary>
        public bool IsWeaponUnlocked(int weaponID)
        {
            bool unlocked = false;
            CIdleWeaponCfg cfg = CIdleWeapon.I(weaponID);
            if (cfg != null)
            {
                unlocked = cfg.UnlockNum <= FinishLevel;
            }

            return unlocked;
        }

        /// <summary>
        /// Returns false when the weapon has no level table, so such a weapon never blocks upgrades
        /// as maxed.
        /// </summary>
        public bool IsWeaponMaxLevel(int weaponID)
        {
            if (!CIdleWeaponLevel.Instance.WeaponLevelInfos.TryGetValue(weaponID, out var info))
            {
                return false;
            }

            int level = GetWeaponLevel(weaponID);
            return level >= info.MaxLevel;
        }

        /// <summary>
        /// Maps (weapon, level) to a level-config row through Level2ID. Returns false with levelCfg
        /// null when either the weapon or that level is absent.
        /// </summary>
        public bool GetWeaponLevelCfg(int weaponID, int level, out CIdleWeaponLevelCfg levelCfg)
        {
            levelCfg = null;
            if (CIdleWeaponLevel.Instance.WeaponLevelInfos.TryGetValue(weaponID, out var levelInfos))
            {
                if (levelInfos.Level2ID.TryGetValue(level, out int cfgID))
                {
                    levelCfg = CIdleWeaponLevel.I(cfgID);
                    return true;
                }
            }
            
            return false;
        }

        public bool GetCurWeaponLevelCfg(int weaponID, out CIdleWeaponLevelCfg levelCfg)
        {
            return GetWeaponLevelCfg(weaponID, GetWeaponLevel(weaponID), out levelCfg);
        }

        /// <summary>
        /// Looks up current level + 1, so this returns false once the table has no higher level.
        /// </summary>
        public bool GetNextWeaponLevelCfg(int weaponID, out CIdleWeaponLevelCfg levelCfg)
        {
            return GetWeaponLevelCfg(weaponID, GetWeaponLevel(weaponID) + 1, out levelCfg);
        }

        public int GetWeaponHeroID(int weaponID)
        {
            if (Data.weaponHeros.TryGetValue(weaponID, out int heroID))
            {
                return heroID;
            }

            return 0;
        }

        /// <summary>
        /// Matches by hero group, not exact cfg id, so another cfg id from the same group counts as
        /// already placed. Returns the weapon id holding it, or 0.
        /// </summary>
        public int FindHeroInWeapon(int heroID)
        {
            foreach (var kv in Data.weaponHeros)
            {
                if (HeroUtils.GetHeroGroupIDByCfgID(kv.Value) == HeroUtils.GetHeroGroupIDByCfgID(heroID))
                {
                    return kv.Key;
                }
            }

            return 0;
        }

        /// <summary>
        /// Damage for one shot at the weapon's current level. Weapon 1 deals its flat Attack. Other
        /// weapons deal Attack plus a hero bonus, but only when a hero is set and has positive
        /// power; otherwise they deal 0. The long result is cast to int.
        /// </summary>
        public int GetWeaponDamage(int weaponID, long activityId)
        {
            long damage = 0;
            if (!GetCurWeaponLevelCfg(weaponID, out CIdleWeaponLevelCfg levelCfg))
            {
                return (int)damage;
            }

            if (weaponID == 1)
            {
                damage = levelCfg.Attack;
                return (int)damage;
            }

            int heroID = GetWeaponHeroID(weaponID);
            // Inside an activity, the activity's hero for this weapon replaces the one the player
            // assigned.
            if (activityId > 0)
            {
                heroID = GetMeta<ActivityMeta>().GetActivityFishingWeaponHeroID(activityId, weaponID);
            }

            if (heroID > 0)
            {
                long heroAtk = GetMeta<HeroMeta>().GetHeroPowerCapByCfgID(heroID);
                if (heroAtk > 0)
                {
                    // The gain value is scaled by 1/10000. For example, hero power 20000, factor
                    // 0.5 and gain 10000 give round(20000 × 0.5 × 10000 / 10000) = 10000 extra
                    // attack.
                    long paramAtk =
                        (long) Mathf.Round(heroAtk * CConstCfg.Instance.IdleHeroAtkFactor *
                                           GetMeta<ActivityMeta>().GetActivityGainValue(
                                               activityId,
                                               heroID) / 10000f);
                    damage = levelCfg.Attack + paramAtk;
                }
            }

            return (int)damage;
        }

        /// <summary>
        /// Builds the attack schedule for the unlocked weapons with configs, keyed by weapon id in
        /// WeaponIDs order. Each entry starts with LastAttackTime 0 and fires every Cd.
        /// </summary>
        public Dictionary<int, WeaponAttackInfo> GetWeaponAttackInfos(long activityId = 0)
        {
            Dictionary<int, WeaponAttackInfo> res = new Dictionary<int, WeaponAttackInfo>();
            foreach (var weaponID in Const.FishingConst.WeaponIDs)
            {
                if (!IsWeaponUnlocked(weaponID))
                {
                    continue;
                }

                CIdleWeaponCfg weaponCfg = CIdleWeapon.I(weaponID);
                if (weaponCfg == null)
                {
                    continue;
                }

                WeaponAttackInfo attackInfo = new WeaponAttackInfo()
                {
                    WeaponID = weaponID,
                    LastAttackTime = 0,
                    AttackInterval = weaponCfg.Cd,
                    Damage = GetWeaponDamage(weaponID, activityId)
                };
                res.Add(weaponID, attackInfo);
            }

            return res;
        }

        /// <summary>
        /// The most damage the unlocked weapons could deal in level cfgId's time limit, using the
        /// same per-shot formula as GetWeaponDamage but summed in long. Returns 0 and logs an error
        /// when the level config is missing.
        /// </summary>
        public long GetLegalMaxDamage(int cfgId, long activityId = 0)
        {
            long maxDamage = 0;
            var levelCfg = CIdleLevel.I(cfgId);
            if (levelCfg == null)
            {
                D.I?.Error($"GetMaxDamage: levelCfg is null, level:{cfgId}", true);
                return maxDamage;
            }

            foreach (var weaponID in Const.FishingConst.WeaponIDs)
            {
                CIdleWeaponCfg weaponCfg = CIdleWeapon.I(weaponID);
                if (weaponCfg == null)
                {
                    continue;
                }

                if (weaponCfg.UnlockNum > FinishLevel)
                {
                    continue;
                }

                if (!GetCurWeaponLevelCfg(weaponID, out var weaponLevelCfg))
                {
                    continue;
                }

                // Shots that fit in the time limit. For example, TimeLimit 30 with Cd 3 gives 10
                // shots.
                var shootTimes = levelCfg.TimeLimit / weaponCfg.Cd;

                if (weaponID == 1)
                {
                    // Weapon 1 gets one extra shot on top, so in the example above it counts 11.
                    shootTimes += 1;
                    maxDamage += (weaponLevelCfg.Attack * shootTimes);
                }
                else
                {
                    int heroID = GetWeaponHeroID(weaponID);
                    if (activityId > 0)
                    {
                        heroID = GetMeta<ActivityMeta>().GetActivityFishingWeaponHeroID(activityId, weaponID);
                    }

                    // Auto weapons without a hero, or whose hero has no positive power, add
                    // nothing to the ceiling.
                    if (heroID <= 0)
                    {
                        continue;
                    }

                    long heroAtk = GetMeta<HeroMeta>().GetHeroPowerCapByCfgID(heroID);
                    if (heroAtk <= 0)
                    {
                        continue;
                    }
                    
                    long paramAtk =
                        (long) Mathf.Round(heroAtk * CConstCfg.Instance.IdleHeroAtkFactor *
                                           GetMeta<ActivityMeta>().GetActivityGainValue(
                                               activityId, heroID) / 10000f);
                    maxDamage += (weaponLevelCfg.Attack + paramAtk) * shootTimes;
                }
            }

            return maxDamage;
        }

        /// <summary>
        /// The first id listed for the fish type is compared with FinishLevel; an unknown type
        /// stays locked.
        /// </summary>
        public bool IsUnlockFish(int fishType)
        {
            bool isUnLock = false;
            if (CIdleFish.Instance.FishTypeInfos.TryGetValue(fishType, out var typeInfo))
            {
                var unlockLevel = typeInfo.IDs.First();
                isUnLock = unlockLevel <= FinishLevel;
            }

            return isUnLock;
        }

        /// <summary>
        /// Starts from the first id, then takes the highest id whose UnlockLevel is at most
        /// FinishLevel. Returns 0 for an unknown type.
        /// </summary>
        public int GetFishTypeShowID(int fishType)
        {
            int showID = 0;
            if (CIdleFish.Instance.FishTypeInfos.TryGetValue(fishType, out var typeInfo))
            {
                int unlockLevel = typeInfo.IDs.First();
                showID = unlockLevel;
                foreach (var id in typeInfo.IDs)
                {
                    var fishCfg = CIdleFish.I(id);
                    if (fishCfg == null)
                    {
                        continue;
                    }
                    
                    if (fishCfg.UnlockLevel <= FinishLevel && id > showID)
                    {
                        showID = id;
                    }
                }
            }

            return showID;
        }

        /// <summary>
        /// Submits CurLevel only if the boss HP is within the damage the current loadout could
        /// legally deal. For example, BossHp 5000 against a ceiling of 4800 returns
        /// ErrCodeFishingDamageIllegal and sends nothing. The new state arrives later in
        /// CompleteLevelNtf.
        /// </summary>
        public ErrorCode CompleteLevel()
        {
            int level = CurLevel;
            CIdleLevelCfg levelCfg = CIdleLevel.I(level);
            if (levelCfg == null)
            {
                D.I?.Error($"CompleteLevel: levelCfg is null, level:{level}", true);
                return ErrCode.ErrCodeFishingInvalidLevel;
            }

            // No activity id is passed, so the ceiling uses the player's own weapon heroes.
            long legalMaxDamage = GetLegalMaxDamage(level);
            if (levelCfg.BossHp > legalMaxDamage)
            {
                D.I?.Error($"CompleteLevel: level:{level} boss hp:{levelCfg.BossHp} > legal max damage:{legalMaxDamage}", true);
                return ErrCode.ErrCodeFishingDamageIllegal;
            }

            CompleteLevelReq req = new CompleteLevelReq()
            {
                level = level
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Checks run in order: unlocked, not at max level, next level config exists, enough of
        /// resource 1011 for its Cost. The first failure's code is returned.
        /// </summary>
        public ErrorCode UpgradeWeapon(int weaponID)
        {
            if (!IsWeaponUnlocked(weaponID))
            {
                return ErrCode.ErrCodeFishingWeaponNotUnlocked;
            }

            if (IsWeaponMaxLevel(weaponID))
            {
                return ErrCode.ErrCodeFishingWeaponMaxLevel;
            }

            if (!GetNextWeaponLevelCfg(weaponID, out var nextLevelCfg))
            {
                return ErrCode.ErrCodeFishingWeaponLevelCfgNotFound;
            }
            
            var ignoreData = new ItemObtainIgnoreData {functionType = Const.FunctionType.Idle};
            var errCode = GetMeta<ResMeta>().IsResEnough(1011, nextLevelCfg.Cost, true, ignoreData);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }
            
            UpgradeWeaponReq req = new UpgradeWeaponReq()
            {
                weaponID = weaponID
            };
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Only weapons in AutoWeaponIDs take heroes, and the hero must be owned. The new
        /// assignment is applied when SetWeaponHeroAck arrives.
        /// </summary>
        public ErrorCode SetWeaponHero(int weaponID, int heroID)
        {
            if (!IsWeaponUnlocked(weaponID))
            {
                return ErrCode.ErrCodeFishingWeaponNotUnlocked;
            }

            if (!Const.FishingConst.AutoWeaponIDs.Contains(weaponID))
            {
                return ErrCode.ErrCodeFishingWeaponIDIllegal;
            }

            if (!GetMeta<HeroMeta>().IsHaveHero(heroID))
            {
                return ErrCode.ErrCodeFishingHeroNotHave;
            }
            
            SetWeaponHeroReq req = new SetWeaponHeroReq()
            {
                weaponID = weaponID,
                heroID = heroID
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode UnSetWeaponHero(int weaponID)
        {
            if (!IsWeaponUnlocked(weaponID))
            {
                return ErrCode.ErrCodeFishingWeaponNotUnlocked;
            }

            if (!Const.FishingConst.AutoWeaponIDs.Contains(weaponID))
            {
                return ErrCode.ErrCodeFishingWeaponIDIllegal;
            }

            UnSetWeaponHeroReq req = new UnSetWeaponHeroReq()
            {
                weaponID = weaponID
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Adds each ConstReward item's ConstRate into the caller's dictionary, summing repeated
        /// item ids. The two lists are read by the same index. CalcHangupReward divides elapsed
        /// time by these rates.
        /// </summary>
        public void GetLevelFixedRewards(int level, Dictionary<int, long> rewards)
        {
            var levelCfg = CIdleLevel.I(level);
            if (levelCfg == null)
            {
                return;
            }
            
            for (int i = 0; i < levelCfg.ConstReward.Count; i++)
            {
                rewards[levelCfg.ConstReward[i]] = rewards.GetValueOrDefault(levelCfg.ConstReward[i]) + levelCfg.ConstRate[i];
            }
        }

        /// <summary>
        /// Sums Rate per reward id across the rows of the level's IdleReward group, into the
        /// caller's dictionary. Unknown levels or groups add nothing.
        /// </summary>
        public void GetLevelUnfixedRewards(int level, Dictionary<int, long> rewards)
        {
            var levelCfg = CIdleLevel.I(level);
            if (levelCfg == null)
            {
                return;
            }
            
            if (!CIdleReward.Instance.RewardInfos.TryGetValue(levelCfg.IdleReward, out var rewardInfos))
            {
                return;
            }

            foreach (var id in rewardInfos.IDs)
            {
                var rewardCfg = CIdleReward.I(id);
                if (rewardCfg == null)
                {
                    continue;
                }

                rewards[rewardCfg.Reward] = rewards.GetValueOrDefault(rewardCfg.Reward) + rewardCfg.Rate;
            }
        }
        
        /// <summary>
        /// Fills rewards with the hangup gains so far and returns true when the server should be
        /// asked to pull more random rewards. Each period is keyed by level and lasts until the
        /// start of the entry keyed level + 1. The last period lasts until the earlier of now and
        /// HangupEndTime.
        /// </summary>
        public bool CalcHangupReward(Dictionary<int, long> rewards)
        {
            bool needPulling = false;
            long endTime = HangupEndTime;
            long calcEnd = Math.Min(GameTime.Time, endTime);
            // Float accumulators, so fractional counts from several periods add up before
            // truncation.
            using var _ = DictionaryPool<int, float>.Get(out var newRewards);
            using var _2 = DictionaryPool<int, float>.Get(out var unfixedNew);
            foreach (var hangupInfo in Data.hangupInfos)
            {
                long duration;
                if (Data.hangupInfos.TryGetValue(hangupInfo.Key + 1, out var nextHangupInfo))
                {
                    duration = nextHangupInfo.startTime - hangupInfo.Value.startTime;
                }
                else
                {
                    duration = calcEnd - hangupInfo.Value.startTime;
                }
                
                using var _3 = DictionaryPool<int, long>.Get(out var fixedRewards);
                using var _4 = DictionaryPool<int, long>.Get(out var unfixedRewards);
                GetLevelFixedRewards(hangupInfo.Key, fixedRewards);
                GetLevelUnfixedRewards(hangupInfo.Key, unfixedRewards);
                foreach (var fixedReward in fixedRewards)
                {
                    // A rate is time per unit. For example, a duration of 3600 at rate 60 gives 60
                    // units.
                    float rewardCnt = (float) duration / fixedReward.Value;
                    newRewards[fixedReward.Key] = newRewards.GetValueOrDefault(fixedReward.Key) + rewardCnt;
                }

                foreach (var unfixedReward in unfixedRewards)
                {
                    var rewardCnt = (float) duration / unfixedReward.Value;
                    unfixedNew[unfixedReward.Key] = unfixedNew.GetValueOrDefault(unfixedReward.Key) + rewardCnt;
                }
            }

            foreach (var kv in newRewards)
            {
                // Fixed rewards overwrite any value the caller passed in for that id and are
                // truncated only once, after all periods are summed.
                rewards[kv.Key] = (long) kv.Value;
            }
            
            foreach (var kv in unfixedNew)
            {
                // As a side effect, Data gains an empty entry for each reward id seen here for the
                // first time.
                if (!Data.hangupRewardInfos.TryGetValue(kv.Key, out var hangupReward))
                {
                    hangupReward = new HangupRewardInfo()
                    {
                        rewardID = kv.Key
                    };
                    Data.hangupRewardInfos[kv.Key] = hangupReward;
                }
                
                // Compares the expected draws with the items already pulled. For example, 3.4
                // expected against 2 pulled gives 1.4, so a pull is needed; 2.9 against 2 gives
                // 0.9, so it is not.
                if (kv.Value - hangupReward.rewardItems.Count >= 1.0f)
                {
                    needPulling = true;
                    break;
                }
            }
            
            // Items already pulled from the server are added on top of the fixed amounts.
            foreach (var item in Data.hangupRewardInfos.SelectMany(pair => pair.Value.rewardItems))
            {
                rewards[item.itemID] = rewards.GetValueOrDefault(item.itemID) + item.num;
            }

            // Ids whose total is zero or less are dropped, so callers only see positive amounts.
            foreach (var key in rewards.Where(kv => kv.Value <= 0).Select(kv => kv.Key).ToList())
            {
                rewards.Remove(key);
            }
            return needPulling;
        }

        /// <summary>
        /// Asks the server to roll the random hangup items. This is skipped when no period has
        /// started. The result arrives in PullHangupRewardAck.
        /// </summary>
        public ErrorCode PullHangupReward()
        {
            if (HangupStartTime > 0)
            {
                PullHangupRewardReq req = new PullHangupRewardReq();
                SendGameMsg(req);
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Collection needs the first level finished and at least IdleTimeDownLimit elapsed. For
        /// example, start 1000 with a limit of 600 is refused before time 1600.
        /// </summary>
        public ErrorCode GetHangupReward()
        {
            if (FinishLevel == 0)
            {
                return ErrCode.ErrCodeFishingHangupFirstLevelNotPass;
            }

            var startTime = HangupStartTime;
            if (GameTime.Time < startTime + CConstCfg.Instance.IdleTimeDownLimit)
            {
                return ErrCode.ErrCodeFishingHangupTimeNotEnough;
            }

            GetHangupRewardReq req = new GetHangupRewardReq();
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// True only once the hangup window is full, meaning now has reached HangupEndTime.
        /// </summary>
        public bool CheckCanReceiveReward()
        {
            if (FinishLevel == 0)
            {
                return false;
            }
            
            return GameTime.Time >= HangupEndTime;
        }
        
        public bool CheckCanSetWeaponHero()
        {
            foreach (var weaponID in Const.FishingConst.AutoWeaponIDs)
            {
                if (CheckCanSetWeaponHero(weaponID))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when the weapon is unlocked, has no hero, and at least one owned hero's group sits
        /// on no weapon.
        /// </summary>
        public bool CheckCanSetWeaponHero(int weaponID)
        {
            bool haveUnusedHero = false;
            foreach (var heroID in GetMeta<HeroMeta>().EnumerateHeroIDs())
            {
                var hero = GetMeta<HeroMeta>().GetHeroWithID(heroID);
                if (hero != null && FindHeroInWeapon(hero.cfgID) <= 0)
                {
                    haveUnusedHero = true;
                    break;
                }
            }

            return IsWeaponUnlocked(weaponID) && GetWeaponHeroID(weaponID) == 0 && haveUnusedHero;
        }

        public bool CheckCanUpgradeWeapon() {
            foreach (var weaponID in Const.FishingConst.AutoWeaponIDs)
            {
                if (CheckCanUpgradeWeapon(weaponID))
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Runs the same checks as UpgradeWeapon without sending anything.
        /// </summary>
        public bool CheckCanUpgradeWeapon(int weaponID)
        {
            if (!IsWeaponUnlocked(weaponID))
            {
                return false;
            }

            if (IsWeaponMaxLevel(weaponID))
            {
                return false;
            }

            if (GetNextWeaponLevelCfg(weaponID, out var nextLevelCfg))
            {
                return (bool) GetMeta<ResMeta>().IsResEnough(1011, nextLevelCfg.Cost, false, new ItemObtainIgnoreData());
            }

            return false;

        }
        
        /// <summary>
        /// Cancels the pending notification first, so at most one is scheduled. A new one is set
        /// only after the first level is finished and while the window end is still ahead.
        /// </summary>
        private void Fishing_ScheduleNotification()
        {
            Fishing_CancelNotification();
            
            if (FinishLevel <= 0)
            {
                return;
            }

            if (HangupEndTime > GameTime.Time)
            {
                mNotificationID = Singleton<TgsHelper>.Instance.ScheduleNotification(300110, HangupEndTime);
            }
        }

        private void Fishing_CancelNotification()
        {
            if (mNotificationID == 0)
            {
                return;
            }
                        
            Singleton<TgsHelper>.Instance.CancelNotification(mNotificationID);
            mNotificationID = 0;
        }

        /// <summary>
        /// GoalRewarddLevels maps a goal key to the finish level it needs. One batch request is
        /// sent if any reached goal is unclaimed; OnGetAllGoalRewardAck marks the same set.
        /// </summary>
        public ErrorCode ClaimedAllGoalReward()
        {
            foreach (var goal in CIdleLevel.Instance.GoalRewarddLevels)
            {
                if (FinishLevel >= goal.Value && !CheckGoalRewardClaimed(goal.Key))
                {
                    SendGameMsg(new GetAllGoalRewardReq());
                    return ErrCodeCommon.ErrCodeSuccess;
                }
            }

            return ErrCode.ErrCodeFishingNoGoalRewardClaimed;
        }

        /// <summary>
        /// The goal id is a level config id, and its Number is the finish level the goal requires.
        /// </summary>
        public ErrorCode ClaimedGoalReward(int id)
        {
            var cfg = CIdleLevel.I(id);
            if (cfg == null)
            {
                return ErrCode.ErrCodeFishingInvalidLevel;
            }

            if (FinishLevel < cfg.Number)
            {
                return ErrCode.ErrCodeFishingLevelNotPass;
            }

            if (CheckGoalRewardClaimed(id))
            {
                return ErrCode.ErrCodeFishingGoalRewardClaimed;
            }

            SendGameMsg(new GetGoalRewardReq() { id = id });
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// The hero reward needs IdleHeroUpCount of the IdleHeroGoalItem, counted as White quality,
        /// and must not have been claimed yet.
        /// </summary>
        public ErrorCode ClaimedHeroReward()
        {
            if (G.Player.GetMeta<StorageMeta>().GetItemNum(CConstCfg.Instance.IdleHeroGoalItem, ItemQualityType.White, true) < CConstCfg.Instance.IdleHeroUpCount)
            {
                return ErrCode.ErrCodeFishingItemNotEnough;
            }

            if (CheckHeroRewardClaimed())
            {
                return ErrCode.ErrCodeFishingHeroRewardClaimed;
            }

            SendGameMsg(new GetHeroRewardReq());
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public bool CheckHeroRewardClaimed()
        {
            return IsGetHeroReward;
        }
        
        public bool CheckShowHeroRewardRed()
        {
            return G.Player.GetMeta<StorageMeta>().GetItemNum(CConstCfg.Instance.IdleHeroGoalItem, ItemQualityType.White, true) >= CConstCfg.Instance.IdleHeroUpCount && !IsGetHeroReward;
        }
        
        /// <summary>
        /// Shows a red point when some goal already reached has no claim entry. The count check
        /// skips the loop once every goal is claimed.
        /// </summary>
        public bool CheckShowGoalRewardRed()
        {
            if (CheckAllGoalRewardClaimed())
            {
                return false;
            }
            foreach (var goal in CIdleLevel.Instance.GoalRewarddLevels)
            {
                if (!GoalRewards.ContainsKey(goal.Key) && FinishLevel >= goal.Value)
                {
                    return true;
                }
            }

            return false;

        }

        public bool CheckGoalRewardClaimed(int index)
        {
            return GoalRewards.ContainsKey(index);
        }

        public bool CheckAllGoalRewardClaimed()
        {
            // Compares only counts, so it relies on GoalRewards holding keys from
            // GoalRewarddLevels alone.
            return GoalRewards.Count == CIdleLevel.Instance.GoalRewarddLevels.Count;
        }

        /// <summary>
        /// True when any auto weapon can be upgraded right now.
        /// </summary>
        public bool RedPointUpgradeWeapon()
        {
            foreach (var weaponID in Const.FishingConst.AutoWeaponIDs)
            {
                if (CheckCanUpgradeWeapon(weaponID))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
