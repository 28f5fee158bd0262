/*
 * Runs the skin view, which replaces the common panel and the current tab's content.
 * ShowChooseSkinView switches it on or off. RefreshChooseSkinView lists the hero group's visible
 * skins with usable ones first, selects the worn skin and fills the horizontal loop scroll through
 * BindHeroSkinItem. mTempHeroSkinCfgID holds the skin being previewed: tapping a row sets it and
 * redraws the name, attributes, spine and skin skills, and the choose button applies it through
 * hero meta. Cancel and every view change close the view through ChangeView.
 */
using System;
using System.Collections.Generic;
using alteria;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Hero;
using Logic;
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
        /// <summary>
        /// Skin ids listed in the skin scroll: usable skins first, then ascending ids.
        /// </summary>
        private List<int> mHeroSkinCfgIDs = new List<int>();

        /// <summary>
        /// Skin skill widgets, filled in order by RefreshSkinSkillItems.
        /// </summary>
        private List<HeroMainSkillTemplate> mSkinSkillItems = new List<HeroMainSkillTemplate>();

        /// <summary>
        /// Skill ids of the previewed skin, read from its SkillList.
        /// </summary>
        private List<int> mSkinSkillIDs = new List<int>();

        private void OnAutoLoadSkin()
        {
            // One widget is created, so a skin with more skills logs an error in
            // RefreshSkinSkillItems and shows only its first skill.
            mSkinSkillItems.Add((HeroMainSkillTemplate)WidgetContainer.AddSingle<HeroMainSkillTemplate>(mGoHeroSkinSkill1));
            foreach (var item in mSkinSkillItems)
            {
                item.onClickAction = OnBtnSkinSkillItem;
            }
        }
        private void ShowChooseSkinView(bool show)
        {
            // ChangeView calls this with false before showing a tab, so hiding only sets the flag
            // and swaps the two roots.
            mShowSkinView = show;
            mGoHeroSkin.SetActive(show);
            mGoCommon.SetActive(!show);
            if (!show)
            {
                return;
            }
            var data = GetHeroData();
            // Without hero data, the name falls back to the view config id for both the config and
            // the dress argument.
            mUIHeroName.Show(data?.cfgID ?? mViewHeroCfgID, data?.DressID ?? mViewHeroCfgID);
            // Hides the root of the current tab so only the skin view is left. For Equip, the part
            // is hidden instead.
            switch ((TabIndex)mView)
            {
                case TabIndex.Favor:
                    mGoHeroFavor.SetActive(false);
                    break;
                case TabIndex.Level:
                    mGoHeroLevel.SetActive(false);
                    break;
                case TabIndex.Star:
                    mGoHeroStar.SetActive(false);
                    break;
                case TabIndex.Skill:
                    mGoHeroSkill.SetActive(false);
                    break;
                case TabIndex.Equip:
                    HidePart<UIHeroEquipUnit>(false);
                    break;
            }

            RefreshChooseSkinView();
        }

        private void RefreshChooseSkinView()
        {
            // Events can call this at any time; it does nothing unless the skin view is open.
            if (!mShowSkinView)
            {
                return;
            }

            mHeroSkinCfgIDs.Clear();
            var heroCfg = CHero.I(mViewHeroCfgID);
            if (heroCfg != null && CHeroSkin.Instance.GroupInfos.TryGetValue(heroCfg.HeroGroup, out var skins))
            {
                foreach (int skinId in skins.Vals)
                {
                    var cHeroSkinCfg = CHeroSkin.I(skinId);
                    // Skins without config and skins marked IsHide are skipped.
                    if (cHeroSkinCfg != null && !cHeroSkinCfg.IsHide)
                    {
                        mHeroSkinCfgIDs.Add(skinId);
                    }
                }
            }
            
            //将可用皮肤排在前面
            var skinIDs = G.Player.GetMeta<HeroMeta>().GetCanUseHeroSkin(mViewHeroCfgID);
            // Example: ids 5, 2 and 9 with only 9 usable sort to 9, 2, 5.
            mHeroSkinCfgIDs.Sort((a, b) =>
            {
                var containsA = skinIDs.Contains(a);
                var containsB = skinIDs.Contains(b);
                // 先按是否包含比较
                if (containsA != containsB)
                {
                    return containsA ? -1 : 1; // true 排在前面
                }
                return a.CompareTo(b); // 相同情况下按自身升序
            });

            HeroData data = GetHeroData();
            // mTempHeroSkinCfgID is the worn skin while RefreshSelectHeroSkinView and RefreshCells
            // draw, and goes back to 0 afterwards. skinIdx stays 0 when there is no hero data or
            // the worn skin is not listed.
            mTempHeroSkinCfgID = 0;
            int skinIdx = 0;
            if (data != null)
            {
                mTempHeroSkinCfgID = data.dressCfgID;
                var idx = mHeroSkinCfgIDs.IndexOf(data.dressCfgID);
                if (idx >= 0)
                {
                    skinIdx = idx;
                }
            }
            RefreshSelectHeroSkinView();
            mLoopScrollSkin.totalCount = mHeroSkinCfgIDs.Count;
            mLoopScrollSkin.RefreshCells(skinIdx);
            mTempHeroSkinCfgID = 0;
        }

        private void RefreshSkinSkillItems()
        {
            foreach (var item in mSkinSkillItems)
            {
                item.Hide();
            }

            int maxNum = mSkinSkillItems.Count;
            int skillNum = mSkinSkillIDs.Count;
            if (skillNum > maxNum)
            {
                D.I?.ErrorFormat("RefreshSkinSkillItems Error heroCfgID {0}, skin skill count {1} exceed item count {2}",
                    mViewHeroCfgID, skillNum, maxNum);
            }

            // Checks whether the previewed skin is usable, and marks each shown skill with the new
            // mark when it is not.
            var canUse = G.Player.GetMeta<HeroMeta>().GetCanUseHeroSkin(mViewHeroCfgID).Contains(mTempHeroSkinCfgID);//当前皮肤再使用后的使用状态
            for (int i = 0; i < maxNum; i++)
            {
                if (i < skillNum)
                {
                    mSkinSkillItems[i].ShowSkill(mSkinSkillIDs[i], mShowHeroData, 1, false);
                    mSkinSkillItems[i].ShowNew(!canUse);
                }
                else
                {
                    mSkinSkillItems[i].Hide();
                }
            }
        }

        private void BindHeroSkinItem(UIHeroSkinUnit model, int index)
        {
            int heroSkinCfgID = mHeroSkinCfgIDs[index];
            // The callback is set on every bind, so any reused row reports to this window.
            model.onClick = OnSelectHeroSkinItem;
            model.Refresh(heroSkinCfgID);
            // A row is highlighted when it is the previewed skin.
            model.RefreshSelected(heroSkinCfgID == mTempHeroSkinCfgID);
        }

        private void OnSelectHeroSkinItem(UIHeroSkinUnit model)
        {
            int cfgID = model.HeroSkinCfgID;
            HeroData data = GetHeroData();
            // Without hero data, a tap does nothing.
            if (data == null) return;
            
            // The effect plays only for a usable skin, but the preview moves to the tapped skin
            // either way.
            if(G.Player.GetMeta<HeroMeta>().GetCanUseHeroSkin(data.cfgID).Contains(cfgID))
            {
                mGoFXHeroSkinUpgrade.Reactivate();
            }
            
            mTempHeroSkinCfgID = cfgID;
            RefreshSelectHeroSkinView();
        }

        private void RefreshSelectHeroSkinView()
        {
            var data = GetHeroData();
            if (data == null)
            {
                return;
            }

            // Choose is shown for a usable skin, and Get otherwise.
            var canUse = G.Player.GetMeta<HeroMeta>().GetCanUseHeroSkin(data.cfgID).Contains(mTempHeroSkinCfgID);
            mBtnSkinChoose.SetActive(canUse);
            mBtnSkinGet.SetActive(!canUse);
            mSkinSkillIDs.Clear();
            // With preview 0 or an unknown skin, the name is cleared, the attributes hide and no
            // skin skills are listed.
            var heroSkinCfg = CHeroSkin.I(mTempHeroSkinCfgID);
            if (heroSkinCfg != null)
            {
                mTextSkinName.text = heroSkinCfg.Name;
                mUICommonAttribute.Show();
                mUICommonAttribute.Refresh(heroSkinCfg.AffixInfos, true);
                mSkinSkillIDs.AddRange(heroSkinCfg.SkillList);
            }
            else
            {
                mTextSkinName.text = string.Empty;
                mUICommonAttribute.Hide();
            }
            
            // The old spine is released before one is created for the previewed skin, so only one
            // spine exists at a time.
            mSpineHandler.Release();
            mSpineHandler = UIHelper.CreateHeroSkinSpine(mTempHeroSkinCfgID, mGoHeroSpine, mImagePortrait);
            RefreshSkinSkillItems();
        }

        private void OnBtnSkinSkillItem(HeroMainSkillTemplate model)
        {
            var canUseSkinIds = G.Player.GetMeta<HeroMeta>().GetCanUseHeroSkin(mViewHeroCfgID);
            var level = 1;
            var needLock = false;
            // Falls back to the worn skin when no preview is set, which is the state after
            // RefreshChooseSkinView.
            var previewSkinCfgID = mTempHeroSkinCfgID;
            if (previewSkinCfgID == 0)
            {
                previewSkinCfgID = GetHeroData()?.dressCfgID ?? 0;
            }
            // For a usable skin, the bubble uses the hero's level of that skill, at least 1.
            // Otherwise it shows the skill at its max level.
            if (canUseSkinIds.Contains(previewSkinCfgID))
            {
                var heroData = GetHeroData();
                if (heroData != null)
                {
                    var tempLevel = HeroUtils.GetHeroSkillLevelBySkillID(model.SkillCfgID, heroData);
                    if (tempLevel > 0)
                    {
                        level = tempLevel;
                    }
                }
            }
            else
            {
                needLock = true;
                level = HeroUtils.GetMaxSkillLevel(model.SkillCfgID);
            }
            // The bubble shows the skill row for that level with a down arrow at the widget, using
            // the bubble type without an upgrade option.
            UIHelper.ShowUIHeroSkillBubble(HeroUtils.GenHeroSkillID(model.SkillCfgID, level), ArrowDir.Down,
                model.GameObject.transform as RectTransform, bubbleType : BubbleType.SkillWithoutUp);
        }

        private void OnBtnSkinCancelTrigger(GameObject go, PointerEventData data)
        {
            ChangeView(mView, true);
        }

        private void OnBtnSkinChooseTrigger(GameObject go, PointerEventData data)
        {
            var heroMeta = G.Player.GetMeta<HeroMeta>();
            var heroData = GetHeroData();
            // Nothing happens without hero data, without a preview, or when the preview is already
            // worn.
            if (heroData == null || mTempHeroSkinCfgID == 0 || mTempHeroSkinCfgID == heroData.DressID)
            {
                return;
            }

            // ErrorCode false means failure. On success the effect plays, and the HeroDressChanged
            // handler redraws the view.
            var error = heroMeta.ChangeDress(heroData.id, mTempHeroSkinCfgID);
            if (!error)
            {
                UIHelper.PopErrCodeTips(error);
                return;
            }

            mGoFXHeroSkinUpgrade.Reactivate();
        }

        private void OnBtnSkinGetTrigger(GameObject go, PointerEventData data)
        {
            var heroSkinCfg = CHeroSkin.I(mTempHeroSkinCfgID);
            if (heroSkinCfg == null)
            {
                return;
            }

            var needItemId = heroSkinCfg.ObtainItemID;
            // After a purchase the skin view is rebuilt, so a newly usable skin moves to the front
            // of the list.
            UIHelper.ShowItemObtain(needItemId, buySuccessAction:RefreshChooseSkinView);
        }
    }
}
