/*
 * Builds the text and widget state that hero, skill, talent and hero-equipment screens show from
 * config tables, as static helpers on the partial UIHelper class. Skill text starts from a skill
 * config id in GetHeroSkillDesc, which formats the localized template and memoizes it in
 * sHeroSkillDesc. SetSkillBaseInfo and the talent builders add talent lines, linked-skill text and
 * star awakening lines on top of that text, and wrap parts not yet reached in grey. Upgrade
 * previews come from GetHeroSkillUpDesc, which reads the next level's config and is memoized in
 * sHeroSkillUpDesc. The equipment helpers fill optional text and image targets, skip any that are
 * null, and hide roots or icons when the data to show is missing.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using GameCommon;
using GameCommon.Pool;
using Cysharp.Threading.Tasks;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using GameCommon.Cfg;
using GameCommon.Hero;
using Logic;
using alteria;

namespace UI
{
    public static partial class UIHelper
    {
        #region Hero
        /// <summary>
        /// Fills improveDatas with the affix changes between two hero states. Each hero gets
        /// UpdateTalent before its affixes are read, so the affix totals match its current talents.
        /// Both dictionaries come from DictionaryPool and are released by the using declarations
        /// when the method returns, so they are only valid during the GetImprovedAffixes call.
        /// </summary>
        public static void GetHeroImprovedAffixes(HeroData fromData, HeroData toData, ref List<AffixImproveData> improveDatas)
        {
            fromData.UpdateTalent();
            var heroMeta = G.Player.GetMeta<Logic.HeroMeta>();
            using var fromAffixInfosPool = DictionaryPool<int, long>.Get(out var fromAffixInfos);
            heroMeta.GetHeroAffixInfos(fromData, ref fromAffixInfos);
            toData.UpdateTalent();
            using var toAffixInfosPool = DictionaryPool<int, long>.Get(out var toAffixInfos);
            heroMeta.GetHeroAffixInfos(toData, ref toAffixInfos);
            GetImprovedAffixes(fromAffixInfos, toAffixInfos, ref improveDatas);
        }

        /// <summary>
        /// Resolves the hero behind a card pool through its item config: the card pool config gives
        /// Item, that item's config gives HeroCfgID, and that id gives the CHero config. Returns
        /// null when the card pool config is missing or when the item's HeroCfgID is 0.
        /// </summary>
        public static CHeroCfg GetHeroCfgByCardPoolID(int cardPoolID)
        {
            var cardPoolCfg = CCardPools.I(cardPoolID);
            if (cardPoolCfg == null)
            {
                D.I?.Error($"cardPoolCfg is null, cfgID:{cardPoolID}");
                return null;
            }
            var itemCfg = CItem.I(cardPoolCfg.Item);
            if (itemCfg.HeroCfgID != 0)
            {
                return CHero.I(itemCfg.HeroCfgID);
            }
            return null;
        }
        /// <summary>
        /// Writes a skill's name, full description and optional upgrade preview into the given
        /// texts, and skips any text that is null. Nothing is written when either the CHeroSkill or
        /// the CHeroSkillInfo config is missing. The description is built in this order: base text,
        /// talent block, linked other-skill block, then star awakening lines.
        /// </summary>
        public static void SetSkillBaseInfo(int skillCfgID, HeroData heroData, int starLevel, int starStep, GARBEZOText nameText, GARBEZOText descText, GARBEZOText upText = null, string colorFormat = "#488E28")
        {
            var skillInfoCfg = CHeroSkill.I(skillCfgID);
            if (skillInfoCfg == null)
            {
                return;
            }
            var skillID = skillInfoCfg.SkillId;
            var cfg = CHeroSkillInfo.I(skillID);
            if (cfg == null)
            {
                return;
            }
            if (nameText != null)
            {
                nameText.text = cfg.Name;
            }
            var skillDescParams = GetHeroSkillDesc(skillCfgID);
            var groupID = HeroUtils.GetHeroGroupIDBySkillID(skillID);
            // Talent text is added only when the skill maps to a positive group id. A null
            // heroData counts as a hero with no unlocked talents.
            if (groupID > 0)
            {
                var talentDesc = GetHeroTalentDesc(groupID, starLevel, starStep, heroData?.unlockTalentIDs ?? new HashSet<int>());
                if (!string.IsNullOrEmpty(talentDesc))
                {
                    skillDescParams += $"\n\n{talentDesc}";
                }
            }
            var otherSkills = cfg.OtherSkill;
            // OtherSkill must hold exactly two values, a linked skill id and the level this skill
            // must reach to activate it; any other length skips the block. For example, with
            // OtherSkill [X, 3] and this skill at Level 2, the block is an activation tip plus X's
            // text, all in grey. At Level 3 it is only X's text after a blank line.
            if (otherSkills != null && otherSkills.Count == 2)
            {
                var skillID1 = cfg.OtherSkill[0];
                var skillLv = cfg.OtherSkill[1];
                var skillDesc = string.Empty;
                if (skillInfoCfg.Level < skillLv)
                {
                    skillDesc = $"\n\n{LocalizationMgr.Format("Text_Hero_Other_Skill_Activation_Tips", skillLv)}";
                }
                else
                {
                    skillDesc += "\n";
                }
                // The linked skill's text is taken at this skill's own level, not at the
                // activation level.
                var skillID1CfgID = HeroUtils.GenHeroSkillID(skillID1, skillInfoCfg.Level);
                skillDesc += $"\n{GetHeroSkillDesc(skillID1CfgID)}";
                if (skillInfoCfg.Level < skillLv)
                {
                    skillDescParams += WrapHtmlColor(skillDesc, Color.grey);
                }
                else
                {
                    skillDescParams += skillDesc;
                }
            }
            // StarAddProp is read in groups of four values: the star count that unlocks the entry,
            // then the affix whose name is shown; the other two values in each group are not read
            // here. With [2, a, _, _, 5, b, _, _] and 3 stars, the 2-star entry is shown normally
            // and the 5-star entry in grey. The loop then stops, so at most one locked entry
            // appears.
            if (skillInfoCfg.StarAddProp.Count > 0)
            {
                var starLevel1 = HeroUtils.GetHaveStar(starLevel, starStep);
                for (var i = 0; i < skillInfoCfg.StarAddProp.Count; i += 4)
                {
                    var haveStar = skillInfoCfg.StarAddProp[i];
                    if (starLevel1 >= haveStar)
                    {
                        skillDescParams += $"\n{LocalizationMgr.Format("Text_Hero_Skill_Awakening_Title", haveStar)}";
                        var propDesc = LocalizationMgr.Get(GetAffixName(skillInfoCfg.StarAddProp[i + 1]));
                        skillDescParams += $"\n{LocalizationMgr.Format("Text_Hero_Skill_Awakening_Desc", propDesc)}";
                    }
                    else
                    {
                        skillDescParams += $"\n{WrapHtmlColor(LocalizationMgr.Format("Text_Hero_Skill_Awakening_Title", haveStar), Color.grey)}";
                        var propDesc = LocalizationMgr.Get(GetAffixName(skillInfoCfg.StarAddProp[i + 1]));
                        skillDescParams += $"\n{WrapHtmlColor(LocalizationMgr.Format("Text_Hero_Skill_Awakening_Desc", propDesc), Color.grey)}";
                        break;
                    }
                }
            }
            if (descText != null)
            {
                descText.text = skillDescParams;
            }
            if (upText != null)
            {
                upText.text = GetHeroSkillUpDesc(skillCfgID, colorFormat);
            }
        }
        /// <summary>
        /// Passes an empty display key when the skill has no CHeroSkillInfo config;
        /// SetImageWithDisplayKey decides what happens with it.
        /// </summary>
        public static void SetHeroSkillIcon(int skillID, GARBEZOImage image)
        {
            var iconDk = CHeroSkillInfo.I(skillID)?.DKIcon ?? string.Empty;
            SetImageWithDisplayKey(image, iconDk);
        }

        /// <summary>
        /// Returns the base skill text plus only the highest awakening entry the hero's stars
        /// reach. For StarAddProp [2, a, _, _, 5, b, _, _] and 6 stars, the loop passes both
        /// entries but clears skillDesc each time, so only the 5-star entry is appended. With 1
        /// star nothing is appended. Returns empty when the skill config is missing.
        /// </summary>
        public static string GetHeroSkillDesc(int skillCfgID, int starLevel, int starStep)
        {
            var skillInfoCfg = CHeroSkill.I(skillCfgID);
            if (skillInfoCfg == null)
            {
                return string.Empty;
            }
            var skillDescParams = GetHeroSkillDesc(skillCfgID);
            var skillDesc = string.Empty;
            if (skillInfoCfg.StarAddProp.Count > 0)
            {
                var haveStar = HeroUtils.GetHaveStar(starLevel, starStep);
                for (var i = 0; i < skillInfoCfg.StarAddProp.Count; i += 4)
                {
                    var other = skillInfoCfg.StarAddProp[i];
                    if (haveStar < other)
                    {
                        // Entries are read as sorted by required stars, so the first entry not
                        // reached ends the scan.
                        break;
                    }
                    //剩余星级大于当前属性的激活星级
                    skillDesc = string.Empty;
                    skillDesc += $"\n{LocalizationMgr.Format("Text_Hero_Skill_Awakening_Title", other)}";
                    var propDesc = LocalizationMgr.Get(GetAffixName(skillInfoCfg.StarAddProp[i + 1]));
                    skillDesc += $"\n{LocalizationMgr.Format("Text_Hero_Skill_Awakening_Desc", propDesc)}";
                }
            }
            return skillDescParams + skillDesc;
        }

        /// <summary>
        /// Formats a skill's localized description for a skill config id and memoizes it in
        /// sHeroSkillDesc. Results from a missing config or an empty NewDesc key are returned
        /// without being stored, so those cases are evaluated again on every call.
        /// </summary>
        public static string GetHeroSkillDesc(int skillCfgID)
        {
            if (sHeroSkillDesc.TryGetValue(skillCfgID, out var desc))
            {
                return desc;
            }
            var skillInfoCfg = CHeroSkill.I(skillCfgID);
            if (skillInfoCfg == null)
            {
                return string.Empty;
            }
            var skillID = skillInfoCfg.SkillId;
            var skillDescTid = CHeroSkillInfo.I(skillID).NewDesc;
            if (string.IsNullOrEmpty(skillDescTid))
            {
                return string.Empty;
            }
            try
            {
                // DescParams are placed by position. DescSpecialTypes, keyed by that same index,
                // marks which values must go through HandleSpecialDesc first.
                object[] param = new object[skillInfoCfg.DescParams.Count];
                var i = 0;
                foreach (var e in skillInfoCfg.DescParams)
                {
                    var paramVal = e;
                    if (skillInfoCfg.DescSpecialTypes.TryGetValue(i, out var type))
                    {
                        paramVal = HandleSpecialDesc(e, type);
                    }
                    param[i] = paramVal;
                    i++;
                }
                desc = LocalizationMgr.Format(skillDescTid, param);
                sHeroSkillDesc.Add(skillCfgID, desc);
            }
            catch (Exception e)
            {
                D.I?.Error($"GetHeroSkillDesc error, skillCfgID:{skillCfgID}, skillID:{skillID}, skillDescTid:{skillDescTid}, e:{e}");
            }
            return desc;
        }

        /// <summary>
        /// Lists a hero's talents as text in three blocks: effects of unlocked talents, then the
        /// star skills those talents grant, then every locked talent with its unlock hint. A talent
        /// is locked when it needs more stars than the hero has, or when it has a TrialMonster and
        /// its id is not in unlockTalentIds. Returns empty when the hero config is missing, and
        /// skips talents that have no config.
        /// </summary>
        public static string GetHeroTalentDesc(int heroCfgID, int starLevel, int starStep, HashSet<int> unlockTalentIds)
        {
            var desc = string.Empty;
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return desc;
            }
            var starSkill = new Dictionary<int, int>();
            var needsActivationTalentDesc = new List<int>();
            var haveStar = HeroUtils.GetHaveStar(starLevel, starStep);
            foreach (var talentID in heroCfg.HeroTalent)
            {
                var talentCfg = CHeroTalent.I(talentID);
                if (talentCfg == null)
                {
                    continue;
                }
                if (talentCfg.NeedsStar > haveStar)
                {
                    needsActivationTalentDesc.Add(talentID);
                    continue;
                }
                else if (talentCfg.TrialMonster > 0 && !unlockTalentIds.Contains(talentID))
                {
                    needsActivationTalentDesc.Add(talentID);
                    continue;
                }
                else
                {
                    if (talentCfg.Effect.Count > 0)
                    {
                        // Effect holds pairs of affix id and value, with one format argument per
                        // pair. For [idA, 50, idB, 20], param becomes the display values of (idA,
                        // 50) and (idB, 20), in that order.
                        object[] param = new object[talentCfg.Effect.Count / 2];
                        for (var j = 0; j < talentCfg.Effect.Count; j += 2)
                        {
                            var effectID = talentCfg.Effect[j];
                            var effectVal = talentCfg.Effect[j + 1];
                            var showVal = GetAffixShowVal(effectID, effectVal);
                            param[j / 2] = showVal;
                        }
                        desc += LocalizationMgr.Format(talentCfg.NewDesc, param);
                        desc += "\n";
                    }
                    // StarTalentSkill holds pairs of skill id and level. starSkill keeps the
                    // highest level granted per skill, so talents granting (s, 1) and (s, 3)
                    // produce one entry for s at level 3.
                    for (var j = 0; j < talentCfg.StarTalentSkill.Count; j += 2)
                    {
                        var skillID = talentCfg.StarTalentSkill[j];
                        var skillLevel = talentCfg.StarTalentSkill[j + 1];
                        var level = starSkill.GetValueOrDefault(skillID);
                        if (skillLevel > level)
                        {
                            starSkill[skillID] = skillLevel;
                        }
                    }
                }
            }
            // Each granted skill is described once, at its collected level. A pair with no
            // matching skill config is skipped.
            if (starSkill.Count > 0)
            {
                foreach (var (skillID, skillLevel) in starSkill)
                {
                    var skillCfgID = HeroUtils.GenHeroSkillID(skillID, skillLevel);
                    if (CHeroSkill.I(skillCfgID) == null)
                    {
                        D.I?.Error($"GetHeroTalentDesc star talent skillCfg is null, skillID:{skillID}, level:{skillLevel}, skillCfgID:{skillCfgID}");
                        continue;
                    }
                    desc += GetHeroSkillDesc(skillCfgID);
                    desc += "\n";
                }
            }
            // Locked talents are described in full, with a suffix after each effect line and each
            // skill line. The suffix is the star requirement when stars are short; otherwise it is
            // the not-awakened text, which covers talents gated by a trial.
            foreach (var talentID in needsActivationTalentDesc)
            {
                var talentCfg = CHeroTalent.I(talentID);
                if (talentCfg == null)
                {
                    continue;
                }
                var needStar = talentCfg.NeedsStar;
                if (talentCfg.Effect.Count > 0)
                {
                    object[] param = new object[talentCfg.Effect.Count / 2];
                    for (var j = 0; j < talentCfg.Effect.Count; j += 2)
                    {
                        var effectID = talentCfg.Effect[j];
                        var effectVal = talentCfg.Effect[j + 1];
                        var showVal = GetAffixShowVal(effectID, effectVal);
                        param[j / 2] = showVal;
                    }
                    desc += LocalizationMgr.Format(talentCfg.NewDesc, param);
                    if (needStar > haveStar)
                    {
                        desc += $"{LocalizationMgr.Format("Text_Unlock_Vice_Skill_tip", needStar)}\n";
                    }
                    else
                    {
                        desc += $"{LocalizationMgr.Get("Text_Talent_Not_Awaken")}\n";
                    }
                }
                for (int i = 0; i < talentCfg.StarTalentSkill.Count; i+=2)
                {
                    var skillID = talentCfg.StarTalentSkill[i];
                    var skillLevel = talentCfg.StarTalentSkill[i + 1];
                    var skillCfgID = HeroUtils.GenHeroSkillID(skillID, skillLevel);
                    if (CHeroSkill.I(skillCfgID) == null)
                    {
                        D.I?.Error($"GetHeroTalentDesc star talent skillCfg is null, skillID:{skillID}, level:{skillLevel}, skillCfgID:{skillCfgID}");
                        continue;
                    }
                    starSkill[skillID] = skillLevel;
                    desc += GetHeroSkillDesc(skillCfgID);
                    if (needStar > haveStar)
                    {
                        desc += $"{LocalizationMgr.Format("Text_Unlock_Vice_Skill_tip", needStar)}\n";
                    }
                    else
                    {
                        desc += $"{LocalizationMgr.Get("Text_Talent_Not_Awaken")}\n";
                    }
                }
            }
            return desc;
        }

        /// <summary>
        /// Describes one talent with no lock state: its effect text followed by each skill it
        /// grants, joined without separators. Effect values go through GetAffixShowVal with false
        /// as the third argument, unlike in GetHeroTalentDesc.
        /// </summary>
        public static string GetHeroTalentDescByTalentID(int talentID)
        {
            var desc = string.Empty;
            var talentCfg = CHeroTalent.I(talentID);
            if (talentCfg == null)
            {
                return desc;
            }
            if (talentCfg.Effect.Count > 0)
            {
                object[] param = new object[talentCfg.Effect.Count / 2];
                for (var j = 0; j < talentCfg.Effect.Count; j += 2)
                {
                    var effectID = talentCfg.Effect[j];
                    var effectVal = talentCfg.Effect[j + 1];
                    var showVal = GetAffixShowVal(effectID, effectVal, false);
                    param[j / 2] = showVal;
                }
                desc += LocalizationMgr.Format(talentCfg.NewDesc, param);
            }
            for (var j = 0; j < talentCfg.StarTalentSkill.Count; j += 2)
            {
                var skillID = talentCfg.StarTalentSkill[j];
                var skillLevel = talentCfg.StarTalentSkill[j + 1];
                var skillCfgID = HeroUtils.GenHeroSkillID(skillID, skillLevel);
                if (CHeroSkill.I(skillCfgID) == null)
                {
                    D.I?.Error($"GetHeroTalentDesc star talent skillCfg is null, skillID:{skillID}, level:{skillLevel}, skillCfgID:{skillCfgID}");
                    continue;
                }
                desc += GetHeroSkillDesc(skillCfgID);
            }
            return desc;
        }

        /// <summary>
        /// Builds the upgrade preview for a skill: the next level's DescUp values, each wrapped in
        /// a color tag, plus the linked other skill's next-level preview once that skill is active.
        /// Returns empty when there is no next-level config or when NewDescUp is empty. Only a full
        /// result is memoized in sHeroSkillUpDesc, keyed by skillCfgID alone, so a cached entry
        /// keeps the colorFormat of the call that built it.
        /// </summary>
        public static string GetHeroSkillUpDesc(int skillCfgID, string colorFormat = "#488E28")
        {
            if (sHeroSkillUpDesc.TryGetValue(skillCfgID, out var desc))
            {
                return desc;
            }
            var skillInfoCfg = CHeroSkill.I(skillCfgID);
            if (skillInfoCfg == null)
            {
                return string.Empty;
            }
            // The next level's config id is derived from the skill id and Level + 1; for a skill
            // at Level 4, the preview reads level 5.
            var nextLevel = skillInfoCfg.Level + 1;
            var nextSkillCfg = CHeroSkill.I(HeroUtils.GenHeroSkillID(skillInfoCfg.SkillId, nextLevel));
            if (nextSkillCfg == null)
            {
                return string.Empty;
            }
            var skillInfo = CHeroSkillInfo.I(skillInfoCfg.SkillId);
            if (string.IsNullOrEmpty(skillInfo.NewDescUp))
            {
                return string.Empty;
            }
            desc += GetHeroSkillDescParams(nextSkillCfg, colorFormat);
            var otherSkills = skillInfo.OtherSkill;
            if (otherSkills != null && otherSkills.Count == 2)
            {
                var skillID1 = skillInfo.OtherSkill[0];
                var skillLv = skillInfo.OtherSkill[1];
                // The linked skill is previewed only when this skill has already reached the
                // activation level given in OtherSkill.
                if (skillInfoCfg.Level >= skillLv)
                {
                    var skillID1CfgID = HeroUtils.GenHeroSkillID(skillID1, nextLevel);
                    var skillID1Cfg = CHeroSkill.I(skillID1CfgID);
                    if (skillID1Cfg != null)
                    {
                        desc += $"{"\n"}{GetHeroSkillDescParams(skillID1Cfg, colorFormat)}";
                    }
                }
            }
            sHeroSkillUpDesc.Add(skillCfgID, desc);
            return desc;
        }

        /// <summary>
        /// Formats NewDescUp from the skill's CHeroSkillInfo with the given level config's
        /// DescUpParams. Special-typed values are converted first, and every value is wrapped in
        /// &lt;color=colorFormat&gt;. When formatting throws, an empty string is returned.
        /// </summary>
        private static string GetHeroSkillDescParams(CHeroSkillCfg nextSkillCfg, string colorFormat = "#488E28")
        {
            var skillDescParams = string.Empty;
            var skillInfo = CHeroSkillInfo.I(nextSkillCfg.SkillId);
            try
            {
                object[] param = new object[nextSkillCfg.DescUpParams.Count];
                var i = 0;
                foreach (var e in nextSkillCfg.DescUpParams)
                {
                    var paramVal = e;
                    if (nextSkillCfg.DescUpSpecialTypes.TryGetValue(i, out var type))
                    {
                        paramVal = HandleSpecialDesc(e, type);
                    }
                    param[i] = paramVal;
                    param[i] = $"<color={colorFormat}>{param[i]}</color>";
                    i++;
                }
                skillDescParams = LocalizationMgr.Format(skillInfo.NewDescUp, param);
            }
            catch (Exception e)
            {
                D.I?.Error($"GetHeroSkillUpDesc error, skillCfgID:{nextSkillCfg.SkillId}, skillID:{nextSkillCfg.Id}, skillDescTid:{skillInfo.NewDescUp}, e:{e}");
            }
            return skillDescParams;
        }

        /// <summary>
        /// Type 1 parses the value as a long and renders it through FormatShortTimeStr; any other
        /// type leaves it unchanged. A non-numeric value makes long.Parse throw, and both callers
        /// catch that around their formatting loop.
        /// </summary>
        private static string HandleSpecialDesc(string paramVal, int type)
        {
            if (type == 1)
            {
                paramVal = FormatShortTimeStr(long.Parse(paramVal));
            }
            return paramVal;
        }

        /// <summary>
        /// Shows a hero's label icon and sets its tooltip; the image is hidden when the hero config
        /// or its label config is missing. The optional text and any UIBubbleTipsBind on the image
        /// both receive the label's Tip.
        /// </summary>
        public static void SetHeroUseLabel(int heroId, GARBEZOImage image, GARBEZOText text = null)
        {
            var heroCfg = CHero.I(heroId);
            if (heroCfg == null)
            {
                image.gameObject.SetActive(false);
                return;
            }
            var labelCfg = CHeroLabel.I(heroCfg.Label);
            if (labelCfg == null)
            {
                image.gameObject.SetActive(false);
                return;
            }
            image.gameObject.SetActive(true);
            SetImageWithDisplayKey(image, labelCfg.Label);
            if (text != null)
            {
                text.text = labelCfg.Tip;
            }
            var toolTips = image.GetComponent<UIBubbleTipsBind>();
            if (toolTips != null)
            {
                toolTips.dkDesc = labelCfg.Tip;
            }
        }

        /// <summary>
        /// Opens the UIHeroUpRouteHurt window only for an injured hero, preset to use one unit of a
        /// fixed item config on that hero. For a hero that is not injured, it does nothing.
        /// </summary>
        public static void ShowHeroInjuredRecoverUI(long heroID)
        {
            var metaData = G.Player.GetMeta<Logic.HeroMeta>();
            if (!metaData.IsInjured(heroID))
            {
                return;
            }
            WndMgr.Show<UIHeroUpRouteHurt>(new UIHeroUpRouteHurtData
            {
                itemCfgID = 57001,
                num = 1,
                targetID = heroID,
                targetType = UseItemTargetType.Hero
            });
        }
        #endregion

        #region Equip
        /// <summary>
        /// Both part-type lookups return an empty string when the slot config is missing. This one
        /// returns DKicon and the next one returns DKNormalIcon.
        /// </summary>
        public static string GetHeroEquipPartTypeDk(int partType)
        {
            var slotCfg = CHeroEquipSlot.I(partType);
            var dkIcon = string.Empty;
            if (slotCfg == null)
            {
                return dkIcon;
            }
            return slotCfg.DKicon;
        }
        
        public static string GetHeroEquipPartTypeNormalDk(int partType)
        {
            var slotCfg = CHeroEquipSlot.I(partType);
            var dkIcon = string.Empty;
            if (slotCfg == null)
            {
                return dkIcon;
            }
            return slotCfg.DKNormalIcon;
        }

        /// <summary>
        /// Shows equipment info from its live data; the wearer comes from data.heroId. With
        /// showMaxLevel, the level becomes the equipment's normal max level when that max is
        /// positive. For example, an item at level 3 with max 10 is shown as level 10, and its
        /// reputation is computed for level 10.
        /// </summary>
        public static void RefreshHeroEquipBaseInfo(HeroEquipData data, ITFWText name = null, ITFWText level = null,
            ITFWText reputation = null, ITFWText wearDesc = null, GARBEZOImage wearHeroIcon = null,
            ITFWText wearSoldierDesc = null, GARBEZOImage wearSoldierIcon = null, bool showMaxLevel = false, HeroData heroData = null)
        {
            if (data == null)
            {
                return;
            }
            var lv = data.normalLevel;
            if (showMaxLevel)
            {
                //展示满级
                var maxLevel = HeroUtils.GetEquipNormalMaxLevel((int)data.CfgID);
                lv = maxLevel > 0 ? maxLevel : lv;
            }
            RefreshHeroEquipBaseInfo(data.cfgId, lv, data.heroId, name, level, reputation, wearDesc, wearHeroIcon, wearSoldierDesc, wearSoldierIcon);
        }

        /// <summary>
        /// Shows or hides the enchantment panel. Both roots are hidden when ExpdSeasonCfgID is not
        /// positive or the equipment cannot be enchantment-upgraded. Otherwise both roots are
        /// shown, and the optional icon, level, season name and season reputation are filled.
        /// </summary>
        public static void RefreshHeroEquipEnchantmentInfo(int equipCfgIDd, int lv, GameObject root, ITFWText enchantmentLv = null,
            GARBEZOImage enchantmentIcon = null, ITFWText desc = null, GameObject mSeasonRoot = null, ITFWText mSeasonReputation = null)
        {
            var seasonCfgID = G.Player.GetMeta<Logic.ExpdMeta>().ExpdSeasonCfgID;
            if (seasonCfgID <= 0 || !HeroUtils.HeroEquipCanEnchantmentUpgrade(equipCfgIDd))
            {
                if (root != null)
                {
                    root.SetActive(false);
                }
                if (mSeasonRoot != null)
                {
                    mSeasonRoot.SetActive(false);
                }
                return;
            }
            if (root != null)
            {
                root.SetActive(true);
            }
            if (mSeasonRoot != null)
            {
                mSeasonRoot.SetActive(true);
            }
            // The icon's display key comes from a fixed affix id; the icon object is hidden when
            // no key is found.
            var enchantmentIconDk = GetAffixIconDisplayKey(250191);
            if (!string.IsNullOrEmpty(enchantmentIconDk) && enchantmentIcon != null)
            {
                enchantmentIcon.gameObject.SetActive(true);
                SetImageWithDisplayKey(enchantmentIcon, enchantmentIconDk);
            }
            else if (enchantmentIcon != null)
            {
                enchantmentIcon.gameObject.SetActive(false);
            }
            if (enchantmentLv != null)
            {
                enchantmentLv.text = LocalizationMgr.Format("Text_Intelligence_Level", lv);
            }
            if (desc != null)
            {
                var dyCfg = CKvkTemplate.I(seasonCfgID);
                desc.text = dyCfg != null ? LocalizationMgr.Format("Text_HeroEquipEnchantment_EnchantmentName", LocalizationMgr.Get(dyCfg.SeasonName)) : "";
            }
            if (mSeasonReputation != null)
            {
                var lvCfg = HeroUtils.GetEnchantmentUpgradeCfg(seasonCfgID, lv);
                // Reputation shows 0 when there is no upgrade config for this season and level.
                SetLongText(mSeasonReputation, lvCfg?.SeasonRepu ?? 0);
            }
        }

        /// <summary>
        /// Fills equipment widgets from its config id and level, and changes nothing when the
        /// equipment config is missing. The level text uses the max-level key once lv reaches a
        /// positive max level: with max 10, level 10 reads as max and level 9 as a normal level.
        /// </summary>
        public static void RefreshHeroEquipBaseInfo(int equipCfgId, int lv = 1, long heroId = 0, ITFWText name = null, ITFWText level = null,
            ITFWText reputation = null, ITFWText wearDesc = null, GARBEZOImage wearHeroIcon = null,
            ITFWText wearSoldierDesc = null, GARBEZOImage wearSoldierIcon = null, HeroData heroData = null)
        {
            var cfg = CHeroEquip.I(equipCfgId);
            if (cfg == null)
            {
                return;
            }
            if (name != null)
            {
                name.text = cfg.Name;
            }
            if (level != null)
            {
                var maxLevel = HeroUtils.GetEquipNormalMaxLevel(equipCfgId);
                if (maxLevel > 0)
                {
                    if (lv >= maxLevel)
                    {
                        level.text = LocalizationMgr.Format("Text_HeroEquipInfoArea_LevelMax", lv);
                    }
                    else
                    {
                        level.text = LocalizationMgr.Format("Text_HeroEquipPop_Level", lv);
                    }
                }
                else
                {
                    level.text = LocalizationMgr.Format("Text_HeroEquipPop_Level", lv);
                }
            }
            if (reputation != null)
            {
                var basePowerCap = HeroUtils.GetHeroEquipBasePowerCap(equipCfgId, lv);
                SetLongText(reputation, basePowerCap);
            }
            if (wearSoldierIcon != null)
            {
                SetImageWithDisplayKey(wearSoldierIcon, GetEquipSoliderTypeIcon(cfg.Soldier));
            }
            if (wearSoldierDesc != null)
            {
                wearSoldierDesc.text = GetEquipSoliderTypeName(cfg.Soldier);
            }
            // The wearer's hero config id comes from heroData when it is given, otherwise from the
            // hero with heroId when heroId is positive. No hero, or a hero that is not found,
            // gives 0, which shows the equipment as not installed.
            var heroCfgId = (heroData != null ? heroData : (heroId > 0 ? G.Player.GetMeta<Logic.HeroMeta>().GetHeroWithID(heroId) : null))?.cfgID ?? 0;
            RefreshHeroEquipWearHeroInfo(heroCfgId, wearDesc, wearHeroIcon);
        }

        /// <summary>
        /// A positive heroCfgId shows the wearer's name and head icon; zero or less shows the
        /// uninstalled text and hides the icon. When the id is positive but has no CHero config,
        /// neither target is changed.
        /// </summary>
        public static void RefreshHeroEquipWearHeroInfo(int heroCfgId, ITFWText wearDesc = null, GARBEZOImage wearHeroIcon = null)
        {
            if (heroCfgId > 0)
            {
                var heroCfg = CHero.I(heroCfgId);
                if (heroCfg != null)
                {
                    if (wearDesc != null)
                    {
                        wearDesc.text = LocalizationMgr.Format("Text_HeroEquipPop_Installed", LocalizationMgr.Get(heroCfg.Name));
                    }
                    if (wearHeroIcon != null)
                    {
                        wearHeroIcon.gameObject.SetActive(true);
                        SetImageWithDisplayKey(wearHeroIcon, heroCfg.DKHeadIcon);
                    }
                }
            }
            else
            {
                if (wearDesc != null)
                {
                    wearDesc.text = LocalizationMgr.Get("Text_HeroEquipPop_Uninstalled");
                }
                if (wearHeroIcon != null)
                {
                    wearHeroIcon.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Maps a soldier type to a localization key for its name. Types 0 to 3 have keys, and any
        /// other type gets ";".
        /// </summary>
        public static string GetEquipSoliderTypeName(int soliderType)
        {
            switch (soliderType)
            {
                case 0:
                    return "Text_HeroEquip_UniversalTxt";//万能
                case 1:
                    return "Text_HeroEquip_HunterTxt";
                case 2:
                    return "Text_HeroEquip_ShooterTxt";
                case 3:
                    return "Text_HeroEquip_FighterTxt";
            }
            return ";";
        }

        /// <summary>
        /// Type 0 has its own display key; every other type uses the soldier type key from
        /// GetSoldierTypeDk.
        /// </summary>
        public static string GetEquipSoliderTypeIcon(int soliderType)
        {
            if (soliderType == 0)
            {
                return "DK_img_heroequip_cm_icon_Universal";
            }
            return GetSoldierTypeDk(soliderType);
        }
        #endregion
    }
}
