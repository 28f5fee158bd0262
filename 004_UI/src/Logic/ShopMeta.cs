/*
 * Keeps the client-side shop state for a player and answers the UI's questions about it: which
 * shop groups and shops are open, which items a shop lists, how many of an item can still be
 * bought, and whether red points should show. Purchases and piece exchanges are checked locally,
 * with CheckBuyItemLimit and the per-type exchange checks, and then sent as requests. The results
 * come back through message handlers that overwrite the stored per-item purchase data and fire
 * events for the UI. Server notifications also update shop pay points and shop start and end
 * times, which CheckShopOpen reads. A separate in-memory map marks shop items as new for red
 * points: items visible at login are seeded as not new, items that become visible on level-up are
 * flagged new, and reading a shop type clears its flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Red;
using UI;
using Utils;

namespace Logic
{
    /// <summary>
    /// Player meta module for shops. Data carries the server-fed purchase counts, pay points and
    /// shop unlock times, while the two fields at the end hold client-only red point state.
    /// </summary>
    [GameCommon.Name("shop")]
    public class ShopMeta : PlayerMetaBase<DataModel.ShopItemData>
    {
        //商店消耗点数
        public long GetShopPayPoint(int shopId)
        {
            // Shops with no recorded points report 0. The key is the shop type used by shop items,
            // as CheckBuyItemLimit passes cfgShopItem.ShopType here.
            return Data.shopPayPoints.GetValueOrDefault(shopId, 0);
        }

        public override void OnPostInit()
        {
            base.OnPostInit();

            // Seeding runs before the level-up handler is registered, so every item visible at
            // login starts as not new and only later level-ups can flag items.
            DealNewShopItem();

            // Each registration passes this as owner, which lets OnDestroy drop all four with one
            // UnregisterEvent call.
            EventMgr.I.RegisterEvent<int, int>(TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
            EventMgr.I.RegisterEvent<int>(TEventType.ReadNewShopItem, OnReadNewShopItem, this);
            EventMgr.I.RegisterEvent<int, int, long, long>(TEventType.OnTimeCycleStart, OnTimeCycleStart, this);
            EventMgr.I.RegisterEvent<int, int, long>(TEventType.OnTimeCycleEnd, OnTimeCycleEnd, this);
        }

        private void OnReadNewShopItem(int shopTypeID)
        {
            ReadNewShopItem(shopTypeID);

            // Red point listeners recompute after the flags for this shop type are cleared, so the
            // ShopItem badge drops right away.
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ShopItem);
        }

        public override void OnDestroy()
        {
            // Removes every handler registered with this owner in OnPostInit.
            EventMgr.I.UnregisterEvent(this);

            base.OnDestroy();
        }

        // 检测是否红点
        public bool CheckCanShowRedPoint(int shopGroupID)
        {
            // The read set lives only in memory, so a group marked read stays quiet until this
            // meta instance is recreated.
            if (mReadShopGroupIDs.Contains(shopGroupID)) //已经读过的
                return false;
            CShopGroupCfgCfg shopGroupCfgCfg = CShopGroupCfg.I(shopGroupID);
            // A missing config, or a RedPoint flag of false, means the group never shows a red
            // point.
            if (shopGroupCfgCfg == null || !shopGroupCfgCfg.RedPoint)
                return false;
            //如果当前商店组不是开启的直接跳过
            if (!CheckShopGroupOpen(shopGroupID))
                return false;

            // The badge shows when the player holds at least one unit of any TopResource item. An
            // empty TopResource list yields false.
            StorageMeta storageMeta = GetMeta<StorageMeta>();
            foreach (var itemId in shopGroupCfgCfg.TopResource)
            {
                if ((bool)storageMeta.CheckItemEnough(itemId, 1, null, false))
                    return true;
            }

            return false;
        }

        // 已读红点
        public void ReadShopRedPoint(int shopID)
        {
            // Adding an ID that is already present changes nothing in the HashSet. The ID is later
            // matched by CheckCanShowRedPoint, and only the GemsShop red point is refreshed here.
            mReadShopGroupIDs.Add(shopID);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.GemsShop);
        }


        //============================检查商店【是否开1启】开始  start=================
        //============================检查商店【是否开1启】开始  start=================
        //============================检查商店【是否开1启】开始  start=================
        //商店是否开启
        public bool CheckShopGroupLegalByShopId(int shopId)
        {
            // The argument is a shop type key. ShopItemType2ShopID maps it to its group, and an
            // unmapped type counts as not legal.
            if (!CShopGroupCfg.Instance.ShopItemType2ShopID.TryGetValue(shopId,out int shopGroupId)) return false;
            return CheckShopGroupLegal(shopGroupId);
        }
        public bool CheckShopGroupLegal(int shopGroupId)
        {
            // A group is legal when its config exists and, if UnlockID is nonzero, that function
            // unlock has been reached. An UnlockID of 0 means there is no unlock requirement.
            CShopGroupCfgCfg cfgShopGroupCfg = CShopGroupCfg.I(shopGroupId);
            if (cfgShopGroupCfg == null)
            {
                return false;
            }

            if (cfgShopGroupCfg.UnlockID != 0 &&
                !GetMeta<FunctionUnlockMeta>().IsUnlock(cfgShopGroupCfg.UnlockID))
            {
                return false;
            }
            return true;
        }
        // ----------验证专属
        // 是否能够打开，受商店时间限制
        public bool CheckShopOpen(int shopId, bool checkGroupLegal = true)
        {
            // Callers that already checked the group pass false to skip the repeat check. The
            // branches are tried in order and the first matching shop category decides; a shop
            // matching none is closed.
            if (checkGroupLegal && !CheckShopGroupLegalByShopId(shopId)) return false;
            if (Utils.ShopUtils.IsNomalShowShop(shopId))//普通商店
            {
                return true;
            }
            if (Utils.ShopUtils.IsLimitShop(shopId))//限时商店
            {
                long nowTime = GameTime.Time;
                // Both bounds are inclusive: with start 1000 and end 2000, the times 1000 and 2000
                // both count as open.
                return nowTime >= Data.GetUnlockShopStartTime(shopId) &&
                       nowTime <= Data.GetUnlockShopEndTime(shopId);
            }
            if (Utils.ShopUtils.IsArenaShop(shopId))//竞技场商店
            {
                // Open only when the group ID that ArenaUtils derives from the current season
                // number equals this shop's mapped group. An unmapped shop yields -1.
                return ArenaUtils.GetArenaShopGroupId(GetMeta<ArenaMeta>().SeasonNum) == CShopGroupCfg.Instance.ShopItemType2ShopID.GetValueOrDefault(shopId, -1);
            }

            if (Utils.ShopUtils.IsLimitAndNoEndShop(shopId)) //限时不限结束时间商店
            {
                long nowTime = GameTime.Time;

                // There is no end bound: once the start time is reached, the shop stays open.
                return nowTime >= Data.GetUnlockShopStartTime(shopId);
            }

            return false;
        }

        public bool CheckShopGroupOpen(int shopGroupId)
        {
            // Group legality is checked once here, which is why each child shop below is tested
            // with checkGroupLegal set to false.
            if (!CheckShopGroupLegal(shopGroupId)) return false;

            CShopGroupCfgCfg cfgShopGroupCfg = CShopGroupCfg.I(shopGroupId);
            if (cfgShopGroupCfg == null)
            {
                return false;
            }

            //验证子类有没有打开
            foreach (var shopId in cfgShopGroupCfg.Content)
            {
                if (CheckShopOpen(shopId, false)) return true; //只有一个子类打开，就可以了
            }
            // An empty Content list, or one where every child shop is closed, leaves the group
            // closed.
            return false;
        }
        public (long startTime, long endTime) GetUnlockShopStartTimeAndEndTime(int shopID)
        {
            // Both values come straight from Data, and no open check is applied.
            return (Data.GetUnlockShopStartTime(shopID),Data.GetUnlockShopEndTime(shopID));
        }
        public long GetUnlockShopEndTime(int shopID, long defaultValue = long.MaxValue)
        {
            return Data.GetUnlockShopEndTime(shopID, defaultValue);
        }
        //============================检查商店【是否开1启】结束  end=================
        //============================检查商店【是否开1启】结束  end=================
        //============================检查商店【是否开1启】结束  end=================

        //===============处理新商品，for redpoint start============================
        public int NewShopItemCount
        {
            get
            {
                // mNewShopItemIDs maps shop type to (shop item ID → isNew). This sums the true
                // flags across every shop type; for example, two types with 3 and 1 new items give
                // 4.
                var newShopItemCount = 0;
                foreach (var entry in mNewShopItemIDs)
                {
                    newShopItemCount += entry.Value.Count(p => p.Value);
                }
                return newShopItemCount;
            }
        }

        public int NewShopItemCountByType(int shopType)
        {
            // Shop types never seeded by DealNewShopItem or by a level-up report 0.
            if (!mNewShopItemIDs.TryGetValue(shopType, out var shopItemIDs))
                return 0;

            return shopItemIDs.Count(p => p.Value);

        }

        public bool IsShopItemNew(int shopType, int shopItemID)
        {
            if (!mNewShopItemIDs.TryGetValue(shopType, out var shopItemIDs))
                return false;

            // Items unknown to the map, or seen at login, report false.
            return shopItemIDs.TryGetValue(shopItemID, out var isNew) && isNew;
        }

        public void ReadNewShopItem(int shopType)
        {
            if (mNewShopItemIDs.TryGetValue(shopType, out var shopItemIDs))
            {
                // The keys are copied to a list first, so no value is written while the
                // dictionary's own key collection is being enumerated, which older Dictionary
                // implementations reject. Entries stay in the map as false, so later level-ups
                // never flag them new again.
                foreach (var shopItemID in new List<int>(shopItemIDs.Keys))
                {
                    shopItemIDs[shopItemID] = false;
                }
            }
        }
        //===============处理新商品，for redpoint end============================

        public int GetShopItemRemainBuyNum(int shopItemID)
        {
            // Unknown config gives 0 remaining, and a Limit of 0 means unlimited and returns the
            // sentinel 999999. Otherwise, for example, a Limit of 5 with 2 bought gives 3.
            CShopItemCfgCfg shopItemCfg = CShopItemCfg.I(shopItemID);
            if (shopItemCfg == null)
                return 0;

            if (shopItemCfg.Limit == 0)
                return 999999;

            ShopItemUnitData unitData = GetShopItemUnitData(shopItemID);
            return shopItemCfg.Limit - unitData.buyNum;
        }

        public ShopItemUnitData GetShopItemUnitData(int shopItemID)
        {
            // A missing entry yields a fresh zero-count object that is not stored in Data, so
            // changes to it are not kept. Only the server message handlers insert entries.
            if (!Data.shopItemUnitDatas.TryGetValue(shopItemID, out ShopItemUnitData unitData))
            {
                unitData = new ShopItemUnitData {shopItemID = shopItemID, buyNum = 0};
            }

            return unitData;
        }

        public void ResetShopItemUnitData(int shopItemID)
        {
            // Only entries already in Data are reset; an item never bought has no entry.
            if (Data.shopItemUnitDatas.TryGetValue(shopItemID, out ShopItemUnitData unitData))
            {
                unitData.buyNum = 0;
            }
        }

        // =============================检查商品是否可以被展示出来 start==================
        // =============================检查商品是否可以被展示出来 start==================
        // =============================检查商品是否可以被展示出来 start==================
        //检查当前商品是否在这个商店里面显示
        public bool CheckItemIsShowInTypeShop(int shopType, int shopItemCfgID)
        {
            // Rebuilds the whole legal list on each call, so the cost grows with the shop's item
            // count.
            return GetShopTypeLegalItemIDs(shopType).Contains(shopItemCfgID);
        }
        public List<int> GetShopTypeItemIDs(int shopType)
        {
            // Every level bracket whose key is at or below the player level contributes all its
            // IDs. With brackets at 1 and 10 and a player at level 5, only the level-1 items are
            // listed. AddRange keeps duplicates across brackets, and an unknown shop type yields
            // an empty list.
            int playerLevel = GetMeta<BasicMeta>().Level;

            List<int> itemIDs = new List<int>();
            if (CShopItemCfg.Instance.ShopTypeInfos.TryGetValue(shopType, out var shopInfos))
            {
                foreach (var shopInfo in shopInfos.LevelShowIDs)
                {
                    //如果展示等级捡出来的话，全部都展示
                    if (shopInfo.Key <= playerLevel)
                    {
                        itemIDs.AddRange(shopInfo.Value.Vals);
                    }
                }
            }

            return itemIDs;
        }
        //商品是否展示出来
        public List<int> GetShopTypeLegalItemIDs(int shopType)
        {
            // Filters the level-visible items by each item's ShowType. Items without config are
            // dropped, and show types not handled below are always listed.
            var findItemIDs = GetShopTypeItemIDs(shopType);

            List<int> legalItemIDs = new List<int>();

            foreach (var shopItemID in findItemIDs)
            {
                CShopItemCfgCfg cfg = CShopItemCfg.I(shopItemID);
                if (cfg == null)
                {
                    continue;
                }
                //判断没有显示类型，或者不显示的话 直接加进去
                switch ((ShopItemShowType)cfg.ShowType)
                {
                    case ShopItemShowType.PreBuy:
                    {
                        //前置商品没有出现
                        var temp = GetShopItemUnitData(cfg.ShowValue);
                        // ShowValue holds the prerequisite shop item ID. The item is listed only
                        // once that ID is in Data's purchased set, which the purchase handlers
                        // fill.
                        if (!Data.CheckPurchasedShopItemId(temp.shopItemID))
                        {
                            continue;
                        }

                        legalItemIDs.Add(shopItemID);
                        break;
                    }
                    case ShopItemShowType.FinishTask:
                    {
                        // ShowValue is a task config ID, checked through FunctionUnlockMeta.
                        if (!IsTaskCompleted(cfg.ShowValue))
                            continue;
                        legalItemIDs.Add(shopItemID);
                        break;
                    }
                    case ShopItemShowType.TimeCycle:
                    {
                        int timeCycleID = cfg.ShowValue;
                        // ShowValue is a time cycle ID, and the item is listed only while that
                        // cycle is open.
                        if (!GetMeta<TimeCycleMeta>().IsTimeCycleOpen(timeCycleID,0))
                        {
                            continue;
                        }
                        legalItemIDs.Add(shopItemID);
                        break;
                    }
                    //当前赛季之前的不显示
                    case ShopItemShowType.KvkSeasonSequence:
                        // Listed only when ShowValue is below the current season sequence. With
                        // the sequence at 4, an item with ShowValue 3 appears and one with 4 or 5
                        // is hidden.
                        if (cfg.ShowValue >= GetMeta<ExpdMeta>().ExpdSeasonSequence)
                        {
                            continue;
                        }
                        else
                        {
                            legalItemIDs.Add(shopItemID);
                        }
                        break;
                    default:
                        legalItemIDs.Add(shopItemID);
                        break;
                }
            }
            return legalItemIDs;
        }
        // =============================检查商品是否可以被展示出来 end==================
        // =============================检查商品是否可以被展示出来 end==================
        // =============================检查商品是否可以被展示出来 end==================

        public long GetShopRefreshTime(int shopCfgID)
        {
            // No config, or a RefreshType of 0, gives 0, meaning there is no refresh time.
            var shopCfg = CShopCfg.I(shopCfgID);
            if (shopCfg == null || shopCfg.RefreshType == 0) return 0;

            //珍藏商店只记录了刷新时间
            if (shopCfg.RefreshType == (int) GameCommon.Const.ShopRefreshType.TimeLimit) return Data.GetUnlockShopEndTime(shopCfgID);

            //特殊商店
            if (ShopConst.ShopRefreshType2ClockID.TryGetValue(shopCfg.RefreshType, out var id))
            {
                // Refresh types that map to a clock return that clock's next fire time; unmapped
                // types fall through to 0. TimeLimit shops return the stored end time above
                // instead.
                return ClockManager.Instance.GetNextFireTime(id, null, true);
            }

            return 0;
        }

        /// <summary>
        /// 购买并使用商店物品
        /// </summary>
        /// <param name="shopItemID">商店物品CfgID</param>
        /// <param name="buyNum">购买数量</param>
        /// <param name="targetType">使用目标类型:玩家,舰船</param>
        /// <param name="targetID">使用目标ID，玩家是0，舰船为实际使用的舰船ID</param>
        /// <param name="extraInfo">使用物品额外参数</param>
        /// <returns></returns>
        public ErrorCode BuyAndUseItem(int shopItemID, int buyNum, UseItemTargetType targetType, long targetID, UseItemExtraInfo extraInfo = null)
        {
            // Wraps the use target into a ShopItemUseInfo, so BuyItem also runs the can-use check
            // and the use info travels with the same buy request.
            ShopItemUseInfo shopItemUseInfo = new ShopItemUseInfo()
            {
                useTarget = targetType,
                targetID = targetID,
                extraInfo = extraInfo
            };

            return BuyItem(shopItemID, buyNum, shopItemUseInfo);
        }

        public ErrorCode CheckItemHas(int shopItemID, bool isShow = true)
        {
            // Unknown shop items return ErrCodeShopItemNotExist. Otherwise the result of
            // UIHelper.CheckHasItem, for the item the shop item grants, decides.
            var cfgShopItem = CShopItemCfg.I(shopItemID);
            if (cfgShopItem == null)
            {
                return ErrCode.ErrCodeShopItemNotExist;
            }
            //检测当前道具
            return UIHelper.CheckHasItem(cfgShopItem.ItemID, true);
        }

        public ErrorCode CheckBuyItemLimit(int shopItemID, int buyNum, bool checkCost = false, bool checkStorageSpace = false,bool showObtain = false, bool checkCanUse = false, ShopItemUseInfo useInfo = null, long discountItemId = 0)
        {
            // Checks run in a fixed order and the first failure is returned: config,
            // group-specific membership, shop open, Open flag, show level, VIP level, purchase
            // limit, held item, unlock rule, then the optional cost, storage and use checks.
            CShopItemCfgCfg cfgShopItem = CShopItemCfg.I(shopItemID);
            if (cfgShopItem == null)
            {
                return ErrCode.ErrCodeShopItemNotExist;
            }
            if (CShopGroupCfg.Instance.ShopItemType2ShopID.TryGetValue(cfgShopItem.ShopType,out var shopGroupId))
            {
                // Only group 102 adds a check here, requiring the player to be in a union. Group
                // 105 and any other group pass through.
                switch (shopGroupId)
                {
                    case 105:
                        break;
                    case 102:
                        if (!GetMeta<UnionMeta>().HaveUnion)
                        {
                            return ErrCode.ErrCodePlayerHasNotJoinedUnion;
                        }
                        break;
                }
            }
            
            //检查当前商品所属的商店是否开启（比如星标商店）
            if (!CheckShopOpen(cfgShopItem.ShopType)) return ErrCode.ErrCodeShopItemNotShow;
        
            //判断开启状态和解锁条件
            if (!cfgShopItem.Open)
            {
                return ErrCode.ErrCodeShopItemNotShow;
            }

            if (cfgShopItem.ShowLevel > GetMeta<BasicMeta>().Level)
            {
                return ErrCode.ErrCodeShopItemLevelNotEnough;
            }

            if (cfgShopItem.VipLevel > GetMeta<VipMeta>().Level)
            {
                return ErrCode.ErrCodeShopItemVipLevelNotEnough;
            }

            if (cfgShopItem.Limit > 0)
            {
                ShopItemUnitData unitData = GetShopItemUnitData(shopItemID);
                // With a Limit of 5 and 4 already bought, buying 2 gives 6 > 5 and is refused. A
                // Limit of 0 skips this check.
                if (unitData.buyNum + buyNum > cfgShopItem.Limit)
                {
                    return ErrCode.ErrCodeShopItemBuyLimit;
                }
            }
            //检测当前道具
            ErrorCode itemLimit = CheckItemHas(shopItemID,false);
            if (itemLimit != ErrCodeCommon.ErrCodeSuccess)
                return itemLimit;
            switch ((ShopItemUnlockType)cfgShopItem.UnlockType)
            {
                case ShopItemUnlockType.FinishTask:
                    // An UnlockValue of 0 or less means no task is required.
                    if (cfgShopItem.UnlockValue > 0)
                    {
                        if (!IsTaskCompleted(cfgShopItem.UnlockValue))
                        {
                            return ErrCode.ErrCodeTaskNotFinished;
                        }
                    }
                    break;
                // UnlockValue is the flagship level that the player's union ship must reach.
                case ShopItemUnlockType.FlagShipLevel:
                    if (!GetMeta<UnionMeta>().CheckUnionShipLevelEnough(cfgShopItem.UnlockValue))
                    {
                        return ErrCode.ErrCodeShopItemFlagShipLevelNotEnough;
                    }
                    break;
                // Pay points are accumulated per shop type and are only compared against
                // UnlockValue here; nothing is deducted on the client.
                case ShopItemUnlockType.ShopPayPoint:
                    //扣除商店消耗点数
                    if (G.Player.GetMeta<ShopMeta>().GetShopPayPoint(cfgShopItem.ShopType) < cfgShopItem.UnlockValue)
                    {
                        return ErrCode.ErrCodeShopItemPayPointNotEnough;
                    }
                    break;
            }

            if (checkCost)
            {
                // 100 means no discount. A coupon replaces it with the first UseParameter of the
                // coupon item's config.
                int discountPercent = 100; //优惠券折扣倍率
                //优惠券检测
                if (discountItemId > 0)
                {
                    if (cfgShopItem.DiscountCoupon.Count <= 0)
                    {
                        return ErrCode.ErrCodeShopItemCouponNotUse;
                    }
                    ItemData discountData = GetMeta<StorageMeta>().GetItemDataByID(discountItemId);
                    // The coupon must be held in storage with a positive count, and its config ID
                    // must be listed in DiscountCoupon. A missing item counts as zero.
                    if ((discountData?.itemNum ?? 0) <= 0 ||
                        !(cfgShopItem.DiscountCoupon.Contains(discountData.cfgID)))
                    {
                        return ErrCode.ErrCodeShopItemCouponNotUse;
                    }
                    discountPercent = CItem.I(discountData.cfgID).UseParameter[0];
                }

                //向上取整(price*buyNum*discountPercent/100)
                long priceNum = (cfgShopItem.Price * buyNum * discountPercent + (100 - 1)) / 100;
                // The price is rounded up: Price 30, buyNum 3 and an 85 percent coupon give (7650
                // + 99) / 100 = 77, while no coupon gives exactly 90. showObtain is passed through
                // to the storage check.
                ErrorCode enough = GetMeta<StorageMeta>().CheckItemEnough(cfgShopItem.ConsumeItem, priceNum, null, showObtain);
                if (!(bool)enough)
                {
                    return enough;
                }
            }

            if (checkStorageSpace)
            {
                // The space needed is the per-purchase BuyNum times the number of purchases; for
                // example, a BuyNum of 10 bought 3 times needs room for 30.
                ErrorCode enough = GetMeta<StorageMeta>().CheckStorageContainEnough(cfgShopItem.ItemID, cfgShopItem.BuyNum * buyNum);
                if (!(bool)enough)
                {
                    return enough;
                }
            }

            // The use check runs only when checkCanUse is set and use info was given, so plain
            // purchases skip it.
            if (checkCanUse && useInfo != null)
            {
                ErrorCode used = GetMeta<StorageMeta>().CheckCanUseItem(useInfo.useTarget, useInfo.targetID, cfgShopItem.ItemID, buyNum,false);
                if (!(bool)used)
                {
                    return used;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode BuyItem(int shopItemID, int buyNum, ShopItemUseInfo useInfo = null, long discountItemId = 0)
        {
            // Runs every optional check with showObtain on, using the coupon if one is given.
            ErrorCode ret = CheckBuyItemLimit(shopItemID, buyNum, true, true, true, true, useInfo, discountItemId);
            if (!(bool)ret)
            {
                return ret;
            }

            // 发送请求
            ShopItemBuyItemReq shopItemBuyItemReq = new ShopItemBuyItemReq()
            {
                shopItemID = shopItemID,
                buyNum = buyNum,
                shopItemUseInfo = useInfo,
                discountItemId = discountItemId,
            };
            // Success here only means the request was sent. The purchase result and the updated
            // counts arrive in OnShopItemBuyItemAck.
            SendGameMsg(shopItemBuyItemReq);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 兑换碎片
        /// </summary>
        /// <param name="exchangeType">兑换类型</param>
        /// <param name="cfgID">CfgID</param>
        /// <param name="count">兑换数量，为英雄和星系道具兑换的</param>
        /// <returns></returns>
        public ErrorCode PieceExchange(ExchangeType exchangeType, int cfgID, int count)
        {
            // Each exchange type runs its own client check before sending, and types not listed
            // send with no check. Success only means the request went out; OnPieceExchangeAck
            // handles the reply.
            switch (exchangeType)
            {
                case ExchangeType.HeroPiece:
                    ErrorCode heroPieceExchange = GetMeta<HeroMeta>().CheckExchangeHeroPiece(cfgID, count);
                    if (heroPieceExchange != ErrCodeCommon.ErrCodeSuccess)
                    {
                        return heroPieceExchange;
                    }

                    break;
                case ExchangeType.ShipSkillPiece:
                    // A ship skill piece exchange needs the assembly skill data for cfgID to
                    // exist. count is not checked for this type.
                    if (GetMeta<ShipMeta>().GetShipAssemblySkillData(cfgID) == null)
                    {
                        //图纸未开发
                        return ErrCode.ErrCodeAssemblySkillNotComposed;
                    }

                    break;
                case ExchangeType.StarItem:
                    ErrorCode itemExchange = GetMeta<MichelinMeta>().CheckExchangeStarItem(cfgID, count);
                    if (!(bool)itemExchange)
                    {
                        return itemExchange;
                    }

                    break;
            }

            PieceExchangeReq pieceExchangeReq = new PieceExchangeReq()
            {
                cfgID = cfgID,
                count = count,
                exchangeType = exchangeType,
            };
            SendGameMsg(pieceExchangeReq);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.GameMsgLogicScope)]
        private void OnAddShopPayPointNtf(AddShopPayPointNtf ntf)
        {
            // The same payPoint amount is added to each listed shop, and then a single update
            // event carries the whole shop ID list.
            foreach (var shopId in ntf.shopIds)
            {
                Data.AddShopPayPoint(shopId, ntf.payPoint);
            }

            EventMgr.I.FireEvent(TEventType.OnShopPayPointUpdate, ntf.shopIds);
        }

        [MsgHandler(MsgScopeType.GameMsgLogicScope)]
        private void OnShopIdTimeUpDateNtf(ShopIdTimeUpDateNtf ntf)
        {
            //关闭时间
            foreach (var unlockShopEndTime in ntf.unlockShopEndTime)
            {
                // End times are applied before start times. An end value of 0 or less also clears
                // that shop type's pay points in Data.
                Data.SetUnlockShopEndTime(unlockShopEndTime.Key, unlockShopEndTime.Value);
                if (unlockShopEndTime.Value <= 0)
                {
                    //如果商店没有开放了，那么服务器会移除商店点数
                    Data.RemoveShopPayPointByShopType(unlockShopEndTime.Key);
                }
            }

            //开启时间
            foreach (var unlockShopStartTime in ntf.unlockShopStartTime)
            {
                // CheckShopOpen reads these start times, together with the end times above, for
                // timed shops.
                Data.SetUnlockShopStartTime(unlockShopStartTime.Key, unlockShopStartTime.Value);
            }
        }

        [MsgHandler(MsgScopeType.GameMsgLogicScope)]
        private void OnShopItemBuyItemAck(ShopItemBuyItemAck ack)
        {
            // Failed purchases are ignored here: no local state changes and no tip is shown.
            if ((ErrorCode) ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopTips("Text_Buy_Item_Success");

                // The server's unit data replaces the local entry, so buyNum reflects the server
                // count rather than a local increment.
                Data.shopItemUnitDatas[ack.shopItemUnitData.shopItemID] = ack.shopItemUnitData;
                // Recording the item as purchased is what lets PreBuy items that name it pass
                // GetShopTypeLegalItemIDs.
                if (ack.shopItemUnitData.buyNum > 0 &&
                    CShopItemCfg.Instance.ShopPreBuyUnlockedItemIDs.ContainsKey(ack.shopItemUnitData.shopItemID))
                {
                    Data.AddPurchasedShopItemId(ack.shopItemUnitData.shopItemID);
                }

                EventMgr.I.FireEvent(TEventType.OnShopItemBuyItem, ack.shopItemUnitData.shopItemID);

                //绘制，英雄道具需要展示获得的英雄，蓝图购买需要打开研发界面
                var shopItemCfg = CShopItemCfg.I(ack.shopItemUnitData.shopItemID);
                if (shopItemCfg != null)
                {
                    // Blueprints open the research window for the bought blueprint. Other items
                    // open the hero showcase only when their item config has the hero use effect.
                    if (shopItemCfg.ItemType == (int) ItemType.Blueprint)
                    {
                        WndMgr.Push<UIBlueprintsResearch>(new UIBlueprintsResearchData
                            {BpCfgID = shopItemCfg.ItemID});
                    }
                    else
                    {
                        var itemCfg = CItem.I(shopItemCfg.ItemID);
                        if (itemCfg != null && itemCfg.UseEffect == ItemUseEffect.EffectTypeHero)
                        {
                            // A missing buyExtraInfo is treated as not regained.
                            var isRormal = ack.buyExtraInfo?.isRegained ?? false;
                            WndMgr.Push<UIGetHeroShow>(new UIGetHeroData{HeroCfgID = itemCfg.HeroCfgID,IsRepeat =isRormal});
                        }
                    }
                }

                // Items that are prerequisites, or that are in the pre-buy unlocked set, trigger a
                // list refresh so dependent items can appear.
                if (CShopItemCfg.Instance.ShopPreBuyItemIDs.Contains(ack.shopItemUnitData.shopItemID))
                {
                    EventMgr.I.FireEvent(TEventType.OnShopItemRefresh);
                }

                if (CShopItemCfg.Instance.ShopPreBuyUnlockedItemIDs.ContainsKey(ack.shopItemUnitData.shopItemID))
                {
                    EventMgr.I.FireEvent(TEventType.OnShopItemRefresh);
                }

                ShopItemUseInfo useInfo = ack.shopItemUseInfo;
                // The use event fires only when the server returned use info with the ack.
                if (useInfo != null)
                {
                    EventMgr.I.FireEvent(TEventType.OnUseItem, useInfo.useTarget, useInfo.targetID, useInfo.itemID,
                        useInfo.num);
                }
            }
        }

        [MsgHandler(MsgScopeType.GameMsgLogicScope)]
        private void OnShopItemRefreshNtf(ShopItemRefreshNtf ntf)
        {
            // Each entry overwrites the local unit data and, as in the buy handler, marks pre-buy
            // unlocked items as purchased once bought. One refresh event follows the whole batch.
            foreach (var shopItemUnitData in ntf.shopItemUnitDatas)
            {
                Data.shopItemUnitDatas[shopItemUnitData.shopItemID] = shopItemUnitData;
                if (shopItemUnitData.buyNum > 0 &&
                    CShopItemCfg.Instance.ShopPreBuyUnlockedItemIDs.ContainsKey(shopItemUnitData.shopItemID))
                {
                    Data.AddPurchasedShopItemId(shopItemUnitData.shopItemID);
                }
            }

            EventMgr.I.FireEvent(TEventType.OnShopItemRefresh);
        }

        public bool IsTaskCompleted(int taskCfgID)
        {
            // Delegates to FunctionUnlockMeta, so the shop show and unlock checks share its task
            // state.
            return GetMeta<FunctionUnlockMeta>().IsTaskCompleted(taskCfgID);
        }

        [MsgHandler(MsgScopeType.GameMsgLogicScope)]
        private void OnPieceExchangeAck(PieceExchangeAck ack)
        {
            // Failed exchanges return silently, with no event or tip.
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            switch (ack.exchangeType)
            {
                case ExchangeType.HeroPiece:
                    EventMgr.I.FireEvent(TEventType.HeroPieceExchange);
                    break;
                case ExchangeType.ShipSkillPiece:
                    EventMgr.I.FireEvent(TEventType.ShipSkillPieceExchange);
                    break;
                case ExchangeType.StarItem:
                    // Only star item exchanges pass the exchanged count to listeners.
                    EventMgr.I.FireEvent(TEventType.StarItemPieceExchange, ack.count);
                    break;
            }

            UIHelper.PopTips("Text_Words_Redeem_Success");
        }

        private void DealNewShopItem()
        {
            // Runs once from OnPostInit. Items are added as false, so nothing visible at login
            // counts as new.
            var level = GetMeta<BasicMeta>().Level;
            foreach (var keyValuePair in CShopItemCfg.Instance.ShopTypeInfos)
            {
                var shopType = keyValuePair.Key;
                foreach (var shopInfo in keyValuePair.Value.LevelShowIDs)
                {
                    // Brackets above the current level are skipped here, matching
                    // GetShopTypeItemIDs, which shows a bracket at equal level.
                    if (level < shopInfo.Key)
                        continue;
                    // A shop type gets an entry only when at least one of its brackets is visible;
                    // NewShopItemCountByType treats a missing type as 0.
                    if (!mNewShopItemIDs.TryGetValue(shopType, out var shopInfoDict))
                    {
                        shopInfoDict = new Dictionary<int, bool>();
                        mNewShopItemIDs.Add(shopType, shopInfoDict);
                    }

                    foreach (var shopItemCfgId in shopInfo.Value.Vals)
                    {
                        if (!shopInfoDict.ContainsKey(shopItemCfgId))
                        {
                            shopInfoDict.Add(shopItemCfgId, false);
                        }
                    }
                }
            }
        }

        private void OnPlayerLevelChanged(int oldLv, int newLv)
        {
            // Every bracket up to newLv is scanned, so a jump from level 3 to 6 flags items from
            // brackets 4, 5 and 6 together, while items already present keep their current flag.
            foreach (var keyValuePair in CShopItemCfg.Instance.ShopTypeInfos)
            {
                var shopType = keyValuePair.Key;
                foreach (var shopInfo in keyValuePair.Value.LevelShowIDs)
                {
                    // Uses the same comparison as at login. Only items first seen at the
                    // new level are added as new.
                    if (newLv < shopInfo.Key)
                        continue;
                    if (!mNewShopItemIDs.TryGetValue(shopType, out var shopInfoDict))
                    {
                        shopInfoDict = new Dictionary<int, bool>();
                        mNewShopItemIDs.Add(shopType, shopInfoDict);
                    }

                    foreach (var shopItemCfgId in shopInfo.Value.Vals)
                    {
                        if (!shopInfoDict.ContainsKey(shopItemCfgId))
                        {
                            shopInfoDict.Add(shopItemCfgId, true);
                        }
                    }
                }
            }
        }
        
        // 时空周期
        private void OnTimeCycleStart(int seaArea, int timeCycleId, long start, long endTime)
        {
            // Time cycles with no mapped shop items are ignored. Otherwise listeners get the set
            // of affected shop item IDs, since TimeCycle items are listed only while their cycle
            // is open.
            if (!CShopItemCfg.Instance.ShopTimeCycItemIDs.TryGetValue(timeCycleId, out var shopItemIDs))
            {
                return;
            }

            EventMgr.I.FireEvent(TEventType.OnShopRefresh, new HashSet<int>(shopItemIDs.Vals));
        }

        private void OnTimeCycleEnd(int seaArea, int timeCycleId, long endTime)
        {
            // Fires the same refresh as a cycle start, so items tied to the cycle can be filtered
            // again once it ends.
            if (!CShopItemCfg.Instance.ShopTimeCycItemIDs.TryGetValue(timeCycleId, out var shopItemIDs))
            {
                return;
            }

            EventMgr.I.FireEvent(TEventType.OnShopRefresh, new HashSet<int>(shopItemIDs.Vals));
        }

        private void RemoveShopItems(List<int> shopItemIDs)
        {
            // Deletes the stored unit data for each ID, so later lookups fall back to the
            // zero-count default from GetShopItemUnitData.
            foreach (int shopItemID in shopItemIDs)
            {
                Data.RemoveShopItemUnitData(shopItemID);
            }
        }

        // 新商品相关
        // shopTypeID, shopItemID
        private Dictionary<int, Dictionary<int, bool>> mNewShopItemIDs = new Dictionary<int, Dictionary<int, bool>>();
        /// <summary>
        /// Group IDs marked read for red points. Entries are added and never removed in this class.
        /// </summary>
        private HashSet<int> mReadShopGroupIDs = new ();
    }
}
