/*
 * Keeps the client-side state of a union's warehouse and checks requests against it: union
 * resource balances, the donate-item slots, the player's daily donation count and the weekly MP
 * total that unlocks a reward box. Check methods test cached data and config tables and return an
 * error code, and the matching request methods send a game message only when that check succeeds.
 * Acks and notifications arrive through the MsgHandler methods, which write results into Data,
 * mUnionResInfo and mUnionDonateItemIDs and then fire events so the UI refreshes. The warehouse
 * info has to be pulled first: until it arrives, donating and setting slots are refused and
 * donate-item notifications are dropped.
 */
using System;
using Cysharp.Threading.Tasks;
using UI;
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Numeric;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Newtonsoft.Json;
using Utils;
using Alteria = alteria;
using DataModel;
using Red;
using GARBEZO.Localization;

namespace Logic
{
    /// <summary>
    /// 联盟GameMeta
    /// </summary>
    public sealed partial class UnionMeta : PlayerMetaBase<UnionData>
    {
        #region UnionCache

        //联盟缓存信息
        private Dictionary<long, Alteria.UnionCacheInfo> mUnionCaches = new Dictionary<long, Alteria.UnionCacheInfo>();

        //联盟缓存信息最后更新时间  
        private Dictionary<long, long> mCacheUpdateTimes = new Dictionary<long, long>();

        //当前正在请求缓存队列的联盟id集合
        private HashSet<long> mReqUnionIds = new HashSet<long>();

        //未完成任务的请求的联盟保底信息映射表
        private readonly Dictionary<int, UnionCacheTask> mUnionCacheTasks = new Dictionary<int, UnionCacheTask>();

        /// <summary>
        /// Pairs a completion source that yields a list of cache entries with the set of union ids
        /// that list belongs to; instances are keyed by int in mUnionCacheTasks.
        /// </summary>
        private class UnionCacheTask
        {
            public UniTaskCompletionSource<IReadOnlyList<Alteria.UnionCacheInfo>> task;
            public HashSet<long> unionIds;
        }

        #endregion

        #region 罪恶城市

        public Dictionary<int, int> UnionCanReceiveCounts { get; private set; } = new Dictionary<int, int>();

        private Dictionary<long, Alteria.UnionPlayerGiftInfo> mPlayerGiftInfos = new Dictionary<long, Alteria.UnionPlayerGiftInfo>();


        private HashSet<int> mShowRedTips = new HashSet<int>();

        #endregion

        #region 联盟禁地

        private Dictionary<long, Alteria.UnionHelpInfo>
            mUnionOtherPlayerHelpInfos = new Dictionary<long, Alteria.UnionHelpInfo>();

        public List<Alteria.UnionLogInfo> UnionLogs = new List<Alteria.UnionLogInfo>();

        private Dictionary<long, Alteria.MapMarkData> mUnionMapMarkDatas = new Dictionary<long, Alteria.MapMarkData>();

        private Dictionary<long, bool> mMapMarkIdDict = new Dictionary<long, bool>();


        private HashSet<long> mSignUpWonderIds = new HashSet<long>();

        #endregion

        #region Rally 联盟集结

        /// <summary>
        /// The explicit values 1 to 3 are the outer keys of RallyInviteData.
        /// </summary>
        public enum RallyInvitePlayerType
        {
            Assist = 1,
            Garrison = 2,
            Rally = 3,
        }


        public List<Alteria.AutoRallyTargetType> TargetTypes { get; private set; } = new List<Alteria.AutoRallyTargetType>();


        private Dictionary<long, Alteria.UnionWarRally> mRallies = new Dictionary<long, Alteria.UnionWarRally>();

        //<邀请类型<目标玩家ID<联盟ID<集结bit掩码 支持两种集结类型>>>
        private readonly Dictionary<RallyInvitePlayerType, Dictionary<long, Dictionary<long, long>>> RallyInviteData =
            new Dictionary<RallyInvitePlayerType, Dictionary<long, Dictionary<long, long>>>();

        #endregion

        #region Ship Attr

        private Dictionary<long, long> mShipAttrs = new Dictionary<long, long>();

        private NumericValueDictionary ShipNumericData { get; set; } = new NumericValueDictionary();

        #endregion

        #region 新军团系统

        private Dictionary<int, int> mSoldiers = new Dictionary<int, int>();

