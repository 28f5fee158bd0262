/*
 * Supplies the shared colour palette, greying, tinting and alpha helpers for UI objects, and the
 * hero display helpers built on them. GameColors builds one palette object on first read, and the
 * colour extension methods all read from it. The grey, tint and event helpers add modifier
 * components to a GameObject when needed and leave them attached, so later restore calls can find
 * them. The hero helpers read player state through G.Player metas and the CHero, CHeroSkin and
 * CConstCfg tables to decide visibility, sort order, names, quality colours and which spine or
 * image to show. Spine creation goes through CreateSpine and then CreateEffect, and
 * CompareSetEffect rebuilds a handler only when its display key changes.
 */
using Cysharp.Threading.Tasks;
using Framework;
using GameCommon.Cfg;
using GameCommon.Endow;
using Logic;
using alteria;
using Services.Effect;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Const;
using GameCommon.Hero;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI.Extensions;
using Utils;


namespace UI
{
    public static partial class UIHelper
    {
        /// <summary>
        /// 获取字体颜色
        /// </summary>
        public static GameColor GameColors
        {
            // The palette is built once, on the first read, and every later read returns that same
            // instance, so later edits to the colour constants do not change an already built
            // palette.
            get
            {
                if (sGameColor == null)
                {
                    // White, black and yellow come straight from Unity's built-in colours; every
                    // other entry below is parsed from a hex string into its field through the out
                    // parameter.
                    sGameColor = new GameColor()
                    {
                        white = Color.white,
                        black = Color.black,
                        yellow = Color.yellow
                    };
                    // The bool returned by each TryParseHtmlString call is ignored, so a string
                    // that fails to parse is not reported here.
                    ColorUtility.TryParseHtmlString(GAME_COLOR_RED, out sGameColor.red);
                    ColorUtility.TryParseHtmlString(GAME_COLOR_GREEN, out sGameColor.green);
                    ColorUtility.TryParseHtmlString("#4095FF", out sGameColor.blue);
                    ColorUtility.TryParseHtmlString("#CD54FF", out sGameColor.purple);
                    ColorUtility.TryParseHtmlString("#FFD231", out sGameColor.golden);
                    ColorUtility.TryParseHtmlString("#5A9E26", out sGameColor.mailGreen);
                    ColorUtility.TryParseHtmlString("#B52B2E", out sGameColor.mailRed);

                    // The dark white and dark black entries reuse the plain built-in colours, so
                    // only the remaining dark entries differ from their normal counterparts.
                    sGameColor.darkWhite = Color.white;
                    sGameColor.darkBlack = Color.black;
                    ColorUtility.TryParseHtmlString("#9BFF96", out sGameColor.darkGreen);
                    ColorUtility.TryParseHtmlString("#9ECAFF", out sGameColor.darkBlue);
                    ColorUtility.TryParseHtmlString("#FF96FD", out sGameColor.darkPurple);
                    // darkGolden is parsed from the same literal as golden, so the two entries
                    // hold equal values.
                    ColorUtility.TryParseHtmlString("#FFD231", out sGameColor.darkGolden);
                    ColorUtility.TryParseHtmlString("#F95F5F", out sGameColor.darkRed);

                    // tipGreen is parsed from GAME_COLOR_GREEN, the same source as green, so the
                    // two stay equal.
                    ColorUtility.TryParseHtmlString(GAME_COLOR_GREEN, out sGameColor.tipGreen);
                    ColorUtility.TryParseHtmlString("#39C4FF", out sGameColor.tipBlue);
                    ColorUtility.TryParseHtmlString("#FF00F6", out sGameColor.tipPurple);
                    ColorUtility.TryParseHtmlString("#FEA01B", out sGameColor.tipOrange);
                    ColorUtility.TryParseHtmlString("#8F96B2", out sGameColor.tipGray);
                }
                return sGameColor;
            }
        }
        /// <summary>
        /// 设置事件是否启用 改变颜色
        /// </summary>
        /// <param name="go"></param>
        /// <param name="enable"></param>
        public static void SetEventEnabled(GameObject go, bool enable)
        {
            // GetOrAddComponent adds the grey modifier on the first call and reuses it afterwards.
            // The component stays attached, so SetGray on the same object works through the same
            // instance.
            var greyModifier = go.GetOrAddComponent<GraphicGreyModifier>();
            if (enable)
            {
                greyModifier.SetToNormal();
            }
            else
            {
                greyModifier.SetToGrey();
            }
        }

        /// <summary>
        /// 设置灰化控件
        /// </summary>
        public static void SetGray(GameObject go, bool enable)
        {
            // SetGray shares its modifier component with SetEventEnabled.
            var greyModifier = go.GetOrAddComponent<GraphicGreyModifier>();
            if (enable)
            {
                // Raycast targeting is switched off before greying. The false branch does not set
                // this flag back, so it stays false on the component for any later SetToGrey call
                // made through either method.
                greyModifier.setRaycastTarget = false;
                greyModifier.SetToGrey();
            }
            else
            {
                greyModifier.SetToNormal();
            }
        }

