/*
 * Handles the server replies and pushes for union help requests, union logs, union map marks and
 * the union login sync. It keeps client-side caches in this partial class and fires EventMgr
 * events so listeners can refresh. Outgoing requests run a local Check method first, which returns
 * an error code, and send a message only on success. The MsgHandler methods then update the
 * caches, and most of them return early on a non-success errCode. Other members' help requests
 * live in mUnionOtherPlayerHelpInfos and map marks in mUnionMapMarkDatas, both keyed by id. The
 * help red point is the presence of key 0 in mShowRedTips, which the login ack clears and refills.
 */
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using GARBEZO.Localization;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Newtonsoft.Json;
using UI;
using UnityEngine;
using Const = GameCommon.Const;
using Red;

namespace Logic
{
    public sealed partial class UnionMeta : PlayerMetaBase<DataModel.UnionData>
    {
        /// <summary>
        /// Handles a successful own help request. For a revive activity it sets isRequestHelp, so a
        /// later CheckCanSeekUnionHelp returns ErrCodeUnionHelpAlreadyRequested for that activity.
        /// It then stores the help info, refreshes the help list and shows a tip.
        /// </summary>
        [MsgHandler(MsgScopeType.Game)]
        void OnSeekUnionHelpAck(alteria.SeekUnionHelpAck ack)
        {
            if (ack.errCode != ErrCode.ErrCodeSuccess)
                return;
            
            var actMeta = GetMeta<ActivityMeta>();
            var activityData = actMeta.GetActivityData(ack.helpInfo.activityID);
            // If the activity is not found or has no revive data, this step is skipped and only
            // the generic help list is updated.
            if (activityData?.reviveData != null)
            {
                activityData.reviveData.isRequestHelp = true;
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Activity);
            }
            Data.AddUnionHelpData(ack.helpInfo);
            EventMgr.I.FireEvent(TEventType.OnRefreshUnionHelpList);
            UIHelper.PopTips("Text_Guild_request_help_tip");
        }

        /// <summary>
        /// Rebuilds the cache of other members' open requests from scratch and drops entries owned
        /// by this player, so they are never offered for support. Entries are keyed by helpID, so a
        /// repeated helpID keeps the last item. The refresh event fires before the finish event.
        /// </summary>
        [MsgHandler(MsgScopeType.Game)]
        void OnPullUnionHelpListAck(alteria.PullUnionHelpListAck ack)
        {
            if (ack.errCode != ErrCode.ErrCodeSuccess) return;
            
            mUnionOtherPlayerHelpInfos.Clear();
            foreach (var item in ack.infos)
            {
                if (item.playerID != Player.ID)
                {
                    mUnionOtherPlayerHelpInfos[item.helpID] = item;
                }
            }
            EventMgr.I.FireEvent(TEventType.OnRefreshUnionHelpList);
            EventMgr.I.FireEvent(TEventType.OnPullUnionHelpFinish);
        }
        
        //支持公会活动帮助
        [MsgHandler(MsgScopeType.Game)]
        void OnSupportUnionActivityHelpAck(alteria.SupportUnionActivityHelpAck ack)
        {
            if (ack.errCode != ErrCode.ErrCodeSuccess)
                return;

            // The single help id is wrapped in a list so the activity ack shares its bookkeeping
            // with the batch ack in OnSupportUnionHelpAck.
            UpdateSupportUnionInfo(ack.showRedPoint, new List<long>{ack.helpId}, ack.realHelpCount);
            // Only revive help also adds realHelpCount to the activity's support count and raises
            // the revive refresh event.
            if (ack.type == alteria.UnionHelpType.ActivityRevive)
            {
                var actMeta = GetMeta<ActivityMeta>();
                actMeta.OnAddSupportHelpCount(ack.activityID, ack.realHelpCount);
                EventMgr.I.FireEvent(TEventType.RefreshReviveHelp);
            }
        }
        
