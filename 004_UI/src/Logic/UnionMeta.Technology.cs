/*
 * Keeps the client's copy of union technology state in line with the server: tech levels, the
 * current research, the recommended research, donation counters and a cache of special-effect tech
 * levels. Each public request method checks its preconditions locally, such as union membership,
 * permission, level or resources, and then sends a message; the matching [MsgHandler] writes the
 * server's answer into Data and fires EventMgr events for UI and red points. Gold donation counts
 * are recovered locally from unionDonateTime in whole recover intervals, and a local notification
 * is scheduled for when they will be full again. Alliance teleport invitations are also sent and
 * received here, with a cooldown and popup deduplication through lastBeInviteTeleportID, plus a
 * unit vote request.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameCommon;
using alteria;
using DataModel;
using GameEvent;
using Red;
using UI;
using GameCommon.Cfg;
using Object = UnityEngine.Object;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using Utils;
using GameCommon.Random;
using System.Linq;
using Const = GameCommon.Const;

namespace Logic
{
    public sealed partial class UnionMeta : PlayerMetaBase<UnionData>
    {
        #region Technology

        /// <summary>
        /// UnionTechInfo stays null until a snapshot is stored; the Research* and recommend
        /// properties below fall back to 0 when it or researchingInfo is null, so ResearchID 0
        /// means nothing is being researched.
        /// </summary>
        public UnionTechInfo UnionTechInfo => Data.unionTechInfo;
        public int ResearchID => UnionTechInfo?.researchingInfo?.researchID ?? 0;
        public long ResearchStartTime => UnionTechInfo?.researchingInfo?.researchStartTime ?? 0L;
        public long ResearchEndTime => UnionTechInfo?.researchingInfo?.researchEndTime ?? 0L;
        public long ResearchUpTime => UnionTechInfo?.researchingInfo?.researchUpTime ?? 0L;
        public int RecommendResearchID => UnionTechInfo?.recommendResearchID ?? 0;
        public int UnionDonateCount => Data.unionDonateCount;
        public long UnionDonateTime => Data.unionDonateTime;
        /// <summary>
        /// The same config value is the cap that DealUnionDonateRecover clamps the count to.
        /// </summary>
        public bool IsUnionDonateCountMax => Data.unionDonateCount >= CConstCfg.Instance.GuildGoldDonateDefaultTimes;
        public RankSlotItemData SelfRankSlot => UnionTechInfo?.selfRankSlot;

        /// <summary>
        /// True when any research that config maps to this effect type has a level above zero in
        /// mSpecialEffectTechLevels; false outside a union or for an unknown effect type.
        /// </summary>
        public bool IsUnlockUnionEffect(int unionEffect)
        {
            if (!HaveUnion)
            {
                return false;
            }

            if (!CUnionResearchCfg.Instance.EffectType2ResearchIds.TryGetValue(unionEffect, out var researchIds))
            {
                return false;
            }

            foreach (var researchId in researchIds.Vals)
            {
                // Only the special-effect cache is consulted, not UnionTechInfo.techs, so an
                // effect counts only after UpdateUnionTechInfo, OnUpdateUnionTechSingleNtf or
                // UpdateUnlockedTechLevels has filled that research in.
                if (mSpecialEffectTechLevels.TryGetValue(researchId, out var level) && level > 0)
                {
                    return true;
                }
            }
            
            return false;
        }
        
        //T5以上教官的科技分数
        public int TotalTechScore
        {
            // Outside a union this reads 0, but the stored score is kept.
            get => HaveUnion ? mTotalTechScore : 0;
            set
            {
                // Events fire only on a real change, so repeated acks carrying the same score do
                // not trigger redundant refreshes; the UnionShipUpgrade red point is also
                // recomputed on each change.
                if (mTotalTechScore != value)
                {
                    mTotalTechScore = value;
                    EventMgr.I.FireEvent(TEventType.UnionTotalTechScoreChanged);
                    
                    EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionShipUpgrade);
                }
            }
        }

        //工会科技解锁的等级
        public int UnlockSoldierLevel
        {
            // Reads 0 outside a union; OnUpdateUnionTechSingleNtf only ever raises this value and
            // fires the change event just once per new tier.
            get => HaveUnion ? mUnlockSoldierLevel : 0;
            set
            {
                if (mUnlockSoldierLevel != value)
                {
                    mUnlockSoldierLevel = value;
                    EventMgr.I.FireEvent(TEventType.UnionUnlockSoldierLevelChanged);
                }
            }
        }

        private void OnPostInitTech()
        {
            // Arms the delayed donate red point refresh from the stored donate counters.
            CheckDonateRedPoint();
        }

        [MsgHandler]
        private void OnUpdateUnionSkillTriggerInfosNtf(UpdateUnionSkillTriggerInfosNtf ntf)
        {
            // The notification replaces the whole trigger set: clearing first drops any skill
            // missing from ntf.infos.
            SkillTriggerInfos.Clear();
            foreach (var pair in ntf.infos)
            {
                SkillTriggerInfos[pair.Key] = pair.Value;
            }
        }
        
        [MsgHandler]
        private void OnPullUnionSkillLogsAck(PullUnionSkillLogsAck ack)
        {
            EventMgr.I.FireEvent(TEventType.OnPullUnionSkillLogs, ack.logs);
        }
        
        /// <summary>
        /// 初始化技能相关信息
        /// </summary>
        /// <param name="skillLevels">工会技能等级信息，key为skillid，value为等级</param>
        /// <param name="skillTriggerDatas">工会技能触发信息，key为skillid，value为SkillTriggerData</param>
        private void UpdateUnionSkillInfo(Dictionary<int, int> skillLevels,
            Dictionary<int, SkillTriggerData> skillTriggerDatas)
        {
            // Both collections are reset even when an argument is null, so a null argument leaves
            // that collection empty.
            SkillLevels.Clear();
            SkillTriggerInfos.Clear();
            if (skillLevels != null)
            {
                // A new dictionary is built from the argument, so later changes to the caller's
                // dictionary do not reach SkillLevels.
                SkillLevels = new Dictionary<int, int>(skillLevels);
            }

            if (skillTriggerDatas != null)
            {
                foreach (var pair in skillTriggerDatas)
                {
                    SkillTriggerInfos[pair.Key] = pair.Value;
                }
            }
        }
        /// <summary>
        /// Shared speed-up path that decides whether a free count applies, validates the request
        /// and sends it; the outcome arrives in OnUnionSpeedUpAck. Success here only means the
        /// request was sent.
        /// </summary>
        private ErrorCode ReqUnionSpeedUp(UnionSpeedUpType type, long id, long min, bool checkCanFree)
        {
            //检查并确认是否可以使用免费次数（道具等加速次数）
            var useFreeCount = checkCanFree && CheckCanFreeSpeedUp();
            var ret = CheckCanUnionSpeedUp(type, id, min, useFreeCount);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return ret;
            }
            
            var req = new UnionSpeedUpReq()
            {
                speedUpType = type,
                id = id,
                timeInMinutes = min,
                useFreeCount = useFreeCount
            };
            
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 发起联盟加速请求前，检查是否达到了发送请求的条件：
        /// 1.拥有联盟；
        /// 2.时间必须大于0并且Type有效；
        /// 3.玩家拥有足够钻石值。
        /// </summary>
        /// <param name="type">作用类型</param>
        /// <param name="id">Type == Tech时id为researchID，Type == Buliding时id为buildID</param>
        /// <param name="min">加速的分钟数，这个min是客户端实际计算的，服务器会在后台修正这个值。</param>
        private ErrorCode CheckCanUnionSpeedUp(UnionSpeedUpType type, long id, long min, bool useFreeCount)
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            if (min <= 0 || type == UnionSpeedUpType.None)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }

            if (useFreeCount)
            {
                // A free count bypasses the gem cost entirely.
                return ErrCodeCommon.ErrCodeSuccess;
            }
            
            // The gem cost comes from the speed-up type and the client's minute count, and
            // ResMeta's error code for GEM is returned as is.
            long gemCost = Utils.UnionUtils.GetUnionSpeedUpCost(type, min);
            var res = G.Player.GetMeta<ResMeta>();
            var gemRequire = res.IsResEnough(GameCommon.Const.ResID.GEM, gemCost);
            if (gemRequire != ErrCodeCommon.ErrCodeSuccess)
            {
                return gemRequire;
            }
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        [MsgHandler]
        private void OnUnionSpeedUpAck(UnionSpeedUpAck ack)
        {
            // Failed acks change nothing and show no tip.
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // Only tech speed-ups refresh researching info here; every other type just shows the
            // contribution tip.
            if (ack.speedUpType == UnionSpeedUpType.Tech && UnionTechInfo != null)
            {
                UpdateUnionTechResearching(ack.extraInfo.researchingInfo);
            }
            
            // Contribution shown equals minutes times the per-minute contribution from config, for
            // example 60 minutes × 5 = 300.
            var avariableCount = ack.timeInMinutes * CConstCfg.Instance.ContributionPerSpeedupMinute;

            //使用了免费次数
            if (ack.useFreeCount)
            {
                UseFreeSpeedUpCount();
                // With a free count the contribution is scaled by a ratio in ten-thousandths and
                // rounded up: 300 × 2500 / 10000 = 75, while 301 gives 75.25, which becomes 76.
                // The free count is spent locally only after the server confirms.
                avariableCount = (int)Math.Ceiling((double)(avariableCount * CConstCfg.Instance.GuildSpeedupFreeAwardRatio / 10000f));
            }

            UIHelper.PopTips(LocalizationMgr.Format("Text_Member_Speedup_success", UIHelper.ThreeDigitsCommaSeparated(avariableCount)));
        }

        public ErrorCode PullUnionTechInfo()
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            // The full tech snapshot comes back in OnPullUnionTechInfoAck, which replaces
            // Data.unionTechInfo.
            SendGameMsg(new PullUnionTechInfoReq());

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler]
        private void OnPullUnionTechInfoAck(PullUnionTechInfoAck msg)
        {
            if (msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The snapshot is stored before OnPullUnionTechInfo fires, so listeners that read
            // UnionTechInfo see the new data; the score goes through the setter so its change
            // events fire.
            UpdateUnionTechInfo(msg.techInfo);
            UnionTechDonate_ScheduleNotification();
            TotalTechScore = msg.totalTechScore;
            EventMgr.I.FireEvent(TEventType.OnPullUnionTechInfo, msg.techInfo);
        }

        public ErrorCode ResearchUnionTech(int researchID)
        {
            // Only the research permission is checked locally; nothing here checks the research id
            // or its prerequisites.
            bool hasPermission = CheckHavePermission(Const.AlliancePermissionEnum.UnionAuthorityTechResearch);
            if (!hasPermission)
            {
                return ErrCode.ErrCodeUnionAuthorityDenied;
            }

            var req = new ResearchUnionTechReq
            {
                researchID = researchID
            };
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler]
        private void OnResearchUnionTechAck(ResearchUnionTechAck msg)
        {
            if (msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // A started research replaces researchingInfo and asks the tech item red points to
            // recompute.
            UpdateUnionTechResearching(msg.researchingInfo);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionTechItem);
        }

        public ErrorCode RecommendUnionTech(int researchID)
        {
            // The suggest permission is separate from the research permission used by
            // ResearchUnionTech.
            bool hasPermission = CheckHavePermission(Const.AlliancePermissionEnum.UnionAuthorityTechSuggest);
            if (!hasPermission)
            {
                return ErrCode.ErrCodeUnionAuthorityDenied;
            }

            var req = new RecommendUnionTechReq
            {
                researchID = researchID
            };
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler]
        private void OnRecommendUnionTechAck(RecommendUnionTechAck msg)
        {
            if (msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The old id is passed along with the new one so listeners can clear the previous
            // recommendation.
            UpdateUnionTechRecommend(msg.researchID);
        }

        public ErrorCode DonateUnionTech(int researchID, UnionDonateType donateType)
        {
            // The level cap is checked first, because a maxed research has no next-level config to
            // read costs from.
            if (IsTechLevelMax(researchID))
            {
                return ErrCode.ErrCodeUnionTechMaxLevel;
            }

            // Costs come from the config of the next level, keyed by the id UnionUtils builds from
            // research id and level; GetTechLevel may insert a level-0 entry for an unseen
            // research.
            var nextCfg = CUnionResearchCfg.I(UnionUtils.GenTechID(researchID, GetTechLevel(researchID) + 1));
            if (nextCfg == null)
            {
                return ErrCode.ErrCodeUnionTechInvalidId;
            }

            if (donateType == UnionDonateType.Gold)
            {
                // Gold donations use the recovering donate count, so zero remaining blocks them.
                if (UnionDonateCount <= 0)
                {
                    return ErrCode.ErrCodeUnionTechDonateCountNotEnough;
                }

                var perGoldValue = nextCfg.PerGoldValue;
                var storage = this.GetMeta<StorageMeta>();
                // The next level's gold cost is cast to int for the storage check.
                var ret = storage.CheckItemEnough(GameCommon.Const.ResID.GOLD, (int)perGoldValue);
                if (ret != ErrCodeCommon.ErrCodeSuccess)
                {
                    return ret;
                }
            }
            else if (donateType == UnionDonateType.Gem)
            {
                // The gem cost grows with the number of gem donations already made (see
                // GetGemDonateNum); no count limit is checked for gems.
                var gemValue = GetGemDonateNum(researchID);
                var storage = this.GetMeta<StorageMeta>();
                var ret = storage.CheckItemEnough(GameCommon.Const.ResID.GEM, (int)gemValue);
                if (ret != ErrCodeCommon.ErrCodeSuccess)
                {
                    return ret;
                }
            }

            var seed = this.GetMeta<BasicMeta>().RandomSeed;
            // The random index goes to the server; the ack returns it with a seed, and
            // OnDonateUnionTechAck computes the crit multiple from both.
            var randomIndex = RandomPoolUtils.GetRandomIndex();
            var req = new DonateUnionTechReq()
            {
                researchID = researchID,
                donateType = donateType,
                randomIndex = randomIndex
            };
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler]
        private void OnDonateUnionTechAck(DonateUnionTechAck msg)
        {
            if (msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // Without a tech snapshot the whole ack is ignored, including the donate counters.
            if (UnionTechInfo == null)
            {
                return;
            }

            // Server values overwrite the rank slot, this research's entry, the recommendation and
            // all three donate counters.
            Data.unionTechInfo.selfRankSlot = msg.selfRankSlot;
            Data.unionTechInfo.techs[msg.technology.researchID] = msg.technology;
            Data.unionTechInfo.recommendResearchID = msg.recommendResearchID;

            Data.unionDonateCount = msg.unionDonateCount;
            Data.unionDonateTime = msg.unionDonateTime;
            Data.unionDiamondDonateCount = msg.unionDiamondDonateCount;

            // Any recovery that has built up since the server's unionDonateTime is applied before
            // the notification is rescheduled from the resulting counters.
            DealUnionDonateRecover();
            UnionTechDonate_ScheduleNotification();

            EventMgr.I.FireEvent(TEventType.OnDonateUnionTech, msg.technology.researchID);

            var seed = msg.seed;
            var index = msg.randomIndex;

            // The crit multiple is picked by weight from the config multiple and weight lists
            // using seed and index; it only feeds the effect event, while exp and silver come from
            // the ack.
            var multiple = RandomUtils.GetWeightRandomWithSeed(seed, index,
                CConstCfg.Instance.GuildTechCritMultiple, CConstCfg.Instance.GuildTechCritWeight);
            EventMgr.I.FireEvent(TEventType.OnUnionTechDonateEffect, msg.addExp, msg.addSilver, multiple,
                msg.donateType);
            
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionDonate);
        }

        /// <summary>
        /// With once set, this buys a fixed number of minutes from config and may use a free count;
        /// without it, it requests the whole remaining time, paid in gems.
        /// </summary>
        public ErrorCode GemSpeedUpResearch(int researchID, bool once = false)
        {
            var ret = GetResearchLeftTime();
            // An active research with time left is required, and the id passed in must match the
            // current research.
            if (ResearchID == 0 || ret <= 0)
            {
                return ErrCode.ErrCodeUnionTechResearchNotStarted;
            }

            if (researchID != ResearchID)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }

            var minutes = 0;
            if (once)
            {
                minutes = CConstCfg.Instance.GuildResearchPerTime;
            }
            else
            {
                //是否可能超过最大加速时间，不管多久，直接加速
                minutes = (int)Math.Ceiling((double)(ret / 1000f / 60f));
            }

            // once doubles as checkCanFree, so only fixed-step speed-ups can use a free count.
            return ReqUnionSpeedUp(UnionSpeedUpType.Tech, researchID, minutes, once);
        }

        /// <summary>
        /// 一旦捐赠次数不满，就直接计算应该回复多少捐赠次数，并更新捐赠次数及捐赠时间
        /// </summary>
        public void DealUnionDonateRecover()
        {
            // Recovery runs only while the count is below the cap.
            if (IsUnionDonateCountMax)
            {
                return;
            }

            // Counts whole recover intervals since unionDonateTime: with an interval of 600 and
            // 1,500 elapsed, count is 2.
            var count = (GameTime.Time - Data.unionDonateTime) / CConstCfg.Instance.GuildGoldDonateRecoverTime;
            if (count > 0) //该回复怎样
            {
                Data.unionDonateCount += (int)count;
                if (Data.unionDonateCount > CConstCfg.Instance.GuildGoldDonateDefaultTimes)
                {
                    // The count is clamped to the cap, but the time below still advances by every
                    // interval counted.
                    Data.unionDonateCount = CConstCfg.Instance.GuildGoldDonateDefaultTimes;
                }

                // The time advances by whole intervals only, so partial progress carries over: in
                // the example it moves forward by 1,200 and the remaining 300 counts toward the
                // next recovery.
                Data.unionDonateTime += count * CConstCfg.Instance.GuildGoldDonateRecoverTime;
            }

            // Runs even when nothing was recovered, so the red point timer is re-armed.
            CheckDonateRedPoint();
        }

        /// <summary>
        /// Once a snapshot exists this never returns null: a research missing from techs is
        /// inserted as a level-0 entry, so read-style callers such as GetTechLevel and
        /// IsTechLevelMax can grow the techs dictionary.
        /// </summary>
        public UnionTechnology GetUnionTechnology(int researchID)
        {
            if (UnionTechInfo == null)
            {
                return null;
            }

            if (UnionTechInfo.techs.TryGetValue(researchID, out var v))
            {
                return v;
            }

            var tech = new UnionTechnology()
            {
                researchID = researchID,
                level = 0,
                exp = 0
            };

            UnionTechInfo.techs.Add(researchID, tech);
            return tech;
        }

        public int GetTechLevel(int researchID)
        {
            var tech = GetUnionTechnology(researchID);
            if (tech != null)
            {
                return tech.level;
            }

            return 0;
        }

        public bool IsTechLevelMax(int researchID)
        {
            var max = false;
            var tech = GetUnionTechnology(researchID);
            if (tech == null)
            {
                return false;
            }

            // A research without a MaxLevels entry is never reported as maxed, whatever its level.
            if (CUnionResearchCfg.Instance.MaxLevels.TryGetValue(researchID, out var level))
            {
                max = tech.level >= level;
            }

            return max;
        }

        /// <summary>
        /// Unlocked means maxed, or the next level has no requirements, or every requirement's
        /// parsed (id, level) is met; for example a requirement parsed as research 101 level 3
        /// needs GetTechLevel(101) &gt;= 3.
        /// </summary>
        public bool IsUnlockTech(int researchID)
        {
            if (IsTechLevelMax(researchID))
            {
                return true;
            }

            var tech = GetUnionTechnology(researchID);
            if (tech == null)
            {
                return false;
            }

            // Requirements are read from the next level, so a level-0 research is judged by its
            // level-1 config.
            var cfg = CUnionResearchCfg.I(UnionUtils.GenTechID(researchID, tech.level + 1));
            if (cfg == null)
            {
                // A missing next-level config counts as locked.
                return false;
            }

            if (cfg.Requirement.Count == 0)
            {
                return true;
            }

            var unlock = true;
            foreach (var requirementID in cfg.Requirement)
            {
                var detailID = UnionUtils.ParseID(requirementID);
                if (GetTechLevel(detailID.id) < detailID.level)
                {
                    unlock = false;
                    break;
                }
            }

            return unlock;
        }

        /// <summary>
        /// Works like IsUnlockTech except that each requirement's own level is ignored and every
        /// required research is compared against the single level argument; with the default 1 it
        /// asks whether each prerequisite has at least one level.
        /// </summary>
        public bool IsUnlockTechWithLevel(int researchID, int level = 1)
        {
            if (IsTechLevelMax(researchID))
            {
                return true;
            }

            var tech = GetUnionTechnology(researchID);
            if (tech == null)
            {
                return false;
            }

            var cfg = CUnionResearchCfg.I(UnionUtils.GenTechID(researchID, tech.level + 1));
            if (cfg == null)
            {
                return false;
            }

            if (cfg.Requirement.Count == 0)
            {
                return true;
            }

            var unlock = true;
            foreach (var requirementID in cfg.Requirement)
            {
                var detailID = UnionUtils.ParseID(requirementID);
                if (GetTechLevel(detailID.id) < level)
                {
                    unlock = false;
                    break;
                }
            }

            return unlock;
        }

        public int GetGemDonateNum(int researchID)
        {
            // The level-1 config of the research gives the base cost, whatever the current level.
            var cfg = CUnionResearchCfg.I(UnionUtils.GenTechID(researchID, 1));
            if (cfg == null)
            {
                return 0;
            }

            var gemValue = cfg.BasicDiamondValue;
            // Extra cost starts once the gem donation count reaches the initial times: with base
            // 100, initial times 3 and appreciation 20, counts 0 to 2 cost 100, count 3 costs 120
            // and count 5 costs 160.
            var callCountInCfgPeriod = Data.unionDiamondDonateCount - CConstCfg.Instance.GuildDiamondDonateInitialTimes + 1;
            if (callCountInCfgPeriod > 0)
            {
                gemValue += callCountInCfgPeriod * CConstCfg.Instance.GuildDiamondDonateAppreciation;
            }

            return gemValue;
        }

        private void UpdateUnlockedTechLevels(Dictionary<int, int> unlockedTechLevels)
        {
            // Replaces the cache with the given map as is, including any zero levels;
            // IsUnlockUnionEffect ignores those anyway.
            mSpecialEffectTechLevels.Clear();
            foreach (var ele in unlockedTechLevels)
            {
                mSpecialEffectTechLevels[ele.Key] = ele.Value;
            }
        }

        /// <summary>
        /// Stores the full snapshot and rebuilds the special-effect cache from config's
        /// special-effect research list, keeping only positive levels; info is dereferenced, so it
        /// must not be null here.
        /// </summary>
        private void UpdateUnionTechInfo(UnionTechInfo info)
        {
            Data.unionTechInfo = info;
            mSpecialEffectTechLevels.Clear();
            foreach (var specialEffectResearchId in CUnionResearchCfg.Instance.SpecialEffectResearchIds)
            {
                if (Data.unionTechInfo.techs.TryGetValue(specialEffectResearchId, out var unionTech) && unionTech.level > 0)
                {
                    mSpecialEffectTechLevels[specialEffectResearchId] = unionTech.level;
                }
            }
            EventMgr.I.FireEvent(TEventType.OnUpdateUnionTechInfo, UnionTechInfo);
        }

        private void UpdateUnionTechResearching(UnionTechResearchingInfo researchingInfo)
        {
            // Without a snapshot the researching info has nowhere to live, so it is dropped.
            if (UnionTechInfo == null)
            {
                return;
            }

            UnionTechInfo.researchingInfo = researchingInfo;
            EventMgr.I.FireEvent(TEventType.OnUpdateUnionTechResearching, UnionTechInfo.researchingInfo);
        }

        private void UpdateUnionTechRecommend(int recommendResearchID)
        {
            if (UnionTechInfo == null)
            {
                return;
            }

            var oldID = UnionTechInfo.recommendResearchID;
            UnionTechInfo.recommendResearchID = recommendResearchID;
            EventMgr.I.FireEvent(TEventType.OnUpdateUnionTechRecommend, UnionTechInfo.recommendResearchID, oldID);
        }

        private void UnionTechDonate_ScheduleNotification()
        {
            // Any earlier notification is cancelled first, so at most one stays pending.
            UnionTechDonate_CancelNotification();

            if (Data.unionDonateCount >= CConstCfg.Instance.GuildGoldDonateDefaultTimes)
            {
                return;
            }

            // Full recovery time is unionDonateTime plus one interval per missing donation: time
            // 1,000, interval 600, cap 5 and count 3 give 2,200.
            var targetTime = Data.unionDonateTime +
                             CConstCfg.Instance.GuildGoldDonateRecoverTime *
                             (CConstCfg.Instance.GuildGoldDonateDefaultTimes - Data.unionDonateCount);
            // No notification is scheduled when that moment has already passed.
            if (targetTime <= GameTime.Time)
            {
                return;
            }

            // The returned id is kept so the notification can be cancelled later.
            mNotificationID = TgsHelper.Instance.ScheduleNotification(300111, targetTime);
        }

        private void UnionTechDonate_CancelNotification()
        {
            // An id of 0 or less means nothing is scheduled.
            if (mNotificationID <= 0)
            {
                return;
            }

            TgsHelper.Instance.CancelNotification(mNotificationID);
            mNotificationID = 0;
        }

        /// <summary>
        /// Scans a category's rows from MaxRow down to MinRow and returns the first research, in
        /// row order, that is maxed or whose prerequisites each have at least level 1; returns 0
        /// for an unknown category or when none qualifies.
        /// </summary>
        public int GetMaxRowLightTechID(int category)
        {
            int id = 0;

            if (!CUnionResearchCfg.Instance.CategoryInfos.TryGetValue(category, out var value))
            {
                return id;
            }

            for (var i = value.MaxRow; i >= value.MinRow; i--)
            {
                foreach (var techID in value.RowInfos[i].Vals)
                {
                    if (IsUnlockTechWithLevel(techID, 1))
                    {
                        id = techID;
                        return id;
                    }
                }
            }

            return id;
        }

        public long GetResearchLeftTime()
        {
            // ResearchUpTime is subtracted from the span up to the end time: end 10,000, now 4,000
            // and up 1,000 leave 5,000; anything at or below zero reads as 0.
            var left = ResearchEndTime - GameTime.Time - ResearchUpTime;
            if (left <= 0)
            {
                return 0;
            }

            return left;
        }

        public long GetTechFastFinishGemCost()
        {
            if (ResearchID <= 0)
            {
                return 0;
            }

            // Remaining time is rounded up to whole minutes and then multiplied by the per-minute
            // cost: 90,500 ms becomes 2 minutes, and at 15 per minute costs 30. Without a research
            // it is 0.
            return (int)Math.Ceiling(Math.Ceiling((double)(GetResearchLeftTime() / 1000f / 60f)) *
                                           CConstCfg.Instance.GuildResearchPerMinuteCost);
        }

        public long GetTechSpeedUpGemCost()
        {
            // A fixed-step speed-up costs GuildResearchPerTime minutes at the per-minute rate, the
            // same step GemSpeedUpResearch uses when once is set.
            return (int)Math.Ceiling(
                (double)(CConstCfg.Instance.GuildResearchPerTime * CConstCfg.Instance.GuildResearchPerMinuteCost));
        }

        /// <summary>
        /// 查看工会科技红点逻辑
        /// </summary>
        private void CheckDonateRedPoint()
        {
            // The same full-recovery moment as the donate notification; when it is still ahead,
            // the UnionDonate red point is asked to refresh at that time.
            var next = Data.unionDonateTime +
                       CConstCfg.Instance.GuildGoldDonateRecoverTime *
                       (CConstCfg.Instance.GuildGoldDonateDefaultTimes - Data.unionDonateCount);
            if (next <= GameTime.Time)
            {
                return;
            }

            EventMgr.I.FireEvent(TEventType.DelayRefreshRedPoint, RedPointType.UnionDonate, next);
        }

        [MsgHandler]
        private void OnUpdateUnionTechSingleNtf(UpdateUnionTechSingleNtf msg)
        {
            if (msg.technology == null)
            {
                return;
            }
            // The cache is updated even without a snapshot, and may be set to a level of 0.
            if (CUnionResearchCfg.Instance.SpecialEffectResearchIds.Contains(msg.technology.researchID))
            {
                mSpecialEffectTechLevels[msg.technology.researchID] = msg.technology.level;
            }
            // The score goes through the setter, so its events fire only when it changes.
            TotalTechScore = msg.totalTechScore;
            var curTechCfg = CUnionResearchCfg.I(UnionUtils.GenTechID(msg.technology.researchID, msg.technology.level));
            // When the new level's effect is UnlockTier, its first parameter is the tier;
            // UnlockSoldierLevel is only ever raised.
            if (curTechCfg != null && curTechCfg.ResearchEffect == (int)EUnionTechEffectType.UnlockTier)
            {
                var tier = curTechCfg.ResearchParameter[0];
                if (tier > UnlockSoldierLevel)
                {
                    UnlockSoldierLevel = tier;
                }
            }

            // The fields below live in the snapshot, so they are skipped until one exists.
            if (UnionTechInfo == null)
            {
                return;
            }

            Data.unionTechInfo.techs[msg.technology.researchID] = msg.technology;
            Data.unionTechInfo.researchingInfo = msg.researchingInfo;
            Data.unionTechInfo.recommendResearchID = msg.recommendResearchID;
            EventMgr.I.FireEvent(TEventType.OnUpdateUnionTechSingle, msg.technology.researchID);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionTechItem);
        }

        [MsgHandler]
        private void OnUpdateUnionTechResearchingInfoNtf(UpdateUnionTechResearchingInfoNtf msg)
        {
            // Researching updates that arrive before a snapshot are dropped.
            if (UnionTechInfo == null)
            {
                return;
            }

            UpdateUnionTechResearching(msg.researchingInfo);
        }

        #endregion
        #region Teleport

        public ErrorCode ReqInviteUnionTeleport()
        {
            ErrorCode err = CheckCanInviteUnionTeleport();
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            // The saved second-confirm choice is sent as forceOfflineInvite; the cooldown
            // timestamp is set only when the ack succeeds.
            bool forceOfflineInvite = PanelTabRecord.GetSecondConfirm((int)OpenSecondEnum.UnionInviteTransfer);
            SendGameMsg(new InviteUnionTeleportReq { forceOfflineInvite = forceOfflineInvite});

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode CheckCanInviteUnionTeleport()
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            // Ranks below Class4 are denied; Class4 also needs the NotifyWarning union effect
            // unlocked, while higher ranks skip that check.
            if ((int)ClassID < (int)Const.AllianceClassEnum.Class4)
            {
                return ErrCode.ErrCodeUnionAuthorityDenied;
            }

            var scene = GetMeta<SceneMeta>();
            if (scene.IsCrossing)
            {
                return ErrCode.ErrCodeForbiddenWhenCrossing;
            }

            if ((int)ClassID == (int)Const.AllianceClassEnum.Class4 && !IsUnlockUnionEffect((int)EUnionTechEffectType.NotifyWarning))
            {
                return ErrCode.ErrCodeUnionTechR4TeleportNotUnlocked;
            }

            // The gem cost is only checked here, not deducted.
            ErrorCode resErr = G.Player.GetMeta<ResMeta>().IsResEnough(GameCommon.Const.ResID.GEM, CConstCfg.Instance.GuildInviteTransferCost);
            if (resErr != ErrCodeCommon.ErrCodeSuccess)
            {
                return resErr;
            }
            
            var nowTime = GameCommon.GameTime.Time;
            // cdLeftTime holds the time elapsed since the last invite; while it is under the
            // cooldown, the tip shows the remaining wait: cooldown 300 with 120 elapsed shows 180.
            // Unlike the other checks, this one also pops a tip.
            var cdLeftTime = nowTime - Data.lastInviteTeleportTime;
            if (cdLeftTime < CConstCfg.Instance.GuildInviteTransferCD)
            {
                var cd = CConstCfg.Instance.GuildInviteTransferCD - cdLeftTime;
                UIHelper.PopTips(LocalizationMgr.Format("Text_InviteTransfer_CD_Tip", UIHelper.FormatTimeStr(cd)));
                return ErrCode.ErrCodeUnionInviteTeleportCD;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler]
        private void OnInviteUnionTeleportAck(InviteUnionTeleportAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The cooldown starts from the client's time when the ack arrives.
            Data.lastInviteTeleportTime = GameCommon.GameTime.Time;
        }

        [MsgHandler]
        private void OnInviteUnionTeleportNtf(InviteUnionTeleportNtf ntf)
        {
            // Runs without awaiting, because the popup decision may need an async player cache
            // lookup.
            UpdateInviteTeleportAsync(ntf.inviteId, ntf.invitePlayerId).Forget();
        }

        /// <summary>
        /// Decides whether to show the invite popup, marking an invite id as seen in
        /// lastBeInviteTeleportID whenever it is rejected for a lasting reason, so the same id is
        /// not handled twice.
        /// </summary>
        private async UniTask UpdateInviteTeleportAsync(long id, long playerID)
        {
            //第一次进联盟，不用弹出界面
            if (mOldUnionJoined == false)
            {
                // The first invite after joining only flips mOldUnionJoined and is not recorded,
                // so a later notification with that id can still show.
                mOldUnionJoined = true;
                return;
            } 
            else if (id == Data.lastBeInviteTeleportID)
            {
                return;
            }

            if (playerID != Player.ID)
            {
                var selfCityPos = G.Player.GetMeta<SceneMeta>().CityPos;
                if (selfCityPos != null)
                {
                    // The inviter's cached info is needed for cross-server state and city
                    // position; if it cannot be fetched, the id is left unmarked and can be
                    // handled again.
                    var inviterInfo = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(playerID);
                    if (inviterInfo != null)
                    {
                        var crossInfo = inviterInfo.BasicInfo.crossSceneInfo;
                        // 处于跨服自动跳转时间内，直接拒绝
                        if (crossInfo != null && GameTime.Time < crossInfo.crossEndTime)
                        {
                            // While the inviter is inside an active cross-server window, the
                            // invite is marked and dropped.
                            Data.lastBeInviteTeleportID = id;
                            return;
                        }
                        
                        var distance = Vector3.Distance(selfCityPos.Pos3, inviterInfo.CityPos);
                        // An inviter whose city lies within the refuse radius of ours is marked
                        // and dropped.
                        if (distance <= CConstCfg.Instance.GuildTpInviteRefuseRadius)
                        {
                            Data.lastBeInviteTeleportID = id;
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }
            
            // Checked after the await, since the player may be gone by the time the lookup
            // finishes.
            if (Player == null)
            {
                return;
            }

            // Invites that arrive while the player is invading are marked and dropped.
            if (Player.GetMeta<SceneMeta>().IsInvading)
            {
                Data.lastBeInviteTeleportID = id;
                return;
            }

            var bShow = false;
            if (id != Data.lastBeInviteTeleportID)
            {
                Data.lastBeInviteTeleportID = id;
                bShow = true;
            }

            // The popup shows only for a new id from another real player (non-zero and not self).
            if (playerID != Player.ID && playerID != 0)
            {
                if (bShow)
                {
                    WndMgr.Push<UIAllianceInviteTransfer>(new UIAllianceInviteTransferData()
                    {
                        playerId = playerID
                    });
                }
            }
        }

        #endregion
        #region UnitVote
        
        /// <summary>
        /// Validates with CheckCanUnitVote and sends the vote; the hours are copied into the
        /// request's own list.
        /// </summary>
        public ErrorCode ReqUnitVote(int unitType, EntityUnitMailBox mailBox, List<int> voteHours)
        {
            ErrorCode err = CheckCanUnitVote(unitType, mailBox, voteHours);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }

            UnitVoteReq req = new UnitVoteReq() { unitType = unitType, mailbox = mailBox };
            // AddRange copies the hours, so later changes to voteHours do not alter the request.
            req.voteHours.AddRange(voteHours);
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        #endregion
    }
}