        /// <summary>
        /// 设置灰化图片
        /// </summary>
        public static void SetGray(GARBEZOImage image, bool enable)
        {
            // The image overload does not use the modifier component. It routes to the sprite
            // helpers below, which grey only that image.
            if(enable)
            {
                SetSpriteGrey(image);
            }
            else
            {
                SetSpriteNormal(image);
            }
        }

        /// <summary>
        /// 设置透明度
        /// </summary>
        public static void SetObjectAlpha(GameObject go, float alpha)
        {
            // Only objects that carry a CanvasRenderer get the alpha. Objects without one are
            // skipped, but their children are still visited.
            if (go.TryGetComponent<CanvasRenderer>(out var canvasRenderer))
            {
                canvasRenderer.SetAlpha(alpha);
            }

            // The method recurses depth first over the whole hierarchy. Each descendant gets the
            // same absolute alpha, not a value multiplied by its parent's, so 0.5 on the root
            // gives 0.5 on every level.
            var goTransform = go.transform;
            for (var c = 0; c < go.transform.childCount; c++)
            {
                SetObjectAlpha(goTransform.GetChild(c).gameObject, alpha);
            }
        }

        /// <summary>
        /// 设置精灵灰化
        /// </summary>
        public static void SetSpriteGrey(UnityEngine.UI.Image sprite)
        {
            // A GARBEZOImage greys itself through its own Grey property. Any other Image goes through
            // the shared static helper instead.
            if (sprite is GARBEZOImage garbezoSprite)
            {
                garbezoSprite.Grey = true;
                return;
            }
            // A plain Image has no Grey property, so the static helper on GARBEZOImage is used for
            // it instead.
            GARBEZOImage.SetSpriteGrey(sprite);
        }

        /// <summary>
        /// 设置精灵正常化
        /// </summary>
        public static void SetSpriteNormal(UnityEngine.UI.Image sprite)
        {
            // This mirrors SetSpriteGrey: a GARBEZOImage is reset through its own property, and
            // any other Image is reset through the static helper.
            if (sprite is GARBEZOImage garbezoSprite)
            {
                garbezoSprite.Grey = false;
                return;
            }
            GARBEZOImage.SetSpriteNormal(sprite);
        }
        /// <summary>
        /// 改变图片颜色
        /// </summary>
        public static void SetGraphicsColor(GameObject go, string htmlColor)
        {
            // The colour modifier is added on demand and left attached, which is what lets
            // RestoreGraphicsColor find it later.
            var colorModifier = go.GetOrAddComponent<GraphicColorModifier>();
            // A missing leading '#' is added, so "ABC123" becomes "#ABC123" and "#ABC123" is left
            // as is. StartsWith is called directly on htmlColor, so it must not be null here,
            // unlike in SetColor below.
            htmlColor = htmlColor.StartsWith("#") ? htmlColor : "#" + htmlColor;
            colorModifier.SetColor(htmlColor);
        }
        /// <summary>
        /// 改变图片颜色
        /// </summary>
        public static void SetGraphicsColor(GameObject go, Color color)
        {
            var colorModifier = go.GetOrAddComponent<GraphicColorModifier>();
            colorModifier.SetColor(color);
        }

        /// <summary>
        /// 恢复图片颜色
        /// </summary>
        public static void RestoreGraphicsColor(GameObject go)
        {
            // TryGetComponent never adds a component, so restoring an object that was never tinted
            // does nothing.
            if (go.TryGetComponent<GraphicColorModifier>(out var colorModifier))
            {
                colorModifier.RestoreColor();
            }
        }

        /// <summary>
        /// 设置事件是否启用
        /// </summary>
        /// <param name="go"></param>
        /// <param name="enabled"></param>
        public static void SetEventEnabledOnly(GameObject go, bool enabled)
        {
            // Enabling only fetches an existing modifier, while disabling adds one if it is
            // missing. As a result, enabling an object that was never disabled adds no component.
            var eventEnabledModifier = enabled
                ? go.GetComponent<EventEnabledModifier>()
                : go.GetOrAddComponent<EventEnabledModifier>();
            // A null here is possible only in the enabling case when the object has no modifier,
            // and then the call does nothing.
            if (eventEnabledModifier != null)
            {
                eventEnabledModifier.SetEnabled(enabled);
            }
        }

        /// <summary>
        /// 设置Graphic颜色为白色
        /// </summary>
        public static void SetColorToWhite(this UnityEngine.UI.Graphic graphic)
        {
            // This reads the shared palette, so the first call to any of these colour extensions
            // builds it.
            graphic.color = GameColors.white;
        }

        /// <summary>
        /// 设置Graphic颜色为绿色
        /// </summary>
        public static void SetColorToGreen(this UnityEngine.UI.Graphic graphic)
        {
            graphic.color = GameColors.green;
        }