        /// <summary>
        /// 支持公会帮助
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler(MsgScopeType.Game)]
        void OnSupportUnionHelpAck(alteria.SupportUnionHelpAck ack)
        {
            if (ack.errCode != ErrCode.ErrCodeSuccess)
                return;

            UpdateSupportUnionInfo(ack.showRedPoint, ack.helpIDs, ack.realHelpCount);
        }

        /// <summary>
        /// Shared by both support acks. Ids that are not in the cache are ignored. A non-revive
        /// request is removed from the cache once supported. A revive request stays and its
        /// helpedTimes grows by realHelpCount, so it can still be listed. Afterwards the silver
        /// reward tip is shown and the list refresh fires.
        /// </summary>
        void UpdateSupportUnionInfo(bool showRedPoint, IReadOnlyList<long> helpIds, int realHelpCount)
        {
            SetUnionHelpRedPoint(showRedPoint);
            foreach (var helpId in helpIds)
            {
                if (mUnionOtherPlayerHelpInfos.TryGetValue(helpId, out var helpInfo))
                {
                    if (helpInfo.type != alteria.UnionHelpType.ActivityRevive)
                    {
                        mUnionOtherPlayerHelpInfos.Remove(helpId);
                    }
                    else
                    {
                        helpInfo.helpedTimes += realHelpCount;
                    }
                }
            }
            
            //获得公会银币
            var silverCount = 0;
            // The reward scales with the count. For example, a realHelpCount of 3 with
            // GuildHelpContribution 10 gives a contribution of 30, and the silver amount is
            // whatever Data.AddUnionHelpGetSilverCount returns. With a count of 0 nothing is
            // added, but the tip below still shows 0.
            if (realHelpCount > 0)
            {
                var contribution = realHelpCount * CConstCfg.Instance.GuildHelpContribution;
                silverCount = Data.AddUnionHelpGetSilverCount(contribution);
            }
            UIHelper.PopTips(LocalizationMgr.Format("Text_Guild_help_tip", silverCount));
            EventMgr.I.FireEvent(TEventType.OnRefreshUnionHelpList);
        }

        //支持公会帮助回复
        [MsgHandler(MsgScopeType.Game)]
        void OnUnionHelpBeSupportedNtf(alteria.UnionHelpBeSupportedNtf ntf)
        {
            var helpId = ntf.helpID;
            // Notifications for help ids not held in Data.unionHelpDatas are ignored.
            if (!Data.unionHelpDatas.TryGetValue(helpId, out var helpInfo))
                return;

            // The server's absolute helpedTimes overwrites the local value instead of being added
            // to it, so repeated notifications do not double count.
            helpInfo.helpedTimes = ntf.helpedTimes;
            UIHelper.PopTips(UIHelper.GetUnionHelpTip(ntf));
            EventMgr.I.FireEvent(TEventType.OnRefreshUnionHelpList);
        }

        //公会帮助完成推送
        [MsgHandler(MsgScopeType.Game)]
        void OnUpdateUnionHelpFinishNtf(alteria.UpdateUnionHelpFinishNtf ntf)
        {
            var helpId = ntf.helpID;
            // Unknown help ids are ignored, as in the support notification above.
            if (!Data.unionHelpDatas.TryGetValue(helpId, out var helpInfo))
                return;

            // The finished request is resolved by its type and cfgID, not by helpId. That pair is
            // the same key Data.CheckCanSeekUnionHelp receives.
            Data.OnUnionHelpFinished(helpInfo.type, helpInfo.cfgID);
            EventMgr.I.FireEvent(TEventType.OnRefreshUnionHelpList);   
        }

        //公会求助红点推送
        [MsgHandler(MsgScopeType.Game)]
        void OnUpdateUnionHelpRedPointInfoNtf(alteria.UpdateUnionHelpRedPointInfoNtf ntf)
        {
            SetUnionHelpRedPoint(ntf.showRedPoint);
        }

        /// <summary>
        /// Key 0 in mShowRedTips stands for the union help red point. Adding it twice or removing
        /// an absent key leaves the set unchanged. Both events fire on every call, even when
        /// nothing changed.
        /// </summary>
        void SetUnionHelpRedPoint(bool show)
        {
            if (show)
            {
                mShowRedTips.Add(0);
            }
            else
            {
                mShowRedTips.Remove(0);
            }
            
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionHelp);
            EventMgr.I.FireEvent(TEventType.OnShowUnionHelpBubbleTip);
        }

        /// <summary>
        /// 检查能否求助
        /// </summary>
        public ErrorCode CheckCanSeekUnionHelp(alteria.UnionHelpType helpType, int cfgId, int toLevel, long activityID = 0)
        {
            // Checks run in order and the first failure is returned: function unlock, then help
            // type, then already requested, then union membership. Revive help gets extra checks
            // on top. If the revive config is not found, the count and number limits are skipped
            // and success is returned.
            var meta = GetMeta<FunctionUnlockMeta>();
            if (!meta.IsUnlock(Const.FunctionType.Union)) return ErrCode.ErrCodeUnionFunctionNotUnlock;
            if (helpType == alteria.UnionHelpType.None) return ErrCode.ErrCodeUnionHelpTypeInvalid;
            if (!Data.CheckCanSeekUnionHelp(helpType, cfgId)) return ErrCode.ErrCodeUnionHelpAlreadyRequested;
            if (!HaveUnion) return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (helpType == alteria.UnionHelpType.ActivityRevive)
            {
                var actMeta = GetMeta<ActivityMeta>();
                var actData = actMeta.GetActivityData(activityID);
                if (actData == null) return ErrCode.ActivityDataNotFound;
                var reviveData = actData.reviveData;
                if (reviveData == null) return ErrCode.ActivityDataReviveDataNotFound;
                if (reviveData.isRequestHelp) return ErrCode.ErrCodeUnionHelpAlreadyRequested;
                var contentId = actMeta.GetContentId(activityID);
                var cfg = CActvRevive.I(contentId);
                if (cfg != null)
                {
                    // Rejects the request once the activity has already received the configured
                    // number of assists.
                    if (reviveData.helpedTimes >= cfg.AssistanceCount) return ErrCode.ErrCodeReviveHelpedCountLimit;

                    int totalD = reviveData.deathSoldiers.Values.Sum();
                    int totalC = reviveData.cureSoldiers.Values.Sum();
                    // The 0.0001 factor treats MaxReviveRate as a rate per ten thousand, and the
                    // product is computed in double so it cannot overflow int. For example, 250
                    // dead with a rate of 2000 gives ceil(50) = 50. With 230 cured, min(50, 20) =
                    // 20, which passes. With 250 cured the minimum is 0, so the request is
                    // rejected.
                    int maxNum = (int)System.Math.Ceiling(0.0001 * totalD * cfg.MaxReviveRate);
                    if (System.Math.Min(maxNum, totalD - totalC) <= 0)
                        return ErrCode.ErrCodeReviveHelpNumInvalid;
                }
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Support only needs membership and at least one cached request from another member.
        /// </summary>
        ErrorCode CheckCanSupportUnionHelp()
        {
            if (!HaveUnion) return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (mUnionOtherPlayerHelpInfos.Count == 0) return ErrCode.ErrCodeUnionNotHaveHelp;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Validates supporting one specific request. The count must be positive and the request
        /// must be in the cache. A revive request is also checked by ActivityMeta against that
        /// activity.
        /// </summary>
        ErrorCode CheckCanSupSupportUnionActivityHelp(long helpId, int helpCount)
        {
            if (!HaveUnion) return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (helpCount <= 0) return ErrCodeCommon.ErrCodeParamError;
            if (!mUnionOtherPlayerHelpInfos.TryGetValue(helpId, out var helpInfo))
                return ErrCode.ErrCodeUnionNotHaveHelp;
            if (helpInfo.type == alteria.UnionHelpType.ActivityRevive)
            {
                var meta = GetMeta<ActivityMeta>();
                var code = meta.CheckCanSupportActivityRevive(helpInfo.activityID, helpCount);
                if (code != ErrCodeCommon.ErrCodeSuccess) return code;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Does nothing outside a union. The reply is handled by OnPullUnionLogAck.
        /// </summary>
        public void PullUnionLog()
        {
            if (!HaveUnion) return;
            var msg = new alteria.PullUnionLogReq();
            SendGameMsg(msg);
        }

        void UpdateUnionLogs(List<alteria.UnionLogInfo> logs)
        {
            // Keeps the ack's list itself as UnionLogs, replacing the previous logs wholesale.
            UnionLogs = logs;
            EventMgr.I.FireEvent(TEventType.UpdateUnionLogs);
        }
        

        [MsgHandler(MsgScopeType.Game)]
        void OnPullUnionLogAck(alteria.PullUnionLogAck ack)
        {
            if (ack.errCode != ErrCode.ErrCodeSuccess)
                return;
            UpdateUnionLogs(ack.logs);
        }

        /// <summary>
        /// 通过id获取标记数据（小地图图标id）
        /// </summary>
        public alteria.MapMarkData GetMapMarkData(long id)
        {
            // Returns null for an unknown id.
            return mUnionMapMarkDatas.GetValueOrDefault(id);
        }

        /// <summary>
        /// 通过id获取标记数据（联盟地图标记cfgId）
        /// </summary>
        public alteria.MapMarkData GetMapMarkData(int cfgId, int serverId, long sceneId)
        {
            // Linear scan that returns the first matching mark in dictionary order, or null.
            return mUnionMapMarkDatas.Values.FirstOrDefault(data => data.IsMatched(cfgId, serverId, sceneId));
        }

        public bool CheckIsUsedMapMark(int cfgId, int serverId, long sceneId)
        {
            // Same match rule as the lookup above, used to test whether any mark of this config
            // already exists in the given server and scene.
            return mUnionMapMarkDatas.Any(data => data.Value.IsMatched(cfgId, serverId, sceneId));
        }

        /// <summary>
        /// 获取某类型实例已创建的地图标记数量
        /// </summary>
        public int GetUnionMapMarkCount(int cfgId, int serverId, long sceneId)
        {
            // This count is what CheckCanCreateUnionMapMark compares against GuildMarkerMaxNum.
            return mUnionMapMarkDatas.Count(data => data.Value.IsMatched(cfgId, serverId, sceneId));
        }

        /// <summary>
        /// Success only means the request was sent. The local cache is not touched here, and it
        /// changes when the update notification arrives.
        /// </summary>
        public ErrorCode ReqCreateUnionMapMarkReq(int cfgId, string markName, Vector3 pos, int serverId, long sceneId)
        {
            var code = CheckCanCreateUnionMapMark(cfgId, serverId, sceneId, markName);
            if (code != ErrCodeCommon.ErrCodeSuccess)
                return code;
            var msg = new alteria.CreateUnionMapMarkReq
            {
                cfgId = cfgId,
                name = markName,
                coord = new alteria.Coord { Pos3 = pos },
                serverId = serverId,
                sceneId = sceneId,
                showPos = UIHelper.GetUnitShowPosition(sceneId, pos),
            };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqDelUnionMapMark(List<long> ids)
        {
            // If any id is missing from the cache, the whole delete is refused and nothing is
            // sent.
            var code = CheckCanDelUnionMapMark(ids);
            if (code != ErrCodeCommon.ErrCodeSuccess)
                return code;

            var msg = new alteria.DelUnionMapMarkReq();
            msg.ids.AddRange(ids);
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Validates the edit and then skips sending when the name and cfgId are both unchanged. A
        /// call that only moves the position therefore returns success without a request.
        /// </summary>
        public ErrorCode ReqUpdateUnionMapMark(long id, string name, int cfgID, Vector3 pos)
        {
            var code = CheckCanUpdateUnionMapMark(id, cfgID);
            if (code != ErrCodeCommon.ErrCodeSuccess)
                return code;
            code = CheckInvalidName(name);
            if (code != ErrCodeCommon.ErrCodeSuccess)
                return code;
            // The indexer always finds the id here, because CheckCanUpdateUnionMapMark already
            // failed for absent ids.
            var mapMark = mUnionMapMarkDatas[id];
            if (name == mapMark.name && mapMark.cfgId == cfgID)
                return ErrCodeCommon.ErrCodeSuccess;
            var msg = new alteria.UpdateUnionMapMarkNameAndCfgReq
            {
                id = id,
                name = name,
                cfgId = cfgID,
                coord = new alteria.Coord { Pos3 = pos }
            };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Checks run in this order: membership, map-mark permission, per-config count limit, name
        /// length, and finally that the config is a union-type mark.
        /// </summary>
        ErrorCode CheckCanCreateUnionMapMark(int cfgId, int serverId, long sceneId, string markName)
        {
            if (!HaveUnion) return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (!CheckHavePermission(Const.AlliancePermissionEnum.MapMark)) return ErrCode.ErrCodeUnionAuthorityDenied;
            if (GetUnionMapMarkCount(cfgId, serverId, sceneId) >= CConstCfg.Instance.GuildMarkerMaxNum) return ErrCode.ErrCodeUnionMapMarkLimit;
            var code = CheckInvalidName(markName);
            if (code != ErrCodeCommon.ErrCodeSuccess) return code;
            var mapMarkCfg = CMapMark.I(cfgId);
            // A missing config makes the null-conditional yield null, which is unequal to any int.
            // Unknown cfgIds are therefore rejected too.
            if (mapMarkCfg?.MarkType != (int)alteria.MapMarkType.MarkTypeUnion) return ErrCode.ErrCodeUnionMapMarkCfgIdInvalid;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        ErrorCode CheckCanDelUnionMapMark(List<long> ids)
        {
            if (!HaveUnion) return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (!CheckHavePermission(Const.AlliancePermissionEnum.MapMark)) return ErrCode.ErrCodeUnionAuthorityDenied;
            foreach (var id in ids)
            {
                if (!mUnionMapMarkDatas.TryGetValue(id, out _))
                    return ErrCode.ErrCodeUnionMapMarkNotExist;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        ErrorCode CheckCanUpdateUnionMapMark(long id, int cfgId)
        {
            if (!HaveUnion) return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (!CheckHavePermission(Const.AlliancePermissionEnum.MapMark)) return ErrCode.ErrCodeUnionAuthorityDenied;
            if (!mUnionMapMarkDatas.TryGetValue(id, out var serverData)) return ErrCode.ErrCodeUnionMapMarkNotExist;
            // The limit only applies when the config changes, because renaming a mark does not add
            // to its config's count. With a limit of 5 and five marks of config A, renaming one of
            // them passes. Switching a config B mark to A returns ErrCodeUnionMapMarkLimit.
            var isCfgIdChange = serverData.cfgId != cfgId;
            var curMarkCount = GetUnionMapMarkCount(cfgId, serverData.serverId, serverData.sceneId);
            if (isCfgIdChange && curMarkCount >= CConstCfg.Instance.GuildMarkerMaxNum) return ErrCode.ErrCodeUnionMapMarkLimit;
            var mapMarkCfg = CMapMark.I(cfgId);
            if (mapMarkCfg?.MarkType != (int)alteria.MapMarkType.MarkTypeUnion) return ErrCode.ErrCodeUnionMapMarkCfgIdInvalid;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        ErrorCode CheckInvalidName(string name)
        {
            // Names must be 1 to 40 long as measured by UIHelper.CheckNameLength. Its error code
            // is passed through unchanged.
            ErrorCode code = UIHelper.CheckNameLength(name, minLength: 1, maxLength: 40);
            if (code != ErrCodeCommon.ErrCodeSuccess) return code;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// These three acks change no state. Cache changes for map marks come from the notification
        /// handlers below.
        /// </summary>
        [MsgHandler(MsgScopeType.Game)]
        void OnCreateUnionMapMarkAck(alteria.CreateUnionMapMarkAck ack)
        {

        }

        [MsgHandler(MsgScopeType.Game)]
        void OnDelUnionMapMarkAck(alteria.DelUnionMapMarkAck ack)
        {

        }

        [MsgHandler(MsgScopeType.Game)]
        void OnUpdateUnionMapMarkNameAck(alteria.UpdateUnionMapMarkNameAndCfgAck ack)
        {

        }

        [MsgHandler(MsgScopeType.Game)]
        void OnDelUnionMapMarkNtf(alteria.DelUnionMapMarkNtf ntf)
        {
            // Ids not in the cache are skipped by Remove. The event still carries the full id list
            // from the server.
            foreach (var id in ntf.ids)
            {
                mUnionMapMarkDatas.Remove(id);
            }
            EventMgr.I.FireEvent(TEventType.OnDelUnionMapMark, ntf.ids);
        }

        [MsgHandler(MsgScopeType.Game)]
        void OnUpdateUnionMapMarkNameNtf(alteria.UpdateUnionMapMarkInfoNtf ntf)
        {
            // Edits for marks not held locally are dropped. A later full update notification or
            // login sync would add them.
            if (!mUnionMapMarkDatas.TryGetValue(ntf.id, out var value))
                return;

            bool needReCreate = false;
            if (value.cfgId != ntf.cfgId)
            {
                // A config change fires a delete event first so listeners drop the old icon.
                // needReCreate then tells them to build a new one.
                EventMgr.I.FireEvent(TEventType.OnDelUnionMapMark, new List<long>{ntf.id});
                needReCreate = true;
            }

            if (value.name != ntf.name)
            {
                // Cached translations belong to the old name, so they are cleared before the name
                // is replaced.
                value.contentTranslated.Clear();
                value.name = ntf.name;
            }
            value.cfgId = ntf.cfgId;
            value.changeTs = ntf.changeTs;
            value.coord = ntf.coord;
            mUnionMapMarkDatas[ntf.id] = value;
            EventMgr.I.FireEvent(TEventType.OnUpdateUnionMapMarkInfo, ntf.id, needReCreate);
        }

        [MsgHandler(MsgScopeType.Game)]
        void OnUpdateUnionMapMarkNtf(alteria.UpdateUnionMapMarkNtf ntf)
        {
            // Inserts or fully replaces the mark with the server's object, keyed by its own id.
            var value = ntf.updateMarkData;
            var id = ntf.updateMarkData.id;
            mUnionMapMarkDatas[id] = value;
            EventMgr.I.FireEvent(TEventType.OnUpdateUnionMapMark, id, ntf.updateMarkData);
        }

        /// <summary>
        /// Replaces all marks. A null or empty input still clears the cache and fires the refresh.
        /// </summary>
        void UpdateMapMarkDatas(Dictionary<long, alteria.MapMarkData> datas)
        {
            mUnionMapMarkDatas.Clear();
            if (datas?.Values.Count > 0)
            {
                foreach (var data in datas)
                {
                    mUnionMapMarkDatas[data.Key] = data.Value;
                }
            }
            EventMgr.I.FireEvent(TEventType.OnRefreshUnionMapMarks);
        }

        /// <summary>
        /// Lazy iterator over the live cache. Null entries and marks from other servers are
        /// skipped. A sceneId of 0 matches every scene.
        /// </summary>
        public IEnumerable<alteria.MapMarkData> FillMapMarkData(int serverId, long sceneId)
        {
            foreach (var mark in mUnionMapMarkDatas.Values)
            {
                if (mark == null || !mark.IsServerMatched(serverId))
                    continue;
                if (mark.sceneId != 0 &&  mark.sceneId != sceneId)
                    continue;
                yield return mark;
            }
        }

        /// <summary>
        /// Uses the same server and scene filter as FillMapMarkData, then compares only x and z
        /// with Mathf.Approximately and ignores height. A mark without a coord is treated as being
        /// at the origin.
        /// </summary>
        public alteria.MapMarkData FindMarkDataByPos(int x, int z, int serverId, long sceneId)
        {
            foreach (var mark in mUnionMapMarkDatas.Values)
            {
                if (!mark.IsServerMatched(serverId))
                    continue;
                if (mark.sceneId != 0 && mark.sceneId != sceneId)
                    continue;
                var pos = mark.coord?.Pos3 ?? Vector3.zero;
                if (Mathf.Approximately(pos.x, x) && Mathf.Approximately(pos.z, z))
                    return mark;
            }

            return null;
        }

        /// <summary>
        /// Per-mark toggle for showing translated text.
        /// </summary>
        public void SetTranslated(long id, bool showTranslated)
        {
            mMapMarkIdDict[id] = showTranslated;
        }

        public bool IsTranslated(long id)
        {
            // Ids that were never set read as false.
            return mMapMarkIdDict.GetValueOrDefault(id);
        }

        //公会登陆成功回复
        [MsgHandler(MsgScopeType.Game)]
        void OnUnionPlayerOnlineRegisterAck(alteria.UnionPlayerOnlineRegisterAck ack)
        {
            if (ack.errCode != ErrCode.ErrCodeSuccess)
                return;

            // A missing unionInfo counts as union id 0. If the server's id differs from the cached
            // one, local union info is reset, the new id is stored, and a full pull is requested
            // instead of applying the rest of this ack.
            long unionId = (ack.unionInfo != null) ? ack.unionInfo.unionID : 0;
            if(unionId != Data.unionID)
            {
                UpdateUnionInfo(null);
                Data.unionID = unionId;
                PullUnionInfo();
                return;
            }

            mShip = ack.shipData;
            Data.UpdateUnionPirateInfo(mShip?.finishPirateLevel, mShip?.pirateRewardExpireTime ?? 0);
            // Red-point flags are replaced rather than merged, so flags absent from the ack,
            // including key 0, are cleared.
            mShowRedTips.Clear();
            mShowRedTips.UnionWith(ack.showRedTips);
            UpdateSignUpWonderIds(ack.signUpWonderIds);
            UpdateCanRallyCount(ack.canJoinRallyCount);
            UpdateGiftCanReceiveCounts(ack.updateGiftCounts);
            UpdateUnionPlayerGiftChestInfo(ack.giftChestInfo);
            UpdateTodayMaxPriceRate(ack.todayMaxPriceRate);
            UpdateUnionTrap(ack.unlockedTrap, ack.trapID, ack.trapBattleStartTime, ack.totalTrapDamage, ack.playerTrapDamage);
            UpdateUnlockedTechLevels(ack.unlockedTechLevels);
            UpdateUnionTechResearching(ack.researchingInfo);
            var trendMeta = GetMeta<WorldTrendMeta>();
            trendMeta.UpdateUnionWorldTrendStageData(ack.unionWorldTrendStageData);
            UpdateMapMarkDatas(ack.mapMarkDatas);
            this.UpdateUnionImpeachInfo(ack.impeachInfo);
            this.UpdateUnionRes(ack.unionResInfo);
            this.UpdateUnionDonateItemIDs(ack.donateItemIDs);
            this.UpdateUnionTrapInfo(ack.trapInfo, ack.totalTrapDamage, ack.playerTrapDamage);
            this.UpdateUnionPredetermineInfo(ack.reserveInfo);
            this.TotalTechScore = ack.totalTechScore;
            this.UnlockSoldierLevel = ack.unlockSoldierLevel;
            // Runs without awaiting. The remaining updates continue at once.
            UpdateInviteTeleportAsync(ack.lastBeInviteTeleportID, ack.lastInviteTelePortPlayerID).Forget();
            this.UpdateUnionExpdInfo(ack.expdInfo);
            UpdateUnionGvGStarCount(ack.gvgStarCount);
            UpdateUnionSkillInfo(ack.skillLevels, ack.skillTriggerDatas);
        }

        [MsgHandler(MsgScopeType.Game)]
        void OnUpdateGvGStarCountNtfNtf(alteria.UpdateGvGStarCountNtf ntf)
        {
            UpdateUnionGvGStarCount(ntf.gvgStarCount);
        }

        [MsgHandler(MsgScopeType.Game)]
        void OnUpdateUnionSignUpWonderIdsNtf(alteria.UpdateUnionSignUpWonderIdsNtf ntf)
        {
            this.UpdateSignUpWonderIds(ntf.signUpWonderIds);
        }

        //报名奇迹回复
        [MsgHandler(MsgScopeType.Game)]
        void OnWonderRegisterAck(alteria.WonderRegisterAck msg)
        {
            if (msg.errCode != ErrCode.ErrCodeSuccess)
                return;
            // Only a successful registration shows a tip.
            UIHelper.PopTips("Text_Wonder_Register_success");
        }

        //取消报名奇迹回复
        [MsgHandler(MsgScopeType.Game)]
        void OnCancelWonderRegisterAck(alteria.CancelWonderRegisterAck msg)
        {
            if (msg.errCode != ErrCode.ErrCodeSuccess)
                return;
            
            // Only a successful cancellation shows a tip.
            UIHelper.PopTips("Text_cancel_register_success");
        }

        //创建公会回复
        [MsgHandler(MsgScopeType.Game)]
        void OnCreateUnionAck(alteria.CreateUnionAck msg)
        {
            if (msg.errCode != ErrCode.ErrCodeSuccess)
                return;
            // On success the new union becomes current, pending invites are cleared, and creation
            // is announced.
            UpdateUnionInfo(msg.union);
            this.ClearInviteUnion();
            EventMgr.I.FireEvent(TEventType.OnCreateUnion);
            UIHelper.PopTips("TXT_MailTemplate_Title_1002001");   //创建成功
        }

        //修改公会设置
        [MsgHandler(MsgScopeType.Game)]
        void OnUpdateMemberSettingAck(alteria.UpdateMemberSettingAck msg)
        {
            if (msg.errCode != ErrCode.ErrCodeSuccess)
                return;

            // Stores the server's setting and passes the same object with the event.
            UnionMemberSetting = msg.setting;
            UIHelper.PopTips("Text_Time_Setting_Change_success");
            EventMgr.I.FireEvent(TEventType.UpdateUnionMemberSetting, msg.setting);
        }

        //查询公会
        [MsgHandler(MsgScopeType.Game)]
        void OnPullUnionAck(alteria.PullUnionAck msg)
        {
            if (msg.errCode != ErrCode.ErrCodeSuccess)
                return;

            // Replaces the current union info only on success.
            UpdateUnionInfo(msg.union);
        }

        //查找其他玩家公会信息
        [MsgHandler(MsgScopeType.Game)]
        void OnPullOtherUnionAck(alteria.PullOtherUnionAck msg)
        {
            // Only the player's own union is cached. The event fires for every reply, including
            // failures and other unions, so callers can handle the result.
            if (msg.errCode == ErrCode.ErrCodeSuccess && msg.union?.ID == UnionID)
            {
                UpdateUnionInfo(msg.union);
            }

            EventMgr.I.FireEvent(TEventType.OnPullUnionInfo, msg.errCode, msg.union);
        }

        //查询公会审批
        [MsgHandler(MsgScopeType.Game)]
        void OnPullUnionAppliesAck(alteria.PullUnionAppliesAck msg)
        {
            if (msg.errCode != ErrCode.ErrCodeSuccess)
                return;

            // Applies the pending applications only on success.
            UpdateUnionAppliesInfo(msg.applies);
        }

        //公会邀请列表回复
        [MsgHandler(MsgScopeType.Game)]
        void OnPullUnionInvitesAck(alteria.PullUnionInvitesAck msg)
        {
            if (msg.errCode != ErrCode.ErrCodeSuccess)
                return;
            
            // Applies the received invites only on success.
            UpdateUnionInvitesInfo(msg.invites);
        }
        
        /// <summary>
        /// 查找公会成员列表
        /// </summary>
        /// <param name="msg"></param>
        [MsgHandler(MsgScopeType.Game)]
        void OnPullUnionMembersAck(alteria.PullUnionMembersAck msg)
        {
            if (msg.errCode != ErrCode.ErrCodeSuccess)
                return;

            if (this.UnionID == msg.unionID)
            {
                // Only the player's own union updates the cache, and containAll is true when
                // msg.minClassCfgID is 1 or less. The member setting is kept only when the ack
                // carries one. The event fires for any union id.
                UpdateUnionMembersInfo(msg.members, containAll:msg.minClassCfgID<=1);
                if (msg.memberSetting != null)
                {
                    UnionMemberSetting = msg.memberSetting;
                }
            }
            
            EventMgr.I.FireEvent(TEventType.OnUpdateUnionMembers, msg.unionID, msg.members, msg.maxNum);
        }

        //处理申请
        [MsgHandler(MsgScopeType.Game)]
        void OnHandleUnionApplyAck(alteria.HandleUnionApplyAck msg)
        {
            // The application entry is dropped on every result except an authority denial,
            // including failures. The handled-apply event fires only on success.
            if(msg.errCode != ErrCode.ErrCodeUnionAuthorityDenied)
            {
                this.RemoveUnionApplyInfo(msg.targetPlayerID);
            }
            if (msg.errCode != ErrCode.ErrCodeSuccess)
                return;

            EventMgr.I.FireEvent(TEventType.OnHandleUnionApply, msg.isAgree, msg.targetPlayerID);
        }
    }
}