        public Dictionary<int, Alteria.SoldierRecruitInfo> mRecruitInfos = new Dictionary<int, Alteria.SoldierRecruitInfo>();


        public Dictionary<int, int> SkillLevels { get; private set; } = new Dictionary<int, int>();

        public Dictionary<int, Alteria.SkillTriggerData> SkillTriggerInfos { get; private set; } =
            new Dictionary<int, Alteria.SkillTriggerData>();

        private Dictionary<int, int> mSpecialEffectTechLevels = new Dictionary<int, int>();

        #endregion

        #region 参谋/联盟投票/红点

        /// <summary>
        /// 检查是否可以发起投票
        /// </summary>
        /// <param name="unitType"></param>
        /// <param name="mailbox"></param>
        /// <returns></returns>
        private ErrorCode CheckCanUnitVote(int unitType, Alteria.EntityUnitMailBox mailbox, List<int> voteHours)
        {
            // The checks run in a fixed order and the first failure is returned, so a null mailbox
            // is reported before the union, access, permission and hour checks.
            if (mailbox == null)
            {
                return ErrCodeCommon.ErrCodeInvalidMailbox;
            }

            if (!GetMeta<UnionMeta>().HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            // Only these two unit types also need KvK season access; other unit types skip this
            // check.
            if (unitType == (int)Alteria.UnitType.Catapult || unitType == (int)Alteria.UnitType.FireBallTower)
            {
                if (!GetMeta<ExpdMeta>().CheckHasKvKSeasonAccess())
                {
                    return ErrCode.ErrCodeExpdUnionHasNoAccess;
                }
            }

            if (!GetMeta<UnionMeta>().CheckHavePermission(AlliancePermissionEnum.UnionAuthorityWonderRegister))
            {
                return ErrCode.ErrCodeUnionAuthorityDenied;
            }

            // For example, with ActvExpdVoteCounts at 3, a list of four hours is rejected here
            // before any single hour is checked.
            if (voteHours.Count > CConstCfg.Instance.ActvExpdVoteCounts)
            {
                return ErrCode.ErrCodeMonumentVoteHoursCountExceed;
            }

            // Any stops at the first hour that CheckUnitVoteHourLegal rejects for this unit type,
            // and one bad hour fails the whole list.
            if (voteHours.Any(hour => !UnionUtils.CheckUnitVoteHourLegal(unitType, hour)))
            {
                return ErrCode.ErrCodeMonumentVoteHoursIllegal;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        #endregion

        #region UnionWarehouseInfo

        public long UnionResDonateNum => Data.unionResDonateNum;

        /// <summary>
        /// Today's two system items from CUnionDonate come first, followed by the items in
        /// player-set slots; InitUnionSysDonateItemIDs rebuilds the list from scratch.
        /// </summary>
        private List<int> mUnionDonateItemIDs = new List<int>();

        public List<int> UnionDonateItemIDs => mUnionDonateItemIDs;

        /// <summary>
        /// Resource id to union balance. UpdateUnionRes replaces it whole and OnUpdateUnionResNtf
        /// changes one key at a time.
        /// </summary>
        private Dictionary<int, long> mUnionResInfo = new Dictionary<int, long>();

        public Alteria.UnionWarehouseInfo UnionWarehouseInfo => Data.unionWarehouseInfo;

        public long WeekTotalMp => Data.weekTotalMp;

        /// <summary>
        /// Equality counts as enough: with 500 held, a request for 500 succeeds and a request for
        /// 501 returns ErrCodeResNotEnough.
        /// </summary>
        public ErrorCode IsUnionResEnough(int resID, long resValue)
        {
            if (!HaveUnion)
            {
                //返回资源不足错误码吧
                return ErrCode.ErrCodeResNotEnough;
            }

            var resCount = GetUnionRes(resID);
            return resCount < resValue ? ErrCode.ErrCodeResNotEnough : ErrCodeCommon.ErrCodeSuccess;
        }

        public long GetUnionRes(int resID)
        {
            // A resource id the server never sent reads as 0 here.
            return mUnionResInfo.GetValueOrDefault(resID);
        }

        public int GetUnionDonateItem(int slot)
        {
            // Returns 0 both when the warehouse info has not been pulled yet and when the slot has
            // no entry.
            if (UnionWarehouseInfo == null) return 0;

            return UnionWarehouseInfo.donateItems.GetValueOrDefault(slot);
        }
        
        public void PullUnionWarehouseInfo()
        {
            // The reply goes to OnPullUnionWarehouseInfoAck, which stores it as
            // UnionWarehouseInfo.
            if (!HaveUnion) return;
            var req = new Alteria.PullUnionWarehouseInfoReq();
            SendGameMsg(req);
        }

        /// <summary>
        /// 使用援助道具
        /// </summary>
        /// <param name="count"></param>
        public void OnUseInfluenceItem(int count)
        {
            // The donated item is the current KvK season template's InvestItem, and its per-unit
            // GuildDonateMP gives the MP to add. For example, 3 items at 40 MP each add 120 to the
            // weekly total.
            int donateItemId;
            var kvkTemplate = CKvkTemplate.I(GetMeta<ExpdMeta>().ExpdSeasonCfgID);
            if (kvkTemplate != null)
            {
                donateItemId = kvkTemplate.InvestItem;
            }
            else
            {
                return;
            }

            if (!CItem.Instance.DonateItemInfos.TryGetValue(donateItemId, out var donateItemData)) return;
            var unionMPCount = count * (int)donateItemData.GuildDonateMP;

            // A zero rate or count gives no MP, and AddWeekTotalMp would refuse it anyway.
            if (unionMPCount <= 0) return;
            // The weekly total is changed only on the client, and the events fire only after it
            // has been raised.
            if (!AddWeekTotalMp(unionMPCount))
            {
                return;
            }

            EventMgr.I.FireEvent(TEventType.OnWeekTotalMpUpdate);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionMpBoxReward);
        }

        public ErrorCode CheckCanSetDonateItem(int slot, int itemID)
        {
            if (!CheckHavePermission(AlliancePermissionEnum.UnionAuthoritySelectDonateMaterial))
            {
                return ErrCode.ErrCodeUnionAuthorityDenied;
            }

            // Player-settable slots start at index 2 and number GuildDonateMaterialType. With that
            // value at 2, only slots 2 and 3 pass, and slots 0 and 1 are always rejected.
            if (slot < 2 || slot >= CConstCfg.Instance.GuildDonateMaterialType + 2)
            {
                return ErrCode.ErrCodeUnionSetDonateItemSlotInvalid;
            }

            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            if (UnionWarehouseInfo == null)
            {
                return ErrCode.ErrCodeUnionWarehouseInfoNotReady;
            }

            // An occupied slot cannot be overwritten, so a slot can be set only while it reads 0.
            if (UnionWarehouseInfo.donateItems.GetValueOrDefault(slot) != 0)
            {
                return ErrCode.ErrCodeUnionDonateItemSlotOccupied;
            }

            if (!CItem.Instance.RareResItemIDs.Contains(itemID))
            {
                return ErrCode.ErrCodeUnionDonateItemNotRareRes;
            }

            // A rare item that matches one of today's two system items would duplicate it, so it
            // is refused.
            var tableHolder = CUnionDonate.I(GameTime.Today.Day);
            if (tableHolder != null)
            {
                if (itemID == tableHolder.ItemID1 || itemID == tableHolder.ItemID2)
                {
                    return ErrCode.ErrCodeUnionDonateItemCanNotBeSame;
                }
            }

            // The cooldown is per item, not per slot. An item never set reads 0, so the whole
            // current time is compared against GuildDonateMaterialRefreshCd.
            var lastSetTime = UnionWarehouseInfo.donateItemTimes.GetValueOrDefault(itemID);
            if (GameTime.Time - lastSetTime < CConstCfg.Instance.GuildDonateMaterialRefreshCd)
            {
                return ErrCode.ErrCodeUnionDonateItemCoolDown;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode UnionSetDonateItem(int slot, int itemID)
        {
            // Success here means only that the request was sent. The slot contents change later,
            // when the server's donate-items notification arrives.
            var checkRes = CheckCanSetDonateItem(slot, itemID);
            if (!checkRes)
            {
                return checkRes;
            }

            var req = new Alteria.UnionSetDonateItemReq
            {
                donateSlot = slot,
                donateItemID = itemID
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 指定为联盟建设标准道具
        /// </summary>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public ErrorCode CheckDonateItemLegal(int itemID)
        {
            // Item 1002 skips every other rule here, and UnionDonateItem and OnUnionDonateAck also
            // leave it out of the daily cap.
            if (itemID == 1002)
            {
                return ErrCodeCommon.ErrCodeSuccess;
            }

            var kvkTemplate = CKvkTemplate.I(GetMeta<ExpdMeta>().ExpdSeasonCfgID);
            //kvk模板存在
            if (kvkTemplate != null)
            {
                // The season's KvK donate item is accepted next, and only if both the template and
                // its CUnionKVKDonate row exist.
                var ucaConfigId = kvkTemplate.UnionKVKDonateID;
                var unionkkvKey = CUnionKVKDonate.I(ucaConfigId);
                //并且联盟建设道具存在
                if (unionkkvKey != null)
                {
                    var kvkID = unionkkvKey.ItemID;

                    if (itemID == kvkID)
                    {
                        return ErrCodeCommon.ErrCodeSuccess;
                    }
                }
            }

            if (!CItem.Instance.RareResItemIDs.Contains(itemID))
            {
                return ErrCode.ErrCodeUnionDonateItemNotRareRes;
            }

            //只能从当前指定的两个中选择
            if (UnionWarehouseInfo != null && !UnionWarehouseInfo.donateItems.ContainsValue(itemID))
            {
                return ErrCode.ErrCodeUnionDonateItemNotInList;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public long GetLeftDonateItemNum()
        {
            long leftCount = 0;

            // The remaining count is today's MaxDonateCount minus what the player has donated,
            // floored at 0. For example, 100 − 30 gives 70, and 100 − 120 gives 0. With no config
            // row for today it stays 0, so every capped donation is refused.
            var tableHolder = CUnionDonate.I(GameTime.Today.Day);
            if (tableHolder != null)
            {
                leftCount = tableHolder.MaxDonateCount - Data.unionResDonateNum;
                if (leftCount < 0) leftCount = 0;
            }

            return leftCount;
        }

        public ErrorCode UnionDonateItem(int itemID, long count)
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            if (UnionWarehouseInfo == null)
            {
                return ErrCode.ErrCodeUnionWarehouseInfoNotReady;
            }

            //每天捐赠上限
            if (itemID != 1002)
            {
                var leftCount = GetLeftDonateItemNum();
                if (leftCount <= 0)
                {
                    return ErrCode.ErrCodeUnionDonateItemNumLimit;
                }

                if (count > leftCount)
                {
                    return ErrCode.ErrCodeUnionDonateItemNumExceedLimit;
                }
            }

            var err = CheckDonateItemLegal(itemID);
            if (!err)
            {
                return err;
            }

            if (count <= 0)
            {
                return ErrCode.ErrCodeUnionDonateItemNumInvalid;
            }

            // The player's own inventory must hold the full count, or the storage error is
            // returned unchanged.
            err = GetMeta<StorageMeta>().CheckItemEnough(itemID, count);
            if (!err)
            {
                return err;
            }

            var req = new Alteria.UnionDonateReq()
            {
                donateItemID = itemID,
                donateCount = count,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        public ErrorCode CheckCanReceiveUnionMpBoxReward(out int rewardBox)
        {
            // The out value must be assigned on every path. It stays 0 unless every check passes.
            rewardBox = 0;
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            // Set by OnReceiveUnionMpBoxRewardAck, so the box can be claimed once until Data is
            // replaced.
            if (Data.receivedMpReward)
            {
                return ErrCode.ErrCodeUnionMpBoxRewardAlreadyReceived;
            }

            var kvkTemplate = CKvkTemplate.I(GetMeta<ExpdMeta>().ExpdSeasonCfgID);
            if (kvkTemplate == null)
            {
                return ErrCode.ErrCodeKvkTemplateCfgNotExist;
            }

            var cfg = CUnionKVKDonate.I(kvkTemplate.UnionKVKDonateID);
            if (cfg == null)
            {
                return ErrCode.ErrCodeUnionKVKDonateCfgNotExist;
            }
            
            // For example, with NeedMP 500 a weekly total of 480 fails and 500 passes.
            if (Data.weekTotalMp < cfg.NeedMP)
            {
                return ErrCode.ErrCodeUnionMpBoxRewardNotEnoughMp;
            }

            rewardBox = cfg.RewardBox;
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        public ErrorCode ReqReceiveUnionMpBoxReward()
        {
            // The reward box id is not needed to send the request, so it is discarded.
            var checkRes = CheckCanReceiveUnionMpBoxReward(out _);
            if (!checkRes)
            {
                return checkRes;
            }
            
            Alteria.ReceiveUnionMpBoxRewardReq req = new Alteria.ReceiveUnionMpBoxRewardReq();
            SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        #endregion

        #region WeekTotalMp

        private ErrorCode AddWeekTotalMp(long num)
        {
            // Adds to the local weekly total without sending anything to the server. Zero and
            // negative amounts are rejected so the total never goes down here.
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            if (num <= 0)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }

            Data.weekTotalMp += num;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        #endregion

        #region 联盟溪池联盟标准道具

        /// <summary>
        /// 重置捐赠道具ID监听
        /// </summary>
        private void ResetDonateItemIDs()
        {
            // Drops every player-set item and leaves only today's system pair.
            InitUnionSysDonateItemIDs();
        }

        /// <summary>
        /// 生成本期系统默认
        /// </summary>
        private void InitUnionSysDonateItemIDs()
        {
            // With no CUnionDonate row for today the list stays empty, and callers then append
            // only slot items.
            mUnionDonateItemIDs.Clear();
            var tableHolder = CUnionDonate.I(GameTime.Today.Day);
            if (tableHolder != null)
            {
                mUnionDonateItemIDs.Add(tableHolder.ItemID1);
                mUnionDonateItemIDs.Add(tableHolder.ItemID2);
            }
        }

        /// <summary>
        /// 更新玩家自行设置的物品ID
        /// </summary>
        /// <param name="donateItemIDs"></param>
        private void UpdateUnionDonateItemIDs(List<int> donateItemIDs)
        {
            // Appends the given ids after today's system pair without removing duplicates.
            InitUnionSysDonateItemIDs();
            mUnionDonateItemIDs.AddRange(donateItemIDs);
        }

        private void UpdateUnionWarehouseInfo(Alteria.UnionWarehouseInfo info)
        {
            // Replaces the whole object. The UnionWarehouseInfo property reads Data, so every
            // getter sees the new reference at once.
            Data.unionWarehouseInfo = info;
            EventMgr.I.FireEvent(TEventType.OnUpdateUnionWarehouseInfo, UnionWarehouseInfo);
        }

        private void UpdateUnionRes(Dictionary<int, long> unionResInfo = null)
        {
            // The map is cleared before the null and empty test. A null or empty dictionary
            // therefore leaves no balances, and GetUnionRes returns 0 for everything without any
            // UpdateUnionRes event.
            mUnionResInfo.Clear();
            if (!(unionResInfo?.Count > 0))
            {
                return;
            }

            {
                // One UpdateUnionRes event fires per resource id, so listeners can refresh a
                // single resource.
                foreach (var pair in unionResInfo)
                {
                    mUnionResInfo[pair.Key] = pair.Value;
                    EventMgr.I.FireEvent(TEventType.UpdateUnionRes, pair.Key);
                }
            }
        }

        private void UpdateUnionDonateRecord(List<Alteria.UnionDonateInfo> donateRecord)
        {
            if (UnionWarehouseInfo == null) return;
            // The record is changed in place inside the current warehouse object, not swapped for
            // a new one.
            UnionWarehouseInfo.donateRecord.Clear();
            UnionWarehouseInfo.donateRecord.AddRange(donateRecord);
            EventMgr.I.FireEvent(TEventType.UpdateUnionDonateRecord);
        }

        private void UpdateUnionDonateItems(Dictionary<int, int> donateItems, Dictionary<int, long> donateItemTimes)
        {
            // Updates that arrive before the warehouse info is pulled are dropped, not queued.
            if (UnionWarehouseInfo == null) return;
            // The id list is rebuilt together with the slots so the two stay consistent. For
            // example, slots {1:X, 2:501, 3:502} give today's pair followed by 501 and 502; slot 1
            // is stored but not appended.
            InitUnionSysDonateItemIDs();
            UnionWarehouseInfo.donateItems.Clear();
            foreach (var pair in donateItems)
            {
                UnionWarehouseInfo.donateItems[pair.Key] = pair.Value;
                if (pair.Key >= 2)
                {
                    mUnionDonateItemIDs.Add(pair.Value);
                }
            }

            // Cooldown times are copied the same way, and CheckCanSetDonateItem reads them.
            UnionWarehouseInfo.donateItemTimes.Clear();
            foreach (var pair in donateItemTimes)
            {
                UnionWarehouseInfo.donateItemTimes[pair.Key] = pair.Value;
            }

            EventMgr.I.FireEvent(TEventType.UpdateUnionDonateItems);
        }

        #endregion

        #region msg handler

        [MsgHandler(MsgScopeType.Instance)]
        private void OnPullUnionWarehouseInfoAck(Alteria.PullUnionWarehouseInfoAck msg)
        {
            // On failure the earlier warehouse info, or null, stays in place.
            if ((ErrorCode) msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            UpdateUnionWarehouseInfo(msg.warehouseInfo);
        }

        [MsgHandler(MsgScopeType.Instance)]
        private void OnUpdateUnionResNtf(Alteria.UpdateUnionResNtf msg)
        {
            // Unlike UpdateUnionRes, this changes a single key and leaves the other balances as
            // they are.
            mUnionResInfo[msg.resId] = msg.count;
            EventMgr.I.FireEvent(TEventType.UpdateUnionRes, msg.resId);
        }

        [MsgHandler(MsgScopeType.Instance)]
        private void OnUpdateUnionDonateItemsNtf(Alteria.UpdateUnionDonateItemsNtf msg)
        {
            if (UnionWarehouseInfo == null) return;
            UpdateUnionDonateItems(msg.donateItems, msg.donateItemTimes);
        }

        [MsgHandler(MsgScopeType.Instance)]
        private void OnUnionDonateAck(Alteria.UnionDonateAck msg)
        {
            // On failure nothing is updated and no UnionDonate event fires.
            if ((ErrorCode) msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            UpdateUnionRes(msg.unionResInfo);
            UpdateUnionDonateRecord(msg.donateRecord);

            if (msg.donateInfo != null &&
                CItem.Instance.DonateItemInfos.TryGetValue(msg.donateInfo.donateItemID, out var donateItemData))
            {
                // Each reward is the donated count times the item's per-unit rate. For example, 10
                // items with a GuildDonateAward of 20 show 200 in the success tip.
                var donateAllianceMoney = msg.donateInfo.donateCount * donateItemData.GuildDonateAward;
                var donateWine = msg.donateInfo.donateCount * donateItemData.GuildDonateBeer;
                var unionMPCount = msg.donateInfo.donateCount * donateItemData.GuildDonateMP;

                var successMsg = LocalizationMgr.Format("Text_Guild_Donate_Success",
                    UIHelper.ThreeDigitsCommaSeparated(donateAllianceMoney),
                    UIHelper.ThreeDigitsCommaSeparated(donateWine));
                if (msg.donateInfo.donateItemID != 1002)
                {
                    // Counts toward the daily cap that GetLeftDonateItemNum subtracts, which keeps
                    // the client in step with its own pre-check.
                    Data.unionResDonateNum += msg.donateInfo.donateCount;
                }

                UIHelper.PopTips(successMsg);
                // MP is added only during a KvK season, which is when
                // CheckCanReceiveUnionMpBoxReward can find its config.
                if (unionMPCount > 0 && GetMeta<ExpdMeta>().ExpdSeasonCfgID > 0)
                {
                    AddWeekTotalMp(unionMPCount);
                    EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionMpBoxReward);
                }
            }

            // Fires even when donateInfo is null or its item has no donate config.
            EventMgr.I.FireEvent(TEventType.UnionDonate);
        }

        [MsgHandler(MsgScopeType.Instance)]
        private void OnUnionSetDonateItemAck(Alteria.UnionSetDonateItemAck msg)
        {
            if ((ErrorCode) msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
            }
        }
        
        [MsgHandler(MsgScopeType.Instance)]
        private void OnReceiveUnionMpBoxRewardAck(Alteria.ReceiveUnionMpBoxRewardAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // Marks the box as taken so later checks return
            // ErrCodeUnionMpBoxRewardAlreadyReceived.
            Data.receivedMpReward = true;
            EventMgr.I.FireEvent(TEventType.ReceiveUnionMpBoxReward);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionMpBoxReward);
        }
        #endregion

        [MsgHandler(MsgScopeType.Instance)]
        private void OnUnitVoteAck(Alteria.UnitVoteAck ack)
        {
            // A failed vote shows no tip.
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            //投票请求已发出，稍后联盟频道会收到投票邮件。
            UIHelper.PopTips("Text_Vote_Success_Tip");
        }
    }
}