        /// <summary>
        /// 设置Graphic颜色为红色
        /// </summary>
        public static void SetColorToRed(this UnityEngine.UI.Graphic graphic)
        {
            graphic.color = GameColors.red;
        }

        /// <summary>
        /// Sets the graphic's colour to the palette's blue.
        /// </summary>
        public static void SetColorToBlue(this UnityEngine.UI.Graphic graphic)
        {
            graphic.color = GameColors.blue;
        }

        /// <summary>
        /// 设置Graphic颜色
        /// </summary>
        public static void SetColor(this UnityEngine.UI.Graphic graphic, string htmlColor)
        {
            // A null or empty string is reported and the method returns, leaving the graphic's
            // colour unchanged.
            if (string.IsNullOrEmpty(htmlColor))
            {
                GARBEZO.D.I?.Error("Set color failed, html color is null or empty", true);
                return;
            }
            // The same '#' normalisation as SetGraphicsColor runs here, after the null check.
            htmlColor = htmlColor.StartsWith("#") ? htmlColor : "#" + htmlColor;
            // When parsing fails, the graphic keeps its colour and the error message shows the
            // normalised string, including the added '#'.
            if (ColorUtility.TryParseHtmlString(htmlColor, out var color))
            {
                graphic.color = color;
            }
            else
            {
                GARBEZO.D.I?.ErrorFormat("Set color failed, invalid html color: {0}", htmlColor);
            }
        }

        /// <summary>
        /// 设置Graphic颜色为白色或者红色
        /// </summary>
        public static void SetColorToWhiteOrRed(this UnityEngine.UI.Graphic graphic, bool isWhite)
        {
            graphic.color = isWhite ? GameColors.white : GameColors.red;
        }

        /// <summary>
        /// 设置Graphic颜色为白色或者绿色
        /// </summary>
        public static void SetColorToWhiteOrGreen(this UnityEngine.UI.Graphic graphic, bool isWhite)
        {
            graphic.color = isWhite ? GameColors.white : GameColors.green;
        }

        /// <summary>
        /// 设置Graphic颜色为某特殊颜色或者红色
        /// </summary>
        public static void SetColorToSpecialOrRed(this UnityEngine.UI.Graphic graphic, Color specialColor, bool isSpecial)
        {
            // specialColor is applied exactly as passed, while the fallback is the palette red.
            graphic.color = isSpecial ? specialColor : GameColors.red;
        }

        /// <summary>
        /// 检查英雄是否可见
        /// </summary>
        public static bool CheckCanShowHero(int cfgId)
        {
            // The checks run in priority order: an owned hero is always visible, whatever its
            // config says.
            if (G.Player.GetMeta<HeroMeta>().IsHaveHero(cfgId))
            {
                return true;
            }
            // A hero with no config row is never shown, unless it is already owned.
            var heroCfg = CHero.I(cfgId);
            if (heroCfg == null)
            {
                return false;
            }

            // Holding at least one piece of the hero makes it visible, even when its time cycle is
            // closed.
            if (G.Player.GetMeta<StorageMeta>().GetItemNum(heroCfg.PiecesID) > 0)
            {
                return true;
            }

            // ShowTimecycleID -1 hides the hero and 0 always shows it. Any other value is treated
            // as a time cycle id, so 5, for example, shows the hero only while IsTimeCycleOpen(5)
            // is true.
            if (heroCfg.ShowTimecycleID == -1)
            {
                return false;
            }

            if (heroCfg.ShowTimecycleID == 0)
            {
                return true;
            }

            return G.Player.GetMeta<TimeCycleMeta>().IsTimeCycleOpen(heroCfg.ShowTimecycleID);
        }

