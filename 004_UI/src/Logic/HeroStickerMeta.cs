/*
 * Keeps the client's copy of the player's hero sticker state and exchanges sticker requests with
 * the server. Each Req method validates locally through the Check methods, sends one message and
 * returns success once it is sent. Within this class, Data changes only when the matching
 * acknowledgement handler receives a success code. That handler then fires UI events and red point
 * refreshes. Unlock validation runs in a fixed order: already owned, sticker config lookup, show
 * conditions, then light conditions.
 */
using System.Collections.Generic;
using System.Linq;
using DataModel;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameEvent;
using Red;
using UI;
using Utils;
using Const = GameCommon.Const;

namespace Logic
{
    [Name("heroSticker")]
    public sealed class HeroStickerMeta : PlayerMetaBase<HeroStickersData>
    {
        /// <summary>
        /// Each property returns Data's own collection rather than a copy, so a caller that
        /// modifies it changes the stored state.
        /// </summary>
        public HashSet<int> HeroStickers => Data.heroStickers;

        public int HeroStickerPoints => Data.heroStickerPoints;

        public List<alteria.StickerBoardInfo> StickerBoardInfos => Data.stickerBoardInfos;

        public HashSet<int> ReceivedHeroStickerPointRewards => Data.receivedHeroStickerPointRewards;

        public bool CheckHasReceivedHeroSticker(int stickerId)
        {
            return HeroStickers.Contains(stickerId);
        }

        public bool CheckHasReceivedHeroStickerPointRewards(int pointId)
        {
            return ReceivedHeroStickerPointRewards.Contains(pointId);
        }

        /// <summary>
        /// The config id is first mapped to a hero group id, so every config id in the same group
        /// gives the same answer; the function-unlock check runs first and short-circuits.
        /// </summary>
        public bool CheckShowHeroSticker(int heroCfgId)
        {
            if (!UIHelper.IsUnlock(Const.FunctionType.HeroStickers, false))
            {
                return false;
            }

            var groupId = HeroUtils.GetHeroGroupIDByCfgID(heroCfgId);
            return CHeroStickers.Instance.Hero2SortIdList.ContainsKey(groupId);
        }

