/*
 * Manages hero favor and gifts: which gifts each hero has received, which favor, story and
 * group-favor rewards are claimed, and the give and claim requests. giftItemIDs on each hero maps
 * an item config id to the highest quality given, and an item id packs a config id with a quality
 * through ItemUtils. A claimed state is kept either per level in a map or, once a cumulative level
 * is stored, by that single level; the claim acks set it and clear the map. Requests validate
 * locally and send; acks update Data and fire events.
 */
namespace Logic
{
    using alteria;
    using System.Collections.Generic;
    using System.Linq;
    using GameCommon;
    using GameCommon.Cfg;
    using UI;
    using Game.Extensions;
    using GameEvent;
    using Red;
    using GameCommon.Const;

    public sealed partial class HeroMeta
    {
        #region 数据接口
        // 计算可赠送礼物时使用的临时列表
        private List<long> mHeroTempCalculate = new List<long>(32);

        //组好感总等级
        public int TotalFavorLevel => Data.totalFavorLevel;
        //已经领取组好感礼包
        public int ReceivedTotalFavorCfgLevel => Data.receivedTotalFavorCfgLevel;
        //是否有组好感总等级奖励
        public bool HaveTotalFavorLevelReward => Data.haveTotalFavorLevelReward;
        //组好感等级奖励
        public Dictionary<int, bool> TotalFavorLevelRewards => Data.totalFavorLevelRewards;

        /// <summary>
        /// 是否领取了指定组总好感等级奖励
        /// </summary>
        public bool IsGainHeroTotalFavorLevelReward(int totalFavorLevel)
        {
            // A positive receivedTotalFavorCfgLevel replaces the per-level map: with 5 stored,
            // levels 1 to 5 count as claimed and 6 does not. At 0 the totalFavorLevelRewards map
            // decides, defaulting to false.
            if (Data.receivedTotalFavorCfgLevel > 0)
            {
                return Data.receivedTotalFavorCfgLevel >= totalFavorLevel;
            }
            return Data.totalFavorLevelRewards.GetValueOrDefault(totalFavorLevel);
        }

        //领取故事界面奖励的条件判断
        public ErrorCode CheckCanGainHeroStoryReward(int heroCfgID, int favorLevel)
        {
            HeroData hd = GetHeroWithCfgID(heroCfgID);
            if (hd == null)
                return ErrCode.ErrCodeHeroNotExist;

            if (hd.favorLevel < favorLevel)
                return ErrCode.ErrCodeHeroFavorLevelNotEnough;

            //已经领取了好感礼包
            var heroStoryInfo = Data.GetHeroStoryInfo(heroCfgID);
            bool haveGained = heroStoryInfo.levelRewards.GetValueOrDefault(favorLevel);

            if (haveGained)
                return ErrCode.ErrCodeHeroFavorLevelRewardAlreadyGet;

            return ErrCodeCommon.ErrCodeSuccess;
        }

        // 是否已经领取了故事好感度奖励
        public bool IsGainHeroStoryReward(int heroCfgID, int favorLevel)
        {
            var heroStoryInfo = Data.GetHeroStoryInfo(heroCfgID);
            if (heroStoryInfo.levelRewards.GetValueOrDefault(favorLevel))
            {
                return true;
            }
            return false;
        }

        public bool IsIsHeroGiftAlreadyGiveByHeroCfgID(int heroCfgID, long giftItemID)
        {
            HeroData heroData = GetHeroWithCfgID(heroCfgID);
            if (heroData == null)
                return false;
            return IsHeroGiftAlreadyGive(heroData.id, giftItemID);
        }

        // 检查赠送某个礼物是否已经赠送过，quality就是不能赠送该品质礼物
        public bool IsHeroGiftAlreadyGive(long heroID, long giftItemID)
        {
            HeroData heroData = GetHeroWithID(heroID);
            if (heroData == null)
                return false;

            // The gift id splits into a config id and a quality. If the hero's entry for that
            // config is 2, a gift of quality 2 or lower counts as already given and quality 3 does
            // not; a missing entry reads as 0.
            int giftItemCfgID = ItemUtils.GetItemCfgID(giftItemID);
            ItemQualityType quality = ItemUtils.GetItemQualityType(giftItemID);

            // 获取该物品的品质类型
            if (heroData.giftItemIDs.GetValueOrDefault(giftItemCfgID) >= (int)quality)
                return true;

            return false;
        }

