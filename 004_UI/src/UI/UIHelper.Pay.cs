/*
 * Builds pack reward lists, fills pack widgets, formats pack prices and opens pack windows, using
 * pack configs and the player's gift state; a few player-profile helpers sit at the end. The item
 * getters expand a pack's content into preview items, pull out the entries with item ID 1002 as a
 * separate gem count, and append guild-gift rewards. The Set methods write names, tags, images,
 * spine keys and purchase limits only into the widgets the caller passes, skipping null ones.
 * Price text goes from GetGiftFormattedPrice through GetGiftFormattedPriceByPrice to
 * GetProductFormattedPrice. Group prices are cached per group in sGroupPrices. ShowPackCommon and
 * PushPopupPackCommon build their window data through GetPagePackCommonData.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Endow;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Object = UnityEngine.Object;

namespace UI
{
    public static partial class UIHelper
    {
        public static void GetPackGemAndEndowItemInfos(int cfgID, out long gems,
            out List<EndowItemData> endowItemDatas, bool needIncludeGem = false)
        {
            // Both outputs are assigned before any early return, so callers always get a zero
            // count and an empty, non-null list when the pack or its content is missing.
            gems = 0;
            endowItemDatas = new();
            var packCfg = GameCommon.Cfg.CPack.I(cfgID);
            if (packCfg == null) return;
            if (packCfg.Content == 0) return;
            // Entries with item ID 1002 are added into gems instead of the list. For example,
            // previews [1002×100, A×1, 1002×50] give gems = 150 and list [A], or [1002×100, A×1,
            // 1002×50] when needIncludeGem is true.
            foreach (var item in EndowHelper.GetPreviewEndowItems(packCfg.Content))
            {
                if (item.itemID == 1002)
                {
                    gems += item.num;
                    if (needIncludeGem) endowItemDatas.Add(item);
                    continue;
                }

                endowItemDatas.Add(item);
            }
        }

        public static void GetPackEndowItems(int packCfgID, out long gemNum, out List<EndowItemData> endowItemDatas,
            bool needIncludeGem = false)
        {
            endowItemDatas = new List<EndowItemData>();
            gemNum = 0;
            var curGiftCfg = GameCommon.Cfg.CPack.I(packCfgID);
            if (curGiftCfg == null) return;
            // The inner call reassigns both out parameters, so its early returns leave gemNum at 0
            // and an empty list. Guild-gift rewards are then appended after the pack's own items.
            GetPackGemAndEndowItemInfos(packCfgID, out gemNum, out endowItemDatas, needIncludeGem);

            // A CUnionGiftCfg lookup that returns null simply adds nothing. Otherwise its reward
            // previews are appended without any gem filtering, so their gems are never counted in
            // gemNum.
            var giftUnionCfg = CUnionGiftCfg.I(curGiftCfg.GuildGift);
            if (giftUnionCfg != null)
            {
                var unionRewards = (EndowHelper.GetPreviewEndowItems(giftUnionCfg.Reward));
                endowItemDatas.AddRange(unionRewards);
            }
        }

        public static void GetPackFirstAndEndowItems(int packCfgID, out EndowItemData firstItem,
            out List<EndowItemData> endowItemDatas, bool needIncludeFirst = false)
        {
            endowItemDatas = new List<EndowItemData>();
            firstItem = null;
            var curGiftCfg = GameCommon.Cfg.CPack.I(packCfgID);
            if (curGiftCfg == null) return;
            // A Content of 0 or less skips the pack items entirely, but the guild-gift rewards
            // below are still appended.
            if (curGiftCfg.Content > 0)
            {
                var items = EndowHelper.GetPreviewEndowItems(curGiftCfg.Content);
                if (items != null && items.Count > 0)
                {
                    // The first preview item is reported on its own and is only repeated in the
                    // list when needIncludeFirst is set. The loop starts at 1 so the remaining
                    // items keep their order.
                    firstItem = items[0];
                    if (needIncludeFirst) endowItemDatas.Add(firstItem);

                    for (var i = 1; i < items.Count; i++)
                    {
                        endowItemDatas.Add(items[i]);
                    }
                }
            }

            var giftUnionCfg = CUnionGiftCfg.I(curGiftCfg.GuildGift);
            if (giftUnionCfg != null)
            {
                var unionRewards = EndowHelper.GetPreviewEndowItems(giftUnionCfg.Reward);
                endowItemDatas.AddRange(unionRewards);
            }
        }

        public static void GetDailyPackEndowItems(int cfgID, out long gemNum, out List<EndowItemData> endowItemDatas,
            bool needIncludeGem = false)
        {
            endowItemDatas = new List<EndowItemData>();
            gemNum = 0;
            // The items come from the daily-pack entry's own RewardID, not from the linked pack's
            // Content. The linked pack is read only for its GuildGift.
            var dailyPackCfg = GameCommon.Cfg.CDailyPack.I(cfgID);
            if (dailyPackCfg == null) return;
            var packCfg = GameCommon.Cfg.CPack.I(dailyPackCfg.PackID);
            // Uses the same 1002 split as GetPackGemAndEndowItemInfos: gems are summed into gemNum
            // and listed only when needIncludeGem is true.
            foreach (var item in EndowHelper.GetPreviewEndowItems(dailyPackCfg.RewardID))
            {
                if (item.itemID == 1002)
                {
                    gemNum += item.num;
                    if (needIncludeGem) endowItemDatas.Add(item);
                    continue;
                }

                endowItemDatas.Add(item);
            }

            var giftUnionCfg = CUnionGiftCfg.I(packCfg.GuildGift);
            if (giftUnionCfg != null)
            {
                var unionRewards = EndowHelper.GetPreviewEndowItems(giftUnionCfg.Reward);
                endowItemDatas.AddRange(unionRewards);
            }
        }

        public static void SetArkPackGiftInfo(long giftId, ArkGiftTemplateInfo templateInfo,
            GARBEZOText nameText = null,
            GARBEZOImage iconImage = null, GARBEZOText descText = null, GARBEZOText priceText = null, GameObject tagObj = null,
            GARBEZOImage mainBgImage = null, GARBEZOText leftCountText = null, GARBEZOImage roleImage = null,
            GARBEZOImage contentBgImage = null, GARBEZOImage bottomBgImage = null, GARBEZOImage mallContentBgImage = null,
            GARBEZOImage otherBottomBgImage = null, EffectDisplay display = null)
        {
            // Fills Ark gift widgets from a template instead of a CPack row. Localized text is
            // taken from templateInfo.languagesDesc, the purchase limit from templateInfo.price,
            // and images from templateInfo.config.giftPictures.
            if (templateInfo == null) return;

            var lang = LocalizationMgr.CurrentLanguage;
            ArkGiftLanguagesDesc enLangDesc = null;
            ArkGiftLanguagesDesc curLang = null;

            // The scan stops at the entry for the current language. An "en" entry is remembered
            // only if it appears before that match or if the current language is itself "en".
            foreach (var desc in templateInfo.languagesDesc)
            {
                var language = desc.language;
                if (language == "en")
                {
                    enLangDesc = desc;
                }

                if (language == lang)
                {
                    curLang = desc;
                    break;
                }
            }

            if (curLang == null)
            {
                // The fallback order is current language, then English, then the first listed
                // description.
                curLang = enLangDesc ?? templateInfo.languagesDesc[0];
            }

            if (curLang != null)
            {
                if (nameText != null) nameText.text = curLang.name;
                if (descText != null) descText.text = curLang.desc;
                if (tagObj != null)
                {
                    SetTagText(tagObj, curLang.discount);
                }
            }

            //Text_Pack_Limit
            if (leftCountText != null)
            {
                // A missing price or a limit of 0 counts as unlimited and blanks the text.
                // Otherwise the remaining count is limit minus purchases for this gift ID, e.g.
                // limit 5 with 2 bought shows 3.
                var buyCountLimit = templateInfo.price?.purchaseLimitedCount ?? 0;
                if (buyCountLimit == 0)
                {
                    leftCountText.text = string.Empty;
                }
                else
                {
                    var leftCount = buyCountLimit - G.Player.GetMeta<GiftMeta>().GetGiftPurchaseNum(giftId);
                    leftCountText.text = LocalizationMgr.Format("Text_Pack_Limit", leftCount);
                }
            }

            var config = templateInfo.config;
            // A null config makes the lifted comparison false, so no pictures are applied.
            if (config?.giftPictures.Count > 0)
            {
                foreach (var pic in config.giftPictures)
                {
                    // Each picture entry targets one widget by paramName. Unknown names are
                    // ignored, and an empty paramKey leaves that widget's current sprite or spine
                    // unchanged.
                    switch (pic.paramName)
                    {
                        case "Icon":
                        {
                            if (iconImage != null && !string.IsNullOrEmpty(pic.paramKey))
                            {
                                SetImageWithDisplayKey(iconImage, pic.paramKey);
                            }

                            break;
                        }

                        case "UseSpine":
                        {
                            if (display != null && !string.IsNullOrEmpty(pic.paramKey))
                            {
                                display.DisplayKey = pic.paramKey;
                            }

                            break;
                        }

                        case "BottomBg":
                        {
                            if (bottomBgImage != null
                                && !string.IsNullOrEmpty(pic.paramKey))
                            {
                                SetImageWithDisplayKey(bottomBgImage, pic.paramKey);
                            }

                            break;
                        }

                        case "OtherBottomBg":
                        {
                            if (otherBottomBgImage != null
                                && !string.IsNullOrEmpty(pic.paramKey))
                            {
                                SetImageWithDisplayKey(otherBottomBgImage, pic.paramKey);
                            }

                            break;
                        }

                        case "ContentBg":
                        {
                            if (contentBgImage != null
                                && !string.IsNullOrEmpty(pic.paramKey))
                            {
                                SetImageWithDisplayKey(contentBgImage, pic.paramKey);
                            }

                            break;
                        }

                        case "MallContentBg":
                        {
                            if (mallContentBgImage != null
                                && !string.IsNullOrEmpty(pic.paramKey))
                            {
                                SetImageWithDisplayKey(mallContentBgImage, pic.paramKey);
                            }

                            break;
                        }
                    }
                }
            }
        }

        public static void SetPackBasic(int packID, long gems, GARBEZOText nameText = null, GARBEZOText descText = null,
            GARBEZOText priceText = null, GARBEZOText gemText = null, GameObject tagObj = null, GARBEZOImage iconImage = null,
            GARBEZOImage mainBgImage = null,
            GARBEZOImage roleImage = null, GARBEZOImage contentBgImage = null, GARBEZOImage bottomBgImage = null,
            GARBEZOImage mallContentBgImage = null, GARBEZOImage otherBottomBgImage = null, EffectDisplay display = null)
        {
            // Shared by both SetPackBasicInfo overloads that take gems and by
            // SetPackBasicInfoByGiftID. It writes only the widgets that are passed in, and does
            // nothing at all when the pack ID has no CPack row.
            CPackCfg packCfg = GameCommon.Cfg.CPack.I(packID);
            if (packCfg == null) return;
            if (nameText != null) nameText.text = packCfg.Name;
            if (descText != null) descText.text = packCfg.Desc;

            if (priceText != null) priceText.text = GetGiftFormattedPrice(packID);

            // The gem count is formatted in groups of three digits; a null result becomes an empty
            // string.
            if (gemText != null) gemText.text = ThreeDigitsCommaSeparated(gems) ?? "";

            if (tagObj != null)
            {
                // When the player can use a discount on this pack, the tag comes from the
                // CPackAllowance row chosen by GiftUtils.GetDiscountCfgId. Otherwise it comes from
                // the pack's own Tag. Either way SetTagText hides the tag object when the text is
                // empty.
                var canUseDiscount = G.Player.GetMeta<GiftMeta>().CheckCanUseDiscount(packID);
                if (canUseDiscount)
                {
                    var discountId = GiftUtils.GetDiscountCfgId(packID);
                    var cfg = GameCommon.Cfg.CPackAllowance.I(discountId);
                    SetTagText(tagObj, cfg.Tag);
                }
                else
                {
                    SetTagText(tagObj, packCfg.Tag);
                }
            }

            // Each image is set only when its config key is non-empty. An empty key leaves
            // whatever sprite the widget already showed.
            if (iconImage != null && !string.IsNullOrEmpty(packCfg.Icon))
            {
                SetImageWithDisplayKey(iconImage, packCfg.Icon);
            }

            if (mainBgImage != null && !string.IsNullOrEmpty(packCfg.MainBg))
            {
                SetImageWithDisplayKey(mainBgImage, packCfg.MainBg);
            }

            // A spine and a role image are mutually exclusive. The role image is hidden first and
            // is shown again only when UseSpine is empty and RoleImg is set.
            var isUsedSpine = !string.IsNullOrEmpty(packCfg.UseSpine);
            if (roleImage != null)
            {
                roleImage.gameObject.SetActive(false);
                if (!isUsedSpine &&
                    !string.IsNullOrEmpty(packCfg.RoleImg))
                {
                    roleImage.gameObject.SetActive(true);
                    SetImageWithDisplayKey(roleImage, packCfg.RoleImg);
                }
            }

            if (display != null)
            {
                // An empty DisplayKey is written when there is no spine, so a reused display does
                // not keep the previous pack's spine.
                display.DisplayKey = isUsedSpine ? packCfg.UseSpine : string.Empty;
            }

            if (contentBgImage != null && !string.IsNullOrEmpty(packCfg.ContentBg))
            {
                SetImageWithDisplayKey(contentBgImage, packCfg.ContentBg);
            }

            if (bottomBgImage != null && !string.IsNullOrEmpty(packCfg.BottomBg))
            {
                SetImageWithDisplayKey(bottomBgImage, packCfg.BottomBg);
            }

            if (mallContentBgImage != null && !string.IsNullOrEmpty(packCfg.MallContentBg))
            {
                SetImageWithDisplayKey(mallContentBgImage, packCfg.MallContentBg);
            }

            if (otherBottomBgImage != null && !string.IsNullOrEmpty(packCfg.OtherBottomBg))
            {
                SetImageWithDisplayKey(otherBottomBgImage, packCfg.OtherBottomBg);
            }
        }

        // 设置base信息
        public static void SetPackBasicInfo(int packID, long gems, GARBEZOText nameText = null, GARBEZOText descText = null,
            GARBEZOText priceText = null, GARBEZOText gemText = null, GameObject tagObj = null, GARBEZOImage iconImage = null,
            GARBEZOImage mainBgImage = null,
            GARBEZOText leftCountText = null, GARBEZOImage roleImage = null, GARBEZOImage contentBgImage = null,
            GARBEZOImage bottomBgImage = null, GARBEZOImage mallContentBgImage = null, GARBEZOImage otherBottomBgImage = null,
            EffectDisplay display = null)
        {
            // Calls SetPackBasic first and then reads the same CPack row again for the
            // purchase-limit text, which SetPackBasic does not handle.
            SetPackBasic(packID, gems, nameText, descText, priceText, gemText, tagObj, iconImage, mainBgImage,
                roleImage, contentBgImage, bottomBgImage, mallContentBgImage, otherBottomBgImage, display);
            var packCfg = GameCommon.Cfg.CPack.I(packID);
            if (packCfg == null) return;
            //Text_Pack_Limit
            if (leftCountText != null)
            {
                // A BuyCount of 0 means no limit, so the text is cleared. Otherwise remaining =
                // BuyCount minus purchases, e.g. BuyCount 3 with 1 bought shows 2.
                if (packCfg.BuyCount == 0)
                {
                    leftCountText.text = string.Empty;
                }
                else
                {
                    // Pack IDs listed in ActvHeroExchangePack use the "_Everyday" text key. All
                    // other packs use the plain limit key.
                    var key = CConstCfg.Instance.ActvHeroExchangePack.Contains(packID)
                        ? "Text_Pack_Limit_Everyday"
                        : "Text_Pack_Limit";
                    var leftCount = packCfg.BuyCount - G.Player.GetMeta<GiftMeta>().GetGiftPurchaseNum(packID);
                    leftCountText.text = LocalizationMgr.Format(key, leftCount);
                }
            }
        }

        //通过giftID
        public static void SetPackBasicInfoByGiftID(long packID, long gems, GARBEZOText nameText = null,
            GARBEZOText descText = null,
            GARBEZOText priceText = null, GARBEZOText gemText = null, GameObject tagObj = null, GARBEZOImage iconImage = null,
            GARBEZOImage mainBgImage = null,
            GARBEZOText leftCountText = null, GARBEZOImage roleImage = null, GARBEZOImage contentBgImage = null,
            GARBEZOImage bottomBgImage = null, GARBEZOImage mallContentBgImage = null, GARBEZOImage otherBottomBgImage = null,
            EffectDisplay display = null)
        {
            // The config is resolved through GiftMeta from a gift instance ID. SetPackBasic then
            // receives the config's own ID, while the purchase count below is still queried by the
            // gift ID.
            var packCfg = G.Player.GetMeta<GiftMeta>().GetGiftCfg(packID);
            if (packCfg == null) return;
            SetPackBasic(packCfg.ID, gems, nameText, descText, priceText, gemText, tagObj, iconImage, mainBgImage,
                roleImage, contentBgImage, bottomBgImage, mallContentBgImage, otherBottomBgImage, display);
            //Text_Pack_Limit
            if (leftCountText != null)
            {
                if (packCfg.BuyCount == 0)
                {
                    leftCountText.text = string.Empty;
                }
                else
                {
                    var key = CConstCfg.Instance.ActvHeroExchangePack.Contains(packCfg.ID)
                        ? "Text_Pack_Limit_Everyday"
                        : "Text_Pack_Limit";
                    var leftCount = packCfg.BuyCount - G.Player.GetMeta<GiftMeta>().GetGiftPurchaseNum(packID);
                    leftCountText.text = LocalizationMgr.Format(key, leftCount);
                }
            }
        }

        /// <summary>
        /// An empty tag hides the tag object. A non-empty tag activates it only when a GARBEZOText
        /// child exists to hold the text.
        /// </summary>
        private static void SetTagText(GameObject tagObj, string tag)
        {
            if (tagObj == null) return;
            if (string.IsNullOrEmpty(tag))
            {
                tagObj.SetActive(false);
            }
            else
            {
                var tagTextObj = tagObj.GetComponentInChildren<GARBEZOText>();
                if (tagTextObj != null)
                {
                    tagObj.SetActive(true);
                    tagTextObj.text = tag;
                }
            }
        }

        // 设置base信息
        public static void SetPackBasicInfo(int packID, GARBEZOText nameText = null, GARBEZOText descText = null,
            GameObject tagObj = null, GARBEZOText leftCountText = null)
        {
            // This lighter overload writes only name, description, tag and limit. Unlike the
            // overloads above, it formats the remaining count even when BuyCount is 0.
            CPackCfg packCfg = GameCommon.Cfg.CPack.I(packID);
            if (packCfg == null) return;
            if (nameText != null) nameText.text = packCfg.Name;
            if (descText != null) descText.text = packCfg.Desc;

            if (tagObj != null)
            {
                if (string.IsNullOrEmpty(packCfg.Tag))
                {
                    tagObj.SetActive(false);
                }
                else
                {
                    var tagTextObj = tagObj.GetComponentInChildren<GARBEZOText>();
                    if (tagTextObj != null)
                    {
                        tagObj.SetActive(true);
                        tagTextObj.text = packCfg.Tag;
                    }
                }
            }

            //Text_Pack_Limit
            if (leftCountText != null)
            {
                // Remaining purchases are BuyCount minus the count GiftMeta reports for this pack
                // ID, formatted with the plain limit key.
                var leftCount = packCfg.BuyCount - G.Player.GetMeta<GiftMeta>().GetGiftPurchaseNum(packID);
                leftCountText.text = LocalizationMgr.Format("Text_Pack_Limit", leftCount);
            }
        }

        public static void ShowPackTypeBaseInfo(int packTypeCfgID, GARBEZOText title, GARBEZOText desc, GARBEZOImage image,
            EffectDisplay effectDisplay,
            GameObject ruleBtn = null)
        {
            var cfg = GameCommon.Cfg.CPackTypeInfo.I(packTypeCfgID);
            if (cfg == null) return;
            // The rule button is shown only when the pack type has a RuleID above 0.
            // ShowPackTypeRule uses the same RuleID.
            ruleBtn?.SetActive(cfg.RuleID > 0);
            title.text = cfg.Name;
            desc.text = cfg.Desc;
            var spine = cfg.Spine;
            // The spine key is written even when it is empty, which clears any previous spine. The
            // full-body image is shown only when there is no spine and Fullbody is set.
            effectDisplay.DisplayKey = spine;
            image.gameObject.SetActive(false);
            if (string.IsNullOrEmpty(spine) && !string.IsNullOrEmpty(cfg.Fullbody))
            {
                image.gameObject.SetActive(true);
                SetImageWithDisplayKey(image, cfg.Fullbody);
            }
        }

        public static void ShowPackTypeRule(int packTypeCfgID)
        {
            var cfg = GameCommon.Cfg.CPackTypeInfo.I(packTypeCfgID);
            // A missing config and a RuleID of 0 both end here without opening rule tips.
            var ruleID = cfg?.RuleID ?? 0;
            if (ruleID == 0) return;
            ShowRuleTips(ruleID);
        }

        public static string GetProductFormattedPrice(string priceId)
        {
            if (string.IsNullOrEmpty(priceId))
            {
                return string.Empty;
            }

            // Prefers the store-provided FormattedPrice for the product mapped from priceId.
            // Without one, it falls back to the config's Dollar value in cents, e.g. 499 becomes
            // "$4.99".
            var productId = M.GetProductId(priceId);
            var item = TgsHelper.Instance.GetProductItem(productId);
            if (item == null || string.IsNullOrEmpty(item.FormattedPrice))
            {
                var dollars = GameCommon.Cfg.CPackPrice.I(priceId).Dollar;
                return $"${Math.Round(dollars / 100d, 2)}";
            }

            return item.FormattedPrice;
        }

        public static string GetGroupFormattedPrice(int groupId, IReadOnlyList<string> priceIds)
        {
            // Results are cached by groupId alone, so a later call for the same group returns the
            // first result whatever priceIds it passes.
            if (sGroupPrices.TryGetValue(groupId, out var value))
            {
                return value;
            }

            D.I?.Info($"GetGroupFormattedPrice: {groupId} {string.Join(",", priceIds)}");

            var useCurrencySymbol = true;
            double totalPrice = 0;
            var currencySymbol = "";
            foreach (var priceId in priceIds)
            {
                try
                {
                    var productFormattedPrice = GetProductFormattedPrice(priceId);
                    // 使用正则表达式提取货币符号和价格
                    var match = Regex.Match(productFormattedPrice, @"^([^\d.]+)\s*([\d.]+)$");

                    if (match.Success)
                    {
                        var priceStr = match.Groups[2].Value;
                        totalPrice += double.Parse(priceStr, CultureInfo.InvariantCulture);
                        // The symbol kept is the one from the last matched price. Prices are
                        // summed, e.g. "$4.99" + "$9.99" gives 14.98, shown as "$14.98" using N2
                        // in the current culture.
                        currencySymbol = match.Groups[1].Value;
                    }
                    else
                    {
                        useCurrencySymbol = false;
                        break;
                    }
                }
                catch (Exception)
                {
                    // Any exception while formatting or parsing one price abandons symbol parsing
                    // for the whole group, not just for that entry.
                    useCurrencySymbol = false;
                    break;
                }
            }

            string result;
            if (useCurrencySymbol)
            {
                result = $"{currencySymbol}{Math.Round(totalPrice, 2):N2}";
            }
            else
            {
                // The fallback sums config cents for every price ID, e.g. 499 + 999 = 1498, shown
                // as "$14.98". A whole sum such as 1500 shows as "$15" because this format has no
                // N2.
                long totalCents = 0;
                foreach (var priceId in priceIds)
                {
                    var dollars = GameCommon.Cfg.CPackPrice.I(priceId).Dollar;
                    totalCents += dollars;
                }

                result = $"${Math.Round(totalCents / 100d, 2)}";
            }

            sGroupPrices[groupId] = result;
            return result;
        }

        public static string GetGiftFormattedPrice(int giftId)
        {
            var curPack = GameCommon.Cfg.CPack.I(giftId);
            if (curPack == null) return "";
            // Returns an empty string for an unknown pack. Otherwise the price is either a gem
            // amount or a store price, depending on UseGem.
            return GetGiftFormattedPriceByPrice(curPack.UseGem, curPack.GemPrice, curPack.Price);
        }

        public static string GetGiftFormattedPriceByPrice(bool useGem, int gemPrice, string price)
        {
            if (useGem)
            {
                // Gem prices are shown as plain digit groups with no currency symbol.
                return ThreeDigitsCommaSeparated(gemPrice);
            }

            return GetProductFormattedPrice(price);
        }

        public static int GetRechargePoint(string priceCfgId, int giftCfgID)
        {
            // Returns 0 for an empty price ID, for gifts listed in DoNotRechargePoints, and for a
            // price ID with no CPackPrice row.
            if (string.IsNullOrEmpty(priceCfgId)) return 0;
            if (CConstCfg.Instance.DoNotRechargePoints.Contains(giftCfgID)) return 0;
            var price = GameCommon.Cfg.CPackPrice.I(priceCfgId);
            return price?.Points ?? 0;
        }

        public static UIPackCommonData GetPagePackCommonData(long giftID = 0)
        {
            var pageData = new UIPackCommonData();
            var meta = G.Player.GetMeta<GiftMeta>();
            var cubePackInfos = new List<UIPackCommonData>();
            var now = GameTime.Time;
            // Collects gifts that are still in their preview window and have a config with
            // HeadShowTime above 0, leaving out MainPackSpecial configs. Because the last test is
            // false when packCfg is null, only gifts with a config pass.
            foreach (var gift in meta.EnumerateGiftInfos(0))
            {
                var packCfg = meta.GetGiftCfg(gift.ID);
                if ((gift.isArk || packCfg != null) &&
                    gift.previewEndTime - now > 0 &&
                    !CConstCfg.Instance.MainPackSpecial.Contains(gift.cfgID) &&
                    packCfg?.HeadShowTime > 0)
                {
                    var sortKey = packCfg?.Priority ?? 0;
                    var data = new UIPackCommonData()
                        { CurGiftID = gift.ID, CurCfgID = gift.cfgID, GiftInfoData = gift, Priority = sortKey };
                    cubePackInfos.Add(data);
                }
            }

            if (cubePackInfos.Count > 0)
            {
                // Sorting uses UIPackCommonData's default comparison, which is why each entry
                // carries the config Priority.
                cubePackInfos.Sort();

                // The page starts on the first sorted gift, and GiftInfos keeps the sorted order.
                var dataFirst = cubePackInfos.First();
                pageData.CurGiftID = dataFirst.CurGiftID;
                pageData.CurCfgID = dataFirst.CurCfgID;
                pageData.GiftInfoData = dataFirst.GiftInfoData;
                pageData.GiftInfos = cubePackInfos.Select(g => g.GiftInfoData).ToList();
                // When a giftID is requested, the page moves to its index. If that gift is not
                // among the collected entries, GiftInfos is emptied, and both show methods treat
                // an empty list as "do not open the paged window".
                if (giftID > 0)
                {
                    var index = cubePackInfos.FindIndex(data => data.CurGiftID == giftID);
                    if (index >= 0)
                    {
                        pageData.SetIndex(index);
                    }
                    else
                    {
                        // An empty list here also results when no gift passed the filter; with no
                        // giftID the list still holds every collected gift.
                        pageData.GiftInfos.Clear();
                    }
                }
            }

            return pageData;
        }

        public static void ShowPackCommon(long giftID = 0)
        {
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            var curGiftInfo = giftMeta.GetGiftInfoByID(giftID);
            if (curGiftInfo == null) return;
            var packCfg = giftMeta.GetGiftCfg(giftID);
            var uiType = packCfg?.UIType ?? 0;
            // The window type comes from the config's UIType through PackTableUIType, defaulting
            // to UIPackCommonPop for unknown types or a missing config.
            var curPackShowType =
                GiftConst.PackTableUIType.GetValueOrDefault(uiType, typeof(UIPackCommonPop));
            // Non-special packs with a head-show time open the paged view over all current
            // head-show packs. Other packs open a single-gift window.
            if (packCfg != null && !CConstCfg.Instance.MainPackSpecial.Contains(packCfg.ID) &&
                packCfg.HeadShowTime > 0)
            {
                var pageData = GetPagePackCommonData(giftID);
                if (pageData.GiftInfos.Count > 0)
                {
                    // When the paged data comes back empty, nothing is shown for this gift.
                    WndMgr.Show(curPackShowType, pageData);
                    return;
                }
            }
            else
            {
                var data = new UIPackCommonData()
                    { CurGiftID = giftID, CurCfgID = packCfg?.ID ?? curGiftInfo.cfgID, GiftInfoData = curGiftInfo };
                WndMgr.Show(curPackShowType, data);
            }
        }

        public static void PushPopupPackCommon(GiftInfo giftInfo)
        {
            if (giftInfo == null) return;
            var packCfg = G.Player.GetMeta<GiftMeta>().GetGiftCfg(giftInfo.ID);
            var uiType = packCfg?.UIType ?? 0;
            var curPackShowType =
                GiftConst.PackTableUIType.GetValueOrDefault(uiType, typeof(UIPackCommonPop));
            // Same decision as ShowPackCommon, but the window is pushed through WndMgr.Push
            // instead of shown. The special-pack check uses the gift info's cfgID, so a missing
            // config falls to the single-gift branch.
            if (!CConstCfg.Instance.MainPackSpecial.Contains(giftInfo.cfgID) &&
                packCfg?.HeadShowTime > 0)
            {
                var pageData = GetPagePackCommonData(giftInfo.ID);
                if (pageData.GiftInfos.Count > 0)
                {
                    WndMgr.Push(curPackShowType, pageData);
                    return;
                }
            }
            else
            {
                var data = new UIPackCommonData()
                    { CurGiftID = giftInfo.ID, CurCfgID = giftInfo.cfgID, GiftInfoData = giftInfo };
                WndMgr.Push(curPackShowType, data);
            }
        }

        public static string GetServerName(int serverId, string serverName = "")
        {
            return M.GetServerName(serverId, serverName);
        }

        public static string GetServerOriginalName(int serverId, string serverName = "")
        {
            return M.GetServerOriginalName(serverId, serverName);
        }

        public static void ShowPlayerInfo(long playerID, bool isVisitShow = false)
        {
            // IDs above int.MaxValue or below 10000 are only reported with a captured stack trace
            // and the two values as extra data. The player info window still opens with the same
            // ID.
            if (playerID > int.MaxValue || playerID < 10000L)
            {
                Dictionary<string, string> dict = new Dictionary<string, string>()
                    { { "playerID", $"{playerID}" }, { "isVisitShow", $"{isVisitShow}" } };
                TraceExceptionUtils.TraceWithCaptureStacktrace("ShowPlayerInfo playerId is error null",
                    logError: false, maxFrames: 10, extraDatas: dict);
            }

            WndMgr.Show<UIPlayerInfo>(new UIPlayerInfoData()
            {
                PlayerID = playerID,
                isVisitShow = isVisitShow
            });
        }

        public static string GetBanNameInfo(long bannedTime)
        {
            // A value of 0 means not banned and gives an empty string; -1 means a permanent ban.
            if (bannedTime == 0) return "";
            if (bannedTime == -1)
            {
                return LocalizationMgr.Get("Text_Player_Account_Ban_Forever_Desc");//永久封禁 {0}
            }

            // Any other value is multiplied by 1000 before being passed to GetFormatDateTime, so
            // the stored ban time is taken in seconds.
            return LocalizationMgr.Format("Text_Player_Account_Ban_Desc",
                GetFormatDateTime(bannedTime * 1000L, true));
        }
    }
}
