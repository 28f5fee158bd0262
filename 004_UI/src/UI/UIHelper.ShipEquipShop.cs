/*
 * UI helpers for ship equipment, ship names, shops and skins, all reading static config tables and
 * player metadata through G.Player. Equipment helpers turn config and equipment data into type
 * names, icons, durability and tier strings, and sort equipment lists. Shop helpers fill shop
 * title, description, background and spine, then start or clear a countdown that SetShopTimeInfo
 * works out from the shop's refresh type. The remaining helpers partition config id lists by
 * ownership, map skin quality to color or background, and check whether a shop item's unlock is
 * already owned. The methods share no state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using Logic;
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Button = UnityEngine.UI.Button;
using Text = UnityEngine.UI.Text;

namespace UI
{
    public static partial class UIHelper
    {
        public static string GetShipEquipTypeName(int equipType)
        {
            // Zero and negative types return early without a config lookup, so they read as unset
            // and give an empty name.
            if (equipType <= 0)
            {
                return string.Empty;
            }
            CShipEquipTypeCfg cfg = CShipEquipType.I(equipType);
            if (cfg != null)
            {
                return cfg.Name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Picks the equipment type's display-key icon; when needLight is set, the key gets a
        /// "_gold" suffix, so the lit variant must exist under that name in the display table.
        /// </summary>
        public static void SetShipSuitIcon(GARBEZOImage image, int equipType, bool needLight)
        {
            if(image == null)
            {
                return;
            }
            CShipEquipTypeCfg cfg = CShipEquipType.I(equipType);
            if (cfg == null)
            {
                return;
            }

            // Example: a config whose DKIcon is "A" loads "A_gold" when lit and "A" otherwise.
            if (needLight)
            {
                SetImageWithDisplayKey(image, cfg.DKIcon + "_gold");
            }
            else
            {
                SetImageWithDisplayKey(image, cfg.DKIcon);
            }
        }

        /// <summary>
        /// Convenience overload that reads the current and maximum durability from equipData;
        /// equipData is not null-checked here.
        /// </summary>
        public static string GetEquipDurabilityColorString(ShipEquipData equipData)
        {
            return GetEquipDurabilityColorString(equipData.durability, equipData.maxDurability);
        }

        public static string GetEquipDurabilityColorString(int durability, int maxDurability)
        {
	        
			//不带最小值且当前小于耗损值
            if (ShipUtils.IsHaveAffixInvalid(durability, maxDurability))
            {
                // In this branch only the current value is wrapped in the red color, and neither
                // number goes through ThreeDigitsCommaSeparated.
                return
                    $"{WrapHtmlColor(durability.ToString(), GAME_COLOR_RED)}/{maxDurability}";
            }
            else
            {
                // Normal state: both numbers are formatted with ThreeDigitsCommaSeparated, with no
                // color tag.
                return $"{ThreeDigitsCommaSeparated(durability)}/{ThreeDigitsCommaSeparated(maxDurability)}";
            }
        }
        
        /// <summary>
        /// Fills whichever label widgets are passed and leaves null ones alone, so callers can
        /// refresh any subset. When the data or its CShipEquip config is missing, every label keeps
        /// its old text.
        /// </summary>
        public static void RefreshShipEquipBaseInfo(ShipEquipData equipData, 
            GARBEZOText textLevel = null, GARBEZOText equipType = null, 
            GARBEZOText durable = null, GARBEZOText reputation = null, GARBEZOText nameText = null)
        {
            if (equipData == null)
            {
                return;
            }

            CShipEquipCfg cfg = CShipEquip.I(equipData.cfgId);
            if (cfg == null)
            {
                return;
            }

            if (textLevel != null)
            {
                textLevel.text = LocalizationMgr.Format("Text_ShipEquipMain_Upgrade_Text", equipData.level);
            }
            
            if (equipType != null)
            {
                equipType.text = GetShipEquipTypeName(cfg.EquipType);
            }

            if (durable != null)
            {
				//不带最小值且当前小于耗损值
                durable.text = GetEquipDurabilityColorString(equipData);
            }

            if (reputation != null)
            {
                // Reputation shows the equipment's power cap from ShipUtils, written through
                // SetLongText rather than plain assignment.
                SetLongText(reputation, ShipUtils.GetShipEquipPowerCap(equipData));
            }
            
            if (nameText != null)
            {
                nameText.text = cfg.Name;
            }
        }

        /// <summary>
        /// Returns a display key for a term's icon chosen by the term's Color, and gives that Color
        /// back through quality.
        /// </summary>
        public static string GetShipEquipTermQualityDK(int termID,out int quality)
        {
            // quality is set before the lookup so that callers see 0 and an empty key when the
            // term id has no config.
            quality = 0;
            var cfg=CShipTerm.I(termID);
            if (cfg == null)
            {
                return "";
            }
            quality = cfg.Color;

            switch (cfg.Color)
            {
                case (int)EquipTermType.Skill:
                    return "DK_img_cm_ship_icon_citiao_skill";
                case (int)EquipTermType.White:
                    return "DK_img_cm_ship_icon_citiao_2";
                case (int)EquipTermType.Green:
                    return "DK_img_cm_ship_icon_citiao_1";
                case (int)EquipTermType.Blue:
                    return "DK_img_cm_ship_icon_citiao_3";
                // Any Color outside the four listed cases falls back to the same icon as White.
                default:
                    return "DK_img_cm_ship_icon_citiao_2";
            }
        }

        /// <summary>
        /// Maps tiers 1 to 4 to a localized tier label wrapped in a fixed color; any other tier,
        /// including 0, gives an empty string.
        /// </summary>
        public static string GetShipEquipTierName(int tier)
        {
            switch (tier)
            {
                case 1:
                    return WrapHtmlColor(LocalizationMgr.Get("Text_ShipEquipIntoSizerPop_Tier1"), "#66A935");
                case 2:
                    return WrapHtmlColor(LocalizationMgr.Get("Text_ShipEquipIntoSizerPop_Tier2"), "#669ED4");
                case 3:
                    return WrapHtmlColor(LocalizationMgr.Get("Text_ShipEquipIntoSizerPop_Tier3"), "#A643B5");
                case 4:
                    return WrapHtmlColor(LocalizationMgr.Get("Text_ShipEquipIntoSizerPop_Tier4"), "#FA8700");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Maps a term effect value (an EquipTermType) to a colored, localized label.
        /// </summary>
        public static string GetShipEquipTermEffectName(int termEffect)
        {
            switch (termEffect)
            {
                case (int)EquipTermType.White:
                    return WrapHtmlColor(LocalizationMgr.Get("Text_ShipEquipIntoSizerPop_Normal"), "#371B09"); //白
                case (int)EquipTermType.Blue:
                    return WrapHtmlColor(LocalizationMgr.Get("Text_ShipEquipIntoSizerPop_Epic"), "#A643B5");//史诗
                case (int)EquipTermType.Green:
                    return WrapHtmlColor(LocalizationMgr.Get("Text_ShipEquipIntoSizerPop_Legend"), "#FA8700");//传说
                case (int)EquipTermType.Skill:
                    // Unlike the other cases, Skill returns the key string itself, not run through
                    // LocalizationMgr and with no color wrap.
                    return "Text_ShipEquipIntoSizerPop_Skill";//技能
                default:
                    return "";
            }
        }

        /// <summary>
        /// Opens up to the multi-open limit of the selected box item in a single request, capped by
        /// the free slots in ship equipment storage.
        /// </summary>
        public static void OnKeyUseShipEquipItem(int mSelectItemId)
        {
            StorageMeta storageMeta = G.Player.GetMeta<StorageMeta>();
            
            //检测是否数量小于开启数量
            long num = storageMeta.GetItemNum(mSelectItemId, alteria.ItemQualityType.White);
            
            // Stock is checked before storage space, so with both short the player sees the
            // not-enough-items tip.
            if (num <= 0)
            {
                PopTips("Text_ShipEquipMain_OpenMult_NumLess");
                return;
            }

            ShipMeta shipMeta = G.Player.GetMeta<ShipMeta>();

            int equipCount = shipMeta.Capacity;
            long equipCapacity = shipMeta.MaxCapacity;
            
            // A full store is rejected before any request is sent.
            if (equipCount >= equipCapacity)
            {
                PopErrCodeTips(GameCommon.ErrCode.ErrCodeShipEquipStorageNotEnough);
                return;
            }

            CItemCfg cfg = CItem.I(mSelectItemId);

            // useItemNum is the smaller of the owned count and the multi-open constant; it is a
            // float because Mathf.Min is used and is cast back to int for the request.
            float useItemNum = Mathf.Min(num, CConstCfg.Instance.ShipEquipMainMultOpen);
            long canUseNum = equipCapacity - equipCount;

            ErrorCode error;
            // Example: 30 owned, a limit of 10 and storage at 46 of 50 give useItemNum 10 and
            // canUseNum 4, so 4 are requested and the not-all-opened tip follows.
            if (useItemNum > canUseNum)
            {
                useItemNum = canUseNum;
                error = storageMeta.ReqUseItem(alteria.UseItemTargetType.All, 0, mSelectItemId, (int)useItemNum);
                // On a failed request the error code tip is shown and the success or partial tip
                // is skipped.
                if (error != ErrCodeCommon.ErrCodeSuccess)
                {
                    PopErrCodeTips(error);
                    return;
                }
                PopTips("Text_ShipEquipMain_OpenMult_NotOpenAll");
            }
            else
            {
                error = storageMeta.ReqUseItem(alteria.UseItemTargetType.All, 0, mSelectItemId, (int)useItemNum);
                if (error != ErrCodeCommon.ErrCodeSuccess)
                {
                    PopErrCodeTips(error);
                    return;
                }
                PopTips("Text_ShipEquipMain_OpenMult_SuccessTips");
            }
        }

        /// <summary>
        /// Sets the button label to one of two localization keys, switching at the multi-open
        /// constant; the key string is assigned directly to the Text.
        /// </summary>
        public static void RefreshUseAllText(Text text, int itemId)
        {
            if (G.Player.GetMeta<StorageMeta>().GetItemNum(itemId) >= CConstCfg.Instance.ShipEquipMainMultOpen)
            {
                text.text = "Text_ShipEquipBox_OpenAllBtn";
            }
            else
            {
                text.text = "Text_ShipEquipBox_OpenAll";
            }
        }

        /// <summary>
        /// Does nothing without a label; otherwise writes the name that GetShipName(int) resolves.
        /// </summary>
        public static void RefreshShipNameLabel(int shipID, GARBEZOText name = null)
        {
            if (name == null)
            {
                return;
            }
            name.text = GetShipName(shipID);
        }

        public static void RefreshShipIcon(int skinId, GARBEZOImage image = null)
        {
            if(image == null)
            {
                return;
            }
            // Uses the skin config's DKIcon; an unknown skin id leaves the image as it was.
            var cfg = CShipSkin.I(skinId);
            if (cfg == null)
            {
                return;
            }
            SetImageWithDisplayKey(image, cfg.DKIcon);
        }
        
        /// <summary>
        /// 舰船命名优化
        /// </summary>
        public static string GetShipName(int shipID)
        {
            // Both the player and the ship metadata are null-propagated, so before the player
            // loads this returns an empty string instead of throwing.
            var shipMeta = G.Player?.GetMeta<ShipMeta>();
            
            var shipData = shipMeta?.GetShipData(shipID);
            if (shipData == null)
            {
                return string.Empty;
            }
            // The stored name goes to the overload below, which decides between it and a generated
            // default.
            return GetShipName(shipID, shipData.name);
        }

        public static string GetShipName(int shipID, string customName)
        {
            // A null or empty custom name means the ship was never renamed, so a default name is
            // built.
            if (string.IsNullOrEmpty(customName))
            {
                // Ships whose level config type is Award share one fixed localized name instead of
                // a numbered one.
                if (((ShipID)shipID).LevelConfigType == GameCommon.ShipLevelConfigType.Award)
                {
                    // The key is run through LocalizationMgr, like the numbered name.
                    return LocalizationMgr.Get("Text_Ship_Pay_Name");
                }
                // Other ships get the localized pattern formatted with the ship id.
                return LocalizationMgr.Format("Text_Ship_Name", shipID);
            }

            return customName;
        }


        
        /// <summary>
        /// 装备强度排序降序
        /// </summary>
        public static int ShipEquipDataComparer(ShipEquipData x, ShipEquipData y, long curShowEquipId)
        {
            if (x == null && y == null)
            {
                return 0;
            }
            
            if (x == null)
            {
                return -1;
            }
            
            if (y == null)
            {
                return 1;
            }
            
            CShipEquipCfg cfgx = CShipEquip.I(x.cfgId);
            CShipEquipCfg cfgy = CShipEquip.I(y.cfgId);
            
            // When either config is missing the pair counts as equal, so the remaining keys are
            // not checked.
            if (cfgx == null || cfgy == null)
            {
                return 0;
            }
            
            if (cfgx.EquipQuality != cfgy.EquipQuality)
            {
                // The arguments are swapped so that higher quality sorts first.
                return cfgy.EquipQuality.CompareTo(cfgx.EquipQuality);
            }

            // The pinned item beats anything of the same quality, but a higher-quality item still
            // comes before it.
            if (curShowEquipId > 0)
            {
                if (x.equipId == curShowEquipId)
                {
                    return -1;
                }

                if (y.equipId == curShowEquipId)
                {
                    return 1;
                }
            }
            
            // Positive equipedShipId means the piece is mounted on a ship; mounted pieces sort
            // before loose ones.
            if (x.equipedShipId <= 0 && y.equipedShipId > 0)
            {
                return 1;
            }

            if (x.equipedShipId > 0 && y.equipedShipId <= 0)
            {
                return -1;
            }
            
            if (x.level != y.level)
            {
                return y.level.CompareTo(x.level);
            }

            if (cfgx.EquipType != cfgy.EquipType)
            {
                return cfgx.EquipType.CompareTo(cfgy.EquipType);
            }

            // Swapped comparison, so a larger createTime (newer) sorts first when every earlier
            // key ties.
            return y.createTime.CompareTo(x.createTime);
        }
        
        /// <summary>
        /// Config-only version of the ordering: quality descending, then EquipType ascending, then
        /// config id ascending as a final tiebreak, so ties are fully ordered whenever both configs
        /// exist.
        /// </summary>
        public static int ShipEquipCfgComparer(int cfgIdX, int cfgIdY)
        {
            CShipEquipCfg cfgx = CShipEquip.I(cfgIdX);
            CShipEquipCfg cfgy = CShipEquip.I(cfgIdY);
            
            if (cfgx == null || cfgy == null)
            {
                return 0;
            }
            
            if (cfgx.EquipQuality != cfgy.EquipQuality)
            {
                return cfgy.EquipQuality.CompareTo(cfgx.EquipQuality);
            }
            
            if (cfgx.EquipType != cfgy.EquipType)
            {
                return cfgx.EquipType.CompareTo(cfgy.EquipType);
            }

            return cfgIdX.CompareTo(cfgIdY);
        }

        /// <summary>
        /// 商店获取已有列表检会(角标,或者按钮交互太杂,只能在里面单个判断)
        /// </summary>
        public static ErrorCode CheckHasItem(int itemID, bool isShow = true)
        {
            var itemCfg = CItem.I(itemID);
            // Use effects not listed below fall through to success, so they never count as owned.
            switch (itemCfg.UseEffect)
            {
                case GameCommon.Const.ItemUseEffect.EffectTypeShipSkin:
                    //获得换装券
                    if (G.Player.GetMeta<ShipMeta>().IsHavePermanentSkin(itemCfg.UseParameter[0]))
                    {
                        return ErrCode.ErrCodeShopItemHasSkin;
                    }
                    break;
                case GameCommon.Const.ItemUseEffect.EffectTypeSkin:
                    //获得换装券
                    if (G.Player.GetMeta<SkinMeta>().IsHavePermanentSkin(itemCfg.UseParameter[0]))
                    {
                        return ErrCode.ErrCodeShopItemHasSkin;
                    }
                    break;
                case GameCommon.Const.ItemUseEffect.SeaUnLockSkin:
                    if (G.Player.GetMeta<BasicMeta>().IsHavePermanentSkin(itemCfg.UseParameter[0]))
                    {
                        return ErrCode.ErrCodeShopItemHasSkin;
                    }
                    break;
                case GameCommon.Const.ItemUseEffect.EffectTypeFurniture:
                    // With isShow false the furniture ownership check is skipped and the item
                    // always reports success.
                    if (!isShow)
                    {
                        return ErrCodeCommon.ErrCodeSuccess;
                    }
                    //家具解锁
                    if (G.Player.GetMeta<FurnitureMeta>().GetFurnitureCount(itemCfg.UseParameter[0]) > 0)
                    {
                        return ErrCode.ErrCodeShopItemHasSkin;
                    }
                    break;
                case GameCommon.Const.ItemUseEffect.EffectTypeFurnitureDecorateSkin:
                    if (G.Player.GetMeta<FurnitureMeta>().IsDecorateSkinUnLock(itemCfg.UseParameter[0]))
                    {
                        return ErrCode.ErrCodeShopItemHasSkin;
                    }
                    break;
                case GameCommon.Const.ItemUseEffect.EffectTypeFurnitureSkin:
                    if (G.Player.GetMeta<FurnitureMeta>().IsSkinUnLock(itemCfg.UseParameter[0]))
                    {
                        return ErrCode.ErrCodeShopItemHasSkin;
                    }
                    break;
                case GameCommon.Const.ItemUseEffect.EffectTypeHeroSkin:
                    //指挥官换装
                    if (G.Player.GetMeta<HeroMeta>().IsHaveSkin(itemCfg.UseParameter[0]))
                    {
                        return ErrCode.ErrCodeShopItemHasSkin;
                    }
                    break;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 商品排序
        /// </summary>
        public static int CompareShopItem(int idA, int idB)
        {
            var cfgA = CShopItemCfg.I(idA);
            var cfgB = CShopItemCfg.I(idB);
            if (cfgA == null || cfgB == null)
            {
                return 0;
            }

            return cfgB.Sort.CompareTo(cfgA.Sort);
        }
        
        #region Shop

        /// <summary>
        /// Fills the shop header from its group config; a null widget is skipped, and the countdown
        /// is set up only when a time label is given.
        /// </summary>
        public static void SetShopBasicInfo(int shopID, GARBEZOText title, GARBEZOText desc, GARBEZOImage bgImage, EffectDisplay effectDisplay = null, 
            GARBEZOText time = null, Action onEnd = null, Func<long, string> onUpdateFormat = null, GameObject goTime = null, int shopTypeID = 0)
        {
            // shopTypeID 为空一般是战令的礼包页签，这个时候id就是shop表id；解锁礼包直接传值

            if (time != null)
            {
                // The running countdown on the label is stopped before the config lookup, so even
                // an unknown shop id leaves no old timer ticking.
                StopTiming(time);
            }
            
            CShopGroupCfgCfg cfg = CShopGroupCfg.I(shopID);
            if (cfg == null)
            {
                return;
            }
            if (title != null)
            {
                title.text = cfg.GroupName;
            }

            if (desc != null)
            {
                desc.text = cfg.ShopDesc;
            }

            if (bgImage != null)
            {
                // An empty BackgroundImg hides the background instead of leaving the previous
                // shop's image showing.
                if (!string.IsNullOrEmpty(cfg.BackgroundImg))
                {
                    bgImage.gameObject.SetActive(true);
                    SetImageWithDisplayKey(bgImage, cfg.BackgroundImg);
                }
                else
                {
                    bgImage.gameObject.SetActive(false);
                }
            }

            if (effectDisplay != null)
            {
                effectDisplay.DisplayKey = cfg.Spine;
            }
            

            if (time != null)
            {
                // The time logic lives in SetShopTimeInfo, which looks the group config up again,
                // so it can also be called on its own to refresh just the timer.
                SetShopTimeInfo(shopID, time, onEnd, onUpdateFormat, goTime, shopTypeID);
            }
        }
        
        /// <summary>
        /// 设置shop时间
        /// </summary>
        public static void SetShopTimeInfo(int shopID, GARBEZOText time = null, Action onEnd = null, 
            Func<long, string> onUpdateFormat = null, GameObject goTime = null, int shopTypeID = 0)
        {
            CShopGroupCfgCfg cfg = CShopGroupCfg.I(shopID);
            
            if (cfg == null)
            {
                return;
            }
            
            if (time != null)
            {
                if (shopTypeID == 0)
                {
                    // With no type id given, the first entry of the group's Content list is used;
                    // First throws if Content is empty.
                    shopTypeID = cfg.Content.First();
                }
                
                var endTime = 0L;

                var shopCfg = CShopCfg.I(shopTypeID);
                // The property pattern also rejects a null shopCfg, which then takes the
                // refresh-time branch.
                if (shopCfg is { RefreshType: (int)GameCommon.Const.ShopRefreshType.Unlock })
                {
                    // Unlock shops end at a time keyed by the group id, while every other refresh
                    // type uses the refresh time keyed by the shop type id.
                    endTime = G.Player.GetMeta<ShopMeta>().GetUnlockShopEndTime(shopID);
                }
                else
                {
                    endTime = G.Player.GetMeta<ShopMeta>().GetShopRefreshTime(shopTypeID);
                }
                
                // Only a future end time starts a countdown; a past or zero time is treated as
                // nothing to show.
                if (endTime > GameTime.Time)
                {
                    
                    goTime?.SetActive(true);
                    // The wrapped onEnd hides goTime before calling the caller's callback, so the
                    // container disappears when the countdown ends.
                    StartTiming(time, endTime, onEnd: () =>
                    {
                        goTime?.SetActive(false);
                        onEnd?.Invoke();
                    }, onUpdateFormat: onUpdateFormat);
                }
                else
                {
                    goTime?.SetActive(false);
                    time.text = string.Empty;
                }
            }
        }

        public static void SetShopBg(Image image, int shopID)
        {
            CShopGroupCfgCfg cfg = CShopGroupCfg.I(shopID);
            // The null-conditional check means an unknown shop id hides the image, the same as an
            // empty background key.
            if (!string.IsNullOrEmpty(cfg?.BackgroundImg))
            {
                image.gameObject.SetActive(true);
                SetImageWithDisplayKey(image, cfg.BackgroundImg);
            }
            else
            {
                image.gameObject.SetActive(false);
            }
        } 
        
        public static void ShowPieceExchange(ExchangeType exchangeType, int cfgID)
        {
            WndMgr.Show<UIHeroPieceExchange>(new UIHeroPieceExchangeData()
            {
                exchangeType = exchangeType,
                cfgID = cfgID
            });
        }
        
        public static void SetSkinQualityBg(GARBEZOImage image, int quality)
        {
            // Quality values missing from sSkinQualityEffectDk fall back to the normal-quality
            // background key.
            SetImageWithDisplayKey(image, sSkinQualityEffectDk.GetValueOrDefault(quality, "DK_Bg_Skin_Quality_Normal"));
        }
        
        public static void SetSkinTextColor(GARBEZOText text, int quality)
        {
            text.color = GetSkinColorByQuality(quality);
        }
        
        public static Color GetSkinColorByQuality(int quality)
        {
            // Any quality outside 0 to 3 falls back to white, the same as quality 0.
            return quality switch
            {
                //Normal
                0 => GameColors.white,
                //Exceptional
                1 => GameColors.tipBlue,
                //Epic
                2 => GameColors.tipPurple,
                //Legendary
                3 => GameColors.tipOrange,
                _ => GameColors.white
            };
        }
        
        //获得时优先展示获得的装备
        public static void GetShowCfgListByGain(Func<int, bool> haveFunc, IEnumerable<int> cfgList, List<int> fillList, bool fillAll = true)
        {
            // fillList is cleared first, so it holds only this call's result; the two temporary
            // lists come from ListPool and are released when the using scopes end.
            fillList.Clear();
            using var listObj = ListPool<int>.Get(out var haveList);
            using var secondListObj = ListPool<int>.Get(out var notHaveList);
            foreach (int heroPieceShopItemCfgCfg in cfgList)
            {
                // haveFunc runs once per id in cfgList, in input order.
                if (haveFunc.Invoke(heroPieceShopItemCfgCfg))
                {
                    haveList.Add(heroPieceShopItemCfgCfg);
                }
                else
                {
                    notHaveList.Add(heroPieceShopItemCfgCfg);
                }
            }

            //ASC
            haveList.Sort();
            notHaveList.Sort();
                    
            fillList.AddRange(haveList);
            // With fillAll false only owned ids are output, so the example above would give [2,
            // 9].
            if (fillAll)
            {
                fillList.AddRange(notHaveList);
            }
        }
        
        /// <summary>
        /// Same partition as above but with ownership read from a list; Contains scans ownList for
        /// each id, and unowned ids are always appended.
        /// </summary>
        public static void GetShowCfgListByGain(List<int> ownList, IEnumerable<int> cfgList, List<int> fillList)
        {
            fillList.Clear();
            using var listObj = ListPool<int>.Get(out var haveList);
            using var secondListObj = ListPool<int>.Get(out var notHaveList);
            foreach (int heroPieceShopItemCfgCfg in cfgList)
            {
                if (ownList.Contains(heroPieceShopItemCfgCfg))
                {
                    haveList.Add(heroPieceShopItemCfgCfg);
                }
                else
                {
                    notHaveList.Add(heroPieceShopItemCfgCfg);
                }
            }

            //ASC
            haveList.Sort();
            notHaveList.Sort();
                    
            fillList.AddRange(haveList);
            fillList.AddRange(notHaveList);
        }
        
        public static string GetSoldierTypeDk(int soldierType)
        {
            string icon=string.Empty;
            // soldierType counts from 1, so type 1 reads the first SoldierTypeIcon entry; 0,
            // negative or too-large values return an empty string.
            int index = soldierType - 1;
            if (index >= 0 && index < CConstCfg.Instance.SoldierTypeIcon.Count)
            {
                icon = CConstCfg.Instance.SoldierTypeIcon[index];
            }
            return icon;
        }
        #endregion
    }
}
