/*
 * Builds the text and widget state for item and hero-equipment UI, checks user-entered names and
 * text, and sorts item lists. FillHeroEquipAffixDes turns equipment attribute configs into
 * localized affix lines, scaling values by the current season's enchant factor. The name checks
 * test for symbols, then byte length, and optionally call an async filter, stopping at the first
 * failure. The item setters fill icon, name, quality, tier and price widgets, and quality
 * materials are loaded once and then kept in the static sQualityMaterials cache. The comparers
 * give descending order by config Order, quality, price or count, with ties broken by ascending
 * cfg id.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using GARBEZO.UI;
using Cysharp.Threading.Tasks;
using System.Linq;
using Logic;
using GameCommon;
using GARBEZO;
using UnityEngine.UI;
using UnityEngine;
using GameCommon.Cfg;
using GameCommon.Hero;
using UnityEngine.Rendering.Universal;
using GARBEZO.Localization;
using TMPro;
using alteria;

namespace UI
{
    public static partial class UIHelper
    {
        #region attrs
        /// <summary>
        /// Adds one localized line per attribute group in the equipment cfg's AttributeData. Lines
        /// go to specialAffix or baseAffix, and a null list just drops its lines. enchantAffix gets
        /// a single season enchant line. The lists are appended to, not cleared, except
        /// enchantAffix.
        /// </summary>
        public static void FillHeroEquipAffixDes(int cfgId, int level, int enchantLevel, List<string> baseAffix = null, List<string> specialAffix = null, List<string> enchantAffix = null, bool needShowAddPlus = true, HeroData heroData = null)
        {
            var cfg = CHeroEquip.I(cfgId);
            // With no cfg or an empty AttributeData nothing is added, and enchantAffix is not
            // cleared either.
            if (cfg?.AttributeData == null || cfg.AttributeData.Count == 0)
                return;

            // A season cfg id above zero turns on both the per-attribute enchant scaling and the
            // separate enchant line at the end.
            var seasonEnchantmentUpgradeId = G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID;
            var needShowSeasonAffix       = seasonEnchantmentUpgradeId > 0;

            foreach (var attrGroupID in cfg.AttributeData)
            {
                // The per-level attribute cfg id comes from the group id and the equipment level.
                // A group with no cfg for that level is skipped and adds no line.
                var attrUpCfg = CHeroEquipAttribute.I(GameCommon.Hero.HeroUtils.GetEquipUpAttributeCfgId(attrGroupID, level));
                if (attrUpCfg != null)
                {
                    var enchantBuffFactor = 0L;
                    if (needShowSeasonAffix && enchantLevel > 0)
                    {
                        // A missing enchant-upgrade cfg gives BuffNum 0, which leaves param
                        // unscaled.
                        enchantBuffFactor = HeroUtils.GetEnchantmentUpgradeCfg(seasonEnchantmentUpgradeId, enchantLevel)?.BuffNum ?? 0;
                    }

                    var attrGroupCfg = CHeroEquipAttributeGroup.I(attrGroupID);

                    // attrText stays empty for an unknown effect type, and that empty string is
                    // still added to the list below.
                    var  attrText = "";
                    var  template = attrUpCfg.EffectTemplate;
                    int  param    = attrUpCfg.EffectParam;

                    if (enchantBuffFactor != 0)
                    {
                        // BuffNum is in units of 1/10000, rounded away from zero. For example,
                        // param 200 with BuffNum 1500 adds 200*1500/10000 = 30, giving 230. Param
                        // 3 with BuffNum 5000 adds 1.5, which rounds to 2, giving 5.
                        param += (int) Math.Round((double) 1 * param * enchantBuffFactor / 10000, MidpointRounding.AwayFromZero);
                    }

                    var effectType = attrUpCfg.EffectType;

                    // Each effect type passes a different argument set to the group's
                    // AttributeEffect text. Types 2, 3 and 4 always pass three arguments: a level
                    // label, the per-level value without a plus sign, and the level times param.
                    // The first and last stay empty when heroData is null.
                    switch (effectType)
                    {
                        case 1:
                            var paramStr = GetAffixShowVal(template, param, needShowAddPlus);
                            attrText = LocalizationMgr.Format(attrGroupCfg.AttributeEffect, paramStr);
                            break;
                        // Type 4 scales by heroData.favorLevel. For example, favorLevel 3 with
                        // param 230 shows an added value of 690.
                        case 4:
                            var heroLevelStr      = "";
                            var favorLevelAddStr  = "";
                            var favorLevelBaseStr = GetAffixShowVal(template, param, false);
                            if (heroData != null)
                            {
                                heroLevelStr = LocalizationMgr.Format("Text_HeroEquipPop_Level", heroData.favorLevel);
                                // The product uses param after enchant scaling, so the enchant
                                // bonus is multiplied by the level too.
                                favorLevelAddStr = GetAffixShowVal(template, heroData.favorLevel * param, needShowAddPlus);
                            }

                            attrText = LocalizationMgr.Format(attrGroupCfg.AttributeEffect, heroLevelStr, favorLevelBaseStr, favorLevelAddStr);
                            break;
                        // Type 2 scales by the hero level from HeroUtils.GetHeroLevel.
                        case 2:
                            var lvStr        = "";
                            var lvAddStr     = "";
                            var lvMultiStr   = GetAffixShowVal(template, param, false);
                            if (heroData != null)
                            {
                                var lv = HeroUtils.GetHeroLevel(heroData);
                                lvStr = LocalizationMgr.Format("Text_HeroEquipPop_Level", lv);
                                lvAddStr = GetAffixShowVal(template, lv * param, needShowAddPlus);
                            }

                            attrText = LocalizationMgr.Format(attrGroupCfg.AttributeEffect, lvStr, lvMultiStr, lvAddStr);
                            break;
                        // Type 3 scales by the hero's main skill level.
                        case 3:
                            var skillLvStr      = "";
                            var skillLvAddStr   = "";
                            var skillLvBaseStr = GetAffixShowVal(template, param, false);
                            if (heroData != null)
                            {
                                var lv = HeroUtils.GetHeroMainSkillLevel(heroData);
                                skillLvStr = LocalizationMgr.Format("Text_HeroEquipPop_Level", lv);
                                skillLvAddStr = GetAffixShowVal(template, lv * param, needShowAddPlus);
                            }

                            attrText = LocalizationMgr.Format(attrGroupCfg.AttributeEffect, skillLvStr, skillLvBaseStr, skillLvAddStr);
                            break;
                        // Type 5 takes no values and shows the localized text as it is.
                        case 5:
                            attrText = LocalizationMgr.Get(attrGroupCfg.AttributeEffect);
                            break;
                        default:
                            GARBEZO.D.I?.ErrorFormat("FillHeroEquipAffixDes: unknown effect type {0}", attrUpCfg.EffectType);
                            break;
                    }

                    // AttrType 1 goes to the special list and every other value goes to the base
                    // list.
                    if (attrGroupCfg.AttrType == 1)
                    {
                        specialAffix?.Add(attrText);
                    }
                    else
                    {
                        baseAffix?.Add(attrText);
                    }
                }
            }

            // The enchant line needs a caller list, an active season and an equipment cfg that
            // allows enchant upgrading. Otherwise enchantAffix keeps whatever it held before.
            if (enchantAffix != null && seasonEnchantmentUpgradeId > 0 && HeroUtils.HeroEquipCanEnchantmentUpgrade(cfgId))
            {
                // Clearing first means repeated calls on the same list leave exactly one enchant
                // line.
                enchantAffix.Clear();
                var seasonEnchantmentUpgradeCfg = HeroUtils.GetEnchantmentUpgradeCfg(seasonEnchantmentUpgradeId, enchantLevel);

                // The shown value is the raw BuffNum at this enchant level, or 0 when there is no
                // cfg for that level.
                var attrParam = GetAffixInfo(250191, seasonEnchantmentUpgradeCfg?.BuffNum ?? 0, needShowAddPlus);
                var kvkCfg = CKvkTemplate.I(seasonEnchantmentUpgradeId);
                // The season name comes from the template cfg that shares the season enchant id.
                var attrGroupStr = LocalizationMgr.Format("Text_HeroEquipEnchantment_InfoText", attrParam, LocalizationMgr.Get(kvkCfg.SeasonName));
                enchantAffix.Add(attrGroupStr);
            }
        }

        #endregion
        #region 字符串，名称，描述

        /// <summary>
        /// 异步检测名称是否合法，联网的敏感词检测
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static async UniTask<ErrorCode> AllianceNameRegular(string text)
        {
            var ret = ErrCodeCommon.ErrCodeSuccess;

            //符号检测 
            var pattenStr = @"[\W_]";
            // [\W_] matches any character outside \w, such as spaces and punctuation, and also the
            // underscore. In .NET, \w includes Unicode letters and digits, so non-Latin letters
            // pass. A match returns before any network call.
            if (Regex.IsMatch(text, pattenStr))
                return ErrCode.ErrCodeAllianceNameSymbol;

            // Returns the filter's ErrorCode unchanged, so success depends only on the remote
            // check once the symbol test passes.
            ret = await global::Singleton<TgsHelper>.Instance.FilterNickName(text);

            return ret;
        }

        /// <summary>
        /// 检测名称合法性，过长/过短检测, 提供regularFunc对应正则检测
        /// </summary>
        /// <param name="text"></param>
        /// <param name="minLangth">-1 表示不启用检测</param>
        /// <param name="maxLangth">-1 表示不启用检测</param>
        /// <returns></returns>
        public static async UniTask<ErrorCode> CheckTextLegal(string text, int minLangth = -1, int maxLangth = -1, Func<string, UniTask<ErrorCode>> RegularFunc = null)
        {
            // Checks run in order: too short, then too long, then the optional RegularFunc. Only
            // the first failure is reported.
            var ret = ErrCodeCommon.ErrCodeSuccess;

            //依照字节数判断
            int length = Encoding.Default.GetBytes(text).Length;

            // Length is counted in bytes of Encoding.Default, not in characters. Under a UTF-8
            // default, "ab" counts 2 but a single CJK character counts 3. A limit of -1 skips that
            // side.
            if (minLangth != -1 && length < minLangth)
                return ErrCode.ErrCodeTextTooShort;

            if (maxLangth != -1 && length > maxLangth)
                return ErrCode.ErrCodeTextTooLong;

            //是否提供了字符是否合法的检测
            if (RegularFunc != null)
                return await RegularFunc(text);

            // Reached only when the length checks pass and no RegularFunc was given.
            return ret;
        }


        public static ErrorCode CheckNameLength(string text, int minLength = -1, int maxLength = -1)
        {
            var ret        = ErrCodeCommon.ErrCodeSuccess;
            // Counts bytes in the same way as CheckTextLegal but returns the name-specific error
            // codes.
            int nameLength = Encoding.Default.GetBytes(text).Length;

            if (minLength != -1 && nameLength < minLength)
                return ErrCode.ErrCodeNameTooShort;

            if (maxLength != -1 && nameLength > maxLength)
                return ErrCode.ErrCodeNameTooLong;
            
            return ret;
        }

        public static ErrorCode CheckNameValid(string text, int minLength = -1, int maxLength = -1)
        {
            // 符号检测 
            var pattenStr = @"[\W_]";
            // Runs the same symbol test as AllianceNameRegular but synchronously, with no remote
            // filter. Symbols are reported before any length problem.
            if (Regex.IsMatch(text, pattenStr))
                return ErrCode.ErrCodeNameSymbol;

            return CheckNameLength(text, minLength, maxLength);
        }

        //[xx,yy]==>[-1#xx,yy]   xx,yy为x,y的坐标格子
        public static string TryGetPosInput(string orignStr)
        {
            // posBegin and posEnd mark the inclusive span of the first valid "x,y" text. x and y
            // stay -1 until a match has both values above zero.
            int posBegin = 0;
            int posEnd = 0;
            int x = -1; //x,y,从1开始计算
            int y = -1;
            string regexContent = "";
            // Takes the first match whose x and y both parse to positive values. A match with zero
            // or negative values is reset and the loop moves on.
            foreach (Match match in m_inputTagRegex.Matches(orignStr))
            {
                Group groupX = match.Groups["x"]; //格子坐标X
                Group groupY = match.Groups["y"]; //格子坐标Y
                regexContent = string.Format("{0},{1}", groupX, groupY);
                // IndexOf searches the whole string, so the span is the first place the "x,y" text
                // occurs.
                posBegin = orignStr.IndexOf(regexContent, StringComparison.Ordinal);
                posEnd = posBegin + regexContent.Length - 1;
                x = GetIntFromString(groupX.Value);
                y = GetIntFromString(groupY.Value);
                if (x > 0 && y > 0)
                {
                    break;
                }
                x = -1;
                y = -1;
            }
            // When no match qualified, the input string is returned unchanged.
            if (x > 0 && y > 0)
            {
 
                bool haveAppendInput = false;     
                StringBuilder sb = new StringBuilder(); 
                // Copies every character outside the span and writes the tag once in place of the
                // span. For example, "at 12,34 go" with x=12, y=34 has span 3..7 and becomes "at
                // [-1#12,34] go".
                for (var index = 0; index < orignStr.Length; index++)
                {
                    if (index >= posBegin && index <= posEnd)
                    {
                        //仅处理第1次
                        if (!haveAppendInput)
                        {
                            sb.Append("[-1#" + regexContent + "]");
                            haveAppendInput = true;
                        }
                    }
                    else
                    {
                        sb.Append(orignStr[index]);
                    }
                }
                string result = sb.ToString();
                GARBEZO.D.I?.InfoFormat("result=={0}",result);
                return result;
            }
            return orignStr;
        }

        #endregion
        #region item

        // 设置道具，品质，数量，tip信息
        /*
          showNameColor: 是否显示名称颜色, 默认隐藏
        */
        public static void SetItemBasicInfo(long itemID, GARBEZOImage iconImage, GARBEZOText nameText = null, GARBEZOImage qualityImage = null, string numStr = "", GARBEZOText numText = null, bool showNameColor = false, GARBEZOText descText = null, bool heroFullbody = false)
        {
            // An unknown item leaves every passed widget untouched.
            var cfg = GetItemCfgByID(itemID);
            if (cfg == null)
            {
                return;
            }
            var qualityType = ItemUtils.GetItemQualityType(itemID);

            // The full-body art is used only when asked for and the item links to a hero cfg.
            // Otherwise the item's own icon key is used.
            if (heroFullbody && cfg.HeroCfgID > 0)
            {
                var cfgH = CHero.I(cfg.HeroCfgID);
                SetImageWithDisplayKey(iconImage, cfgH.DKFullbody);
            }
            else
            {
                SetImageWithDisplayKey(iconImage, cfg.DKIcon);               
            }

            if (nameText != null)
            {
                nameText.text = cfg.Name;
                // When showNameColor is false the text keeps its existing color.
                if (showNameColor)
                {
                    nameText.color = GetTipColorByQuality((int) qualityType);
                }
            }

            if (qualityImage != null)
            {
                // Passes no quality text, so only the material and shadow of qualityImage change.
                SetItemQuality(qualityImage, qualityType, null);
            }

            if (numText != null)
            {
                numText.text = numStr;
            }

            if (descText != null)
            {
                descText.text = cfg.Desc;
            }
        }

        /// <summary>
        /// Gets the price by full item id from StorageMeta and writes it through
        /// ThreeDigitsCommaSeparated.
        /// </summary>
        public static void SetItemPrice(long itemID, GARBEZOText priceText)
        {
            var num = G.Player.GetMeta<StorageMeta>().GetItemPriceByID(itemID);
            priceText.text = UIHelper.ThreeDigitsCommaSeparated(num);
        }

        // 主要用于道具废弃界面显示价格
        public static void SetItemPrice(int cfgID, ItemQualityType quality, GARBEZOText priceText)
        {
            // Gets the price from a cfg id and an explicit quality, so no item id needs to exist.
            var num = G.Player.GetMeta<StorageMeta>().GetItemPrice(cfgID, quality);
            priceText.text = UIHelper.ThreeDigitsCommaSeparated(num);
        }

        /// <summary>
        /// 设置道具等阶，按钮，阶级文本的显示
        /// </summary>
        /// <param name="itemID"></param>
        /// <param name="levelRootObject"></param>
        /// <param name="levelText"></param>
        public static void SetTierLevel(long itemID, GameObject levelRootObject, GARBEZOText levelText)
        {
            // levelRootObject is used without a null check and must be set. levelText may be null.
            var cfg = CItem.I(ItemUtils.GetItemCfgID(itemID));
            if (cfg == null)
            {
                return;
            }

            // A tier of zero or less hides the whole root and leaves levelText as it was.
            var isShow = cfg.Tier > 0;
            levelRootObject.SetActive(isShow);
            if (!isShow)
            {
                return;
            }

            if (levelText != null)
            {
                levelText.text = cfg.Tier.ToString();
            }
        }

        /// <summary>
        /// Returns a localization key, not display text. Values 2 to 5 have their own keys, and any
        /// other value, including 1 and 0, gets the White key.
        /// </summary>
        public static string GetQualityName(int quality)
        {
            return quality switch
            {
                2 => "Text_HeroEquipDecomposeSizerPop_QuaSizer_Green",
                3 => "Text_HeroEquipDecomposeSizerPop_QuaSizer_Blue",
                4 => "Text_HeroEquipDecomposeSizerPop_QuaSizer_Purple",
                5 => "Text_HeroEquipDecomposeSizerPop_QuaSizer_Golden",
                _ => "Text_HeroEquipDecomposeSizerPop_QuaSizer_White"
            };
        }

        /// <summary>
        /// Any quality outside the five listed leaves the frame sprite unchanged.
        /// </summary>
        public static void SetItemQualityFrameSprite(ItemQualityType qualityType, GARBEZOImage frameImage)
        {
            switch (qualityType)
            {               
                case ItemQualityType.White:
                    SetImageWithDisplayKey(frameImage, "DK_Bg_CM_Item0");
                    break;
                case ItemQualityType.Green:
                    SetImageWithDisplayKey(frameImage, "DK_Bg_CM_Item1");
                    break;
                case ItemQualityType.Blue:
                    SetImageWithDisplayKey(frameImage, "DK_Bg_CM_Item2");
                    break;
                case ItemQualityType.Purple:
                    SetImageWithDisplayKey(frameImage, "DK_Bg_CM_Item3");
                    break;
                case ItemQualityType.Orange:
                    SetImageWithDisplayKey(frameImage, "DK_Bg_CM_Item4");
                    break;
            }
        }

        /// <summary>
        /// 设置物品品质的字体和贴图(图标Image边框外的背景Image)。如果传递qualityText为null, 则不会设置字体
        /// </summary>
        /// <param name="image">需要设置材质球的Image</param>
        /// <param name="qualityType"></param>
        /// <param name="qualityText"></param>
        public static void SetItemQuality(Image image, ItemQualityType qualityType, GARBEZOText qualityText = null, bool showQualityColor = false, bool checkShadow = true)
        {
            // A null image returns before qualityText is touched, so the text is not set either.
            if (image == null)
            {
                return;
            }

            // 文字
            if (qualityText != null)
            {
                qualityText.text = GetNameByQuality(qualityType);
                if (showQualityColor)
                {
                    qualityText.color = GetTipColorByQuality((int) qualityType);
                }
            }

            // A cache hit applies the material in the same call. A miss starts an async load, and
            // this method returns before the material is set.
            if (!sQualityMaterials.TryGetValue(qualityType, out Material material))
            {
                // sQualityMaterialsDk must hold an entry for every quality passed here, or the
                // indexer throws. Each call made before the first load finishes starts its own
                // load.
                ResourceMgr.LoadMaterialAsync(null, sQualityMaterialsDk[qualityType].ToDisplayKeyAssetPath()).ContinueWith(res =>
                {
                    // The result is cached before the image check, so later calls reuse it even if
                    // this image is gone.
                    sQualityMaterials[qualityType] = res;
                    // UnityEngine.Object overrides ==, so an image destroyed during the load
                    // compares equal to null here.
                    if (image == null)
                    {
                        return;
                    }

                    image.material = res;

                    if (checkShadow)
                    {
                        Shadow shadow = image.GetComponent<Shadow>();
                        if (shadow != null)
                        {
                            // The Shadow component is turned on only for White and off for every
                            // other quality.
                            shadow.enabled = qualityType == ItemQualityType.White;
                        }
                    }
                });
                return;
            }

            image.material = material;
            if (checkShadow)
            {
                Shadow shadow = image.GetComponent<Shadow>();
                if (shadow != null)
                {
                    shadow.enabled = qualityType == ItemQualityType.White;
                }
            }
        }

        /// <summary>
        /// Casts the int to ItemQualityType. Any value outside the five qualities gets tipGray.
        /// </summary>
        public static Color GetTipColorByQuality(int quality)
        {
            var qualityType = (ItemQualityType) quality;
            return qualityType switch
            {
                ItemQualityType.White  => GameColors.white,
                ItemQualityType.Green  => GameColors.tipGreen,
                ItemQualityType.Blue   => GameColors.tipBlue,
                ItemQualityType.Purple => GameColors.tipPurple,
                ItemQualityType.Orange => GameColors.tipOrange,
                _                      => GameColors.tipGray
            };
        }

        /// <summary>
        /// An unlisted quality returns an empty string, not a localized name.
        /// </summary>
        public static string GetNameByQuality(ItemQualityType quality)
        {
            var qualityName = "";

            switch (quality)
            {
                case ItemQualityType.White:
                    qualityName = LocalizationMgr.Get("Text_Crafted_Common_Odds");
                    break;
                case ItemQualityType.Green:
                    qualityName = LocalizationMgr.Get("Text_Crafted_Uncommon_Odds");
                    break;
                case ItemQualityType.Blue:
                    qualityName = LocalizationMgr.Get("Text_Crafted_Flawless_Odds");
                    break;
                case ItemQualityType.Purple:
                    qualityName = LocalizationMgr.Get("Text_Crafted_Epic_Odds");
                    break;
                case ItemQualityType.Orange:
                    qualityName = LocalizationMgr.Get("Text_Crafted_Legendary_Odds");
                    break;
            }

            return qualityName;
        }

        /// <summary>
        /// Returns the display key for the quality icon. An unlisted quality returns an empty
        /// string.
        /// </summary>
        public static string GetQualityDkByQuality(ItemQualityType quality)
        {
            var dk = "";

            switch (quality)
            {
                case ItemQualityType.White:
                    dk = "DK_icon_global_quality_common";
                    break;
                case ItemQualityType.Green:
                    dk = "DK_icon_global_quality_uncommon";
                    break;
                case ItemQualityType.Blue:
                    dk = "DK_icon_global_quality_flawless";
                    break;
                case ItemQualityType.Purple:
                    dk = "DK_icon_global_quality_epic";
                    break;
                case ItemQualityType.Orange:
                    dk = "DK_icon_global_quality_legendary";
                    break;
            }

            return dk;
        }

        /// <summary>
        /// The text is cleared when the item has no cfg or its product type has no blueprint-type
        /// cfg. Otherwise it reads "&lt;quality&gt; &lt;tier text&gt;", or just the tier text when
        /// isShowQuality is false.
        /// </summary>
        public static void SetItemTypeName(GARBEZOText itemTypeText, long itemID, bool isShowQuality = true)
        {
            var cfg = GetItemCfgByID(itemID);
            if (cfg == null)
            {
                itemTypeText.text = string.Empty;
                return;
            }

            var      bpTypeName = string.Empty;
            var bpType   = CBlueprintsType.I(cfg.ItemProductType);
            if (bpType == null)
            {
                itemTypeText.text = string.Empty;
                return;
            }

            bpTypeName = LocalizationMgr.Get(bpType.Name);

            var itemQualityType = ItemUtils.GetItemQualityType(itemID);
            var qualityName     = GetNameByQuality(itemQualityType);
            var tierText        = LocalizationMgr.Format("Text_Tier", cfg.Tier, bpTypeName);
            itemTypeText.text = isShowQuality ? qualityName + " " + tierText : tierText;
        }

        /// <summary>
        /// Without a cfg both widgets are hidden. Otherwise both are shown with the quality name,
        /// tip color and icon.
        /// </summary>
        public static void SetItemQualityIconName(GARBEZOImage qualityImage, GARBEZOText qualityText, long itemID)
        {
            var cfg = GetItemCfgByID(itemID);
            if (cfg == null)
            {
                qualityImage.gameObject.SetActive(false);
                qualityText.gameObject.SetActive(false);
                return;
            }

            var itemQualityType = ItemUtils.GetItemQualityType(itemID);
            var qualityName     = GetNameByQuality(itemQualityType);
            qualityText.text = qualityName;
            qualityText.color = GetTipColorByQuality((int) itemQualityType);

            var qualityDk = GetQualityDkByQuality(itemQualityType);
            SetImageWithDisplayKey(qualityImage, qualityDk);

            qualityImage.gameObject.SetActive(true);
            qualityText.gameObject.SetActive(true);
        }

        /// <summary>
        /// The icon is hidden whenever no key is found, which includes every non-blueprint item.
        /// </summary>
        public static void SetBlueprintsTypeIcon(Image iconImage, long itemID)
        {   
            if (iconImage == null)
            {
                return;
            }
            
            var iconDk = GetBlueprintsTypeIcon(itemID);
            iconImage.gameObject.SetActive(!string.IsNullOrEmpty(iconDk));
            if (!string.IsNullOrEmpty(iconDk))
            {
                SetImageWithDisplayKey(iconImage, iconDk);
            }
        }

        /// <summary>
        /// The blueprint cfg is looked up by the item cfg's own ID. A null at any step of the chain
        /// returns null.
        /// </summary>
        public static string GetBlueprintsTypeIcon(long itemID)
        {
            var cfg = GetItemCfgByID(itemID);
            if (cfg == null)
            {
                return null;
            }

            if (cfg.Type == (int)ItemType.Blueprint)
            {
                var bpCfg = CBlueprints.I(cfg.ID);
                if (bpCfg != null)
                {
                    var typeCfg = CBlueprintsType.I(bpCfg.Type);
                    if (typeCfg != null)
                    {
                        return typeCfg.DKIcon;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// This is an extension on long, so it maps a full item id to its cfg id before the cfg
        /// lookup.
        /// </summary>
        public static CItemCfg GetItemCfgByID(this long itemID)
        {
            return CItem.I(ItemUtils.GetItemCfgID(itemID));
        }

        /// <summary>
        /// Chooses the window by item type: goods info for blueprints, open-chest or obtain for
        /// chests, and item info for everything else. The from argument reaches only the default
        /// window.
        /// </summary>
        public static void ShowItemDetailInfo(long itemID, List<long> itemIDs = null, ItemInfoFrom from = ItemInfoFrom.None)
        {
            var cfg = CItem.I(ItemUtils.GetItemCfgID(itemID));
            if (cfg == null)
            {
                return;
            }

            switch (cfg.Type)
            {
                // 物品类型是蓝图则弹蓝图的信息窗口
                case (int)ItemType.Blueprint:
                    var infoData = new UIGoodsInfoData
                    {
                        ItemID = itemID
                    };

                    // A non-empty list allows paging in the goods window. CurIndex is -1 when
                    // itemID is not in the list.
                    if (itemIDs != null && itemIDs.Count > 0)
                    {
                        infoData.ItemIDs = itemIDs;
                        infoData.CurIndex = itemIDs.IndexOf(itemID);
                    }

                    WndMgr.Show<UIGoodsInfo>(infoData);
                    break;
                // A chest the player holds at least one of opens the chest window. A chest with
                // none opens the obtain window for one item.
                case (int)ItemType.Chest:
                    // 判断宝箱数量
                    if (G.Player.GetMeta<StorageMeta>().GetItemNumByID(itemID, true) > 0)
                    {
                        // 宝箱类型物品有数量的则弹宝箱详情窗口
                        var infoData1 = new UIItemInfoData
                        {
                            ItemID = itemID
                        };
                        WndMgr.Show<UIOpenChest>(infoData1);
                    }
                    else
                    {
                        // 没有则弹非拥有的物品获取窗口
                        UIHelper.ShowItemObtain(itemID, 1);
                    }
                    break;
                default:
                    var infoData2 = new UIItemInfoData
                    {
                        ItemID = itemID,
                        From = from
                    };
                    WndMgr.Show<UIItemInfo>(infoData2);
                    break;
            }
        }

        // 通过cfgID打开物品信息窗口, 品质可传可不传, 默认为白色
        public static void ShowItemDetailInfoByCfgID(int itemCfgID, ItemQualityType itemQualityType = ItemQualityType.White)
        {
            // Builds a full item id from the cfg id and the quality as an int, then follows the
            // same path as ShowItemDetailInfo.
            var itemID = ItemUtils.NewItemID(itemCfgID, (int)itemQualityType);
            UIHelper.ShowItemDetailInfo(itemID);
        }

        /// <summary>
        /// An item id of 0 is ignored. Any other id shows the blueprint named by the item cfg's
        /// Blueprint field.
        /// </summary>
        public static void ShowBlueprintsDetailInfoByItemID(long itemID)
        {
            if (itemID == 0)
            {
                return;
            }

            ShowBlueprintsDetailInfo(UIHelper.GetItemCfgByID(itemID).Blueprint);
        }

        /// <summary>
        /// bpCfgIDs and heroCfgID are passed to the window as given. The defaults of null and 0
        /// mean a single blueprint with no hero.
        /// </summary>
        public static void ShowBlueprintsDetailInfo(int bpCfgID, List<int> bpCfgIDs = null, int heroCfgID = 0)
        {
            var data = new ManufactureInfoData
            {
                BpCfgID = bpCfgID,
                BpCfgIDs = bpCfgIDs,
                HeroCfgID = heroCfgID
            };

            WndMgr.Show<UIManufactureInfo>(data);
        }

        /// <summary>
        /// An unlocked blueprint opens crafting with it selected. A locked one with a FromID above
        /// zero opens the unlock dialog. Anything else shows a tip only.
        /// </summary>
        public static void JumpBlueprintCrafting(int bpCfgID)
        {
            if (G.Player.GetMeta<ManufactureMeta>().IsHaveUnlockedBlueprint(bpCfgID))
            {
                var data = new UIManufactureData
                {
                    selectBlueprintCfgID = bpCfgID
                };
                WndMgr.Show<UIManufacture>(data);
            } 
            else // 如果制造窗口里面还没有解锁该蓝图, 则判断是否能在图鉴里面弹出解锁蓝图窗口
            {
                var cfg = CBlueprints.I(bpCfgID);
                if (cfg != null && cfg.FromID > 0)
                {
                    ShowBlueprintUnlockDialog(bpCfgID);
                }
                else // 无法直接解锁蓝图, 需要临时任务解锁
                {
                    UIHelper.PopTips("Text_BP_Unlock_Building_Tips");
                }
            }
     
        }

        public static void ShowBlueprintUnlockDialog(int bpCfgID)
        {
            var data = new UIUnlockBPData
            {
                BpCfgID = bpCfgID,
            };
            WndMgr.Show<UIUnlockBP>(data);
        }

        public static void SetQualityEffect(GameObject effectRoot, ItemQualityType qualityType)
        {
            // When the quality has no entry, dk stays null and LoadEffect receives null.
            sQualityEffectDk.TryGetValue(qualityType, out var dk);
            effectRoot
                .CheckAddComponent<EffectCacheViewHelper>()
                .LoadEffect(dk);
        }
        #endregion
        #region 排序
        /// <summary>
        /// A null on either side counts as equal, so nulls keep whatever relative position the sort
        /// gives them.
        /// </summary>
        public static int CompareByOrder(ItemData item1, ItemData item2)
        {
            if (item1 == null || item2 == null)
            {
                return 0;
            }

            return CompareByOrder(item1.cfgID, item2.cfgID);
        }

        /// <summary>
        /// Higher Order sorts first, and equal Order sorts by ascending cfg id. For example, Orders
        /// 5 and 3 put the Order 5 item first, and when either cfg is missing only the cfg ids are
        /// compared.
        /// </summary>
        public static int CompareByOrder(int cfgId1, int cfgId2)
        {
            var cfg1 = CItem.I(cfgId1);
            var cfg2 = CItem.I(cfgId2);
            if (cfg1 != null && cfg2 != null)
            {
                return cfg1.Order == cfg2.Order ? cfgId1.CompareTo(cfgId2) : cfg2.Order.CompareTo(cfg1.Order);
            }

            return cfgId1.CompareTo(cfgId2);
        }

        // 比较品质 1.品质相同则比较id大小 2.品质不通则比较品质大小
        // 品质从大到小 1.橙 2.紫 3.蓝 4.绿 5.白
        public static int CompareByQuality(ItemData item1, ItemData item2)
        {
            // A null on either side counts as equal.
            if (item1 == null || item2 == null)
            {
                return 0;
            }

            var qualityType1 = ItemUtils.GetItemQualityType(item1.ID);
            var qualityType2 = ItemUtils.GetItemQualityType(item2.ID);
            
            // Compares the quality enum values in reverse, so the larger value comes first. Equal
            // quality falls back to the Order rules.
            return qualityType1 == qualityType2 ? CompareByOrder(item1.cfgID, item2.cfgID) : qualityType2.CompareTo(qualityType1);
        }
        
        public static int CompareByValue(ItemData item1, ItemData item2)
        {
            if (item1 == null || item2 == null)
            {
                return 0;
            }

            var cfg1 = CItem.I(item1.cfgID);
            var cfg2 = CItem.I(item2.cfgID);

            // When both cfgs are missing, the items are ordered by ascending cfg id only.
            if (cfg1 == null && cfg2 == null)
            {
                return item1.cfgID.CompareTo(item2.cfgID);
            }

            var meta  = G.Player.GetMeta<StorageMeta>();
            var type1 = ItemUtils.GetItemQualityType(item1.ID);
            var type2 = ItemUtils.GetItemQualityType(item2.ID);
            var price1  = meta.GetItemPrice(item1.cfgID, type1);
            var price2  = meta.GetItemPrice(item2.cfgID, type2);
            // The higher price comes first. For example, prices 500 and 120 put the 500 item
            // ahead.
            if (price1 != price2)
            {
                return price2.CompareTo(price1);
            }

            // Equal prices fall back to higher Order first, then ascending cfg id.
            return cfg1.Order == cfg2.Order ? item1.cfgID.CompareTo(item2.cfgID) : cfg2.Order.CompareTo(cfg1.Order);
        }
        
        public static int CompareByNum(ItemData item1, ItemData item2)
        {
            if (item1 == null || item2 == null)
            {
                return 0;
            }

            // The larger itemNum comes first, and equal counts fall back to the Order rules.
            return item1.itemNum == item2.itemNum ? CompareByOrder(item1.cfgID, item2.cfgID) : item2.itemNum.CompareTo(item1.itemNum);
        }
        #endregion
        #region tips

        /// <summary>
        /// 获取装备在预览界面上的副词条属性值
        /// </summary>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public static List<UIAttrUnitData> GetItemPreviewAffixes(long itemID)
        {
            // An item with no affix info gives a new empty list rather than null.
            if (!ItemUtils.GetItemAffixInfos(itemID, out var affixInfos))
            {
                return new List<UIAttrUnitData>();
            }

            return GetPreviewNumericAffixes(affixInfos);
        }

        /// <summary>
        /// 对比两件装备的副词条数值差异
        /// </summary>
        /// <param name="itemID1"></param>
        /// <param name="itemID2"></param>
        /// <param name="diffDatas"></param>
        /// <returns></returns>
        public static bool GetItemDifferenceAffixes(long itemID1, long itemID2, out List<AffixImproveData> diffDatas)
        {
            diffDatas = new List<AffixImproveData>();
            // The results of both lookups are ignored, and whatever the out values hold goes to
            // GetImprovedAffixes.
            ItemUtils.GetItemAffixInfos(itemID1, out var affixInfos1);
            ItemUtils.GetItemAffixInfos(itemID2, out var affixInfos2);

            GetImprovedAffixes(affixInfos1, affixInfos2, ref diffDatas);
            // Always returns true. The differences are returned only through diffDatas.
            return true;
        }
        #endregion

        /// <summary>
        /// 根据家具类型获取家具类型名称
        /// </summary>
        public static string GetFurnitureTypeName(int type)
        {
            // Only the six furniture room types have names. Any other type returns an empty
            // string.
            return type switch
            {
                (int)ItemType.Furniture_LivingRoom => LocalizationMgr.Get("Text_furniture_Type_Name_2"),
                (int)ItemType.Furniture_Bedroom => LocalizationMgr.Get("Text_furniture_Type_Name_3"),
                (int)ItemType.Furniture_BathRoom => LocalizationMgr.Get("Text_furniture_Type_Name_4"),
                (int)ItemType.Furniture_Kitchen => LocalizationMgr.Get("Text_furniture_Type_Name_5"),
                (int)ItemType.Furniture_StudyRoom => LocalizationMgr.Get("Text_furniture_Type_Name_6"),
                (int)ItemType.Furniture_Garden => LocalizationMgr.Get("Text_furniture_Type_Name_7"),
                _ => string.Empty
            };
        }

        #region tipsText

        /// <summary>
        /// 设置使用Speeder的物品功能简介
        /// </summary>
        public static void SetTipsText(TipsItemType type, GARBEZOText titleText = null, GARBEZOText tipsText = null)
        {
            // A type missing from sTipsTexts leaves both texts unchanged. Otherwise the stored
            // keys are localized into any text that is not null.
            if (sTipsTexts.TryGetValue(type, out var tipsTextInfo))
            {
                if (titleText != null)
                {
                    titleText.text = LocalizationMgr.Get(tipsTextInfo.Title);
                }

                if (tipsText != null)
                {
                    tipsText.text = LocalizationMgr.Get(tipsTextInfo.Tips);
                }
            }
        }
        #endregion

        /// <summary>
        /// 是否能弹出物品获取弹窗
        /// </summary>
        public static bool CanShowItemObtain(int itemID, ItemObtainIgnoreData ignoreData = default)
        {
            // Returns false when the item has no cfg or an empty ObtainID list. Otherwise the
            // answer comes from CanShowItemObtainAny with the same ignoreData.
            var cfg = CItem.I(ItemUtils.GetItemCfgID(itemID));
            if (cfg != null)
            {
                var obtains = cfg.ObtainID;
                if (obtains != null && obtains.Count > 0)
                {
                    return CanShowItemObtainAny(itemID, cfg.ObtainID, ignoreData);
                }
            }
            return false;
        }
    }
}
