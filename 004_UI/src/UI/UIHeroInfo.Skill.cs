/*
 * Builds the skill tab: four main skill widgets, a detail panel for the selected skill, upgrade
 * material and buttons, and a link to an open talent activity. RefreshSkillView gets the data
 * through RefreshCommon and asks hero meta which skill ids to show, taken from the shared hero in
 * share mode. It then fills the widgets and selects a skill. SelectSkill highlights the chosen
 * widget and calls RefreshSkillInfo, which resets every detail node before filling what applies.
 * Level-up and material events redraw with resetSelect false, so the selection survives. Dress and
 * used-skin events also land here and redraw either the skin view or the current tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Hero;
using GameCommon.Pool;
using Logic;
using Red;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using UnityEngine.EventSystems;
using GameEvent;

namespace UI
{
    public partial class UIHeroInfo
    {
        private HeroSkillSlot mSelectedSkillSlot;

        /// <summary>
        /// Skill id shown in the detail panel. It is kept across redraws unless RefreshSkillView
        /// resets it to the first listed skill.
        /// </summary>
        private int mSelectedSkillID;

        /// <summary>
        /// Main skill widgets in a fixed order. Widget i shows mSkillIDs[i].
        /// </summary>
        private UIWidgetList<HeroMainSkillTemplate> mMainSkillItems;

        private GameObject mGoFXHeroSkillUpgrade;

        // ---- 公共节点

        private GameObject mGoUIBattleTags;

        private GameObject mGoBottom;

        /// <summary>
        /// Hero data being drawn, set by RefreshCommon. It is max-level preview data when the hero
        /// is not owned or the max preview switch is on. The level, star, favor, skin and equip
        /// code of the window reads it too.
        /// </summary>
        private HeroData mShowHeroData;

        /// <summary>
        /// Skin being previewed in the skin view, or 0 for none. RefreshChooseSkinView sets it to
        /// the worn skin for its draw and then sets it back to 0.
        /// </summary>
        private int mTempHeroSkinCfgID = 0;

        void OnAutoLoadSkill()
        {
            // The battle tags widget lives on a node that OnAutoLoad found, so this must run after
            // OnAutoLoad.
            mUIBattleTags = (UIBattleTags)WidgetContainer.AddSingle<UIBattleTags>(mGoUIBattleTags);

            mMainSkillItems =
                WidgetContainer.AddList<HeroMainSkillTemplate>();
            // The order of these Add calls fixes which widget shows which entry of mSkillIDs.
            mMainSkillItems.Add(mGoHeroMainSkillTemplate);
            mMainSkillItems.Add(mGoHeroMainSkillTemplate1);
            mMainSkillItems.Add(mGoHeroMainSkillTemplate2);
            mMainSkillItems.Add(mGoHeroMainSkillTemplate3);

            // The upgrade effect starts hidden. OnHeroSkillLevelUp reactivates it to play it.
            mGoFXHeroSkillUpgrade.SetActive(false);

            foreach (var item in mMainSkillItems)
            {
                // Every widget sends its skill id to OnBtnSkillItem, which selects that skill.
                item.onClick = OnBtnSkillItem;
            }
        }

        private void OnHeroDressChanged(long heroID, int dressCfgID)
        {
            // Only dress changes of the shown hero matter. The skin view redraws itself if it is
            // open; otherwise the current tab is rebuilt with ignoreCheck true.
            if (heroID == mViewHeroID)
            {
                if (mShowSkinView)
                {
                    RefreshChooseSkinView();
                }
                else
                {
                    ChangeView(mView, true);
                }
            }
        }

        private void OnUsedHeroSkin(Dictionary<int, int> heroUsedSkins)
        {
            // The used-skin map is keyed by hero group, so the shown config id is mapped to its
            // group first.
            int heroGroup = HeroUtils.GetHeroGroupIDByCfgID(GetViewHeroCfgID());
            if (heroUsedSkins.ContainsKey(heroGroup))
            {
                if (mShowSkinView)
                {
                    RefreshChooseSkinView();
                }
                else
                {
                    ChangeView(mView, true);
                }
            }
        }

        void OnHiddenSkill()
        {
            // Stops the activity countdown text that RefreshSkillInfo may have started.
            UIHelper.StopTiming(mTextActvTime);
        }

        private void OnHeroSkillLevelUp(int heroCfgID, int skillID)
        {
            if (HeroUtils.IsSameHero(mViewHeroCfgID, heroCfgID))
            {
                // Plays the upgrade effect and redraws without resetting the selection, so the
                // upgraded skill stays selected.
                mGoFXHeroSkillUpgrade.Reactivate();
                RefreshSkillView(false);
            }
        }

        private List<int> mSkillIDs = new List<int>();

        private void RefreshSkillView(bool resetSelect = true)
        {
            RefreshCommon(out mShowHeroData, out var haveHero);
            mSkillIDs.Clear();
            // In share mode the list comes from the shared hero info, using config id 0 when it
            // has none. Otherwise it comes from the view config id, and the last argument is true
            // when the hero is not owned.
            var skillIDs = !mIsShare
                ? G.Player.GetMeta<HeroMeta>().GetShowSkillIDs(mViewHeroCfgID, null, !haveHero)
                : G.Player.GetMeta<HeroMeta>().GetShowSkillIDs(mChatShareHeroInfo.heroInfo?.cfgID ?? 0,
                    mChatShareHeroInfo.heroInfo);
            mSkillIDs.AddRange(skillIDs);
            RefreshSkillItem(haveHero);
            RefreshCommonBtn(haveHero);
            if (resetSelect)
            {
                // First() needs at least one shown skill, since it throws on an empty list.
                mSelectedSkillID = mSkillIDs.First();
            }

            SelectSkill(mSelectedSkillID);
        }

        private void RefreshSkillItem(bool haveHero)

        {
            // All widgets are hidden first, then the first skillNum are shown. Three skills on
            // four widgets leave the fourth hidden. Skills beyond the widget count are logged and
            // not drawn.
            foreach (var item in mMainSkillItems)
            {
                item.Hide();
            }

            int maxNum = mMainSkillItems.Count;
            int skillNum = mSkillIDs.Count;
            if (skillNum > maxNum)
            {
                D.I?.ErrorFormat("RefreshSkillItem Error heroCfgID {0}, skill count {1} exceed item count {2}",
                    mViewHeroCfgID,
                    skillNum, maxNum);
            }

            for (int i = 0; i < maxNum; i++)
            {
                if (i < skillNum)
                {
                    mMainSkillItems[i].ShowSkill(mSkillIDs[i], mShowHeroData, 1);
                }
                else
                {
                    mMainSkillItems[i].Hide();
                }
            }
        }

        /// <summary>
        /// Highlights every widget whose SkillCfgID equals the id, then redraws the detail panel
        /// for it.
        /// </summary>
        void SelectSkill(int skillID)
        {
            mSelectedSkillID = skillID;

            foreach (var item in mMainSkillItems)
            {
                bool bSelected = item.SkillCfgID == skillID;
                item.SetSelect(bSelected);
            }

            RefreshSkillInfo();
        }

        private void RefreshSkillInfo()
        {
            // Nothing is drawn for a hero without config.
            CHeroCfg heroCfg = CHero.I(mViewHeroCfgID);
            if (heroCfg == null)
            {
                return;
            }

            var heroMeta = G.Player.GetMeta<HeroMeta>();
            // Ownership here comes from GetHeroData, not mShowHeroData, so an owned hero in max
            // preview still counts as owned.
            var data = GetHeroData();
            var haveHero = data != null;

            // Every button, text and node of the panel is reset first, so each early return below
            // leaves a consistent state.
            mGoSkillMaxLv.SetActive(false);
            mBtnSkillUpgrade.SetActive(false);
            mBtnSkillInsert.SetActive(false);
            mBtnSkillExchange.SetActive(false);
            mBtnGoActivity.SetActive(false);
            mTextSkillName.text = string.Empty;
            mTextSkillDesc.text = string.Empty;
            mTextPreview.text = string.Empty;
            mTextSkillUpInfo.text = string.Empty;
            mTextNeedStarDesc.text = string.Empty;
            // The preview background shows only for an owned hero outside max preview.
            mGoTextPreviewbg.SetActive(haveHero && !mShowMaxLevelHero);
            mBtnSkillJump.SetActive(false);
            mBtnSkillSet.SetActive(false);

            // These lists are shared with the level tab through BindMaterialItem. Clearing them
            // keeps level tab materials out of mSkillUpMatGroup.
            mImproveMaterialIDs.Clear();
            mImproveMaterialNums.Clear();
            UIHelper.StopTiming(mTextActvTime);
            if (CHeroSkillInfo.I(mSelectedSkillID) is { } heroSkillInfoCfg)
            {
                mUIBattleTags.ShowByTags(heroSkillInfoCfg.BattleTags);
            }

            // The level of the selected skill on the drawn data and the skill id together give the
            // skill row id that drives the name and description.
            int curSkillLevel = HeroUtils.GetHeroSkillLevelBySkillID(mSelectedSkillID, mShowHeroData);
            int cfgID = HeroUtils.GenHeroSkillID(mSelectedSkillID, curSkillLevel);
            CHeroSkillCfg cHeroSkillCfg = CHeroSkill.I(cfgID);
            if (!mIsShare)
            {
                var skillInfoCfg = CHeroSkillInfo.I(mSelectedSkillID);
                // The skill set button needs NeedAutoUse in config, a trigger other than manual,
                // and no sweetheart boost. The && order means skillInfoCfg is read only when it
                // exists, because bCfgAllowSkillSet is false otherwise.
                bool bCfgAllowSkillSet = skillInfoCfg?.NeedAutoUse ?? false;
                bool bManual = CHeroSkill.Instance.SkillId2TriggerOppo.GetValueOrDefault(mSelectedSkillID) ==
                               (int)SkillTriggerOppo.EnumManual;
                bool bAllow = bCfgAllowSkillSet && !bManual && !skillInfoCfg.IsSweetheartBoost;
                mBtnSkillSet.SetActive(bAllow);

                // The red point is bound with the hero instance id cast to int, while the tab red
                // points use the config id.
                mBtnSkillUpgrade.AddRedPoint(RedPointType.HeroSkill, (int)mViewHeroID, redPointMode: RedPointMode.Point);
            }

            // Without a skill row for this level, only the tags and buttons set above remain.
            if (cHeroSkillCfg == null)
            {
                return;
            }

            // Star level and step come from real data, or 0 when the hero is not owned.
            UIHelper.SetSkillBaseInfo(cfgID, data, data?.starLevel ?? 0, data?.starStep ?? 0, mTextSkillName,
                mTextSkillDesc);
            // A hero that is not owned gets only the name, description and tags.
            if (!haveHero)
            {
                return;
            }

            int maxSkillLevel = HeroUtils.GetMaxSkillLevel(mSelectedSkillID);
            int currentSkillLevel = HeroUtils.GetHeroSkillLevelBySkillID(mSelectedSkillID, mShowHeroData, true);
            // Upgrade info shows only below the max level. The max-level node shows when the skill
            // is maxed and max preview is off.
            bool bMaxSkillLevel = currentSkillLevel >= maxSkillLevel;
            if (!bMaxSkillLevel)
            {
                mTextPreview.text = "Text_Skill_LevelUp_Tips";
                mTextSkillUpInfo.text = UIHelper.GetHeroSkillUpDesc(cfgID);
                // The next level is capped with Math.Min. For example, level 3 of 5 looks up level
                // 4, and that row's Item and Num become the one upgrade material.
                CHeroSkillCfg nextLevelSkillCfg = CHeroSkill.I(
                    HeroUtils.GenHeroSkillID(cHeroSkillCfg.SkillId, Math.Min(currentSkillLevel + 1, maxSkillLevel)));
                if (nextLevelSkillCfg != null)
                {
                    mImproveMaterialIDs.Add(nextLevelSkillCfg.Item);
                    mImproveMaterialNums.Add(nextLevelSkillCfg.Num);

                    // If the star requirement of the next level is not met, the needed-star text
                    // replaces the upgrade button.
                    if (!HeroUtils.IsEnoughStar(nextLevelSkillCfg.NeedsStar, mShowHeroData.starLevel,
                            mShowHeroData.starStep))
                    {
                        mBtnSkillUpgrade.SetActive(false);
                        mGoNeedStar.SetActive(true);
                        mTextNeedStarDesc.text = LocalizationMgr.Format("Text_Hero_Skill_Need_Star",
                            nextLevelSkillCfg.NeedsStar);
                    }
                    else
                    {
                        mBtnSkillUpgrade.SetActive(true);
                        mGoNeedStar.SetActive(false);
                    }
                }

                // Sets the material row count for the upgrade button from the material lists
                // filled above.
                mSkillUpMatGroup.RefreshChildCount(mImproveMaterialIDs.Count);
            }

            mGoSkillMaxLv.SetActive(bMaxSkillLevel && !mShowMaxLevelHero);
            // The skill jump button needs the active skill function unlocked and the hero's main
            // skill to count as a sweetheart skill, and it hides in max preview.
            int sweetheartId = HeroUtils.GetHeroMainSkillID(mViewHeroCfgID);
            bool active = G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.ActiveSkill);
            if (active && heroMeta.IsSweetheartSkill(sweetheartId))
            {
                mBtnSkillJump.SetActive(!mShowMaxLevelHero);
            }

            var actvMeta = G.Player.GetMeta<ActivityMeta>();

            // Scans the hero's talents for the first open activity. For it, the activity button
            // shows with a countdown to the end time that hides the button when time runs out, and
            // the icon comes from the activity config.
            foreach (int talentId in heroCfg.HeroTalent)
            {
                if (!(CHeroTalent.I(talentId) is { } heroTalent))
                {
                    continue;
                }
                foreach (long actId in actvMeta.GetActivityIdsByCfgID(heroTalent.ActvID))
                {
                    if (!actvMeta.CheckIsActivityOpen(actId))
                    {
                        continue;
                    }

                    if (G.Player.GetMeta<ActivityMeta>().GetActivityData(actId) is { } act)
                    {
                        mBtnGoActivity.SetActive(true);
                        mTextActvTime.text = string.Empty;
                        UIHelper.StartTiming(mTextActvTime, act.endTime, null, null, true,
                            () => { mBtnGoActivity.SetActive(false); });
                        if (G.Player.GetMeta<ActivityMeta>().GetActivityCfg(act.cfgID) is { } actvOnlineCfg)
                        {
                            UIHelper.SetImageWithDisplayKey(mImageActvIcon, actvOnlineCfg.ActvIcon);
                        }
                    }

                    // The method returns at the first open activity id even when its data lookup
                    // fails, so at most one activity is considered.
                    return;
                }
            }
        }

        /// <summary>
        /// Widget taps go straight to SelectSkill.
        /// </summary>
        private void OnBtnSkillItem(int skillID)
        {
            SelectSkill(skillID);
        }

        // 额外普攻
        private void OnBtnMainSkillExtraTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Finds the main skill of the hero group and shows its level bubble, including the
            // extra main skill level, anchored under a top arrow at the button.
            var heroCfg = CHero.I(mViewHeroCfgID);
            if (heroCfg == null)
            {
                return;
            }

            if (!CHeroSkin.Instance.HeroGroup2MainSkillID.TryGetValue(heroCfg.HeroGroup,
                    out var mainSkillId))
            {
                return;
            }

            var normalAttackLevel = HeroUtils.GetHeroSkillLevelBySkillID(mainSkillId, mShowHeroData);
            UIHelper.ShowUIHeroSkillLevelBubble(mainSkillId, normalAttackLevel, mShowHeroData.extraMainSkillLevel,
                ArrowDir.Top, mBtnMainSkillExtra.transform as RectTransform);
        }

        private void OnBtnSkillJumpTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIActiveSkill>();
        }

        private void OnBtnSkillUpgradeTrigger(GameObject go, PointerEventData data)
        {
            // Only failures are handled here. On success the HeroSkillLevelUp event redraws the
            // tab and plays the effect.
            var error = G.Player.GetMeta<HeroMeta>().UpgradeHeroSkill(mViewHeroCfgID, mSelectedSkillID);
            if (error != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(error);
            }
        }

        private void OnBtnSkillInsertTrigger(GameObject go, PointerEventData data)
        {
        }

        private void OnBtnSkillExchangeTrigger(GameObject go, PointerEventData data)
        {
        }

        private void OnBtnGoActivityTrigger(GameObject go, PointerEventData data)
        {
            var heroCfg = CHero.I(mViewHeroCfgID);
            if (heroCfg == null)
            {
                return;
            }

            // Opens the first talent activity that UIHelper reports as opened, in the same talent
            // order as RefreshSkillInfo.
            foreach (int heroTalent in heroCfg.HeroTalent)
            {
                if (!(CHeroTalent.I(heroTalent) is { } heroTalentCfg))
                {
                    continue;
                }

                if (UIHelper.TryGetOpenedActivityID(heroTalentCfg.ActvID, out var actId))
                {
                    UIHelper.OpenActivityPanel(actId);
                    return;
                }
            }
        }

        private void OnBtnSkillSetTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Passes the selected skill id and the hero instance id to the skill set popup.
            WndMgr.Show<UIHeroSkillSetPop>(new UIHeroSkillSetPopData { skillID = mSelectedSkillID, heroID = mViewHeroID });
        }
    }
}