        /// <summary>
        /// Success here means the request passed local checks and was sent; the sticker joins
        /// HeroStickers only when OnUnlockHeroStickerAck reports success.
        /// </summary>
        public ErrorCode ReqUnlockHeroStickerReq(int heroStickerId)
        {
            var errorCode = CheckCanUnlockHeroSticker(heroStickerId);
            // The ErrorCode is tested as a boolean; a failing code is returned unchanged and
            // nothing is sent.
            if (!errorCode)
            {
                return errorCode;
            }

            SendGameMsg(new alteria.UnlockHeroStickerReq() { heroStickerId = heroStickerId });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqReceiveHeroStickerPointRewardReq(int heroStickerPointRewardId)
        {
            var errorCode = CheckCanReceiveHeroStickerPointReward(heroStickerPointRewardId);
            if (!errorCode)
            {
                return errorCode;
            }

            SendGameMsg(new alteria.ReceiveHeroStickerPointRewardReq() { heroStickerPointRewardId = heroStickerPointRewardId });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// No local validation is done: the whole list is sent, and the stored boards are replaced
        /// only when the ack arrives.
        /// </summary>
        public ErrorCode ReqUpdateStickerBoardInfosReq(List<alteria.StickerBoardInfo> stickerBoardInfos)
        {
            var req = new alteria.UpdateStickerBoardInfosReq();
            req.stickerBoardInfos.AddRange(stickerBoardInfos);
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Any condition type not listed falls to default and returns false, which blocks unlocking
        /// in CheckCanUnlockHeroSticker.
        /// </summary>
        public bool CheckLightCondition(int lightConditionId)
        {
            var cfg = CLightConditionGroup.I(lightConditionId);
            switch ((LightCondition)cfg.ConditionType)
            {
                case LightCondition.LIGHT_CONDITION_SKIN:
                    return GetMeta<HeroMeta>().IsHaveSkin(cfg.HeroSkinId);
                case LightCondition.LIGHT_CONDITION_HERO_OPEN:
                    return GetMeta<HeroMeta>().IsHaveHero(cfg.HeroUnlock);
                case LightCondition.LIGHT_CONDITION_HERO_STAR:
                    var heroData = GetMeta<HeroMeta>().GetHeroContainCfgID(cfg.HeroStarId);
                    // A hero the player does not own is treated as star level 0 and step 0, so a
                    // star requirement normally fails instead of throwing.
                    return HeroUtils.IsEnoughStar(cfg.HeroStar, heroData?.starLevel ?? 0, heroData?.starStep ?? 0);
                default:
                    return false;
            }
        }

        /// <summary>
        /// attrInfos is always set to null. The method returns true only if at least one owned
        /// sticker yields a non-empty affix dictionary. Example: owned stickers {5, 9} where only 9
        /// has affixes gives affixInfos with key 9 alone and returns true. With no owned stickers
        /// it returns false with an empty dictionary.
        /// </summary>
        public bool GetNumericData(out Dictionary<long, Dictionary<int, long>> affixInfos,
                out Dictionary<long, Dictionary<long, long>> attrInfos)
        {
            var size = HeroStickers.Count;
            affixInfos = new Dictionary<long, Dictionary<int, long>>(size);
            attrInfos = null;
            if (size == 0) return false;

            var containData = false;
            foreach (var stickerId in HeroStickers)
            {
                if (HeroStickerUtils.GetHeroStickerAffixInfos(stickerId, out var stickerAffixInfos)
                    && stickerAffixInfos.Count > 0)
                {
                    // A new dictionary is built from the returned one, so each entry handed to the
                    // caller is a separate instance.
                    affixInfos[stickerId] = new Dictionary<int, long>(stickerAffixInfos);
                    containData = true;
                }
            }

            return containData;
        }

        [MsgHandler(MsgScopeType.FRONT)]
        private void OnUpdateStickerBoardInfosAck(alteria.UpdateStickerBoardInfosAck ack)
        {
            // Failed acks are dropped silently: no data change, no tip and no event.
            if (ack.errCode != (int)ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            UIHelper.PopTips("Text_StickerBoardTip5");
            // The stored list is replaced wholesale by the server's list, not merged, before
            // listeners are notified.
            Data.stickerBoardInfos = ack.stickerBoardInfos;

            Event.FireEvent(TEventType.UpdateHeroStickerBoardInfos);
        }

        [MsgHandler(MsgScopeType.FRONT)]
        private void OnUnlockHeroStickerAck(alteria.UnlockHeroStickerAck ack)
        {
            if (ack.errCode != (int)ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            Data.AddHeroSticker(ack.heroStickerId);
            // Points are taken from the server's value in the ack, not incremented locally.
            Data.SetHeroStickerPoints(ack.heroStickerPoint);

            WndMgr.Show<UISuccessLight>(new UISuccessLightData() { stickerId = ack.heroStickerId });
            // Three red point types are refreshed because one unlock can change sticker, per-hero
            // and point-reward badges.
            Event.FireEvent(TEventType.HeroStickerUnlock, ack.heroStickerId, ack.heroStickerPoint);
            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroStickerUnlock);
            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroStickerHeroUnlock);
            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroStickerPoints);
        }

        [MsgHandler(MsgScopeType.FRONT)]
        private void OnReceiveHeroStickerPointRewardAck(alteria.ReceiveHeroStickerPointRewardAck ack)
        {
            if (ack.errCode != (int)ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The point total is not touched here; claiming a reward only marks its id as
            // received.
            Data.ReceivedHeroStickerPointReward(ack.heroStickerPointRewardId);
            Event.FireEvent(TEventType.HeroStickerReceivePointReward, ack.heroStickerPointRewardId);
            Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroStickerPoints);
        }

        /// <summary>
        /// 有效合法性检查
        /// </summary>
        public ErrorCode CheckCanReceiveHeroStickerPointReward(int heroStickerPointRewardId)
        {
            // The already-received check comes before the config lookup, so a claimed id reports
            // received even if its config is gone.
            if (CheckHasReceivedHeroStickerPointRewards(heroStickerPointRewardId))
            {
                return ErrCode.ErrCodeHeroStickerPointsRewardReceived;
            }

            var cfg = CLightPointsLevel.I(heroStickerPointRewardId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeHeroStickerPointsRewardCfgError;
            }

            // The reward is claimable when points are at least LevelPoints. Example: LevelPoints
            // 100 passes with 100 points and fails with 99.
            if (cfg.LevelPoints > HeroStickerPoints)
            {
                return ErrCode.ErrCodeHeroStickerPointsNotEnough;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode CheckCanUnlockHeroSticker(int heroStickerId)
        {
            if (HeroStickers.Contains(heroStickerId))
            {
                return ErrCode.ErrCodeHeroStickerIsUnlock;
            }

            var cfg = CHeroStickers.I(heroStickerId);
            if (cfg == null)
            {
                //配置错误
                return ErrCode.ErrCodeHeroStickerCfgNotFind;
            }

            //展示条件检查
            var errorCode = CheckCanShowHeroSticker(cfg);
            if (!errorCode)
            {
                return errorCode;
            }

            // A sticker whose light condition group has no entry needs nothing beyond the show
            // conditions.
            if (!CLightConditionGroup.Instance.Group2ItemIds.TryGetValue(cfg.LightCondition, out var lightConditionIds))
            {
                //不需要点亮
                return ErrCodeCommon.ErrCodeSuccess;
            }

            // Every light condition in the group must hold; the first failing one rejects the
            // unlock.
            foreach (var lightConditionId in lightConditionIds.Vals)
            {
                if (!CheckLightCondition(lightConditionId))
                {
                    return ErrCode.ErrCodeHeroStickerNotMatchLightRequirement;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        //检查贴纸是否满足展示条件
        public ErrorCode CheckCanShowHeroSticker(CHeroStickersCfg cfg)
        {
            // Owned stickers are checked first. This also means CheckCanUnlockHeroSticker never
            // reaches this line for them, since it rejects owned ids earlier.
            if (HeroStickers.Contains(cfg.ID))
            {
                //本地已解锁，直接过条件检查,保证来回周期性解锁条件后贴纸都能保持为解锁状态
                return ErrCodeCommon.ErrCodeSuccess;
            }

            if (!CShowConditionGroup.Instance.Group2IdList.TryGetValue(cfg.ShowGroup, out var showConditionIds))
            {
                //不需要检查展示条件
                return ErrCodeCommon.ErrCodeSuccess;
            }

            // Show conditions are combined with AND; the loop returns on the first one that fails.
            foreach (var showConditionId in showConditionIds.Vals)
            {
                var showConditionCfg = CShowConditionGroup.I(showConditionId);
                switch ((ShowConditionType)showConditionCfg.ConditionType)
                {
                    // NONE imposes no requirement and lets the loop continue.
                    case ShowConditionType.NONE:
                        break;
                    case ShowConditionType.TIME_CYCLE:
                        if (!GetMeta<TimeCycleMeta>().IsTimeCycleOpen(showConditionCfg.TimeCycleId))
                        {
                            return ErrCode.ErrCodeHeroStickerNotMatchShowRequirement;
                        }
                        break;
                    case ShowConditionType.PLAYER_LEVEL:
                        // A player level below the required value fails; an equal level passes.
                        if (G.Player.GetMeta<BasicMeta>().Level < showConditionCfg.PlayerLevel)
                        {
                            return ErrCode.ErrCodeHeroStickerNotMatchShowRequirement;
                        }
                        break;
                    case ShowConditionType.PRE_UNLOCK:
                        // The prerequisite sticker must already be in the local HeroStickers set.
                        if (!HeroStickers.Contains(showConditionCfg.PreHeroSticker))
                        {
                            return ErrCode.ErrCodeHeroStickerNotMatchShowRequirement;
                        }

                        break;
                    case ShowConditionType.HERO_STAR:
                    {
                        var heroData = GetMeta<HeroMeta>().GetHeroContainCfgID(showConditionCfg.HeroStarId);
                        if (!HeroUtils.IsEnoughStar(showConditionCfg.HeroStar, heroData?.starLevel ?? 0,
                            heroData?.starStep ?? 0))
                        {
                            return ErrCode.ErrCodeHeroStickerNotMatchShowRequirement;
                        }

                        break;
                    }
                    case ShowConditionType.ACT_CONTAIN:
                    {
                        var activityMeta = GetMeta<ActivityMeta>();
                        // One activity config id can map to several activity ids; the condition
                        // passes if any one of them is open.
                        if (!activityMeta.GetActivityIdsByCfgID(showConditionCfg.ActivityId)
                                .Any(activityId => activityMeta.CheckIsActivityOpen(activityId)))
                        {
                            return ErrCode.ErrCodeHeroStickerNotMatchShowRequirement;
                        }

                        break;
                    }

                    case ShowConditionType.PRE_STICKER_HERO:
                    case ShowConditionType.PRE_STICKER_SPECIFY_HERO:
                    {
                        var heroMeta = GetMeta<HeroMeta>();
                        // Passes if the player owns any listed hero. An empty HeroUnlock list
                        // fails, because Any on an empty sequence is false.
                        if (!showConditionCfg.HeroUnlock.Any(heroId => heroMeta.IsHaveHero(heroId)))
                        {
                            return ErrCode.ErrCodeHeroStickerNotMatchShowRequirement;
                        }

                        break;
                    }

                    // An unrecognised condition type rejects the sticker with a config error
                    // rather than being skipped.
                    default:
                        return ErrCode.ErrCodeHeroStickerCfgError;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
    }
}
