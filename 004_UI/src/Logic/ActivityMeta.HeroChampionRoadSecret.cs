/*
 * Keeps the client-side state for the GvG, Hero Champion Road and Hero Secret activities inside
 * the partial activity meta. Request methods run a matching Check… helper first, return its error
 * code without sending when it fails, and otherwise send a game message. Server-scoped message
 * handlers take the acks and notifications, write the results into the stored activity data or
 * Data.heroSecretActivityData, and fire events so UI and red points refresh. Most Hero Secret
 * helpers create that data lazily, so callers read zeros instead of null. The champion road unit
 * position and the GvG mail records live in fields that several methods share.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DataModel;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Red;
using TGS;
using UI;
using UnityEngine;

namespace Logic
{
    public sealed partial class ActivityMeta : PlayerMetaBase<ActivityData>
    {
        #region GvG
        
        /// <summary>
        /// 获取活动联盟报名信息回包
        /// </summary>
        [MsgHandler(MsgScopeType.Server)]
        void OnPullGvGActivityUnionSignInfoAck(alteria.PullGvGActivityUnionSignInfoAck ack)
        {
            // A failed ack is dropped silently, so listeners get no event at all on error.
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // Acks for an activity the client does not hold are ignored. Otherwise the whole ack
            // is forwarded in the event and nothing is stored locally.
            var activityDate = GetActivityData(ack.activityID);
            if (activityDate == null)
            {
                return;
            }
            Event.FireEvent(TEventType.OnPullGvGActivityUnionSignInfoAck, ack);
        }
        
        /// <summary>
        /// 邀请联盟报名成员加入战斗 回包
        /// </summary>
        [MsgHandler(MsgScopeType.Server)]
        void OnInvitePlayerJoinGvGAck(alteria.InvitePlayerJoinGvGAck ack)
        {
            // Only a successful invite shows the tip; failures produce no feedback here.
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            UIHelper.PopTips("Text_GvG_SucessInvite");
        }

        /// <summary>
        /// GVG信息发生变化
        /// </summary>
        [MsgHandler(MsgScopeType.Server)]
        void OnNotifyClientUpdateGvGInfoNtf(alteria.NotifyClientUpdateGvGInfoNtf ntf)
        {
            // Only the activity id goes out with the event, so listeners must fetch whatever GvG
            // details they need themselves.
            var activityData = GetActivityData(ntf.activityID);
            if (activityData == null)
            {
                return;
            }
            Event.FireEvent(TEventType.GvGInfoChanged, ntf.activityID);
        }
        
        /// <summary>
        /// 拉取活动联盟挑战赛的操作日志
        /// </summary>
        [MsgHandler(MsgScopeType.Server)]
        void OnPullGvGOperationLogsAck(alteria.PullGvGOperationLogsAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            var activityData = GetActivityData(ack.activityID);
            if (activityData == null)
            {
                return;
            }
            // gvgData can be absent until the first GvG message arrives, so it is created on
            // demand. The log list is then cleared before the new logs are added, so repeated
            // pulls replace the logs rather than stack them.
            activityData.gvgData ??= new alteria.ActivityGvGData();
            var gvgData = activityData.gvgData;
            gvgData.operationLogs.Clear();
            gvgData.operationLogs.AddRange(ack.operationLogs);
            
            Event.FireEvent(TEventType.OnPullGvGOperationLogs, ack.activityID);
        }

        /// <summary>
        /// GVG抽卡
        /// </summary>
        [MsgHandler(MsgScopeType.Server)]
        void OnGvGFlagshipLotteryAck(alteria.GvGFlagshipLotteryAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityData = GetActivityData(ack.activityID);
            if (activityData == null)
            {
                return;
            }
            activityData.gvgData ??= new alteria.ActivityGvGData();
            var gvgData = activityData.gvgData;
            // A multi draw counts as 10 and a single draw as 1. For example, lotteryCount 3
            // becomes 13 after a multi draw. The red point refresh follows because the count it
            // depends on changed.
            var lotteryAddCount = ack.isMulti ? 10 : 1;
            gvgData.lotteryCount += lotteryAddCount;
            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.Activity);
            Event.FireEvent(TEventType.OnGvGFlagshipLottery, ack.activityID, ack.cardIds);
        }

        /// <summary>
        /// 主城防加成 buff 更新
        /// </summary>
        [MsgHandler(MsgScopeType.Server)]
        void OnUpdatePlayerGvGBuffsNtf(alteria.UpdatePlayerGvGBuffsNtf ntf)
        {
            var activityData = GetActivityData(ntf.activityID);
            if (activityData == null)
            {
                return;
            }
            // This notification carries no errCode; it only needs the activity to exist locally,
            // and gvgData is created if missing.
            activityData.gvgData ??= new alteria.ActivityGvGData();
            var gvgData = activityData.gvgData;
            // The buffs merge key by key: incoming keys overwrite existing entries, and keys
            // missing from the notification keep their old values.
            foreach (var buff in ntf.affixInfos)
            {
                gvgData.affixInfos[buff.Key] = buff.Value;
            }
            // extraBattleTroopCount is recomputed from the merged map on every notification. It
            // reads the entry keyed 12052 and casts it to int; when that entry is missing it falls
            // back to 0.
            gvgData.extraBattleTroopCount = (int)gvgData.affixInfos.GetValueOrDefault(12052);
        }

        /// <summary>
        /// Groups GvG mail briefs into mGvGRecords, first by battle unique id and then by
        /// direction, appending each brief to the list for its pair.
        /// </summary>
        private void OnUpdateGvGMails(int boxId, List<MailBriefEx> mailBriefs)
        {
            // Only mail box 14 is processed, and only while mPullGvGRecords is set; any other call
            // leaves the records untouched.
            if (boxId != 14 || !mPullGvGRecords)
            {
                return;
            }

            foreach (var mailBrief in mailBriefs)
            {
                // Briefs without GvG extra info are skipped, so other mail in the same box never
                // enters the records.
                var extraInfo = mailBrief.TitleExtraInfo.gvgExtraInfo;
                if (extraInfo == null)
                {
                    continue;
                }

                var unique = extraInfo.battleUniqueID;
                // Inner buckets are created the first time a key appears. For example, two briefs
                // with the same battle id and direction 1 end up in one list, in arrival order.
                if (!mGvGRecords.TryGetValue(unique, out var uniqueMails))
                {
                    uniqueMails = new Dictionary<int, List<MailBriefEx>>();
                    mGvGRecords[unique] = uniqueMails;
                }

                var dir = (int)extraInfo.dir;
                if (!uniqueMails.TryGetValue(dir, out var dirMails))
                {
                    dirMails = new List<MailBriefEx>();
                    uniqueMails[dir] = dirMails;
                }

                dirMails.Add(mailBrief);
            }
        }
        #endregion
    
        #region HeroChampionRoad // 英雄冠军之路

        /// <summary>
        /// 检查英雄冠军之路 显示红点
        /// </summary>
        public bool CheckCanShowHeroChampionRoadRedPoint(long activityId)
        {
            // An invalid activity, or one of a different type, never shows the red point.
            var err = CheckActivityIsValid(activityId, ActvType.ActvTypeHeroChampionRoad);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return false;
            }
            
            var actvData = this.GetActivityData(activityId);
            var cfg = CActvHeroChampionRoad.I(this.GetActivityCfg(activityId).ContentID);

            // 今日挑战次数大于0
            if (actvData.heroChampionRoadData?.todayActionTime > 0)
            {
                // A null heroChampionRoadData makes the comparison above false, so this return is
                // reached only with free actions left. Otherwise the red point depends on holding
                // at least one ActvHeroChampionRoadItem.
                return true;
            }

            // 检查道具是否足够
            return GetMeta<StorageMeta>().CheckItemEnough(CConstCfg.Instance.ActvHeroChampionRoadItem, 1);
        }

        /// <summary>
        /// 请求选择的选项
        /// </summary>
        public ErrorCode ReqActivityHeroChampionRoadSelectOptionReq(long activityId, int contentId, int optionIndex)
        {
            // The checker takes the option index before the content id. Validation runs first, and
            // on failure nothing is sent; the reply arrives in
            // OnActivityHeroChampionRoadSelectOptionAck.
            var err = CheckCanActivityHeroChampionRoadSelectOption(activityId, optionIndex, contentId);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            
            var req = new alteria.ActivityHeroChampionRoadSelectOptionReq
            {
                activityId = activityId,
                contentId = contentId,
                option = optionIndex,
            };
            this.SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 领取英雄冠军之路的机缘奖励 请求
        /// </summary>
        public ErrorCode ReqReceiveActivityHeroChampionRoadChanceRewardReq(long activityId)
        {
            // The request goes out only when a pending chance reward passes validation. The ack
            // handler then clears the chance fields.
            var err = CheckCanActivityHeroChampionRoadChanceReward(activityId);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            
            var req = new alteria.ReceiveActivityHeroChampionRoadChanceRewardReq
            {
                activityId = activityId,
            };
            this.SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 获取活动试炼城位置
        /// 如果客户端已经保存了位置信息 则直接返回
        /// 没保存则开始请求
        /// </summary>
        public alteria.Vec3 GetActivityUnitPos(long activityId)
        {
            // Once the position is cached it is returned without any network call.
            if (mHeroChampionRoadUnitPos != null)
            {
                return mHeroChampionRoadUnitPos;
            }

            var err = CheckActivityIsValid(activityId, ActvType.ActvTypeHeroChampionRoad);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return null;
            }
            // On the first valid call the request is sent and null is returned. The answer arrives
            // later through OnGetActivityUnitPosAck, so callers that get null should wait for the
            // ActvHeroChampionRoadUnitPosUpdate event.
            var ack = new alteria.GetActivityUnitPosReq
            {
                activityId = activityId,
            };
            this.SendGameMsg(ack);
            return null;
        }

        [MsgHandler(MsgScopeType.Server)]
        void OnGetActivityUnitPosAck(alteria.GetActivityUnitPosAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // Caching the position here is what lets later GetActivityUnitPos calls return
            // immediately.
            mHeroChampionRoadUnitPos = ack.pos;
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.ActvHeroChampionRoadUnitPosUpdate, ack.activityId, ack.pos);
        }

        #region 接受服务器端推送

        /// <summary>
        /// 领取英雄冠军之路的机缘奖励
        /// </summary>
        [MsgHandler(MsgScopeType.Server)]
        void OnReceiveActivityHeroChampionRoadChanceRewardAck(alteria.ReceiveActivityHeroChampionRoadChanceRewardAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            var actvData = this.GetActivityData(ack.activityId);
            if (actvData == null || actvData.heroChampionRoadData == null)
            {
                return;
            }

            // Zeroing chanceContentId makes CheckCanActivityHeroChampionRoadChanceReward return
            // NotChanceReward, which blocks a second claim until the server sends new chance data.
            actvData.heroChampionRoadData.chanceOption = 0;
            actvData.heroChampionRoadData.chanceContentId = 0;
            
            // The reward window closes only after a successful claim has cleared the local chance
            // state.
            WndMgr.Hide<HeroChampionReward>();
        }
        /// <summary>
        /// 英雄冠军之路选中玩家选择返回
        /// </summary>
        [MsgHandler(MsgScopeType.Server)]
        void OnActivityHeroChampionRoadSelectOptionAck(alteria.ActivityHeroChampionRoadSelectOptionAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            var actvData = this.GetActivityData(ack.activityId);
            if (actvData == null)
            {
                return;
            }

            // The server's full copy replaces the local data, and the events fire before the tip
            // logic so listeners refresh even when the tip is skipped.
            actvData.heroChampionRoadData = ack.heroChampionRoadData;
            
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnActvHeroChampionRoadInfoUpdate, ack.activityId);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, RedPointType.Activity);
            
            var contentCfg = CChampionRoadContent.I(ack.contentId);
            // A missing content config or an out-of-range option only skips the tip; the state
            // update and events above have already happened.
            if (contentCfg == null || contentCfg.Options.Count <= ack.option) return;
            
            // The hero named in the tip comes from the activity's own config through GetContentId,
            // while ack.contentId is used only to find the chosen option.
            var contentId  = GetContentId(ack.activityId);
            var optionCfg = contentCfg.Options[ack.option];

            var proerTipsID = string.Empty;
            // The attack assignment comes second, so when both DefAdd and AtkAdd are positive the
            // attack text wins. When neither is positive, the empty id suppresses the tip.
            if (optionCfg.DefAdd > 0) proerTipsID = "Text_Actv_Champion_Road_Prop_Def";
            if (optionCfg.AtkAdd > 0) proerTipsID = "Text_Actv_Champion_Road_Prop_Atk";
            if (!string.IsNullOrEmpty(proerTipsID))
            {
                // The tip combines the localized hero name with the localized property text.
                UIHelper.PopTips(GARBEZO.Localization.LocalizationMgr.Format("Text_Actv_Champion_Road_Prop_Up",
                    GARBEZO.Localization.LocalizationMgr.Get(CHero.I(CActvHeroChampionRoad.I(contentId).HeroID).Name), 
                    GARBEZO.Localization.LocalizationMgr.Get(proerTipsID)));
            }
        }

        /// <summary>
        /// 更新英雄冠军之路活动信息
        /// </summary>
        [MsgHandler(MsgScopeType.Server)]
        void OnUpdateActivityHeroChampionRoadInfoNtf(alteria.UpdateActivityHeroChampionRoadInfoNtf ntf)
        {
            var actvData = this.GetActivityData(ntf.activityId);
            if (actvData == null)
            {
                return;
            }
            // The notification replaces the whole data and fires the same two events as the select
            // ack, so both paths refresh the UI in the same way.
            actvData.heroChampionRoadData = ntf.heroChampionRoadData;
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnActvHeroChampionRoadInfoUpdate, ntf.activityId);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, RedPointType.Activity);
        }
        #endregion

        #region 检查接口

        /// <summary>
        /// 检查 英雄冠军之路活动选项奖励领取
        /// </summary>
        /// <param name="activityId">活动ID</param>
        public ErrorCode CheckCanActivityHeroChampionRoadChanceReward(long activityId)
        {
            var err = CheckActivityIsValid(activityId, ActvType.ActvTypeHeroChampionRoad);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            
            var actvData = GetActivityData(activityId);
            // Missing data, or a chanceContentId that is not positive, means no chance reward is
            // pending.
            if (actvData?.heroChampionRoadData == null || actvData.heroChampionRoadData.chanceContentId <= 0)
            {
                return ErrCode.ErrCodeActivityHeroChampionRoadNotChanceReward;
            }
            var contentCfg = CChampionRoadContent.I(actvData.heroChampionRoadData.chanceContentId);
            var index      = actvData.heroChampionRoadData.chanceOption;
            // A missing config counts as zero options, so the range test fails before Options is
            // indexed. For example, with 3 options a chanceOption of 3 is rejected, and so is an
            // option whose RewardID is not positive.
            if (index >= (contentCfg?.Options?.Count ?? 0) || contentCfg.Options[actvData.heroChampionRoadData.chanceOption].RewardID <= 0)
            {
                return ErrCode.ErrCodeActivityNotExisted;
            }
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 检查 英雄冠军之路活动选项选择
        /// </summary>
        /// <param name="activityId">活动ID</param>
        /// <param name="optionId">选项ID</param>
        /// <param name="contentId">内容ID</param>
        private ErrorCode CheckCanActivityHeroChampionRoadSelectOption(long activityId, int optionId, int contentId)
        {
            var err = CheckActivityIsValid(activityId, ActvType.ActvTypeHeroChampionRoad);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            
            var actvData = GetActivityData(activityId);
            // The checks run in order, and the first failure decides the error code returned.
            if (actvData.heroChampionRoadData == null)
            {
                return ErrCode.ErrCodeActivityNotExisted;
            }

            // The selection must target the content the server currently reports, so a choice made
            // against outdated content is rejected.
            if (actvData.heroChampionRoadData.contentId != contentId)
            {
                return ErrCode.ErrCodeActivityHeroChampionRoadContentNotMatch;
            }

            // The activity config is resolved through the data's cfgID instead of GetActivityCfg.
            if (CActvHeroChampionRoad.I(CActvOnline.I(actvData.cfgID).ContentID) == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            // Once the free daily actions are used up, one ActvHeroChampionRoadItem must be held
            // instead. For example, todayActionTime 0 with no item gives ActionTimeOver.
            if (actvData.heroChampionRoadData.todayActionTime <= 0)
            {
                if (!GetMeta<StorageMeta>().CheckItemEnough(CConstCfg.Instance.ActvHeroChampionRoadItem, 1, null, true))
                {
                    return ErrCode.ErrCodeActivityHeroChampionRoadActionTimeOver;
                }
            }
            
            var contentCfg = CChampionRoadContent.I(contentId);
            // The option index must lie in the range from 0 up to, but not including,
            // Options.Count.
            if (contentCfg == null || optionId < 0 || optionId >= contentCfg.Options.Count)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            var optionCfg = contentCfg.Options[optionId];
            // An option without a cost item passes immediately; otherwise the item check's own
            // result becomes the return value.
            if (optionCfg.CostItem <= 0)
            {
                return ErrCodeCommon.ErrCodeSuccess;
            }
            return GetMeta<StorageMeta>().CheckItemEnough(optionCfg.CostItem, optionCfg.CostNum, null, true);
        }
        #endregion

        #endregion
        
        #region HeroSecret // 英雄密情
        
        /// <summary>
        /// 是否存在英雄密文题目
        /// </summary>
        public bool CheckHasHeroSecretQuestion(long activityId)
        {
            // 活动未开启
            if (CheckActivityIsValid(activityId, ActvType.ActvTypeHeroSecret) != ErrCodeCommon.ErrCodeSuccess)
            {
                return false;
            }

            // A positive questionId means a question is waiting. A null data object lifts the
            // comparison to false.
            return Data.heroSecretActivityData?.questionId > 0;
        }

        /// <summary>
        /// True only when the hero has secret data, its final reward is still unclaimed, and its
        /// collected count reaches the size of its first secret group.
        /// </summary>
        public bool CheckHeroSecretHasFinalReward(int heroCfgId)
        {
            if (Data.heroSecretActivityData == null)
            {
                return false;
            }
            
            if (!Data.heroSecretActivityData.heroSecretDatas.TryGetValue(heroCfgId, out var cfg))
            {
                return false;
            }
            
            if (cfg.finalReward)
            {
                return false;
            }

            if (!CHeroSecretActv.Instance.Hero2Group.TryGetValue(heroCfgId, out var secretIdList))
            {
                return false;
            }

            // Only the first group listed for the hero is counted toward the total.
            var groupId = secretIdList.Vals[0];
            if (!CHeroSecret.Instance.Group2Ids.TryGetValue(groupId, out var totalSecretIds))
            {
                return false;
            }

            // Because the test is >=, collecting 5 of 5 secrets qualifies, while 4 of 5 does not.
            return cfg.secretIds.Count >= totalSecretIds.Vals.Count;
        }
        
        /// <summary>
        /// 检查 英雄密文 显示红点
        /// </summary>
        public bool CheckCanShowHeroSecretRedPoint(long activityId)
        {
            // 活动未开启
            if (CheckActivityIsValid(activityId, ActvType.ActvTypeHeroSecret) != ErrCodeCommon.ErrCodeSuccess)
            {
                return false;
            }
            
            // Besides answering, this call creates the Hero Secret data when it is missing, as a
            // side effect. A waiting question alone is enough to show the red point.
            Data.heroSecretActivityData ??= new alteria.HeroSecretActivityData();
            
            // 检查是否存在密文问答
            if (Data.heroSecretActivityData.questionId > 0)
            {
                return true;
            }

            // 检查各种最终奖励
            if (!CHeroSecretActvReward.Instance.Group2Ids.TryGetValue(CHeroSecretActv.I(GetActivityCfg(activityId)?.ContentID ?? 0)?.RewardGroup ?? 0, out var rewardCfg))
            {
                // The reward group is resolved from the activity's ContentID, then its
                // RewardGroup, with 0 as the fallback at each missing link. Without a group this
                // returns false before the per-hero final reward checks run.
                return false;
            }

            // Any single hero with a claimable final reward lights the red point.
            foreach (var cfg in Data.heroSecretActivityData.heroSecretDatas)
            {
                if (CheckHeroSecretHasFinalReward(cfg.Key))
                {
                    return true;
                }
            }
            
            // 从小到大检查阶段性奖励
            foreach (var rewardId in rewardCfg.Ids)
            {
                var cfg = CHeroSecretActvReward.I(rewardId);
                // A stage reward is claimable when progress has reached its Point and its Sign bit
                // is not set in rewardStatus. For example, rewardStatus 5 and Sign 2 give 0, which
                // means unclaimed.
                if (Data.heroSecretActivityData.progress >= cfg.Point && (Data.heroSecretActivityData.rewardStatus & cfg.Sign) <= 0)
                {
                    // 有进度未领取
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// 是否有英雄密文阶段性奖励
        /// </summary>
        public bool CheckHeroSecretReward(long activityId, int rewardId)
        {
            // 检查活动状态
            if (CheckActivityIsValid(activityId, ActvType.ActvTypeHeroSecret) != ErrCodeCommon.ErrCodeSuccess)
            {
                return false;
            }
            
            // 查看奖励
            var cfg = CHeroSecretActvReward.I(rewardId);
            if (cfg == null)
            {
                return false;
            }
            
            Data.heroSecretActivityData ??= new alteria.HeroSecretActivityData();
            // This applies the same bit test as the red point loop, but to one reward id.
            return Data.heroSecretActivityData.progress >= cfg.Point && (Data.heroSecretActivityData.rewardStatus & cfg.Sign) <= 0;
        }
        
        /// <summary>
        /// 获取英雄密情进度
        /// </summary>
        public long GetHeroSecretProgress() 
        {
            // Creating the data lazily makes this read return 0 before any server data has
            // arrived.
            Data.heroSecretActivityData ??= new alteria.HeroSecretActivityData();
            return Data.heroSecretActivityData.progress;
        }
        
        /// <summary>
        /// 获取英雄密情奖励状态
        /// </summary>
        public int GetHeroSecretRewardStatus() 
        {
            Data.heroSecretActivityData ??= new alteria.HeroSecretActivityData();
            return Data.heroSecretActivityData.rewardStatus;
        }
        
        /// <summary>
        /// 检查英雄是否有该密情
        /// </summary>
        public bool CheckHeroSecretHeroHasSecret(int heroCfgId, int secretId)
        {
            Data.heroSecretActivityData ??= new alteria.HeroSecretActivityData();
            
            // A hero with no entry is treated as owning no secrets.
            if (!Data.heroSecretActivityData.heroSecretDatas.TryGetValue(heroCfgId, out var heroSecretData))
            {
                return false;
            }
            return heroSecretData.secretIds.Contains(secretId);
        }
        
        /// <summary>
        /// 检查英雄是否已解锁全部密情
        /// </summary>
        public bool CheckHeroSecretHeroIsUnloclAll(int heroCfgId)
        {
            Data.heroSecretActivityData ??= new alteria.HeroSecretActivityData();
            
            if (!Data.heroSecretActivityData.heroSecretDatas.TryGetValue(heroCfgId, out var heroSecretData))
            {
                return false;
            }
            
            if (!CHeroSecretActv.Instance.Hero2Group.TryGetValue(heroCfgId, out var secretIdList))
            {
                return false;
            }

            // As in CheckHeroSecretHasFinalReward, only the first configured group defines the
            // total.
            var groupId = secretIdList.Vals[0];
            if (!CHeroSecret.Instance.Group2Ids.TryGetValue(groupId, out var totalSecretIds))
            {
                return false;
            }

            // This test needs an exact match; for example, 4 collected out of 5 returns false.
            return totalSecretIds.Vals.Count == heroSecretData.secretIds.Count;
        }
        
        /// <summary>
        /// 获取英雄密文问题
        /// </summary>
        public int GetHeroSecretQuestionId()
        {
            Data.heroSecretActivityData ??= new alteria.HeroSecretActivityData();
            return Data.heroSecretActivityData.questionId;
        }

        /// <summary>
        /// 获取英雄密文问题所在英雄
        /// </summary>
        public int GetHeroSecretQuestionHeroCfgId()
        {
            Data.heroSecretActivityData ??= new alteria.HeroSecretActivityData();
            return Data.heroSecretActivityData.questionHeroCfgId;
        }
        
        /// <summary>
        /// 检查英雄密情数量
        /// </summary>
        public (int current, int total) GetHeroSecretNum(int heroCfgId)
        {
            // A hero missing from config yields (0, 0). A configured hero with no player data
            // yields (0, total), and the total comes from config alone.
            if (!CHeroSecretActv.Instance.Hero2Group.TryGetValue(heroCfgId, out var secretIdList))
            {
                return (0, 0);
            }

            var groupId = secretIdList.Vals[0];
            if (!CHeroSecret.Instance.Group2Ids.TryGetValue(groupId, out var totalSecretIds))
            {
                return (0, 0);
            }
            
            Data.heroSecretActivityData ??= new alteria.HeroSecretActivityData();
            if (!Data.heroSecretActivityData.heroSecretDatas.TryGetValue(heroCfgId, out var heroSecretData))
            {
                return (0, totalSecretIds.Vals.Count);
            }
            return (heroSecretData.secretIds.Count, totalSecretIds.Vals.Count);
        }
                
        /// <summary>
        /// 修改活动英雄密情数据
        /// </summary>
        /// <param name="heroCfgId">英雄ID</param>
        /// <param name="secretId">密情ID</param>
        /// <param name="showPop">是否飘窗提示</param>
        public void AddHeroSecret(int heroCfgId, int secretId, bool showPop = true)
        {
            // TryAdd creates the hero entry only on its first secret and leaves an existing entry
            // alone, so the id is always appended to that hero's current list.
            Data.heroSecretActivityData ??= new alteria.HeroSecretActivityData();
            Data.heroSecretActivityData.heroSecretDatas.TryAdd(heroCfgId, new alteria.HeroSecretData());
            Data.heroSecretActivityData.heroSecretDatas[heroCfgId].secretIds.Add(secretId);
            // Passing showPop false records the secret without tips.
            if (showPop)
            {
                PopAddHeroSecretTips(heroCfgId, secretId);
            }
        }
        
        /// <summary>
        /// Shows the gain tips for one secret. A secretId of 0 resolves to the first secret of the
        /// hero's first group, and any missing link in that lookup returns without showing a tip.
        /// </summary>
        public void PopAddHeroSecretTips(int heroCfgId, int secretId = 0)
        {
            var heroName = GARBEZO.Localization.LocalizationMgr.Get(CHero.I(heroCfgId).Name);
            if (secretId == 0)
            {
                if (!CHeroSecretActv.Instance.Hero2Group.TryGetValue(heroCfgId, out var rewardGroups))
                {
                    return;
                }
            
                if (rewardGroups.Vals.Count <= 0)
                {
                    return;
                }

                if (!CHeroSecret.Instance.Group2Ids.TryGetValue(rewardGroups.Vals[0], out var secrets))
                {
                    return;
                }

                if (secrets.Vals.Count <= 0)
                {
                    return;
                }
                secretId = secrets.Vals[0];
            }

            // The secret config supplies the favor and point values for the tips, so without it no
            // tip is shown.
            var cfg = CHeroSecret.I(secretId);
            if (cfg == null)
            {
                return;
            }

            // Three tips appear in this order: one secret gained, the favor gained with the hero,
            // and the points gained.
            UIHelper.PopTips(GARBEZO.Localization.LocalizationMgr.Format("Text_HeroSecret_GetReward_Secret", heroName, 1));
            UIHelper.PopTips(GARBEZO.Localization.LocalizationMgr.Format("Text_HeroSecret_GetReward_Favor", heroName, cfg.FavorReward));
            UIHelper.PopTips(GARBEZO.Localization.LocalizationMgr.Format("Text_HeroSecret_GetReward_Point", cfg.PointReward));
        }
        
        /// <summary>
        /// 领取英雄珍藏奖励请求
        /// </summary>
        public ErrorCode ReqGetHeroFinalRewardReq(long activityId, int heroCfgId)
        {
            // 检查领取
            var err = CheckCanGetHeroFinalRewardReq(activityId, heroCfgId);
            // Claiming is refused locally unless CheckCanGetHeroFinalRewardReq passes. The ack
            // then marks the reward as claimed.
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            
            // 发送请求
            this.SendGameMsg(new alteria.GetHeroFinalRewardReq{activityId = activityId, heroCfgId = heroCfgId});
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 领取英雄密情进度奖励请求
        /// </summary>
        public ErrorCode ReqGetHeroSecretRewardReq(long activityId, int rewardCfgId)
        {
            // 发送请求
            this.SendGameMsg(new alteria.GetHeroSecretRewardReq{activityId = activityId, rewardCfgId = rewardCfgId});
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 回答英雄密文奖励请求
        /// </summary>
        public ErrorCode ReqAnswerHeroSecretQuestionReq(long activityId, int question, int select)
        {
            // 检查回答
            var err = CheckCanAnswerHeroSecretQuestionReq(activityId, question, select);
            // Only an answer that passes CheckCanAnswerHeroSecretQuestionReq is sent.
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            
            // 发送请求
            this.SendGameMsg(new alteria.AnswerHeroSecretQuestionReq{activityId = activityId, question = question, select = select});
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 询问英雄密文问题
        /// </summary>
        public ErrorCode ReqAddHeroQuestionReq(long activityId, int heroCfgId)
        {
            // 检查
            var err = CheckCanAddHeroQuestionReq(activityId, heroCfgId);
            // Asking for a new question is gated by CheckCanAddHeroQuestionReq; the new question's
            // id reaches local data through other messages.
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            // 发送请求
            this.SendGameMsg(new alteria.AddHeroQuestionReq{activityId = activityId, heroCfgId = heroCfgId});
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 回答英雄密文问题回包
        /// </summary>
        [MsgHandler(MsgScopeType.Server)]
        void OnAnswerHeroSecretQuestionAck(alteria.AnswerHeroSecretQuestionAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            Data.heroSecretActivityData ??= new alteria.HeroSecretActivityData();
            // The hero id is captured before the question fields are cleared, so the events at the
            // end still carry the hero that was asked.
            var heroCfgId = Data.heroSecretActivityData.questionHeroCfgId;
            // The pending question is cleared only when the ack answers it; a different pending
            // question stays in place.
            if (Data.heroSecretActivityData.questionId == ack.question)
            {
                Data.heroSecretActivityData.questionId = 0;
                Data.heroSecretActivityData.questionHeroCfgId = 0;
            }

            // Only a correct answer grants the secret, updates progress and fires the progress
            // events.
            if (ack.answerResult)
            {
                // AddHeroSecret runs with its default showPop, so a correct answer also shows the
                // gain tips.
                AddHeroSecret(ack.heroCfg, ack.secretId);
                Data.heroSecretActivityData.progress = ack.progress;
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnActivityHeroSecretProgressUpdate, Data.heroSecretActivityData.progress);
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnActivityHeroSecretUpdate, heroCfgId);
                GameEvent.EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityHeroSecret);
            }
            // The result window and the question events fire for both correct and wrong answers.
            WndMgr.Show<UIActvHeroSecretAnswerResult>(new UIActvHeroSecretAnswerResultData{Success = ack.answerResult});
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnActivityHeroSecretQuestionUpdate, heroCfgId);
            GameEvent.EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityHeroSecretQuestion);
        }
        
        /// <summary>
        /// 领取英雄密情进度奖励回包
        /// </summary>
        [MsgHandler(MsgScopeType.Server)]
        void OnGetHeroSecretRewardAck(alteria.GetHeroSecretRewardAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            Data.heroSecretActivityData ??= new alteria.HeroSecretActivityData();
            // The server's status and progress overwrite the local values, which keeps the bit
            // checks in CheckHeroSecretReward in step with the server.
            Data.heroSecretActivityData.rewardStatus = ack.rewardStatus;
            Data.heroSecretActivityData.progress = ack.progress;
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnActivityHeroSecretProgressUpdate, Data.heroSecretActivityData.progress);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnActivityHeroSecretRewardStatusUpdate, Data.heroSecretActivityData.rewardStatus);
            GameEvent.EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityHeroSecret);
        }

        /// <summary>
        /// 领取英雄珍藏奖励回包
        /// </summary>
        [MsgHandler(MsgScopeType.Server)]
        void OnGetHeroFinalRewardAck(alteria.GetHeroFinalRewardAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            Data.heroSecretActivityData ??= new alteria.HeroSecretActivityData();
            // Marking the hero's final reward as claimed makes CheckHeroSecretHasFinalReward
            // return false for this hero, which clears its red point contribution.
            Data.heroSecretActivityData.heroSecretDatas[ack.heroCfgId].finalReward = true;
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnActivityHeroSecretFinalUpdate, ack.heroCfgId);
            GameEvent.EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Activity);
        }
        
        #endregion
    }
}