        /// <summary>
        /// 展示技能重置展示ui
        /// </summary>
        public static void ShowSkillUseInfo(int skillID, CircleBloodComp goSkillNum)
        {
            // A level of zero or less takes the unlearned branch below.
            var skillLv = G.Player.GetMeta<HeroMeta>().GetSkillLevel(skillID);
            var maxReset = 0;
            if (skillLv > 0)
            {
                // GenHeroSkillID combines the skill id and the level into the CHeroSkill key, so
                // the use count comes from that level's row.
                maxReset = CHeroSkill.I(HeroUtils.GenHeroSkillID(skillID, skillLv)).SkillUseNum;
            }
            else
            {
                // For an unlearned skill, the count comes from the per-skill max table, and a
                // skill that is not listed there gives 0.
                maxReset = CHeroSkill.Instance.SkillId2MaxUseNum.GetValueOrDefault(skillID);
            }

            // The indicator appears only for a learned skill with more than one use. Every other
            // case hides it.
            if (maxReset > 1 && skillLv > 0)
            {
                // This reads the same level row as the lookup above.
                var skillUseMax = CHeroSkill.I(HeroUtils.GenHeroSkillID(skillID, skillLv)).SkillUseNum;
                var skillLeftCount = G.Player.GetMeta<HeroMeta>().GetSkillLeftUseCount(skillID);
                if (skillUseMax == 0)
                {
                    goSkillNum.gameObject.SetActive(false);
                    return;
                }

                goSkillNum.gameObject.SetActive(true);
                // The segment count is the maximum, and the fill is the ratio of uses left. With a
                // maximum of 3 and 2 left, it draws 3 segments filled to about 0.667. The float
                // cast avoids integer division, which would give 0.
                goSkillNum.SetLineCount(maxReset);
                goSkillNum.SetSliderBy01((float)skillLeftCount / maxReset);
            }
            else
            {
                goSkillNum.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 获取英雄品质对应颜色
        /// </summary>
        public static Color GetHeroQualityColor(int quality)
        {
            // Parsed colours are cached per quality, so the config string is trimmed and parsed
            // only on the first successful lookup.
            if (!sHeroQualityColors.TryGetValue(quality, out var color))
            {
                // Quality is 1-based against the config list: quality 1 reads index 0, and quality
                // 0 or anything past the list end is skipped.
                var index = quality - 1;
                if (index >= 0 && index < CConstCfg.Instance.HeroQualityColourCode.Count)
                {
                    var colorCode = CConstCfg.Instance.HeroQualityColourCode[index];
                    colorCode = colorCode.Trim();
                    // The code trims the config string and adds a missing '#' before parsing, so "
                    // ABC123" becomes "#ABC123".
                    colorCode = colorCode.StartsWith("#") ? colorCode : colorCode.Insert(0, "#");
                    if (ColorUtility.TryParseHtmlString(colorCode, out color))
                    {
                        sHeroQualityColors.Add(quality, color);
                    }
                }
            }
            // Only successful parses are cached. An out-of-range quality returns the default Color
            // left by TryGetValue, with all components zero, and is looked up again on every call.
            return color;
        }

        /// <summary>
        /// A skin (DressID &gt; 0) with a config row takes priority over the base hero name. A null
        /// heroData, or one with no matching config, gives an empty string.
        /// </summary>
        public static string GetHeroName(HeroData heroData)
        {
            if (heroData == null)
            {
                return string.Empty;
            }
            var dressID = heroData.DressID;
            if (dressID > 0)
            {
                var dressCfg = CHeroSkin.I(dressID);
                if (dressCfg != null)
                {
                    return dressCfg.Name;
                }
            }
            var heroCfg = CHero.I(heroData.cfgID);
            if (heroCfg != null)
            {
                return heroCfg.Name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Same lookup order as the HeroData overload: the skin name first when dressID is positive
        /// and found, then the hero name, then an empty string.
        /// </summary>
        public static string GetHeroName(int heroCfgID, int dressID)
        {
            if (dressID > 0)
            {
                var dressCfg = CHeroSkin.I(dressID);
                if (dressCfg != null)
                {
                    return dressCfg.Name;
                }
            }
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg != null)
            {
                return heroCfg.Name;
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取英雄名字背景
        /// </summary>
        public static string GetHeroNameBanner(int quality)
        {
            // The int quality is cast to ItemQualityType for the lookup, and a quality with no
            // banner entry gives an empty string.
            return HeroConst.HeroQualityTypeDrawCardNameBg.TryGetValue((ItemQualityType)quality, out var banner) ? banner : string.Empty;
        }


        /// <summary>
        /// Only qualities 1 to 4 map to a card banner, using the same numbering as
        /// GetHeroQualityName. Any other value gives an empty string.
        /// </summary>
        public static string GetHeroCardBanner(int quality)
        {
            switch (quality)
            {
                case 1:
                    return "DK_img_global_selector_card_green";
                case 2:
                    return "DK_img_global_selector_card_blue";
                case 3:
                    return "DK_img_global_selector_card_titantower";
                case 4:
                    return "DK_img_global_selector_card_mastered";
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取英雄品质id对应国际化文本
        /// </summary>
        public static string GetHeroQualityName(int quality)
        {
            // The results are text keys, not display text. Qualities outside 1 to 4 give an empty
            // string.
            switch (quality)
            {
                case 1:
                    return "Text_Crafted_Common_Odds";
                case 2:
                    return "Text_Crafted_Uncommon_Odds";
                case 3:
                    return "Text_Crafted_Epic_Odds";
                case 4:
                    return "Text_Crafted_Legendary_Odds";
            }
            return string.Empty;
        }

        /// <summary>
        /// 比较英雄卡片
        /// </summary>
        public static int CompareHeroForHeroUI(int h1, int h2)
        {
            // Heroes that can fuse sort first. h2 is compared with h1, so when only h1 can fuse,
            // false.CompareTo(true) gives -1 and h1 comes first.
            var heroMeta = G.Player.GetMeta<HeroMeta>();
            bool h1CanFusion = heroMeta.IsCanFusionHeroWithCfgID(h1);
            bool h2CanFusion = heroMeta.IsCanFusionHeroWithCfgID(h2);

            var canFusionCompare = h2CanFusion.CompareTo(h1CanFusion);
            if (canFusionCompare != 0)
            {
                return canFusionCompare;
            }

            // A hero whose config row is missing sorts ahead of one that has a config.
            var h1CfgData = CHero.I(h1);
            if (h1CfgData == null)
            {
                return -1;
            }

            var h2CfgData = CHero.I(h2);
            if (h2CfgData == null)
            {
                return 1;
            }

            // Despite their names, these hold the owned HeroData, or null when the hero is not
            // owned.
            var h1IsHave = heroMeta.GetHeroWithCfgID(h1);
            var h2IsHave = heroMeta.GetHeroWithCfgID(h2);

            // Two owned heroes are ordered by HeroUtils, and two unowned heroes by config order.
            // When only one is owned, it comes first: an unowned h1 returns 1 and an owned h1
            // returns -1.
            if (h1IsHave != null && h2IsHave != null)
            {
                return HeroUtils.CompareHeroForHeroUI(h1IsHave, h2IsHave);
            }
            else if (h1IsHave == null && h2IsHave == null)
            {
                return CompareNotHaveHero(h1, h2);
            }
            else if (h1IsHave == null)
            {
                return 1;
            }

            return -1;
        }

        /// <summary>
        /// 比较未获得的英雄
        /// </summary>
        public static int CompareNotHaveHero(int h1, int h2)
        {
            var h1Cfg = CHero.I(h1);
            if (h1Cfg == null) return -1;
            var h2Cfg = CHero.I(h2);
            if (h2Cfg == null) return 1;

            // Config Order sorts ascending, and equal orders fall back to the cfg id, so two
            // heroes with distinct ids never compare equal.
            var orderCmp = h1Cfg.Order.CompareTo(h2Cfg.Order);
            if (orderCmp != 0) return orderCmp;

            return h1.CompareTo(h2);
        }

        /// <summary>
        /// 比较英雄 (闲置)
        /// </summary>
        public static int CompareHeroForIdle(int h1, int h2)
        {
            var h1Cfg = CHero.I(h1);
            if (h1Cfg == null) return -1;
            var h2Cfg = CHero.I(h2);
            if (h2Cfg == null) return 1;

            // Unlike CompareHeroForHeroUI, there is no owned-first rule here. Only when both
            // heroes are owned does HeroUtils decide.
            var heroMeta = G.Player.GetMeta<HeroMeta>();
            var h1IsHave = heroMeta.GetHeroWithCfgID(h1);
            var h2IsHave = heroMeta.GetHeroWithCfgID(h2);

            if (h1IsHave != null && h2IsHave != null)
            {
                return HeroUtils.CompareHero(h1IsHave, h2IsHave);
            }

            // In every other case, including when just one hero is owned, the sign of the Order
            // difference decides. Orders 3 and 7 give -4, so h1 comes first.
            return h1Cfg.Order - h2Cfg.Order;
        }

        /// <summary>
        /// 比较英雄 活动红点 英雄筛选里需要使用
        /// </summary>
        public static int CompareHeroForActvIdle(int h1, int h2, HashSet<int> BuffHeros, HashSet<int> NeedHeros)
        {
            var h1Cfg = CHero.I(h1);
            if (h1Cfg == null) return -1;
            var h2Cfg = CHero.I(h2);
            if (h2Cfg == null) return 1;

            // Both sets are checked against HeroGroup values, not cfg ids.
            var h1Group = h1Cfg.HeroGroup;
            var h2Group = h2Cfg.HeroGroup;
            // There are three tiers: heroes whose group is in NeedHeros, then those in BuffHeros,
            // then the rest, and CompareHeroForIdle breaks ties within a tier. For example, h1
            // only in BuffHeros against h2 in neither set returns -1.
            if (NeedHeros.Contains(h1Group))
            {
                if (NeedHeros.Contains(h2Group))
                {
                    return CompareHeroForIdle(h1, h2);
                }
                return -1;
            }
            else if (NeedHeros.Contains(h2Group))
            {
                return 1;
            }

            if (BuffHeros.Contains(h1Group))
            {
                if (BuffHeros.Contains(h2Group))
                {
                    return CompareHeroForIdle(h1, h2);
                }
                return -1;
            }
            else if (BuffHeros.Contains(h2Group))
            {
                return 1;
            }

            return CompareHeroForIdle(h1, h2);
        }

        /// <summary>
        /// 设置英雄状态
        /// </summary>
        public static void SetHeroState(long heroID, GARBEZOText stateText, GameObject rootObject = null)
        {
            // The null-conditional operator means a missing player makes the method return without
            // touching the UI.
            var heroMeta = G.Player?.GetMeta<HeroMeta>();
            if (heroMeta == null) return;

            // The root is hidden first and shown again only after the hero is found, so an unknown
            // heroID leaves it hidden and stateText unchanged.
            if (rootObject != null)
            {
                rootObject.SetActive(false);
            }

            HeroData heroData = heroMeta.GetHeroWithID(heroID);
            if (heroData == null)
            {
                return;
            }

            if (rootObject != null)
            {
                rootObject.SetActive(true);
            }

            // The text is set to a key: "Text_Hero_State_6" for a hero in a troop, otherwise
            // "Text_Hero_State_1".
            if (G.Player.GetMeta<TroopMeta>().IsInTroop(heroID))
            {
                stateText.text = "Text_Hero_State_6";
                return;
            }

            stateText.text = "Text_Hero_State_1";
        }

        /// <summary>
        /// 设置英雄预览图片
        /// </summary>
        public static void ShowHeroPrefab(int heroCfgID, GARBEZOImage head)
        {
            // The skin table is looked up with the id passed in. When no row matches, the image is
            // left unchanged.
            var skinCfg = CHeroSkin.I(heroCfgID);
            if (skinCfg == null)
            {
                return;
            }

            SetImageWithDisplayKey(head, skinCfg.DKHeroCard);
        }

        /// <summary>
        /// 设置英雄spine根据是否有spine资源看是否显示全身图
        /// </summary>
        public static void ShowHeroSpine(int heroCfgID, EffectDisplay display, GARBEZOImage image)
        {
            // With no skin row, the spine display is cleared and the optional image is hidden.
            var skinCfg = CHeroSkin.I(heroCfgID);
            if (skinCfg == null)
            {
                display.DisplayKey = string.Empty;
                image?.gameObject.SetActive(false);
                return;
            }

            // With no spine key, the full body image is shown and enabled instead, and the display
            // key is cleared so no spine is shown alongside it.
            if (string.IsNullOrEmpty(skinCfg.DKSpine))
            {
                if (image != null)
                {
                    image.gameObject.SetActive(true);
                    image.enabled = true;
                    SetImageWithDisplayKey(image, skinCfg.DKFullbody);
                }
                display.DisplayKey = string.Empty;
                return;
            }
            // With a spine, only the Image component is disabled. Its GameObject's active state is
            // left as it was.
            if (image != null)
            {
                image.enabled = false;
            }

            display.DisplayKey = skinCfg.DKSpine;
        }

        /// <summary>
        /// 设置英雄基础信息
        /// </summary>
        public static void SetHeroBasicInfo(int heroCfgID, GARBEZOText nameText = null, bool showNameColor = false, GARBEZOImage heroHeadImage = null, GARBEZOImage heroBodyImage = null,
            GARBEZOText qualityText = null, bool showQualityColor = false, GARBEZOImage heroNameBanner = null, EffectDisplay spine = null)
        {
            // Every output is optional: widgets passed as null are skipped. An unknown heroCfgID
            // changes nothing.
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return;
            }
            var quality = heroCfg.Quality;
            if (nameText != null)
            {
                nameText.text = heroCfg.Name;
                if (showNameColor)
                {
                    nameText.color = GetHeroQualityColor(quality);
                }
            }

            if (qualityText != null)
            {
                qualityText.text = GetHeroQualityName(quality);
                if (showQualityColor)
                {
                    qualityText.color = GetHeroQualityColor(quality);
                }
            }

            if (heroHeadImage != null)
            {
                SetImageWithDisplayKey(heroHeadImage, heroCfg.DKHeadIcon);
            }

            if (heroBodyImage != null)
            {
                SetImageWithDisplayKey(heroBodyImage, heroCfg.DKFullbody);
            }

            if (heroNameBanner != null)
            {
                SetImageWithDisplayKey(heroNameBanner, GetHeroNameBanner(quality));
            }

            // The spine key is assigned even when it is empty. The body image is active only when
            // there is no spine key, so exactly one of the two is meant to show.
            if (spine != null)
            {
                spine.DisplayKey = heroCfg.DKSpine;
                heroBodyImage?.gameObject.SetActive(string.IsNullOrEmpty(heroCfg.DKSpine));

            }

        }

        /// <summary>
        /// 设置英雄基础信息
        /// </summary>
        public static void SetHeroSkinBasicInfo(int heroSkinID, GARBEZOText nameText = null, bool showNameColor = false, GARBEZOImage heroHeadImage = null, GARBEZOImage heroBodyImage = null,
            GARBEZOText qualityText = null, bool showQualityColor = false, GARBEZOImage heroNameBanner = null, EffectDisplay spine = null)
        {
            var heroSkinCfg = CHeroSkin.I(heroSkinID);
            if (heroSkinCfg == null)
            {
                return;
            }
            // Quality comes from the CHero row with the skin id when one exists, and otherwise
            // from the row for the skin's Group. That second row must exist, because its Quality
            // is read without a null check.
            var quality = CHero.I(heroSkinID)?.Quality 
                          ?? CHero.I(heroSkinCfg.Group).Quality;
            if (nameText != null)
            {
                nameText.text = heroSkinCfg.Name;
                if (showNameColor)
                {
                    nameText.color = GetHeroQualityColor(quality);
                }
            }

            if (qualityText != null)
            {
                qualityText.text = GetHeroQualityName(quality);
                if (showQualityColor)
                {
                    qualityText.color = GetHeroQualityColor(quality);
                }
            }

            if (heroHeadImage != null)
            {
                SetImageWithDisplayKey(heroHeadImage, heroSkinCfg.DKHeadIcon);
            }

            if (heroBodyImage != null)
            {
                SetImageWithDisplayKey(heroBodyImage, heroSkinCfg.DKFullbody);
            }

            if (heroNameBanner != null)
            {
                SetImageWithDisplayKey(heroNameBanner, GetHeroNameBanner(quality));
            }

            if (spine != null)
            {
                spine.DisplayKey = heroSkinCfg.DKSpine;
                heroBodyImage?.gameObject.SetActive(string.IsNullOrEmpty(heroSkinCfg.DKSpine));

            }
        }

        /// <summary>
        /// 设置英雄转换信息
        /// </summary>
        public static void SetHeroTranslateInfo(int heroID, GARBEZOImage transIcon = null, GARBEZOText transText = null)
        {
            var heroCfg = CHero.I(heroID);
            if (heroCfg == null)
            {
                return;
            }
            // The hero's Regained id is previewed as endow items, and only the first result fills
            // the icon and count. An empty list leaves both widgets unchanged.
            var transInfoList = EndowHelper.GetPreviewEndowItems(new List<int> { heroCfg.Regained });
            if (transInfoList.Count > 0)
            {
                SetEndowItemBasicInfo(transInfoList[0], transIcon, numText: transText);
            }
        }

        /// <summary>
        /// 设置英雄抽卡品质
        /// </summary>
        public static void SetHeroLotteryQuality(int quality, GARBEZOImage qualityHeroBg = null, GARBEZOImage qualityFlareImage = null, GARBEZOImage qualityIconImage = null)
        {
            // Flare, icon and background are set in that order. The first two skip null images,
            // while the background helper is handed qualityHeroBg directly.
            SetHeroLotteryQualityFlare(quality, qualityFlareImage);
            SetHeroLotteryQualityIcon(quality, qualityIconImage);
            SetHeroLotteryQualityHeroBg(quality, qualityHeroBg);
        }

        /// <summary>
        /// 展示英雄预览界面
        /// </summary>
        public static void ShowHeroPreview(int cfgID, int fromCfgID = 0, bool showPromoteButton = false)
        {
            // Ids of zero or below are ignored and no window opens.
            if (cfgID <= 0)
            {
                return;
            }
            WndMgr.Show<UIHeroPreview>(new UIHeroPreviewData
            {
                HeroCfgID = cfgID,
                FromHeroCfgID = fromCfgID,
                ShowPromoteButton = showPromoteButton
            });
        }

        /// <summary>
        /// 展示英雄皮肤预览界面
        /// </summary>
        public static void ShowHeroSkinPreview(int cfgID)
        {
            if (cfgID <= 0)
            {
                return;
            }
            WndMgr.Show<UIHeroSkinPreview>(new UIHeroSkinPreviewData()
            {
                SkinID = cfgID,
            });
        }
        public static void ShowHeroTryOut(int cfgID = 0)
        {
            // No id check is made here, so the default of 0 is passed to the window as is.
            WndMgr.Show<UITryOutMonster>(new UITryOutMonsterData
            {
                tryOutHeroID = cfgID
            });
        }
        /// <summary>
        /// 设置英雄抽卡品质
        /// </summary>
        public static void SetHeroLotteryQualityFlare(int quality, GARBEZOImage qualityFlareImage = null)
        {
            if (qualityFlareImage != null)
            {
                // The index is 1-based like the other quality lists. Qualities outside the flare
                // list leave the image unchanged.
                var index = quality - 1;
                if (index >= 0 && index < CConstCfg.Instance.HeroLotteryQualityFlare.Count)
                {
                    SetImageWithDisplayKey(qualityFlareImage, CConstCfg.Instance.HeroLotteryQualityFlare[index]);
                }
            }
        }
        /// <summary>
        /// 设置英雄抽卡品质
        /// </summary>
        public static void SetHeroLotteryQualityIcon(int quality, GARBEZOImage qualityIconImage = null)
        {
            if (qualityIconImage != null)
            {
                // The same 1-based indexing applies to the icon list.
                var index = quality - 1;
                if (index >= 0 && index < CConstCfg.Instance.HeroLotteryQualityIcon.Count)
                {
                    SetImageWithDisplayKey(qualityIconImage, CConstCfg.Instance.HeroLotteryQualityIcon[index]);
                }
            }
        }

        /// <summary>
        /// 设置英雄对应品质的通用碎片
        /// </summary>
        public static void SetHeroQualityUniversalIcon(int quality, GARBEZOImage qualityUniversalIconImage = null)
        {
            // Only qualities present in UniversalPieceIDs set the icon. The CItem row for that
            // piece id is then used without a null check, so it must exist.
            if (qualityUniversalIconImage != null && HeroConst.UniversalPieceIDs.TryGetValue((ItemQualityType)quality, out var pieceID))
            {
                var itemCfg = CItem.I(pieceID);
                SetImageWithDisplayKey(qualityUniversalIconImage, itemCfg.DKIcon);
            }
        }

        /// <summary>
        /// 创建英雄spine
        /// </summary>
        public static EffectManager.EffectHandler CreateHeroSpine(int cfgID, GameObject gameObject, GARBEZOImage image = null)
        {
            // A missing hero config leaves both keys empty, so CreateSpine hides the object and
            // shows the image with an empty key.
            var spineKey = string.Empty;
            var imageKey = string.Empty;
            var heroCfg = CHero.I(cfgID);
            if (heroCfg != null)
            {
                spineKey = heroCfg.DKSpine;
                imageKey = heroCfg.DKFullbody;
            }
            return CreateSpine(spineKey, gameObject, image, imageKey);
        }

        /// <summary>
        /// 创建英雄spine
        /// </summary>
        public static EffectManager.EffectHandler CreateHeroSkinSpine(int cfgID, GameObject gameObject, GARBEZOImage image = null)
        {
            // Same flow as CreateHeroSpine, but the keys come from the skin table.
            var spineKey = string.Empty;
            var imageKey = string.Empty;
            var heroSkinCfg = CHeroSkin.I(cfgID);
            if (heroSkinCfg != null)
            {
                spineKey = heroSkinCfg.DKSpine;
                imageKey = heroSkinCfg.DKFullbody;
            }
            return CreateSpine(spineKey, gameObject, image, imageKey);
        }

        /// <summary>
        /// Either the spine object or the image is shown, never both. Without a spine key, the
        /// image gets dkImage and a default handler is returned.
        /// </summary>
        public static EffectManager.EffectHandler CreateSpine(string dkSpine, GameObject gameObject, GARBEZOImage image, string dkImage)
        {
            if (string.IsNullOrEmpty(dkSpine))
            {
                gameObject.SetActive(false);
                if (image != null)
                {
                    image.gameObject.SetActive(true);
                    SetImageWithDisplayKey(image, dkImage);
                }
                // Callers receive a default handler here, not one from EffectManager.
                return default;
            }

            if (image != null)
            {
                image.gameObject.SetActive(false);
            }
            // The image is hidden before the spine is created, and CreateEffect reactivates
            // gameObject.
            return CreateEffect(dkSpine, gameObject);
        }

        public static EffectManager.EffectHandler CreateEffect(string displayKey, GameObject goParent)
        {
            if (string.IsNullOrEmpty(displayKey))
            {
                goParent.SetActive(false);
                return default;
            }
            // The parent is activated before the effect is created under it, which undoes any
            // earlier hiding by CreateSpine or CompareSetEffect.
            goParent.SetActive(true);
            var effectHandler =
                Singleton<EffectManager>.Instance.CreateEffect(displayKey, goParent.transform, Vector3.one);
            // The handler's local position is zeroed and its local rotation reset, so it sits at
            // the parent's origin, and its scale was already set to one when it was created.
            effectHandler.LocalPosition = Vector3.zero;
            effectHandler.LocalRotation = Quaternion.identity;
            // The RectTransform arrives asynchronously, so the parent may be destroyed by then.
            // goParent is checked again with Unity's null test before its RectTransform is read
            // and the effect is stretched to fill it.
            effectHandler.GetComponentAsync<RectTransform>().ContinueWith(rt =>
            {
                var rootRt = goParent != null ? goParent.GetComponent<RectTransform>() : null;
                if (rt != null && rootRt != null)
                {
                    EffectDisplay.FillToParent(rt, rootRt);
                }
            });
            return effectHandler;
        }

        /// <summary>
        /// Returns true only when a new effect was created. Callers use false to mean that the
        /// handler was kept or released.
        /// </summary>
        public static bool CompareSetEffect(ref EffectManager.EffectHandler spineHandler, string displayKey, GameObject goParent)
        {
            if (string.IsNullOrEmpty(displayKey))
            {
                // An empty key releases the current handler and hides the parent, but the released
                // handler remains in the ref variable.
                spineHandler.Release(true);
                goParent.SetActive(false);
                return false;
            }

            // When the key is unchanged, the existing effect is kept and only the parent is
            // reactivated, so repeated calls with the same key create nothing.
            if (spineHandler.DisplayKey == displayKey)
            {
                goParent.SetActive(true);
                return false;
            }

            // The old effect is released before the new one is created and written back through
            // the ref parameter.
            spineHandler.Release(true);
            spineHandler = CreateEffect(displayKey, goParent);
            return true;
        }
        /// <summary>
        ///  设置英雄抽卡品质背景
        /// </summary>
        private static void SetHeroLotteryQualityHeroBg(int quality, GARBEZOImage qualityHeroBg)
        {
            // A quality with no background entry leaves the image unchanged.
            if (HeroConst.HeroQualityTypeDrawCardBg.TryGetValue((ItemQualityType)quality, out var displayKey))
            {
                SetImageWithDisplayKey(qualityHeroBg, displayKey);
            }
        }
    }
}
