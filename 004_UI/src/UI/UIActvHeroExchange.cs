/*
 * Shows a hero exchange activity as a header plus a scrolling list of exchange entries, split into
 * a normal list and a special-offer list. When the panel is shown, OnShown reads the activity ids
 * from Data. PrefixData then sorts the activity's exchange ids into the two lists and decides
 * whether the special tab is visible. RefreshView fills the header and calls RefreshContent, which
 * filters the active list into mExchangeIDs. The loop scroll view then draws one UIExchangeUnit
 * per id through BindItemData, and a tab click reruns only RefreshContent.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using System.Linq;
using GameCommon.Hero;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using alteria;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvHeroExchange.prefab")]
    [Identifier(556580064)]
    public class UIActvHeroExchange : UIBase<UIActivityData>
    {
        #region fields

        /// <summary>
        /// Set from Data in OnShown; later passed to the header widgets, each list cell and the
        /// pack window.
        /// </summary>
        private long mActivityId = 0;
        private int mActivityCfgId = 0;
        private int mContentID = 0;

        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        private DailyGift mDailyGift;

        /// <summary>
        /// mExchangeIDs is rebuilt by RefreshContent from either mNormalIDs or mSpecialIDs and
        /// backs the scroll view's cell indices.
        /// </summary>
        private List<int> mExchangeIDs = new List<int>();
        private List<int> mNormalIDs = new List<int>();
        private List<int> mSpecialIDs = new List<int>();

        /// <summary>
        /// Means "special tab is active". PrefixData first sets it to whether any special entry
        /// qualifies, then OnClickTab overwrites it.
        /// </summary>
        private bool mShowSpecial = false;

        #endregion

        #region autoField

        protected GameObject mGoTime;
        protected GameObject mGoUIExchangeUnit;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoTips;
        protected GameObject mGoDailyGift;
        protected TabGroupController mTabGroup;
        protected GARBEZOText mTextTitle;
        protected GARBEZOText mTextDesc;
        protected GARBEZOText mTextTime;
        protected EffectDisplay mEffectDisplayRole;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GameObject mBtnPack;

        /// <summary>
        /// Binds fields to prefab children by fixed paths, so renaming a node in the prefab leaves
        /// the matching field unset.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIExchangeUnit = GameObject.FindByFullPath("Root/Animation/Down/Page/List/View/Content/UIExchangeUnit");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoTips = GameObject.FindByFullPath("Root/Animation/Down/Tips");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mTabGroup = GameObject.GetComponent<TabGroupController>("Root/Animation/Down/Tabs/tabs");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mTextDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mEffectDisplayRole = GameObject.GetComponent<EffectDisplay>("Root/Role");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Down/Page/List");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/UIBtnPack", OnBtnPackTrigger, out mBtnPack);
        }

        #endregion

        #region override func

        protected override void OnLoad()
        {
            OnAutoLoad();

            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = (UIBtnProperty)WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);

            // The cell template is mGoUIExchangeUnit, and BindItemData fills each cell as it is
            // shown.
            var factory = LoopScrollFactory.Create<UIExchangeUnit>(mLoopScrollContent, mGoUIExchangeUnit, BindItemData);

            mDailyGift = (DailyGift)WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);

            mTabGroup.AddAnyButtonClickEvent(OnClickTab);
        }

        protected override void OnShown()
        {
            base.OnShown();

            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            mContentID = CActvOnline.I(mActivityCfgId).ContentID;

            // Must run before RefreshView, because RefreshContent depends on the lists and
            // mShowSpecial that it sets.
            PrefixData();

            RefreshView();

            // Tab index 0 is the special tab, matching OnClickTab's index == 0 test. When no
            // special entry qualifies, the tab group stays hidden and the normal list is shown.
            if (mShowSpecial)
            {
                mTabGroup.SwitchTab(0, true);
            }
        }

        /// <summary>
        /// Stops the countdown on mTextTime and clears the cells so a later show starts from fresh
        /// data.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();

            UIHelper.StopTiming(mTextTime);

            mLoopScrollContent.ClearCells();

            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        #region other func

        /// <summary>
        /// Sorts the ids listed for mContentID into special and normal lists. Ids whose cfg is null
        /// are dropped, and an unknown content id leaves both lists empty.
        /// </summary>
        private void PrefixData()
        {
            mExchangeIDs.Clear();
            mNormalIDs.Clear();
            mSpecialIDs.Clear();

            if (CActvExchange.Instance.ContentIndexIds.TryGetValue(mContentID, out var data))
            {
                foreach (var id in data.Vals)
                {
                    CActvExchangeCfg cfg = CActvExchange.I(id);
                    if (cfg == null)
                    {
                        continue;
                    }

                    if (cfg.SpecialOffers)
                    {
                        mSpecialIDs.Add(id);
                    }
                    else
                    {
                        mNormalIDs.Add(id);
                    }
                }
            }

            // Orders ids by their cfg's Sort value, largest first: Sort values 3 and 5 give the
            // order 5, 3. Only ids with a non-null cfg reach these lists.
            Comparison<int> sortComparison = (a, b) =>
            {
                var allRecords1 = CActvExchange.I(a);
                var allRecords2 = CActvExchange.I(b);

                return allRecords2.Sort.CompareTo(allRecords1.Sort);
            };

            mNormalIDs.Sort(sortComparison);
            mSpecialIDs.Sort(sortComparison);

            HeroMeta heroMeta = G.Player.GetMeta<HeroMeta>();
            // Becomes true as soon as one special entry maps its ChangeItem to a hero the player
            // owns whose starLevel and starStep pass the check. The check uses the first two
            // entries of ActvHeroExchangeSpecialOffers.
            mShowSpecial = mSpecialIDs.Any(sid =>
            {
                CActvExchangeCfg cfg = CActvExchange.I(sid);
                if (!CHero.Instance.Piece2Hero.TryGetValue(cfg.ChangeItem, out int heroId))
                {
                    return false;
                }

                HeroData heroData = heroMeta.GetHeroWithCfgID(heroId);
                if (heroData == null)
                {
                    return false;
                }

                return HeroUtils.IsEnoughStarAndStep(CConstCfg.Instance.ActvHeroExchangeSpecialOffers[0],
                    CConstCfg.Instance.ActvHeroExchangeSpecialOffers[1], heroData.starLevel, heroData.starStep);
            });

            // Hides the tabs when no special entry qualifies, so the player cannot switch to an
            // empty special list.
            mTabGroup.gameObject.SetActive(mShowSpecial);
        }

        /// <summary>
        /// Only the list is rebuilt. The header set up by RefreshTopView stays as it is.
        /// </summary>
        private void OnClickTab(int index)
        {
            mShowSpecial = index == 0;

            RefreshContent();
        }

        private void RefreshView()
        {
            RefreshTopView();
            RefreshContent();
        }

        private void RefreshTopView()
        {
            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Left);
            mDailyGift.Show(mActivityId);

            UIHelper.SetActivityBaseInfo(mActivityId, mTextTitle, mTextDesc, mTextTime, mGARBEZOImageBG, null, null,
                mGoTime, null, mEffectDisplayRole, null, null);

            mBtnPack.AddRedPoint(RedPointType.Activity, mActivityId, redPointMode: RedPointMode.Point);
        }

        /// <summary>
        /// Rebuilds mExchangeIDs for the current tab, then resets the scroll view's count so that
        /// BindItemData indices stay within range.
        /// </summary>
        private void RefreshContent()
        {
            mGoTips.SetActive(mShowSpecial);

            mExchangeIDs.Clear();

            // Special tab: keeps only entries whose hero is owned and passes the star and step
            // check, the same test PrefixData used for mShowSpecial.
            if (mShowSpecial)
            {
                foreach (int id in mSpecialIDs)
                {
                    CActvExchangeCfg cfg = CActvExchange.I(id);
                    if (cfg == null)
                    {
                        continue;
                    }

                    if (!CHero.Instance.Piece2Hero.TryGetValue(cfg.ChangeItem, out int heroId))
                    {
                        continue;
                    }

                    HeroData heroInfo = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(heroId);
                    if (heroInfo == null)
                    {
                        continue;
                    }

                    if (HeroUtils.IsEnoughStarAndStep(CConstCfg.Instance.ActvHeroExchangeSpecialOffers[0],
                            CConstCfg.Instance.ActvHeroExchangeSpecialOffers[1], heroInfo.starLevel, heroInfo.starStep))
                    {
                        mExchangeIDs.Add(id);
                    }
                }
            }
            else
            {
                // Normal tab: keeps the opposite case, where the hero is not owned or falls short
                // of the check. Entries whose ChangeItem has no Piece2Hero mapping are skipped on
                // both tabs.
                foreach (int id in mNormalIDs)
                {
                    CActvExchangeCfg cfg = CActvExchange.I(id);
                    if (cfg == null)
                    {
                        continue;
                    }

                    if (!CHero.Instance.Piece2Hero.TryGetValue(cfg.ChangeItem, out int heroId))
                    {
                        continue;
                    }

                    HeroData heroInfo = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(heroId);
                    // For example, an owned hero below the threshold is listed here, and the same
                    // hero once it passes would move to the special list instead.
                    if (heroInfo == null || !HeroUtils.IsEnoughStarAndStep(
                            CConstCfg.Instance.ActvHeroExchangeSpecialOffers[0],
                            CConstCfg.Instance.ActvHeroExchangeSpecialOffers[1], heroInfo.starLevel,
                            heroInfo.starStep))
                    {
                        mExchangeIDs.Add(id);
                    }
                }
            }

            // RefreshCells(true) redraws from the new count, so a tab switch replaces the visible
            // cells.
            mLoopScrollContent.totalCount = mExchangeIDs.Count;
            mLoopScrollContent.RefreshCells(true);
        }

        /// <summary>
        /// Index comes from the scroll view and is below totalCount, which was set to
        /// mExchangeIDs.Count.
        /// </summary>
        private void BindItemData(UIExchangeUnit model, int index)
        {
            model.BindData(mActivityId, mExchangeIDs[index]);
        }

        #endregion

        #region btn event

        /// <summary>
        /// Opens the pack window for the same activity id. mBtnPack's red point is attached in
        /// RefreshTopView.
        /// </summary>
        private void OnBtnPackTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIHeroExchangePack>(new UIHeroExchangePackData { activityID = mActivityId });
        }

        #endregion
    }
}