        public int GetHeroGiftItemQuality(int heroCfgID, int itemCfgID)
        {
            HeroData heroData = GetHeroWithCfgID(heroCfgID);
            if (heroData == null)
                return 0;
            // Returns the highest quality given for this item config, or 0 if none was given or
            // the hero is not owned.
            return heroData.giftItemIDs.GetValueOrDefault(itemCfgID);
        }

        #endregion
        #region 请求
        //赠送将领
        public ErrorCode GiveHeroGift(int heroCfgID, long giftItemID)
        {
            // Checks inline in this order: hero found by cfg id, quality not already given, then
            // one unit of the exact item id in storage, with the obtain prompt allowed.
            HeroData heroData = Data.GetHeroWithCfgID(heroCfgID);
            if (heroData == null)
                return ErrCode.ErrCodeHeroCfgNotFound;

            //检查是否已经赠送该物品
            int itemCfgID = ItemUtils.GetItemCfgID(giftItemID);
            ItemQualityType quality = ItemUtils.GetItemQualityType(giftItemID);

            // 获取该物品的品质类型
            if (heroData.giftItemIDs.GetValueOrDefault(itemCfgID) >= (int)quality)
                return ErrCode.ErrCodeHeroGiftAlreadyGive;

            //检测资源是否足够
            var errCode = this.GetMeta<StorageMeta>().CheckItemEnoughByID(giftItemID, 1, true);
            if (!errCode)
            {
                return errCode;
            }


            HeroGiftGiveItemReq msg = new()
            {
                heroID = heroData.id,
                giftItemID = giftItemID,
            };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        //领取天赋召唤员 好感等级奖励请求 检查函数
        public ErrorCode CheckCanGainHeroFavorLevelReward(int heroCfgID, int favorLevel)
        {
            HeroData hd = GetHeroWithCfgID(heroCfgID);
            if (hd == null)
                return ErrCode.ErrCodeHeroCfgNotFound;

            if (hd.favorLevel < favorLevel)
                return ErrCode.ErrCodeHeroFavorLevelNotEnough;

            //已经领取了好感礼包
            if (hd.receivedFavorLevel > 0)
            {
                if (hd.receivedFavorLevel >= favorLevel)
                    return ErrCode.ErrCodeHeroFavorLevelRewardAlreadyGet;
            }
            else if (hd.favorLevelRewards.GetValueOrDefault(favorLevel))
            {
                return ErrCode.ErrCodeHeroFavorLevelRewardAlreadyGet;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        //领取天赋召唤员 好感等级奖励 
        public ErrorCode GainHeroFavorLevelReward(int heroCfgID, int favorLevel)
        {
            var errCode = CheckCanGainHeroFavorLevelReward(heroCfgID, favorLevel);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
                return errCode;

            HeroFavorLevelRewardReq req = new() { heroCfgID = heroCfgID, favorLevel = favorLevel };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        //领取天赋召唤员 故事等级奖励
        public ErrorCode GainHeroStoryReward(int heroCfgID, int favorLevel)
        {
            var errCode = CheckCanGainHeroStoryReward(heroCfgID, favorLevel);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
                return errCode;

            HeroStoryRewardReq req = new() { heroCfgID = heroCfgID, favorLevel = favorLevel };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }


        //领取天赋召唤员 组好感等级奖励
        public ErrorCode CheckCanGainHeroTotalFavorLevelReward(int totalFavorLevel)
        {
            // totalFavorLevel is a CHeroFavorAll config key; the player's group favor total must
            // reach that config's AllFavorLevel before the claimed state is checked.
            var favorCfg = CHeroFavorAll.I(totalFavorLevel);
            if (favorCfg == null)
                return ErrCode.ErrCodeHeroFavorAllLevelCfgNotFound;

            if (Data.totalFavorLevel < favorCfg.AllFavorLevel)
                return ErrCode.ErrCodeHeroTotalFavorNotEnough;

            //已经领取了总等级职责的奖励
            if (Data.receivedTotalFavorCfgLevel > 0)
            {
                if (Data.receivedTotalFavorCfgLevel >= totalFavorLevel)
                    return ErrCode.ErrCodeHeroTotalFavorLevelRewardAlreadyGet;
            }
            else if (Data.totalFavorLevelRewards.GetValueOrDefault(totalFavorLevel))
            {
                return ErrCode.ErrCodeHeroTotalFavorLevelRewardAlreadyGet;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        //领取天赋召唤员 组好感等级奖励
        public ErrorCode GainHeroTotalFavorLevelReward(int totalFavorLevel)
        {
            var errCode = CheckCanGainHeroTotalFavorLevelReward(totalFavorLevel);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
                return errCode;

            HeroTotalFavorLevelRewardReq req = new() { totalFavorLevel = totalFavorLevel };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        // 获取将领的全部可赠送的礼物
        private void GetAllGiftItemCfgIDs(int heroCfgID, System.Action<int> func)
        {
            // 获取武将配置的礼物
            CHeroCfg heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return;
            }
            // Walks the hero config's GiftList to blueprint types, each type's blueprint ids, and
            // each blueprint's ItemLink, passing that to func; a missing config at any step is
            // skipped silently.
            foreach (var giftItemTypeID in heroCfg.GiftList)
            {
                // 每种礼物
                CBlueprintsTypeCfg itemTypeCfg = CBlueprintsType.I(giftItemTypeID);
                if (itemTypeCfg != null)
                {
                    foreach (var blueprintID in itemTypeCfg.BPIDs)
                    {
                        CBlueprintsCfg blueprintCfg = CBlueprints.I(blueprintID);
                        if (blueprintCfg != null)
                        {
                            func?.Invoke(blueprintCfg.ItemLink);
                        }
                    }
                }
            }
        }

        // 根据英雄cfg id 获取其所有能赠送的礼物地道id
        public List<long> GetAllGiveGiftItemIDs(int heroCfgID)
        {
            // Lists every gift item id the hero accepts, one per quality in HeroGiftQualityTypes,
            // regardless of what has already been given.
            List<long> itemIDs = new List<long>();
            GetAllGiftItemCfgIDs(heroCfgID, (int itemCfgID) =>
            {
                foreach (var item in HeroConst.HeroGiftQualityTypes)
                {
                    var itemID = ItemUtils.NewItemID(itemCfgID, (int)item);
                    itemIDs.Add(itemID);
                }
            });
            return itemIDs;
        }

        // 根据英雄cfg id 获取其所能赠送的礼物地道id
        public void GetAllCanGiveGiftItemIDs(int heroCfgID, List<long> itemIDs)
        {
            // itemIDs is cleared and refilled. Inside the callback each quality above what was
            // already given is kept: with qualities 1, 2 and 3 configured and 2 already given,
            // only quality 3 is added.
            if (itemIDs == null)
                return;
            itemIDs.Clear();
            HeroData heroData = GetHeroWithCfgID(heroCfgID);
            GetAllGiftItemCfgIDs(heroCfgID, (int itemCfgID) =>
            {
                foreach (var quality in HeroConst.HeroGiftQualityTypes)
                {
                    int curGiftLevel = heroData.giftItemIDs.GetValueOrDefault(itemCfgID);
                    // 该将领还没赠送过该物品
                    if (curGiftLevel < (int)quality)
                    {
                        var itemID = ItemUtils.NewItemID(itemCfgID, (int)quality);
                        itemIDs.Add(itemID);
                    }
                }
            });
        }
        public void GetAllHaveAndCanGiveGiftItemIDs(int heroCfgID, List<long> itemIDs)
        {
            // Narrows the can-give list to gifts with at least one unit in storage, through the
            // shared scratch list; the output list is cleared first.
            GetAllCanGiveGiftItemIDs(heroCfgID, mHeroTempCalculate);
            itemIDs.Clear();
            var storageMeta = this.GetMeta<StorageMeta>();
            foreach (var item in mHeroTempCalculate)
            {
                if (storageMeta.CheckItemEnoughByID(item, 1, showObtain: false))
                {
                    itemIDs.Add(item);
                }
            }
        }
        public int GetAllHaveAndCanGiveGiftNumByHeroID(long heroID)
        {
            var heroData = GetHeroWithID(heroID);
            if(heroData!=null)
                return GetAllHaveAndCanGiveGiftNum(heroData.cfgID);
            return 0;
        }

        public int GetAllHaveAndCanGiveGiftNum(int heroCfgID)
        {
            GetAllCanGiveGiftItemIDs(heroCfgID, mHeroTempCalculate);
            var storageMeta = this.GetMeta<StorageMeta>();
            // Same filter as GetAllHaveAndCanGiveGiftItemIDs, counted without building a list;
            // RedPointHeroGift uses it for every owned hero.
            return mHeroTempCalculate.Count(itemID => storageMeta.CheckItemEnoughByID(itemID, 1, showObtain: false));
        }
        // 根据礼物获取能赠送的将领
        public List<int> GetAllCanGiveGiftHeroCfgIDs(long itemID)
        {
            HashSet<int> heroCfgIds = new HashSet<int>();

            ItemQualityType quality = ItemUtils.GetItemQualityType(itemID);
            int itemCfgID = ItemUtils.GetItemCfgID(itemID);

            // 物品
            CBlueprintsCfg itemCfg = CBlueprints.I(itemCfgID);
            // Heroes for this gift come from CHero's GiftTypeHeroIDs index on the blueprint's
            // Type. Only owned heroes whose given quality is below this item's quality are kept,
            // and the HashSet drops repeats.
            if (itemCfg != null && CHero.Instance.GiftTypeHeroIDs.TryGetValue(itemCfg.Type, out var heroIds))
            {
                // 可以赠送该礼物的数量
                foreach (var id in heroIds.Vals)
                {
                    HeroData hd = GetHeroWithCfgID(id);
                    if (hd != null)
                    {
                        var curGiftLevel = GetHeroGiftItemQuality(id, itemCfgID);
                        // 该将领还没赠送过该物品
                        if (curGiftLevel < (int)quality)
                        {
                            heroCfgIds.Add(hd.cfgID);
                        }
                    }
                }
            }
            return heroCfgIds.ToList();
        }

        public int GetHeroGiftPower(long heroID)
        {
            var heroData = GetHeroWithID(heroID);
            if (heroData == null)
                return 0;

            return GetHeroGiftPowerByHeroData(heroData);
        }

        public int GetHeroGiftPowerByHeroCfgID(int heroCfgID)
        {
            var heroData = GetHeroWithCfgID(heroCfgID);
            if (heroData == null)
                return 0;
            return GetHeroGiftPowerByHeroData(heroData);
        }

        private int GetHeroGiftPowerByHeroData(HeroData heroData)
        {
            // Power is the sum, over each gifted item config, of the gift exp of that item at its
            // highest given quality; lower qualities given earlier add nothing. A hero with no
            // gifts gives 0.
            int power = 0;
            var giftItemIDs = heroData.giftItemIDs;
            foreach (var itemCfgID in giftItemIDs.Keys)
            {
                // 得到礼物的经验
                var itemID = ItemUtils.NewItemID(itemCfgID, giftItemIDs.GetValueOrDefault(itemCfgID));
                power += ItemUtils.GetItemGiftExp(itemID);
            }

            return power;
        }
        #endregion

        //赠送将领回应
        [MsgHandler(MsgScopeType.Player)]
        private void OnHeroGiftGiveItemAck(HeroGiftGiveItemAck ack)
        {
            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                // On success the group favor total and the hero's favor exp and level come from
                // the ack; Data.UpdateData and heroData.UpdateData run before the numeric
                // recompute.
                Data.totalFavorLevel = ack.totalFavorLevel;
                Data.UpdateData();
                HeroData heroData = GetHeroWithID(ack.heroID);
                heroData.favorExp = ack.favorExp;
                heroData.favorLevel = ack.favorLevel;

                // 设置礼物额
                if (ack.giftItemID > 0)
                {
                    // A giftItemID of 0 or less updates favor without recording a gift quality.
                    int itemCfgIDType = ItemUtils.GetItemCfgID(ack.giftItemID);
                    ItemQualityType quality = ItemUtils.GetItemQualityType(ack.giftItemID);
                    heroData.giftItemIDs[itemCfgIDType] = (int)quality;
                }
                heroData.UpdateData();
                UpdateHeroNumeric(heroData);
            }

            // These events fire whether or not the give succeeded; listeners read the error code.
            EventMgr.I.FireEvent(TEventType.HeroGiftGive, (ErrorCode)ack.errCode, ack.heroID, ack.giftItemID);

            // 下一个界面才检查红点情况
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroGiftGive);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroGift);
        }

        //领取天赋召唤员 好感等级奖励回应
        [MsgHandler(MsgScopeType.Player)]
        void OnHeroFavorLevelRewardAck(HeroFavorLevelRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            // The ack's level becomes receivedFavorLevel and the per-level map is cleared, so
            // later checks use the single level.
            HeroData heroData = GetHeroWithCfgID(ack.heroCfgID);
            //相关的引导完成了 清空数据 设置所有奖励都领取的状态
            heroData.favorLevelRewards.Clear();
            heroData.receivedFavorLevel = ack.favorLevel;
            heroData.UpdateData();
            UpdateHeroNumeric(heroData);
            EventMgr.I.FireEvent(TEventType.HeroFavorLevelReward, ack.heroCfgID, ack.favorLevel);

            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroGiftFavor);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroGift);
        }

        /// <summary>
        /// 领取天赋召唤员故事等级奖励回应
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        void OnHeroStoryRewardAck(HeroStoryRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            var heroStoryInfo = Data.GetHeroStoryInfo(ack.heroCfgID);
            heroStoryInfo.levelRewards[ack.favorLevel] = true;
            EventMgr.I.FireEvent(TEventType.HeroStoryReward, ack.heroCfgID, ack.favorLevel);

            //有领取的奖励 
            int idx = GameCommon.Cfg.CConstCfg.Instance.HeroStoryUnlock.IndexOf(ack.favorLevel);
            // The shown reward is found by position: the index of favorLevel in HeroStoryUnlock
            // selects the amount in HeroStoryReward. With an unlock list of [2, 5, 8], level 5
            // gives index 1; a level not listed gives -1 and no window.
            if (idx >= 0 && idx < GameCommon.Cfg.CConstCfg.Instance.HeroStoryUnlock.Count)
            {
                int rewardValue = GameCommon.Cfg.CConstCfg.Instance.HeroStoryReward[idx];
                List<EndowItemData> endowItemList = new();
                EndowItemData endowItemData;
                endowItemData = new EndowItemData()
                {
                    itemType = 1,
                    itemID = 1002,
                    num = rewardValue,
                };
                endowItemList.Add(endowItemData);

                UIItemReceiveData data = new()
                {
                    source = UIItemReceiveData.Source.HeroStory,
                    items = endowItemList,
                };
                WndMgr.Push<UIItemReceive>(data);
            }

            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroStory);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroGiftTotalFavorAndStory);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroGift);
        }

        //领取天赋召唤员 组好感等级奖励回应
        [MsgHandler(MsgScopeType.Player)]
        void OnHeroTotalFavorLevelRewardAck(HeroTotalFavorLevelRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            // Same switch as the per-hero favor ack: the map is cleared and the cumulative claimed
            // level is stored.
            Data.totalFavorLevelRewards.Clear();
            Data.receivedTotalFavorCfgLevel = ack.totalFavorLevel;
            Data.UpdateData();

            EventMgr.I.FireEvent(TEventType.HeroTotalFavorLevelReward, ack.totalFavorLevel);

            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroGiftTotalFavor);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroGiftTotalFavorAndStory);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroGift);
        }
    }
}
