/*
 * Decides whether an item has a usable way to be obtained, then opens the obtain window or shows a
 * "not enough" tip. It also carries out the route the player picks. ShowItemObtain passes the item
 * config's ObtainID list through CanShowItemObtainAny and CanShowItemObtain, which check each
 * obtain type against the player's storage, shop, arena, hero, gift, VIP and activity metas. The
 * routes themselves are ItemObtainJump (opens a shop, exchange, function or gift screen),
 * UseTreasureForItemObtain and BuyShopItemForItemObtain; the last two first size the request with
 * the matching Calc method from the same ItemObtainSourceData. The file also holds general UI
 * helpers: waiting for a guide target, switching a window's tab with retries, and hiding windows
 * until a given one is on top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using Const = GameCommon.Const;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameCommon.Guide;
using GameCommon.Pool;
using JetBrains.Annotations;
using Logic;
using Render.Scene;
using GARBEZO;
using GARBEZO.Localization;
using UI.Guide;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UI
{
    /// <summary>
    /// UIHelper.ItemObtain: item obtain related functions
    /// </summary>
    public static partial class UIHelper
    {
        /// <summary>
        /// show item obtain ui
        /// </summary>
        /// <returns>if true is shown, otherwise, is failed</returns>
        public static bool ShowItemObtain(long itemID, long needCount = 0, int param = 0,
            bool noneTips = true, ItemObtainIgnoreData ignoreData = default,
            bool buySuccessClose = false, Action buySuccessAction = null)
        {
            // The item ID is reduced to its config ID first; config 1002 goes straight to the gem
            // dialog path and returns true without looking at the item config, and that path shows
            // its own tip when recharge is locked.
            int cfgID = ItemUtils.GetItemCfgID(itemID);
            if (cfgID == 1002 /*宝石*/)
            {
                ShowObtainGemUI(noneTips:noneTips);
                return true;
            }

            // An unknown item config returns false with no tip, even when noneTips is set.
            CItemCfg cfg = CItem.I(cfgID);
            if (cfg is null)
            {
                return false;
            }
            
            // The item counts as obtainable only if its ObtainID list is non-empty and at least
            // one entry passes CanShowItemObtain; a null or empty list falls through to the tip
            // path.
            bool isCanBeObtained = cfg.ObtainID is { Count: > 0 } && CanShowItemObtainAny(itemID, cfg.ObtainID, ignoreData);
            if (isCanBeObtained)
            {
                ItemObtainSourceData sourceData = new ItemObtainSourceData
                {
                    itemID = itemID,
                    needCount = needCount,
                    param = param
                };
                // 如有ItemObtainType为HeroPiece对应的英雄ID，那么透传该ID，ItemObtainType类型的itemobtainID又是唯一的，保证是宝物或者装备等只会对应一个英雄
                if (sourceData.param == 0 && CHero.Instance.Piece2Hero.TryGetValue(cfgID, out int heroID)
                    && cfg.ObtainID.Any(id =>
                    {
                        // An obtain entry whose config is missing never counts as the
                        // hero-exchange route.
                        CItemObtainCfg cfg = CItemObtain.I(id);
                        return cfg != null && cfg.ObtainType == UIParamItemObtain.UIItemObtainJumpType_HeroExchange;
                    }))
                {
                    // A caller-supplied non-zero param is kept; only a zero param is replaced by
                    // the hero mapped from this piece. For example, calling with param 0 for a
                    // piece mapped to hero 12 makes the window receive param 12, which
                    // ItemObtainJump later passes to the hero-piece exchange.
                    sourceData.param = heroID;
                }

                // True here means the window was asked to open; the ignore data and buy-success
                // options travel with it so the window can apply the same filtering and closing
                // rules.
                WndMgr.Show<UIItemObtain>(new UIItemObtainData
                {
                    sourceData = sourceData,
                    ignoreData = ignoreData,
                    buySuccessClose = buySuccessClose,
                    buySuccessAction = buySuccessAction
                });
                return true;
            }
            
            // When no route passes, the method returns false whether or not the tip was shown.
            if (noneTips)
            {   /*没有获取途径提示*/
                PopItemObtainTips(cfg);
            }
                
            return false;
        }

        /// <summary>
        /// show message that obtain gems
        /// </summary>
        /// <remarks>是否成功弹出提示</remarks>
        private static bool ShowObtainGemUI([CanBeNull] Action onCancel = null, [CanBeNull] Action onGoTo = null, bool noneTips = true)
        {
            // When recharge is locked, no dialog appears; the player sees the gem item's own
            // obtain tip instead, and the method reports false.
            if (!IsUnlock(Const.FunctionType.Recharge, false))
            {
                if (noneTips)
                {/*充值功能未开启*/
                    CItemCfg gemCfg = CItem.I(1002);
                    if (gemCfg != null)
                    {
                        PopItemObtainTips(gemCfg);
                    }
                }
                return false;
            }

            // Cancel runs onCancel. Go-to opens the recharge window with mallType 1, then runs
            // onGoTo. A true result only means this dialog was shown, not that gems were obtained.
            var cancelBtn = MsgBoxColorBtnParam.CreateCancel(onCancel, ButtonColorEnum.Red);
            var gotoBtn = MsgBoxColorBtnParam.CreateGreen("Text_Mail_Go_To_Btn", () =>
            {/*宝石不足去获取*/
                WndMgr.Show<UIRecharge>(new UIRechargeData {mallType = 1});
                onGoTo?.Invoke();
            });
            ShowMsgBoxEither("Text_Gems_Not_Enough_Quantity", "Text_Gems_Not_Enough_Quantity_Desc", cancelBtn, gotoBtn, default, default);
            return true;
        }

        private static void PopItemObtainTips(CItemCfg cfg)
        {
            // A configured ObtainTips key wins; when it is empty, a generic "not enough" message
            // is formatted with the localized item name.
            var tips = cfg.ObtainTips;
            string str;
            if (string.IsNullOrEmpty(tips))
            {
                var name = LocalizationMgr.Get(cfg.Name);
                str = LocalizationMgr.Format("Text_Item_Not_Enough_Quantity", name);/*道具不足提示*/
            }
            else
            {
                str = LocalizationMgr.Get(tips);
            }

            PopTips(str);
        }

        /// <summary>
        /// 所有道具是否可以获取
        /// </summary>
        /// <param name="itemID"></param>
        /// <param name="itemObtainCfgIDs"></param>
        /// <param name="ignoreData"></param>
        /// <returns></returns>
        private static bool CanShowItemObtainAny(long itemID, IEnumerable<int> itemObtainCfgIDs, ItemObtainIgnoreData ignoreData)
        {
            // Stops at the first entry that passes, so later entries are not evaluated; an empty
            // sequence gives false.
            foreach (var itemObtainCfgId in itemObtainCfgIDs)
            {
                if (CanShowItemObtain(itemID, itemObtainCfgId, ignoreData))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 功能所需的次功能是否解锁
        /// </summary>
        /// <param name="functionID"></param>
        /// <returns></returns>
        public static bool FunctionIsUnlock(int functionID)
        {
            // A function ID of 0 means the route has no unlock requirement.
            return functionID == 0 || G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(functionID);
        }

        /// <summary>
        /// Returns whether one obtain config should be listed for the item: a missing config or a
        /// failed type-specific check hides it, and obtain types with no case below are shown once
        /// the unlock check passes.
        /// </summary>
        public static bool CanShowItemObtain(long itemID, int itemObtainCfgID, ItemObtainIgnoreData ignoreData)
        {
            var cfg = CItemObtain.I(itemObtainCfgID);
            if (cfg == null)
            {
                return false;
            }
            
            // A locked function still lets the route be listed when the config's Prompt flag is
            // set, so players can see routes they have not unlocked yet.
            if (!FunctionIsUnlock(cfg.FunctionUnlockID) && !cfg.Prompt)
            {
                return false;
            }

            switch (cfg.ObtainType)
            {
                case UIParamItemObtain.UIItemObtainJumpType_Supply:/*产出途径*/
                {
                    if (cfg.Value is not {Count: > 0})
                    {
                        return false;
                    }
                    
                    // The supply route is listed only while the player holds at least one of the
                    // container item named by Value[0], counted at White quality.
                    return G.Player.GetMeta<StorageMeta>().GetItemNum(cfg.Value[0], ItemQualityType.White) > 0L;
                }
                case UIParamItemObtain.UIItemObtainJumpType_BuyShopItem:/*购买*/
                {
                    if (cfg.Value is not {Count: > 0})
                    {
                        return false;
                    }
            
                    var shopMeta = G.Player.GetMeta<ShopMeta>();
                    // The direct-purchase route is listed only if buying one more of the shop item
                    // in Value[0] stays within its purchase limit.
                    return shopMeta.CheckBuyItemLimit(cfg.Value[0], buyNum:1);
                }
                case UIParamItemObtain.UIItemObtainJumpType_BuyShopType:/*商城指定货币页*/
                {
                    // The shop group comes from Value[0]; the group has its own unlock ID, which
                    // follows the same Prompt exception as the route itself.
                    var shopGroupCfg = GetShopGroupCfgFromItemObtain(cfg);
                    if (shopGroupCfg == null)
                        return false;
            
                    if (!FunctionIsUnlock(shopGroupCfg.UnlockID) && !cfg.Prompt)
                    {
                        return false;
                    }
                    
                    // The arena shop group is listed only when it is the shop of the arena config
                    // for the player's current season.
                    if (shopGroupCfg.ShopType == Const.ShopType.Arena /*竞技场商店*/)
                    {
                        /*竞技场商店，是否当前赛季商店即当前赛季队伍*/
                        var arenaSeasonCfg = CArena.I(ArenaUtils.GetArenaCfgIDBySeason(G.Player.GetMeta<ArenaMeta>().SeasonNum));
                        if (arenaSeasonCfg == null || arenaSeasonCfg.Shop != shopGroupCfg.ID)
                            return false;
                    }
            
                    // Picks the matching shop item as GetShopItemCfgIDWithItemCfgID does. The
                    // route then needs at least one shop type in the group to currently display
                    // that item.
                    int itemCfgID = ItemUtils.GetItemCfgID(itemID);
                    int shopItemCfgID;
                    if (!GetShopItemCfgIDWithItemCfgID(shopGroupCfg.ID, itemCfgID, out shopItemCfgID))
                        return false;
            
                    bool isShow = false;
                    var shopMeta = G.Player.GetMeta<ShopMeta>();
                    foreach (int shopTypeID in shopGroupCfg.Content)
                    {
                        if (shopMeta.CheckItemIsShowInTypeShop(shopType: shopTypeID, shopItemCfgID: shopItemCfgID))
                        {
                            isShow = true;
                            break;
                        }
                    }
                    return isShow;
                }
                case UIParamItemObtain.UIItemObtainJumpType_Function:/*功能跳转*/
                {
                    // The ignore data hides any function route that points at the given function
                    // type or jump type, for example the screen the player opened the window from.
                    if (ignoreData.functionType != Const.FunctionType.None &&
                        (int)ignoreData.functionType == cfg.FunctionUnlockID)
                        return false;

                    if (ignoreData.jumpType != FunctionJumpType.None && (int)ignoreData.jumpType == cfg.JumpType)
                        return false;
                    
                    // Jump types not listed here, and a hero-card entry without Value, leave this
                    // switch and end in the final true.
                    switch (cfg.JumpType)
                    {
                        // Hero quality cultivation and hero rebirth jumps need no extra state
                        // check.
                        case UIParamItemObtain.FunctionJumpType_CultivateHeroQuality:
                        case UIParamItemObtain.FunctionJumpType_RebirthHero:
                            return true;

                        case UIParamItemObtain.FunctionJumpType_Gathering:
                            // Gathering is listed only when the gathering ID in Value[0] is
                            // unlocked in the explore meta.
                            return cfg.Value is {Count: > 0} && G.Player.GetMeta<ExploreMeta>().CheckGatheringUnlocked(cfg.Value[0]);
                        case UIParamItemObtain.FunctionJumpType_Tech:
                            // Tech needs the tech building unlocked and the tech in Value[0] not
                            // yet at max level.
                            if (!G.Player.GetMeta<BuildingMeta>().IsBuildingUnlocked((int)Const.GameBuildingType.Tech))
                                return false;
             
                            return cfg.Value is {Count: > 0} && !G.Player.GetMeta<TechMeta>().IsTechLevelMax(cfg.Value[0]);
                        case UIParamItemObtain.FunctionJumpType_OnActivity:
                            // The activity route needs an opened activity instance for the
                            // activity config ID in Value[0].
                            return cfg.Value is {Count: > 0} && TryGetOpenedActivityID(cfg.Value[0], out _);
                        case UIParamItemObtain.FunctionJumpType_VipItemGift:{
                            // Listed only when some VIP level's purchase gift both contains this
                            // item and is buyable or blocked only by VIP level.
                            return TryGetBuyableVipLevel(itemID, out _);
                        }
			
                        case UIParamItemObtain.FunctionType_HeroCard: {
                            if (cfg.Value is { Count: > 0}) {
                                int poolID = cfg.Value[0];
                                // Hero card is listed only while the card pool in Value[0] is
                                // among the currently open pools.
                                return G.Player.GetMeta<GachaMeta>().GetOpenCardPoolIDs().Contains(poolID);
                            }	                        
                            break;
                        }
                    }

                    break;
                }
                case UIParamItemObtain.UIItemObtainJumpType_SingleGift:/*单件礼包*/
                case UIParamItemObtain.UIItemObtainJumpType_GiftGroup:/*组合礼包*/
                {
                    // Both gift types are listed when at least one gift pack is left after
                    // EnumerateBuyableGiftPackCfgIDs filtering.
                    return EnumerateBuyableGiftPackCfgIDs(itemID, cfg).Any();
                }
                case UIParamItemObtain.UIItemObtainJumpType_HeroExchange:/*英雄转换*/
                {
                    int pieceItemCfgID = ItemUtils.GetItemCfgID(itemID);
                    // An item that is not a hero piece passes only if it is the general exchange
                    // item that SoldierEquipExchangeItem names.
                    if (!CHero.Instance.Piece2Hero.TryGetValue(pieceItemCfgID, out int heroID))
                    {
                        return pieceItemCfgID == CConstCfg.Instance.SoldierEquipExchangeItem; /*可以合成装备部件，认定可以兑换*/
                    }
                    
                    var heroMeta = G.Player.GetMeta<HeroMeta>();
                    // A piece is exchangeable only for a hero the player already owns and only
                    // when the hero meta allows the exchange.
                    if(!heroMeta.IsHaveHero(heroID)) /*未拥有，不能兑换*/
                        return false;
            
                    if (!heroMeta.CheckExchangeHeroPiece(heroID, null))/*不能兑换，提示途径*/
                        return false;

                    return true;
                }
            }

            // Reached by obtain types without a case and by function jumps that broke out of the
            // inner switch.
            return true;
        }

        /// <summary>
        /// calc have resource num, need can num, when use the treasure item to get the item
        /// </summary>
        public static void CalcSupplyItemNeedTreasureInfo(long itemID, long needItemCount, int itemObtainCfgID, out long hasTreasureCount, out long needTreasureCount)
        {
            // Both outputs stay 0 when the config is missing, is not a supply route, names no
            // container, or the container previews no rewards.
            hasTreasureCount = 0;
            needTreasureCount = 0;
            
            var itemObtainCfg = CItemObtain.I(itemObtainCfgID);
            if (itemObtainCfg == null || itemObtainCfg.ObtainType != UIParamItemObtain.UIItemObtainJumpType_Supply)
                return;
            
            CItemCfg supplyItemCfg;
            if (itemObtainCfg.Value is not { Count: > 0 } || (supplyItemCfg = CItem.I(itemObtainCfg.Value[0])) == null)
                return;
            
            // The container's use parameter is previewed as reward entries; only the first entry's
            // count is used, as the amount one container yields.
            var endowItems = EndowHelper.GetPreviewEndowItems(supplyItemCfg.UseParameter);
            if (endowItems is not {Count: > 0})
                return;
            
            // hasTreasureCount is the player's stack of the container item. The target item is
            // counted separately by ID.
            hasTreasureCount = G.Player.GetMeta<StorageMeta>().GetItemNum(itemObtainCfg.Value[0]);
            long needTreasureByNeedOnly = G.Player.GetMeta<StorageMeta>().GetItemNumByID(itemID);/*当前道具背包拥有量*/
            // Clamped to at least 1, so a player who already has enough still gets a one-container
            // suggestion.
            long needTreasureByReal = Math.Max(needItemCount - needTreasureByNeedOnly, 1);/*真实需要获取的数量*/
            long itemCountPerTreasureUsed = endowItems[0].num;/*消耗1个容器给的道具数量*/
            // Ceiling division. For example, needItemCount 25 with 3 owned leaves 22; at 10 per
            // container, 22/10 is 2 with remainder 2, so 3 containers are needed.
            needTreasureCount = needTreasureByReal % itemCountPerTreasureUsed == 0 ? needTreasureByReal / itemCountPerTreasureUsed : (needTreasureByReal / itemCountPerTreasureUsed + 1);
        }

        /// <summary>
        /// use treasure to get item obtain
        /// </summary>
        public static void UseTreasureForItemObtain(ref ItemObtainSourceData sourceData, int itemObtainCfgID, int? useCount = null,
            Action onEnough = null, Action onLack = null)
        {
            // The first out value is the owned container count, not a need, despite the local's
            // name.
            CalcSupplyItemNeedTreasureInfo(sourceData.itemID, sourceData.needCount, itemObtainCfgID
                , out long needUseTreasureCount, out long needTreasureCount);
            
            var itemObtainCfg = CItemObtain.I(itemObtainCfgID);
            if (itemObtainCfg != null && itemObtainCfg.ObtainType == UIParamItemObtain.UIItemObtainJumpType_Supply
                && itemObtainCfg.Value is {Count:>0})
            {
                int supplyItemCfgID = itemObtainCfg.Value[0];
                // The use count can never exceed the containers owned or the configured per-use
                // maximum.
                long availableUseTreasureCount = Math.Min(needUseTreasureCount, CConstCfg.Instance.ItemUseCountMaxLimit);
                // An explicit useCount replaces the computed need but is still capped. For
                // example, with 5 owned, 3 needed and a limit of 99, passing null uses 3, and
                // passing 8 uses 5.
                int realUseTreasureCount = useCount != null ? (int)Math.Min(availableUseTreasureCount, (long)useCount) : (int) Math.Min(availableUseTreasureCount, needTreasureCount);
                // Callbacks run only after a successful use request; when the request fails,
                // neither onEnough nor onLack is invoked.
                if (CheckErrorCode(G.Player.GetMeta<StorageMeta>().ReqUseItem(UseItemTargetType.All, 0, supplyItemCfgID, realUseTreasureCount)))
                {/*使用成功*/
                    // onLack signals that the containers used fall short of the computed need;
                    // otherwise onEnough runs.
                    if (realUseTreasureCount < needTreasureCount)
                    {
                        onLack?.Invoke();
                    }
                    else
                    {
                        onEnough?.Invoke();
                    }
                }
            }
        }

        /// <summary>
        /// calc have resource num, need buy num, when buy the shop item to get the item
        /// </summary>
        public static void CalcSupplyItemNeedShopItemInfo(long itemID, long needItemCount, int itemObtainCfgID, out int needBuyShopItemCount)
        {
            // Stays 0 when the config is not a direct-purchase route or its shop item config is
            // missing.
            needBuyShopItemCount = 0;
            
            var itemObtainCfg = CItemObtain.I(itemObtainCfgID);
            if (itemObtainCfg == null || itemObtainCfg.ObtainType != UIParamItemObtain.UIItemObtainJumpType_BuyShopItem)
                return;

            CShopItemCfgCfg buyCfg;
            if (itemObtainCfg.Value is not { Count: > 0 } || (buyCfg = CShopItemCfg.I(itemObtainCfg.Value[0])) == null)
                return;
            
            long hasItemCountByID = G.Player.GetMeta<StorageMeta>().GetItemNumByID(itemID);
            // Like the container case, the shortfall is clamped to at least 1 even when the player
            // already has enough.
            long needCountByReal = Math.Max(needItemCount - hasItemCountByID, 1);
            int itemCountPerBuy = buyCfg.BuyNum;
            // Ceiling division by the per-purchase amount. For example, a shortfall of 7 with
            // BuyNum 5 needs 2 purchases.
            needBuyShopItemCount = needCountByReal % itemCountPerBuy == 0 ? (int)(needCountByReal / itemCountPerBuy) : (int)(needCountByReal / itemCountPerBuy + 1);
            
            // A positive Limit caps the count at the purchases left. For example, with Limit 3 and
            // 2 already bought, at most 1 purchase remains, and a fully used limit gives 0.
            if (buyCfg.Limit > 0)
            {
                var shopUnitData = G.Player.GetMeta<ShopMeta>().GetShopItemUnitData(itemObtainCfg.Value[0]);
                needBuyShopItemCount = Math.Min(needBuyShopItemCount, buyCfg.Limit - shopUnitData.buyNum);
            }
        }
        
        /// <summary>
        /// buy item to get item obtain
        /// </summary>
        public static void BuyShopItemForItemObtain(ref ItemObtainSourceData sourceData, int itemObtainCfgID, int? buyCount = null, 
            Action onEnough = null, Action onLack = null)
        {
            CalcSupplyItemNeedShopItemInfo(sourceData.itemID, sourceData.needCount, itemObtainCfgID, out int needBuyCount);
            var itemObtainCfg = CItemObtain.I(itemObtainCfgID);
            if (itemObtainCfg != null && itemObtainCfg.ObtainType == UIParamItemObtain.UIItemObtainJumpType_BuyShopItem
                && itemObtainCfg.Value is {Count:>0})
            {
                // An explicit buyCount is capped at the computed need; null buys exactly the need.
                int realBuyCount = buyCount != null ? Math.Min(needBuyCount, (int) buyCount) : needBuyCount;
                var buyCfg = CShopItemCfg.I(itemObtainCfg.Value[0]);

                ErrorCode code;
                var itemCfg = CItem.I(buyCfg.ItemID);
                // Items of the treasure class are bought and opened in one shop request, so the
                // player receives their contents rather than the box.
                if (itemCfg is{Type:(int)ItemClassType.ItemTreasure})
                {/*礼包，礼盒，则直接使用*/
                    code = G.Player.GetMeta<ShopMeta>().BuyAndUseItem(buyCfg.ID, realBuyCount, UseItemTargetType.All, 0);
                }
                else
                {
                    code = G.Player.GetMeta<ShopMeta>().BuyItem(buyCfg.ID, realBuyCount);
                }
                
                // The error code is tested directly as a condition for success here.
                if (code)
                {
                    // Buying fewer than needed reports a shortfall through onLack; otherwise
                    // onEnough runs and the method ends.
                    if (realBuyCount < needBuyCount)
                    {
                        onLack?.Invoke();
                    }
                    else
                    {
                        onEnough?.Invoke();
                        return;
                    }
                }
                else
                {
                    // A gem shortfall on a gem-priced item opens the gem dialog, with onLack as
                    // its cancel action and onEnough as its go-to action. Every other failure
                    // shows the error tip and then reports onLack.
                    if (buyCfg.ConsumeItem == 1002 /*宝石*/ && code == ErrCode.ErrCodeResNotEnough)
                    {
                        ShowObtainGemUI(onCancel:onLack, onGoTo:onEnough);
                    }
                    else
                    {
                        PopErrCodeTips(code);
                        onLack?.Invoke();
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when Value is empty or its first entry names no shop group config.
        /// </summary>
        public static CShopGroupCfgCfg GetShopGroupCfgFromItemObtain(CItemObtainCfg obtainCfg)
        {
            if (obtainCfg.Value is {Count:>0} && CShopGroupCfg.I(obtainCfg.Value[0]) is {} shopGroupCfg)
            {
                return shopGroupCfg;
            }
            return null;
        }
        
        /// <summary>
        /// item obtain jump
        /// </summary>
        public static void ItemObtainJump(ref ItemObtainSourceData sourceData, int itemObtainCfgID)
        {
            // Runs the navigation for one obtain route; obtain types without a case below do
            // nothing.
            var cfg = CItemObtain.I(itemObtainCfgID);
            if (cfg is null)
            {
                return;
            }

            // Unlike CanShowItemObtain, the Prompt flag does not bypass this check, so a route
            // listed while locked stops here.
            if (cfg.FunctionUnlockID != 0 && !G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(cfg.FunctionUnlockID, true))
            {
                return;
            }
        
            switch (cfg.ObtainType)
            {
                case UIParamItemObtain.UIItemObtainJumpType_BuyShopType:/*商城*/
                {
                    if (cfg.Value is {Count:>0})
                    {
                        // The item's config ID is matched against the shop group's contents to
                        // pick the exact shop item to open.
                        int itemCfgID = ItemUtils.GetItemCfgID(sourceData.itemID);
                        GuideToBuyShopItem(shopGroupCfgID:cfg.Value[0], itemCfgID:itemCfgID);
                    }
                    break;
                }
                case UIParamItemObtain.UIItemObtainJumpType_HeroExchange:
                {
                    // The general exchange item opens the star-item exchange for BuildingStarItem;
                    // any other piece opens the hero-piece exchange for the hero ID in
                    // sourceData.param.
                    if (ItemUtils.GetItemCfgID(sourceData.itemID) == CConstCfg.Instance.SoldierEquipExchangeItem)
                    {/*通用装备部件兑换*/
                        ShowPieceExchange(ExchangeType.StarItem, CConstCfg.Instance.BuildingStarItem);
                    }
                    else
                    {/*碎片兑换英雄*/
                        ShowPieceExchange(ExchangeType.HeroPiece, sourceData.param);
                    }
                    break;
                }
                case UIParamItemObtain.UIItemObtainJumpType_Function:
                {
                    // The unlock check was already done above, so it is turned off for this call.
                    ItemObtainFunctionJump(cfg, false, sourceData.itemID);
                    break;
                }
                case UIParamItemObtain.UIItemObtainJumpType_SingleGift: // 礼包列表跳转
                {
                    // Takes the first pack that survives filtering, or 0 when none does.
                    int packCfgID = EnumerateBuyableGiftPackCfgIDs(sourceData.itemID, cfg).FirstOrDefault();
                    int itemCfgID = ItemUtils.GetItemCfgID(sourceData.itemID);
                    GoToBuyGift(packCfgID, itemCfgID);
                    break;
                }
            }
        }

        /// <summary>
        /// Does nothing when the shop group has no shop item for this item config.
        /// </summary>
        public static void GuideToBuyShopItem(int shopGroupCfgID, int itemCfgID)
        {
            if (GetShopItemCfgIDWithItemCfgID(shopGroupCfgID:shopGroupCfgID, itemCfgID:itemCfgID, out int shopItemCfgID))
            {
                GoToBuyShop(shopItemCfgID);
            }
        }

        /// <summary>
        /// Each jump type gets its own parameter: an activity jump passes the opened activity
        /// instance ID, a VIP gift jump passes the lowest matching VIP level, and other jumps pass
        /// the whole Value list or no parameters when it is empty.
        /// </summary>
        public static void ItemObtainFunctionJump(CItemObtainCfg cfg, bool checkFunctionUnlock = true, long itemID = 0)
        {
            if (checkFunctionUnlock && cfg.FunctionUnlockID != 0 && !G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(cfg.FunctionUnlockID, true))
            {
                return;
            }
            
            if (cfg.JumpType == UIParamItemObtain.FunctionJumpType_OnActivity)
            {
                if (cfg.Value is {Count:>0} && TryGetOpenedActivityID(cfg.Value[0], out long activityID))
                {
                    GameApp.I.GetModule<FunctionJump>().JumpWithParameters((FunctionJumpType)cfg.JumpType, activityID);    
                }   
            }
            else if (cfg.JumpType == UIParamItemObtain.FunctionJumpType_VipItemGift)
            {
                if (TryGetBuyableVipLevel(itemID, out int vipLevel))
                {
                    GameApp.I.GetModule<FunctionJump>().JumpWithParameters((FunctionJumpType)cfg.JumpType, vipLevel);    
                }
            }
            else if (cfg.Value is {Count:>0})
            {
                GameApp.I.GetModule<FunctionJump>().JumpWithParameters((FunctionJumpType)cfg.JumpType, cfg.Value);
            }
            else
            {
                GameApp.I.GetModule<FunctionJump>().Jump((FunctionJumpType)cfg.JumpType, null);
            }
        }

        /// <summary>
        /// do guide
        /// </summary>
        /// <returns>false guide failed, true guide finish</returns>
        public static async UniTask<bool> GuideAsync(IGuideActionCfg actionCfg, IGuideTargetCfg targetCfg, CancellationToken cancellationToken)
        {
            // check guide target find
            await UniTask.NextFrame(cancellationToken);
            // The timeout is measured after each one-frame wait, so a target that never appears
            // gives false after about 5 seconds; cancellation ends the awaits early.
            ValueStopwatch sw = ValueStopwatch.StartNew();
            GameObject target;
            while (true)
            {
                // UI targets and scene targets are looked up by different finders using the same
                // owner name and path.
                target = targetCfg.ObjectType == GuideTargetObjectType.UIObject 
                    ? UIGuideMgr.FindGameObject(targetCfg.OwnerName, targetCfg.TargetPath) 
                    : UIGuideMgr.FindSceneObject(targetCfg.OwnerName, targetCfg.TargetPath);
                if (target != null)
                    break;
                
                await UniTask.NextFrame(cancellationToken);
                if (sw.Elapsed.TotalSeconds > 5d) // wait 5 seconds
                    return false;
            }
                            
            if (targetCfg.ObjectType == GuideTargetObjectType.SceneObject)
            {
                // Scene targets first move the camera to them. The half-second wait lets the move
                // settle, and the target is checked again afterwards because it may have been
                // destroyed meanwhile.
                SceneCameraManager.I?.Current.MoveToLookTargetWithGuide(target.transform.position);
                
                await UniTask.Delay(TimeSpan.FromSeconds(0.5d), cancellationToken: cancellationToken);
                if (target == null)
                {
                    return false;
                }
            }

            // The result comes only from the guide's next callback, which closes the guide. It
            // reports whether the target was clicked, or cancels the task if the token was
            // cancelled before the callback.
            var tcs = new UniTaskCompletionSource<bool>();
            UIGuide.ShowGuide(new UIGuideData
            {
                target = target,
                // try use custom listener
                listener = target.GetComponent<EventTriggerListener>(), // don't move to mono pool
                actionCfg = actionCfg,
                targetCfg = targetCfg,
                next = isClickTarget =>
                {
                    UIGuide.CloseGuide(true);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        tcs.TrySetCanceled(cancellationToken);
                    }
                    else
                    {
                        tcs.TrySetResult(isClickTarget);
                    }
                },
                byGuideMgr = false,
            });
            
            return await tcs.Task;
        }

        public static async UniTask<bool> SwitchUITabAsync(Type uiType, int tab, CancellationToken cancellationToken = default, int tryTimes = 50, int tryIntervalMS = 100)
        {
            // Retries while the window exists but is inactive; with the defaults this is 50 tries
            // 100 ms apart, about 5 seconds. A window that does not exist, or that is active but
            // has no tab controller, returns false at once.
            int tryCount = 0;
            
            while (tryCount < tryTimes)
            {
                UIBase ui = WndMgr.Get(uiType);
                if (ui == null)
                {
                    return false;
                }

                if (ui.IsActive)
                {
                    var tabGroupController = ui.GetComponentInChildren<TabGroupController>();
                    if (tabGroupController != null)
                    {
                        tabGroupController.SwitchTab(tab, true);
                        return true;
                    }
                        
                    D.I?.ErrorFormat("ui {0} does not have TabGroupController", uiType);
                    return false;
                }

                ++tryCount;
                await UniTask.Delay(TimeSpan.FromMilliseconds(tryIntervalMS), false, PlayerLoopTiming.Update, cancellationToken);
            }

            return false;
        }


        /// <summary>
        /// return main ui
        /// </summary>
        public static void BackToShowUIMain()
        {
            BackToUI<UIMain>();
        }
        
        public static void BackToUI<T>(int maxTryTimes = 10) where T : UIBase
        {
            // Only windows on the Window layer are supported, as the assert reports.
            var layer = UIBase.GetLayer<T>();
            D.I?.Assert(layer == UILayer.Window, typeof(T).Name + "'s layer is " + layer.Name + ", only " + UILayer.Window.Name +" is supported");
            // Hides the top window of that layer until the top is a T or the layer is empty. The
            // try limit bounds the loop, so if no T is open, up to maxTryTimes windows are hidden.
            int tryTimes = 0;
            while (tryTimes < maxTryTimes)
            {
                tryTimes++;
                var ui = WndMgr.GetLayerTop(layer);
                if (ui == null || ui is T)
                {
                    break;
                }
                WndMgr.Hide(ui.GetType());
            }
        }

        public static int CompareItemObtain(int cfgID1, int cfgID2)
        {
            // Sorts by the configs' Sort values in ascending order: a negative result means the
            // first ID comes first.
            CItemObtainCfg cfg2 = CItemObtain.I(cfgID2);
            CItemObtainCfg cfg1 = CItemObtain.I(cfgID1);
            return cfg1.Sort - cfg2.Sort;
        }

        public static IEnumerable<int> EnumerateBuyableGiftPackCfgIDs(long itemID, CItemObtainCfg obtainCfg)
        {
            // When PackBegin is set, the candidates are Value filtered by the exclusion rule;
            // otherwise all of Value is passed to UsableGifts with the item ID.
            if (obtainCfg.PackBegin is {Count: >0})
            {
                var buyablePackCfgIDs = new List<int>();
                ExceptExclusionGiftPackCfgIDs(obtainCfg, buyablePackCfgIDs);
                return UsableGifts(itemID, buyablePackCfgIDs);
            }
            else
            {
                return UsableGifts(itemID, obtainCfg.Value);
            }
        }
        
        private static bool GetShopItemCfgIDWithItemCfgID(int shopGroupCfgID, int itemCfgID, out int shopItemCfgID)
        {
            // -1 is the output whenever the method returns false.
            shopItemCfgID = -1;
            if (CShopGroupCfg.I(shopGroupCfgID) is {} shopGroupCfg)
            {
                var shopMeta = G.Player.GetMeta<ShopMeta>();
                // Shop types are searched in group order. The first shop type with any matching
                // entry decides the result, so later shop types are never checked, even if they
                // still have stock.
                foreach (var shopTypeID in shopGroupCfg.Content)
                {
                    int? defaultItemCfgID = default;
                    // The pooled list is returned to the pool when the using block ends.
                    using (ListPool<int>.Get(out var shopItemCfgIDs))
                    {
                        shopItemCfgIDs.AddRange(shopMeta.GetShopTypeLegalItemIDs(shopTypeID));
                        // Entries are sorted with CompareShopItem so that ties between matches are
                        // broken by that order.
                        shopItemCfgIDs.Sort(CompareShopItem);
                        foreach (var aShopItemCfgID in shopItemCfgIDs)
                        {
                            var shopItemCfg = CShopItemCfg.I(aShopItemCfgID);
                            // For item config 165999, shop entries that are hero equipment, or
                            // boxes that contain it, count as matches too.
                            bool extraCondition = itemCfgID == 165999 && CheckIsOrContainHeroEquip(shopItemCfg.ItemID);
                            if (shopItemCfg.ItemID == itemCfgID || extraCondition)
                            {
                                if (shopMeta.GetShopItemRemainBuyNum(aShopItemCfgID) > 0)
                                {/*找到了可购买：默认终止*/
                                    defaultItemCfgID = aShopItemCfgID;
                                    break;
                                }
                                // A sold-out match is kept only as a fallback, and only the first
                                // one found; a later match with purchases left replaces it and
                                // ends the search.
                                defaultItemCfgID ??= aShopItemCfgID; /*售空的，待用，仅记录一个，责继续找*/
                            }
                        }
                                            
                        if (defaultItemCfgID != null)
                        {/*找到满足要求商店道具，结束*/
                            shopItemCfgID = (int)defaultItemCfgID;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 是否为英雄装备，或者包含英雄装备的宝箱
        /// </summary>
        private static bool CheckIsOrContainHeroEquip(int itemCfgID)
        {
            // Reward boxes are searched recursively through their preview contents, so nested
            // boxes count if any level holds hero equipment.
            var itemCfg = CItem.I(itemCfgID);
            if (itemCfg.UseEffect == Const.ItemUseEffect.EffectTypeHeroEquip)
            {/*英雄装备道具*/
                return true;
            }
            else if (itemCfg.UseEffect == Const.ItemUseEffect.EffectTypeReward)
            {/*宝箱*/
                foreach (var endow in EndowHelper.GetPreviewEndowItems(itemCfg.UseParameter))
                {
                    if (CheckIsOrContainHeroEquip(endow.itemID))
                        return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// 是否为VIP礼包
        /// </summary>
        private static bool TryGetBuyableVipLevel(long itemID, out int vipLevel)
        {
            vipLevel = 0;
            var vipMeta = G.Player.GetMeta<VipMeta>();
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            // Levels are scanned from 1 upwards, so the lowest VIP level whose purchase gift
            // qualifies and whose preview contains the item ID is returned.
            for (int i = 1; i <= vipMeta.MaxLevel; i++)
            {
                var cfg = vipMeta.GetConfig(i);
                if (cfg != null)
                {
                    var code = giftMeta.CheckCanBuyGift(cfg.PurchaseGift, false);
                    // A gift that is blocked only by VIP level still counts, so the route can
                    // point players at a level they have not reached.
                    if (code == ErrCodeCommon.ErrCodeSuccess || code == ErrCode.ErrCodeVipLevelNotEnough)
                    {
                        var packCfg = CPack.I(cfg.PurchaseGift);
                        if (packCfg != null)
                        {
                            foreach (var endowItem in EndowHelper.GetPreviewEndowItems(packCfg.Content, false))
                            {
                                if (endowItem.itemID == itemID)
                                {
                                    vipLevel = i;
                                    return true;   
                                }    
                            }
                        }
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// 获取已经开放的活动
        /// </summary>
        public static bool TryGetOpenedActivityID(int activityCfgID, out long activityID)
        {
            activityID = 0;
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            var actIdsByCfgID = activityMeta.GetActivityIdsByCfgID(activityCfgID);
            // Returns the first open instance in the order the activity meta lists them; when none
            // is open, the output stays 0.
            foreach (var id in actIdsByCfgID)
            {
                if (activityMeta.CheckIsActivityOpen(id))
                {
                    activityID = id;
                    return true;
                }
            }
            return false;
        }
        
        private static void ExceptExclusionGiftPackCfgIDs(CItemObtainCfg obtainCfg, List<int> packCfgIDs)
        {
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            bool hasShowedCanJumpGift = false;
            // Looks for any PackBegin gift that can be shown and bought. The buy check uses the
            // gift instance ID when gift info exists, and the config ID otherwise.
            foreach (var checkPackCfgID in obtainCfg.PackBegin)
            {
                if (giftMeta.CheckCanShowGift(checkPackCfgID))
                {
                    var giftInfo = giftMeta.GetGiftInfoByCfgId(checkPackCfgID);
                    if (giftInfo != null)
                    {
                        if (giftMeta.CheckCanBuyGift(giftInfo.ID, false))
                        {
                            hasShowedCanJumpGift = true;
                            break;
                        }
                    }
                    else if (giftMeta.CheckCanBuyGift(checkPackCfgID, false))
                    {
                        hasShowedCanJumpGift = true;
                        break;
                    }
                }
            }

            // Only when such a gift exists are PackExclusion entries removed. For example, Value
            // {A,B,C} with exclusion {B} gives {A,C}; with no qualifying PackBegin gift, all of
            // {A,B,C} is kept.
            if (hasShowedCanJumpGift)
            {
                if (obtainCfg.PackExclusion is {Count:>0})
                {
                    foreach (var packCfgID in obtainCfg.Value)
                    {
                        if (!obtainCfg.PackExclusion.Contains(packCfgID))
                        {
                            packCfgIDs.Add(packCfgID);
                        }
                    }
                }
                else
                {
                    packCfgIDs.AddRange(obtainCfg.Value);
                }
            }
            else 
            {
                packCfgIDs.AddRange(obtainCfg.Value);
            }
        }
    }
}
