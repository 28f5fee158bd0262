/*
 * Runs the alliance tech window: one tab per research category from CUnionResearchCfg and a
 * virtual scroll list of the selected category's rows. On show it requests tech data from
 * UnionMeta. The OnPullUnionTechInfo reply rebuilds the tabs, then jumps either to a research
 * passed in through the window data, also opening its popup, or to the recommended research.
 * Selecting a tab fills mTechRows with encoded category-row values, which ProvideItemData decodes
 * for each visible ResearchRowGroup. Single-tech updates refresh the cells in place, while
 * donations refresh only the score, contribution and rank texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GARBEZO.UI;
using Logic;
using GARBEZO;
using alteria;
using GameEvent;
using GameCommon;
using MoreMountains.Feedbacks;
using TGS;
using UnityEngine.Events;
using GARBEZO.Localization;
using GameCommon.Cfg;

namespace UI
{
    [Identifier(1748625625), UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceTech.prefab", "Window", UILabel.Window)]
    public partial class UIAllianceTech : UIBase<UIAllianceTechData>
    {
        /// <summary>
        /// Encodes a row as category * 100 + row, so category 3 row 7 becomes 307. ProvideItemData
        /// splits it with / and %, so row numbers must stay below 100 to decode back correctly.
        /// </summary>
        private const int CR_OFFSET = 100;

        /// <summary>
        /// Category IDs in tab order; a tab index maps directly into this list.
        /// </summary>
        private List<int> mTechCategoryIDs = new List<int>();
        /// <summary>
        /// Encoded rows of the currently selected category, one per scroll cell.
        /// </summary>
        private List<int> mTechRows = new List<int>();
        
        /// <summary>
        /// Research to open once tech data arrives; it is reset to 0 after its first use.
        /// </summary>
        private int mOpenResearchID;

        #region 自动属性

        #region ForAutoGen

        protected GameObject mGoTechTab;
        protected GameObject mGoResearchRowGroup;
        protected GARBEZOText mTextUnionScore;
        protected GARBEZOText mTextContribution;
        protected GARBEZOText mTextRank;
        protected TabGroupController mTabGroupTech;
        protected LoopVerticalScrollRect mLoopScrollTechTree;

        protected GameObject mBtnInfo;
        protected GameObject mBtnRank;
        protected GameObject mBtnReturn;
        protected GameObject mBtnOverall;

        #endregion

        #endregion

        #region 周期函数

        public override bool IsInputDataRequired { get { return false; } }

        // 当界面窗口加载的时候会回调该函数
        protected override void OnLoad()
        {
            OnAutoLoad();
            // A tab refresh binds each tab widget to its category, and a tab click rebuilds the
            // row list.
            mTabGroupTech.AddRefreshBarEvent<UIAllianceTechTab>(BindTabData);
            mTabGroupTech.AddAnyButtonClickEvent(OnClickTab);
            // Each visible scroll cell is bound through ProvideItemData, using its index into
            // mTechRows.
            LoopScrollFactory.Create<ResearchRowGroup>(mLoopScrollTechTree, mGoResearchRowGroup, ProvideItemData);
        }

        // 当窗口界面显示完成的时候会回调该函数
        protected override void OnShown()
        {
            base.OnShown();
            // Kept until the pull reply arrives, because the jump and popup need the refreshed
            // tabs.
            mOpenResearchID = Data.openResearchID;
            // Rows from a previous showing are dropped until a tab click rebuilds them.
            mTechRows.Clear();
            // The reply arrives as the OnPullUnionTechInfo event registered in RegisterEvent.
            G.Player.GetMeta<UnionMeta>().PullUnionTechInfo();
        }

        // 当窗口界面隐藏完成的时候会回调该函数
        protected override void OnHidden()
        {
            base.OnHidden();
            // Cells are cleared on hide, while mTechRows is cleared separately in OnShown.
            mLoopScrollTechTree.ClearCells();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<UnionTechInfo>(TEventType.OnPullUnionTechInfo, OnPullUnionTechInfo, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnUpdateUnionTechSingle, OnUpdateUnionTechSingle, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnDonateUnionTech, OnDonateUnionTech, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler registered with this window as owner, which covers the three
            // events registered above.
            EventMgr.I.UnregisterEvent(this);
        }
        
        #endregion

        #region 函数

        private void OnPullUnionTechInfo(UnionTechInfo info)
        {
            RefreshView(true);
            // A research passed in through the window data takes priority and also opens its
            // popup. It is then reset so that later pulls fall back to the recommended research.
            if (mOpenResearchID != 0)
            {
                DealJump(mOpenResearchID);
                WndMgr.Show<UIAllianceTechPopup>(new UIAllianceTechPopupData() { ResearchID = mOpenResearchID });
                mOpenResearchID = 0;
            }
            else
            {
                var meta = G.Player.GetMeta<UnionMeta>();
                DealJump(meta.RecommendResearchID);
            }
        }
        /// <summary>
        /// The research ID is not used; the whole visible list and the top texts are refreshed
        /// instead.
        /// </summary>
        private void OnUpdateUnionTechSingle(int researchID)
        {
            RefreshView(false);
        }

        private void OnDonateUnionTech(int researchID)
        {
            RefreshTopView();
        }
        
        /// <summary>
        /// autoSwitch is passed to the tab group when its child count is refreshed. With false, the
        /// current rows are re-rendered in place, so the selected category's cells reflect a
        /// changed tech.
        /// </summary>
        private void RefreshView(bool autoSwitch)
        {
            mTechCategoryIDs.Clear();
            mTechCategoryIDs.AddRange(CUnionResearchCfg.Instance.CategoryInfos.Keys);
            mTabGroupTech.RefreshChildCount(mTechCategoryIDs.Count, autoSwitch);
            if (!autoSwitch)
            {
                mLoopScrollTechTree.totalCount = mTechRows.Count;
                mLoopScrollTechTree.RefreshCells(null);
            }
            RefreshTopView();
        }

        private void RefreshTopView()
        {
            var meta = G.Player.GetMeta<UnionMeta>();
            mTextUnionScore.text = LocalizationMgr.Format("Text_Guild_Tech_Score_Count",
                UIHelper.ThreeDigitsCommaSeparated(meta.TotalTechScore));
            // Without a rank slot, the contribution and rank labels keep their previous text.
            if (meta.SelfRankSlot != null)
            {
                mTextContribution.text = LocalizationMgr.Format("Text_Guild_My_Contribution",
                UIHelper.ThreeDigitsCommaSeparated(meta.SelfRankSlot.score));
                UIHelper.ShowRank(meta.SelfRankSlot.rank, mTextRank, "Text_Guild_My_Rank");
            }
        }

        /// <summary>
        /// Selects the tab and scroll position for a research. A positive ID is replaced by the
        /// recommended research when both share a category. An ID of zero or below selects the
        /// first tab, and an ID with no config entry does nothing.
        /// </summary>
        private void DealJump(int researchID = 0)
        {
            var meta = G.Player.GetMeta<UnionMeta>();
            var jumpID = 0;
            if (researchID > 0)
            {
                jumpID = researchID;
                // Config is looked up by the ID built from the research and 1; the recommendation
                // and the final target are looked up the same way.
                var info = CUnionResearchCfg.I(Utils.UnionUtils.GenTechID(jumpID, 1));
                if (info != null)
                {
                    var recommend = CUnionResearchCfg.I(Utils.TechUtils.GenTechId(meta.RecommendResearchID, 1));
                    if (recommend != null && recommend.Category == info.Category)
                    {
                        jumpID = meta.RecommendResearchID;
                    }
                }
            }
            if (jumpID > 0)
            {
                var cur = CUnionResearchCfg.I(Utils.UnionUtils.GenTechID(jumpID, 1));
                if (cur != null)
                {
                    var index = mTechCategoryIDs.IndexOf(cur.Category);
                    if (index >= 0)
                    {
                        if (mTabGroupTech.ActivaIndexGet() != index)
                        {
                            mTabGroupTech.SwitchTab(index, true);
                        }
                        // The row is searched in mTechRows as it stands after any tab switch
                        // above, using the same encoding as OnClickTab.
                        var curIndex = mTechRows.IndexOf(cur.Category * CR_OFFSET + cur.Row);
                        // With 4 or fewer rows no scroll is requested. Otherwise the target is
                        // placed two cells from the top, clamped so the last 4 rows still fill the
                        // view: with 10 rows, index 8 scrolls to 6 and index 1 scrolls to 0.
                        if (curIndex >= 0 && mTechRows.Count > 4)
                        {
                            mLoopScrollTechTree.RefreshCells(Math.Clamp(curIndex - 2, 0, mTechRows.Count - 4));
                        }
                    }
                }
            }
            else
            {
                mTabGroupTech.SwitchTab(0, true);
            }
        }
        
        private void BindTabData(int index, UIAllianceTechTab model)
        {
            // index comes from the tab group and follows the order of mTechCategoryIDs.
            model.BindData(mTechCategoryIDs[index]);
        }

        private void OnClickTab(int index)
        {
            if (index < 0 || index >= mTechCategoryIDs.Count)
                return;
            mTechRows.Clear();
            var categoryID = mTechCategoryIDs[index];
            if (CUnionResearchCfg.Instance.CategoryInfos.TryGetValue(categoryID, out var info))
            {
                // MinRow and MaxRow are both inclusive, so rows 1 to 5 of category 2 give 201 to
                // 205. A category missing from the config leaves the list empty and the scroll
                // shows no cells.
                for (int i = info.MinRow; i <= info.MaxRow; i++)
                {
                    mTechRows.Add(categoryID * CR_OFFSET + i);
                }
            }
            mLoopScrollTechTree.totalCount = mTechRows.Count;
            mLoopScrollTechTree.RefreshCells(true);
            // After the list is rebuilt, the view jumps to the research UnionMeta returns for this
            // category, but only when that value is positive.
            var maxRowIDo = G.Player.GetMeta<UnionMeta>().GetMaxRowLightTechID(categoryID);
            if (maxRowIDo > 0)
            {
                DealJump(maxRowIDo);
            }
        }

        private void ProvideItemData(ResearchRowGroup model, int index)
        {
            // Reverses the CR_OFFSET encoding: 307 gives category 3, row 7.
            var category = mTechRows[index] / CR_OFFSET;
            var row = mTechRows[index] % CR_OFFSET;
            model.BindData(category, row);
        }

        #endregion

        #region 按钮回调

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRuleTips(5002);
        }
        private void OnBtnOverallTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIResearchOverall>(new UIResearchOverallData()
            {
                techType = GameCommon.Const.TechType.Alliance,
            });
        }
        private void OnBtnRankTrigger(GameObject go, PointerEventData data)
        {
            var meta = G.Player.GetMeta<UnionMeta>();
            // The rank window opens only for a player who is in a union.
            if (!meta.HaveUnion)
                return;
            WndMgr.Show<UIAllianceRank>(new UIAllianceRankData() { rankType = (int)alteria.RankType.RTUnionTechScore });
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion

        #region AutoBind

        private void OnAutoLoad()
        {
            mGoTechTab = GameObject.FindByFullPath("Root/Animation/Tabs/tabs/Development");
            mGoResearchRowGroup = GameObject.FindByFullPath("Root/Animation/Page/ScrollRect/Viewport/Content/ResearchRowGroup");
            mTextUnionScore = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Score/Txt");
            mTextContribution = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Contribution/Txt");
            mTextRank = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Rank/Txt");
            mTabGroupTech = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
            mLoopScrollTechTree = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/ScrollRect");

            // Registers each button's click handler and returns the button object through the out
            // field.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/BtnInfo", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/BtnRank", OnBtnRankTrigger, out mBtnRank);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Bottom/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/BtnOverall", OnBtnOverallTrigger, out mBtnOverall);
        }

        #endregion
    }

    /// <summary>
    /// Window data for UIAllianceTechPopup carrying the research to show; OnPullUnionTechInfo fills
    /// it from the research passed in on opening.
    /// </summary>
    public class UIAllianceTechPopupData : UIData
    {
        public int ResearchID;
    }
}
