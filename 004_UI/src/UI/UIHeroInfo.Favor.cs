/*
 * Builds the favor tab of the hero info window: a progress bar for the hero's favor level and a
 * loop scroll with one row per level of the hero's favor group. RefreshFavorView gets the data to
 * draw from RefreshCommon. RefreshFavorProgress then fills the bar, and RefreshFavorContent
 * rebuilds mFavorLevels, sizes the scroll and scrolls to the row most worth looking at. The scroll
 * binds each FavorLevelItem row through BindFavorItemData. A row shows either an item reward or an
 * attribute bonus, and a claim, finished or unfinished state. Rows also redraw themselves on
 * reward and gift events, and the window redraws the whole tab on reward events for its hero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Endow;
using GameCommon.Hero;
using Logic;
using Red;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using static System.Math;
using GARBEZO;
using UnityEngine.EventSystems;
using GameEvent;

namespace UI
{
    public partial class UIHeroInfo
    {
        /// <summary>
        /// Levels listed in the favor scroll, in ascending order. Scroll row index i shows
        /// mFavorLevels[i].
        /// </summary>
        private List<int> mFavorLevels = new List<int>();

        /// <summary>
        /// Row widget for one favor level. It keeps the inputs of its last Refresh so that its
        /// event handlers can redraw with the same level and hero.
        /// </summary>
        [UINodeDescribe(typeof(UIHeroInfo), "Root/Animation/HeroFavorability/FavorList/ItemGroup/Viewpoint/Content/FavorLevelItem")]
        private class FavorLevelItem : UIWidget
        {
            private GameObject mGoStateClaim;                  
            public GameObject GoStateClaim { get { return mGoStateClaim; } } 

            private GameObject mGoFavorItemReward;             
            public GameObject GoFavorItemReward { get { return mGoFavorItemReward; } } 

            private GameObject mGoStateFinish;                 
            public GameObject GoStateFinish { get { return mGoStateFinish; } } 

            private GameObject mGoStateUnfinish;               
            public GameObject GoStateUnfinish { get { return mGoStateUnfinish; } } 

            private GARBEZOText mTextFavorItemTitle;               
            public GARBEZOText TextFavorItemTitle { get { return mTextFavorItemTitle; } } 

            private GARBEZOText mTextFavorItemLevel;               
            public GARBEZOText TextFavorItemLevel { get { return mTextFavorItemLevel; } } 

            private GARBEZOText mTextFavorItemAttr;                
            public GARBEZOText TextFavorItemAttr { get { return mTextFavorItemAttr; } } 

            private GARBEZOImage mImageFavorItemRwdIcon;           
            public GARBEZOImage ImageFavorItemRwdIcon { get { return mImageFavorItemRwdIcon; } } 

            private GARBEZOText mTextFavorItemRwdName;             
            public GARBEZOText TextFavorItemRwdName { get { return mTextFavorItemRwdName; } } 

            private GameObject mBtnFavorClaim;                 
            public GameObject BtnFavorClaim { get { return mBtnFavorClaim; } } 

            /// <summary>
            /// Level, hero data and ownership flag from the last Refresh, reused by
            /// OnHeroFavorLevelReward and OnHeroGiftGive.
            /// </summary>
            private int mFavorLevel;
            private HeroData mShowHeroData;
            private bool mHaveHeroData;

            public FavorLevelItem()
            {
            }

            public FavorLevelItem(GameObject go)
            {
                GameObject = go;
            }

            private void OnAutoLoad()
            {
                mGoStateClaim = mGo.FindByFullPath("Right/State_Claim");
                mGoFavorItemReward = mGo.FindByFullPath("Reward/Item");
                mGoStateFinish = mGo.FindByFullPath("Right/State_Finish");
                mGoStateUnfinish = mGo.FindByFullPath("Right/State_Unfinish");
                mTextFavorItemTitle = mGo.GetComponent<GARBEZOText>("Title/text_title");
                mTextFavorItemLevel = mGo.GetComponent<GARBEZOText>("Icon/Num");
                mTextFavorItemAttr = mGo.GetComponent<GARBEZOText>("Reward/Attributes");
                mImageFavorItemRwdIcon = mGo.GetComponent<GARBEZOImage>("Reward/Item/Icon");
                mTextFavorItemRwdName = mGo.GetComponent<GARBEZOText>("Reward/Item/text_title");
                // The claim button is the same node as the claim state. Because Unity does not
                // deliver pointer events to inactive objects, the button can only be tapped while
                // Refresh shows the claim state.
                mBtnFavorClaim = mGo.FindByFullPath("Right/State_Claim");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnFavorClaim, OnBtnFavorClaimTrigger, false);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // Each row registers for itself, with itself as owner, so every visible row
                // redraws on its own.
                EventMgr.I.RegisterEvent<int, int>(TEventType.HeroFavorLevelReward, OnHeroFavorLevelReward, this);
                EventMgr.I.RegisterEvent<ErrorCode, long, long>(TEventType.HeroGiftGive, OnHeroGiftGive, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
                base.UnregisterEvent();
            }
            private void OnHeroFavorLevelReward(int heroCfgID, int favorLevel)
            {
                // Redraws only for rewards of the hero config this row shows.
                if (mShowHeroData.cfgID == heroCfgID)
                {
                    Refresh(mFavorLevel, mShowHeroData, mHaveHeroData);
                }
            }

            private void OnHeroGiftGive(ErrorCode errorCode, long heroID, long itemID)
            {
                // ErrorCode converts to bool, and true means success here, the same way the claim
                // handler treats false as failure. Matching is by hero instance id.
                if (errorCode && mShowHeroData.id == heroID)
                {
                    Refresh(mFavorLevel, mShowHeroData, mHaveHeroData);
                }
            }

            public void Refresh(int favorLevel, HeroData showHeroData, bool haveHeroData, bool isShare = false)
            {
                // All three state nodes, the reward item and the attribute text are hidden first.
                // A row reused for another level therefore keeps nothing from before, and each
                // early return below leaves it blank.
                mGoStateClaim.SetActive(false);
                mGoStateFinish.SetActive(false);
                mGoStateUnfinish.SetActive(false);

                mGoFavorItemReward.SetActive(false);
                mTextFavorItemAttr.gameObject.SetActive(false);

                mFavorLevel = favorLevel;
                mShowHeroData = showHeroData;
                mHaveHeroData = haveHeroData;

                // The favor level row id is derived from the hero config id and the level. A
                // missing hero or level config stops here with the row blank.
                int cfgID = mShowHeroData.cfgID;
                CHeroCfg heroCfg = CHero.I(cfgID);
                if (heroCfg == null)
                {
                    return;
                }
                int favorLevelCfgID = HeroUtils.GetHeroFavorLevelCfgID(cfgID, favorLevel);
                CHeroFavorLevelCfg favorLevelCfg = CHeroFavorLevel.I(favorLevelCfgID);
                if (favorLevelCfg == null)
                {
                    return;
                }
                mTextFavorItemLevel.text = $"{favorLevel}";
                mTextFavorItemTitle.text = LocalizationMgr.Format("Text_HeroFavor_Require", favorLevel);
                // A reward takes precedence: the attribute text is shown only when the level has
                // no reward id. When there is a reward, only the first preview item gets a name,
                // amount and icon.
                if (favorLevelCfg.Reward > 0)
                {
                    var items = EndowHelper.GetPreviewEndowItems(favorLevelCfg.Reward);
                    if (items.Count > 0)
                    {
                        mGoFavorItemReward.SetActive(true);

                        var itemInfo = items.First();
                        CItemCfg itemCfg = CItem.I(itemInfo.itemID);
                        if (itemCfg != null)
                        {
                            // The label combines the localized item name and the amount from the
                            // preview entry.
                            string itemName = LocalizationMgr.Get(itemCfg.Name);

                            mTextFavorItemRwdName.text = LocalizationMgr.Format("Text_HeroFavor_Reward", itemName, itemInfo.num);
                            UIHelper.SetImageWithDisplayKey(mImageFavorItemRwdIcon, itemCfg.DKIcon, false);
                        }
                    }
                }
                else if (favorLevelCfg.PropID > 0)
                {
                    mTextFavorItemAttr.gameObject.SetActive(true);

                    // An owned hero's current soldier type selects the converted affix name.
                    // Without hero data, the config's default soldier type is used. The value is
                    // formatted from the unconverted affix id.
                    var soldierType = haveHeroData ? showHeroData.SoldierType : heroCfg.Soldier;
                    string attrName = LocalizationMgr.Get(UIHelper.GetAffixName(HeroUtils.GetConvertedAffixIDBySoldierType(favorLevelCfg.PropID, soldierType)));
                    string attrVal = UIHelper.GetAffixShowVal(favorLevelCfg.PropID,favorLevelCfg.PropVal);
                    mTextFavorItemAttr.text = attrName + " " + attrVal;
                }

                // Without hero data, for example when the hero is not owned or in max preview, no
                // state node is shown. A level above the hero's favorLevel is unfinished. A
                // reached level is finished when claimed, otherwise claimable. In share mode every
                // state node stays hidden.
                if (haveHeroData)
                {
                    if (showHeroData.favorLevel >= favorLevel)
                    {
                        // A positive receivedFavorLevel covers every level up to it. For example,
                        // with received 5 and favorLevel 7, level 4 shows finished and level 6
                        // shows claim.
                        if (showHeroData.receivedFavorLevel > 0)
                        {
                            if (showHeroData.receivedFavorLevel >= favorLevel)
                            {
                                mGoStateFinish.SetActive(!isShare);
                            }
                            else
                            {
                                mGoStateClaim.SetActive(!isShare);
                            }
                        }
                        else
                        {
                            // With no receivedFavorLevel, each level is looked up in the reward
                            // map. TryGetValue leaves the bool false for a level missing from the
                            // map, so that level shows as claimable.
                            showHeroData.favorLevelRewards.TryGetValue(favorLevel, out bool hasClaimedReward);
                            if (hasClaimedReward)
                            {
                                mGoStateFinish.SetActive(!isShare);
                            }
                            else
                            {
                                mGoStateClaim.SetActive(!isShare);
                            }
                        }
                    }
                    else
                    {
                        mGoStateUnfinish.SetActive(!isShare);
                    }
                }
            }

            private void OnBtnFavorClaimTrigger(GameObject go, PointerEventData data)
            {
                // Claims through hero meta. Only a failure is handled here, with an error tip. On
                // success the HeroFavorLevelReward event redraws the rows and the tab.
                ErrorCode errorCode = G.Player.GetMeta<HeroMeta>().GainHeroFavorLevelReward(mShowHeroData.cfgID, mFavorLevel);
                if (!errorCode)
                {
                    UIHelper.PopErrCodeTips(errorCode);
                }
            }
        }

        private void OnAutoLoadFavor()
        {
            // Creates the favor loop scroll from the row template and binds rows through
            // BindFavorItemData, with rows kept in WidgetContainer.
            LoopScrollFactory.Create<FavorLevelItem>(mLoopScrollFavor, mGoFavorLevelItem, BindFavorItemData, WidgetContainer);
        }

        private void OnHeroFavorLevelReward(int heroCfgID, int favorLevel)
        {
            // Uses HeroUtils.IsSameHero rather than plain equality to decide whether the reward
            // concerns the shown hero.
            if (HeroUtils.IsSameHero(mViewHeroCfgID, heroCfgID))
            {
                RefreshFavorView();
            }
        }

        private void RefreshFavorView()
        {
            // RefreshCommon sets mShowHeroData to the real or max preview data, and mHaveHeroData
            // to ownership. The buttons are set while mHaveHeroData is still the real ownership.
            // After that it is cleared in max preview, so rows show no states and the gift button
            // hides.
            RefreshCommon(out mShowHeroData, out mHaveHeroData);
            RefreshCommonBtn(mHaveHeroData);
            if (mShowMaxLevelHero)
            {
                mHaveHeroData = false;
            }
            mBtnGive.SetActive(mHaveHeroData && !mIsShare); // 是否显示赠送礼物按钮
            RefreshFavorProgress();
            RefreshFavorContent();
            mGoPropertyPreview.SetActive(false);
        }

        private void RefreshFavorProgress()
        {
            // Nothing to draw until RefreshCommon has set hero data.
            if (mShowHeroData == null)
            {
                return;
            }

            if (!mIsShare)
            {
                mBtnFavorAll.AddRedPoint(RedPointType.HeroGiftTotalFavorAndStory, mViewHeroCfgID, redPointMode: RedPointMode.Point);
            }

            // At or above the group's max level the bar is full and the text shows the max label.
            // Otherwise the bar shows exp toward the next level's requirement.
            int completedFavorLevelIdx = HeroUtils.GetMaxFavorLevel(mViewHeroCfgID);
            if (mShowHeroData.favorLevel >= completedFavorLevelIdx)
            {
                mTextFavorLevel.text = $"{mShowHeroData.favorLevel}";
                mTextSliderFavor.text = "Text_Max";
                mSliderFavor.value = 1;
                return;
            }
            mTextFavorLevel.text = $"{mShowHeroData.favorLevel}";
            // The next level's row supplies the exp needed. For example, 30 exp toward a level
            // needing 120 fills 0.25 and reads 30/120.
            int favorLevelCfgID = HeroUtils.GetHeroFavorLevelCfgID(mViewHeroCfgID, mShowHeroData.favorLevel + 1);
            if (CHeroFavorLevel.I(favorLevelCfgID) is { } cHeroFavorLevelCfg)
            {
                // The float cast keeps the fraction. Without it, 30/120 would be 0.
                mSliderFavor.value = (float)mShowHeroData.favorExp / cHeroFavorLevelCfg.Exp;
                mTextSliderFavor.text = $"{mShowHeroData.favorExp}/{cHeroFavorLevelCfg.Exp}";
            }
        }

        private void RefreshFavorContent()
        {
            // Cleared first, so a hero with no config or favor group shows an empty list.
            mFavorLevels.Clear();
            CHeroCfg cHeroCfg = CHero.I(mViewHeroCfgID);
            if (cHeroCfg != null && CHeroFavorLevel.Instance.GroupInfos.TryGetValue(cHeroCfg.FavorData, out var groupInfo))
            {
                // Enumerable.Range takes a start and a count, so the count here is
                // MaxLevel - MinLevel + 1. For example, 1 and 10 give levels 1 to 10.
                mFavorLevels = Enumerable.Range(groupInfo.MinLevel, groupInfo.MaxLevel - groupInfo.MinLevel + 1).ToList();
            }

            // The total count is set before RefreshCells, so the scroll binds exactly one row per
            // level.
            mLoopScrollFavor.totalCount = mFavorLevels.Count;
            mLoopScrollFavor.RefreshCells();
            HeroData heroData = GetHeroData();
            // The scroll target is picked only for real hero data outside share mode. Otherwise
            // the scroll stays where the first RefreshCells left it.
            if (heroData != null && !mIsShare)
            {
                // The scroll jumps to the lowest level that can be claimed now, else to the last
                // claimed level found, else to the top.
                int claimableLevel = 0;
                int lastClaimedLevel = 0;
                foreach (int favorLevel in mFavorLevels)
                {
                    // Same claimed rule as FavorLevelItem.Refresh. A positive receivedFavorLevel
                    // covers every level up to it, otherwise the per-level map decides and a
                    // missing level counts as not claimed.
                    bool claimed = heroData.receivedFavorLevel > 0
                        ? heroData.receivedFavorLevel >= favorLevel
                        : heroData.favorLevelRewards.GetValueOrDefault(favorLevel, false);
                    if (claimed)
                    {
                        lastClaimedLevel = favorLevel;
                    }
                    else if (heroData.favorLevel >= favorLevel)
                    {
                        // Keeps the lowest claimable level, with 0 meaning none found yet. Levels
                        // come in ascending order, so the first one found is kept.
                        if (claimableLevel == 0 || favorLevel < claimableLevel)
                        {
                            claimableLevel = favorLevel;
                        }
                    }
                }

                // Example with levels 1 to 10, rewards claimed for 1 and 2, and favorLevel 5:
                // claimableLevel is 3, so the offset is index 2. With every level up to 5 claimed,
                // it falls back to lastClaimedLevel 5, which is index 4.
                int offsetToCurrent = 0;
                if (claimableLevel > 0)
                {
                    offsetToCurrent = mFavorLevels.IndexOf(claimableLevel);
                }
                else if (lastClaimedLevel > 0)
                {
                    offsetToCurrent = mFavorLevels.IndexOf(lastClaimedLevel);
                }
                // The second RefreshCells moves the scroll so the chosen row is in view.
                mLoopScrollFavor.RefreshCells(offsetToCurrent);
            }

            if (!mIsShare)
            {
                // The gift button shows a count red point for this hero, but not in share mode.
                mBtnGive.AddRedPoint(RedPointType.HeroGiftGive, mViewHeroCfgID, redPointMode: RedPointMode.Count);
            }
        }

        private void BindFavorItemData(FavorLevelItem model, int index)
        {
            // The rows read the window's mShowHeroData and mHaveHeroData, set by RefreshFavorView,
            // so the rows and the bar draw the same data.
            int favorLevel = mFavorLevels[index];
            model.Refresh(favorLevel, mShowHeroData, mHaveHeroData, mIsShare);
        }

        private void OnBtnGiveTrigger(GameObject arg0, PointerEventData arg1)
        {
            // The gift window gets only the hero config id, and the gift event that follows
            // redraws this window.
            WndMgr.Show<UIHeroGiftGive>(new UIHeroGiftGiveData { HeroCfgID = mViewHeroCfgID });
        }

        private void OnBtnFavorAllTrigger(GameObject go, PointerEventData data)
        {
            // Opens the all-favor window for the shown hero config.
            WndMgr.Show<UIHeroFavorAll>(new UIHeroFavorAllData
            {
                HeroCfgID = mViewHeroCfgID,
            });
        }
    }
}
