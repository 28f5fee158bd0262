/*
 * Displays the research tree for tech group type 1 as a window with tabs and a vertically
 * scrolling list. On show, the tabs are rebuilt from the sorted category IDs in the research
 * config. DealJump then picks a target research (the requested one, the one being researched, or
 * the suggested one), switches to its tab and scrolls near its row. Clicking a tab fills mTechRows
 * with encoded category-and-row values, which ProvideItemData decodes for each recycled
 * ResearchRowGroup cell. The window and each row cell subscribe to the same research events: the
 * window updates its researching or suggestion prompt, and each cell redraws its research slots
 * and connecting lines.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using Coffee.UIExtensions;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using ClientText;
using JetBrains.Annotations;
using Logic;
using System.IO;
using GARBEZO;
using GARBEZO.UI;
using Sirenix.Utilities;

namespace UI
{
    [Identifier(461715998)]
    [UIDescribe("Assets/Res/UI/Prefab/Research/UITech.prefab", "Window", UILabel.Window)]
    public class UITech : UIBase<UITechData>
    {
        #region UI

        /// <summary>
        /// One recycled scroll cell showing a single row of one category: up to three research
        /// slots, keyed by column 1 to 3, plus the line graphics joining this row to the next.
        /// </summary>
        [UINodeDescribe(typeof(UITech), "Root/Animation/Page/ScrollRect/Viewport/Content/ResearchRowGroup")]
        private class ResearchRowGroup : UIWidget
        {
            private GameObject mGoLineGroupOff;
            private GameObject mGoLineGroupOn;
            private GameObject mGoResearchTemplate1;
            private GameObject mGoResearchTemplate2;
            private GameObject mGoResearchTemplate3;

            private LineGroupOff mLineGroupOff;
            private LineGroupOn mLineGroupOn;
            /// <summary>
            /// Keys 1, 2 and 3 are the column numbers that CResearch.Instance.ColInfos returns; a
            /// research whose column is any other value has no slot and is not drawn.
            /// </summary>
            private Dictionary<int, ResearchTemplate> mColResearchTemplates = new();

            /// <summary>
            /// These three values are set only by BindData; RefreshView reads them again on every
            /// event, so a recycled cell redraws whatever row it was last bound to.
            /// </summary>
            private int mCategoryID;
            private int mRowID;
            private int mGroupType;

            public GameObject GoLineGroupOff => mGoLineGroupOff;
            public GameObject GoLineGroupOn => mGoLineGroupOn;
            public GameObject GoResearchTemplate1 => mGoResearchTemplate1;
            public GameObject GoResearchTemplate2 => mGoResearchTemplate2;
            public GameObject GoResearchTemplate3 => mGoResearchTemplate3;

            public ResearchRowGroup()
            {
            }

            public ResearchRowGroup(GameObject go)
            {
                GameObject = go;
            }

            private void OnAutoLoad()
            {
                mGoLineGroupOff = mGo.FindByFullPath("LineGroupOff");
                mGoLineGroupOn = mGo.FindByFullPath("LineGroupOn");
                mGoResearchTemplate1 = mGo.FindByFullPath("1/ResearchTemplate");
                mGoResearchTemplate2 = mGo.FindByFullPath("2/ResearchTemplate");
                mGoResearchTemplate3 = mGo.FindByFullPath("3/ResearchTemplate");
            }

            protected override void OnLoad()
            {
                // The node lookups must run first, because the wrappers below are built from the
                // GameObjects they find.
                OnAutoLoad();

                mLineGroupOff = new LineGroupOff(mGoLineGroupOff);
                mLineGroupOn = new LineGroupOn(mGoLineGroupOn);
                mColResearchTemplates[1] = new ResearchTemplate(mGoResearchTemplate1);
                mColResearchTemplates[2] = new ResearchTemplate(mGoResearchTemplate2);
                mColResearchTemplates[3] = new ResearchTemplate(mGoResearchTemplate3);
            }

            protected override void OnHide()
            {
                base.OnHide();

                mLineGroupOff.Hide();
                mLineGroupOn.Hide();

                // Hiding the cell also hides each child wrapper, so no slot or line keeps its
                // state visible after the cell is recycled.
                foreach (var (_, v) in mColResearchTemplates)
                {
                    v.Hide();
                }
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                
                EventMgr.I.RegisterEvent<int>(TEventType.StartResearchTech, OnStartResearchTech, this);
                EventMgr.I.RegisterEvent<int>(TEventType.CancelResearchTech, OnCancelResearchTech, this);
                EventMgr.I.RegisterEvent<int>(TEventType.FinishResearchTech, OnFinishResearchTech, this);
                EventMgr.I.RegisterEvent<int>(TEventType.UpdateTechInfo, OnUpdateTechInfo, this);
                EventMgr.I.RegisterEvent<int>(TEventType.GemSpeedUpResearchTech, OnGemSpeedUpResearchTech, this);
                EventMgr.I.RegisterEvent<int, BuildingConst.BuildingUpgradeType>(TEventType.BuildingUpgradeFinished, OnBuildingUpgradeFinished, this);
                EventMgr.I.RegisterEvent(TEventType.OnRefreshUnionHelpList, OnRefreshUnionHelpList, this);
                EventMgr.I.RegisterEvent<int>(TEventType.ResearchSpeedUpTimeChanged, OnResearchSpeedUpTimeChanged, this);
            }

            protected override void UnregisterEvent()
            {
                // This cell removes its own handlers before the base class runs its
                // unregistration, while the window does the opposite order.
                EventMgr.I.UnregisterEvent(this);
                
                base.UnregisterEvent();
            }

            private void OnStartResearchTech(int researchID)
            {
                RefreshView();
            }

            private void OnCancelResearchTech(int researchID)
            {
                RefreshView();
            }

            private void OnFinishResearchTech(int researchID)
            {
                RefreshView();
            }

            private void OnUpdateTechInfo(int researchID)
            {
                RefreshView();
            }

            private void OnGemSpeedUpResearchTech(int researchID)
            {
                RefreshView();
            }

            private void OnBuildingUpgradeFinished(int buildingID, BuildingConst.BuildingUpgradeType upgradeType)
            {
                RefreshView();
            }
            
            private void OnRefreshUnionHelpList()
            {
                RefreshView();
            }

            /// <summary>
            /// Redraws only when the research still has an in-progress entry, so a speed-up event
            /// for a research that is not running does not redraw every row.
            /// </summary>
            private void OnResearchSpeedUpTimeChanged(int researchID)
            {
                var techResearchingInfo = G.Player.GetMeta<TechMeta>().GetTechResearchingInfo(researchID);
                if (techResearchingInfo != null)
                {
                    RefreshView();
                }
            }

            /// <summary>
            /// Called by the window's ProvideItemData each time the scroll list binds this cell to
            /// an index. The GameObject is renamed after the row so cells can be told apart in the
            /// hierarchy.
            /// </summary>
            public void BindData(int categoryID, int rowID, int groupType)
            {
                mCategoryID = categoryID;
                mRowID = rowID;
                mGroupType = groupType;

                mGo.name = $"Row{rowID}";

                RefreshView();
            }

            /// <summary>
            /// Walks the config in the order group type, category, row. If any lookup fails it
            /// returns before hiding anything, so the cell keeps what it showed before.
            /// </summary>
            private void RefreshView()
            {
                if (!CResearch.Instance.CategoryInfos.TryGetValue(mGroupType, out var cCategoryTypeInfo))
                {
                    return;
                }

                if (!cCategoryTypeInfo.CategoryInfos.TryGetValue(mCategoryID, out var cCategoryInfo))
                {
                    return;
                }

                if (!cCategoryInfo.RowInfos.TryGetValue(mRowID, out var cListInt32InnerMessage))
                {
                    return;
                }

                // Every slot is hidden first, so columns with no research in this row stay empty
                // and do not show data from an earlier binding.
                mColResearchTemplates.ForEach(n => n.Value.Hide());

                foreach (var researchID in cListInt32InnerMessage.Vals)
                {
                    if (!CResearch.Instance.ColInfos.TryGetValue(researchID, out int col))
                    {
                        continue;
                    }

                    if (mColResearchTemplates.TryGetValue(col, out var researchTemplate))
                    {
                        researchTemplate.Show(researchID);
                    }
                }

                // The last row has nothing below it, so both line layers are hidden and no line
                // pattern is chosen.
                if (mRowID == cCategoryInfo.MaxRow)
                {
                    mLineGroupOff.Hide();
                    mLineGroupOn.Hide();
                    return;
                }

                mLineGroupOff.Show();
                mLineGroupOn.Show();

                // The line pattern is set only when the next row exists in the config. If it is
                // missing, the lines stay visible with the pattern they last had.
                if (cCategoryInfo.RowInfos.TryGetValue(mRowID + 1, out var nextListInt32InnerMessage))
                {
                    // Encodes the shape of the connection as a two-digit number: tens = slots in
                    // this row, units = slots in the next. For example, 2 research here and 3
                    // below gives 2*10+3 = 23. The same code drives the unlit and lit layers so
                    // they overlap exactly.
                    var researchNum = cListInt32InnerMessage.Vals.Count * 10 + nextListInt32InnerMessage.Vals.Count;
                    mLineGroupOff.ShowLine(researchNum);

                    List<int> researchIDs = new List<int>();
                    researchIDs.AddRange(cListInt32InnerMessage.Vals);
                    var (lightCol1, lightCol2, lightCol3) = GetLineShowInfo(researchIDs);
                    mLineGroupOn.ShowLine(researchNum, lightCol1, lightCol2, lightCol3);
                }
            }

            /// <summary>
            /// Decides which of the three lit line columns to switch on, using only the research in
            /// the current row.
            /// </summary>
            private (bool, bool, bool) GetLineShowInfo(List<int> researchIDs)
            {
                //某个研究已有等级时，亮起相应的线
                bool lightCol1 = false;
                bool lightCol2 = false;
                bool lightCol3 = false;

                // A row with a single research feeds every downward line, so one level above zero
                // lights all three columns. With several research, each lights only its own
                // column.
                if (researchIDs.Count == 1)
                {
                    if (G.Player.GetMeta<TechMeta>().GetTechLevel(researchIDs[0]) > 0)
                    {
                        lightCol1 = true;
                        lightCol2 = true;
                        lightCol3 = true;
                    }
                }
                else
                {
                    foreach (var researchID in researchIDs)
                    {
                        // A research lights its column only if its column is 1, 2 or 3 in
                        // ColInfos; one with no column entry lights nothing.
                        if (G.Player.GetMeta<TechMeta>().GetTechLevel(researchID) > 0)
                        {
                            if (CResearch.Instance.ColInfos.TryGetValue(researchID, out int col))
                            {
                                if (col == 1)
                                {
                                    lightCol1 = true;
                                }
                                else if (col == 2)
                                {
                                    lightCol2 = true;
                                }
                                else if (col == 3)
                                {
                                    lightCol3 = true;
                                }
                            }
                        }
                    }
                }

                return (lightCol1, lightCol2, lightCol3);
            }
        }

        /// <summary>
        /// Tab button for one tech category; the same label text goes on both the normal and the
        /// selected state so they match when the tab toggles.
        /// </summary>
        [UINodeDescribe(typeof(UITech), "Root/Animation/Tabs/tabs/Development")]
        private class UITechTab : UIWidget
        {
            private GARBEZOText mTextNormal;
            private GARBEZOText mTextSelect;

            private int mTechCategoryID;

            public GARBEZOText TextNormal => mTextNormal;
            public GARBEZOText TextSelect => mTextSelect;

            public UITechTab()
            {
            }

            public UITechTab(GameObject go)
            {
                GameObject = go;
            }


            private void OnAutoLoad()
            {
                mTextNormal = mGo.GetComponent<GARBEZOText>("Normal/Text");
                mTextSelect = mGo.GetComponent<GARBEZOText>("Select/Text");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void BindData(int techCategoryID)
            {
                mTechCategoryID = techCategoryID;
                RefreshView();
            }

            private void RefreshView()
            {
                // The text comes from the category ID alone, so tabs bound to the same category
                // always show the same label.
                var content = ClientTextConst.GetTechTabDisplayKey(mTechCategoryID);
                mTextNormal.text = content;
                mTextSelect.text = content;
            }
        }

        protected GameObject mGoDevelopment = null;
        protected GameObject mGoResearchRowGroup = null;

        protected GameObject mGoSuggest = null;

        protected GameObject mGoResearching = null;

        /// <summary>
        /// Tab strip with one button per entry of mTechCategoryIDs; tab index i maps to
        /// mTechCategoryIDs[i].
        /// </summary>
        protected TabGroupController mTabGroupTech = null;

        /// <summary>
        /// Recycling list whose item count is mTechRows.Count; each visible cell is bound through
        /// ProvideItemData.
        /// </summary>
        protected LoopVerticalScrollRect mLoopScrollTechTree = null;

        /// <summary>
        /// The three button fields are filled from the out parameter of UIHelper.AddListener in
        /// OnAutoLoad.
        /// </summary>
        protected GameObject mBtnReturn = null;

        protected GameObject mBtnInfo = null;

        protected GameObject mBtnOverall = null;

        #endregion

        /// <summary>
        /// Category IDs in ascending order, rebuilt on every RefreshView; their order fixes which
        /// tab index shows which category.
        /// </summary>
        private List<int> mTechCategoryIDs = new List<int>();
        /// <summary>
        /// Rows of the selected category, each stored as category * CR_OFFSET + row. For example,
        /// category 3, row 7 is stored as 307.
        /// </summary>
        private List<int> mTechRows = new List<int>();
        /// <summary>
        /// Multiplier used to pack a category and a row into one int. Decoding with / and % is
        /// correct only while row numbers stay between 0 and 99.
        /// </summary>
        private const int CR_OFFSET = 100;
        /// <summary>
        /// Tech group type passed to every config and TechMeta lookup in this window.
        /// </summary>
        private const int M_TECH_GROUP_TYPE = 1;

        private ResearchingWidget mResearchingWidget = null;
        private SuggestWidget mSuggestWidget = null;

        private void OnAutoLoad()
        {
            mGoDevelopment = GameObject.FindByFullPath("Root/Animation/Tabs/tabs/Development");
            mGoResearchRowGroup = GameObject.FindByFullPath("Root/Animation/Page/ScrollRect/Viewport/Content/ResearchRowGroup");
            mGoSuggest = GameObject.FindByFullPath("Root/Animation/SuggestWidget");
            mGoResearching = GameObject.FindByFullPath("Root/Animation/ResearchingWidget");

            mTabGroupTech = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
            mLoopScrollTechTree = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/ScrollRect");
            
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Bottom/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/BtnInfo", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnOverall", OnBtnOverallTrigger, out mBtnOverall);
        }

        public override bool IsInputDataRequired => false;

        /// <summary>
        /// The node lookups come first because the widgets, tab events and scroll factory all need
        /// the found components. ProvideItemData is registered here once and used for every later
        /// cell bind.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            mResearchingWidget = (ResearchingWidget)WidgetContainer.AddSingle<ResearchingWidget>(mGoResearching);
            mSuggestWidget = (SuggestWidget)WidgetContainer.AddSingle<SuggestWidget>(mGoSuggest);

            mTabGroupTech.AddRefreshBarEvent<UITechTab>(BindTabData);
            mTabGroupTech.AddAnyButtonClickEvent(OnClickTab);

            LoopScrollFactory.Create<ResearchRowGroup>(mLoopScrollTechTree, mGoResearchRowGroup, ProvideItemData);
        }

        protected override void OnShown()
        {
            // The tabs and the prompt are refreshed before DealJump, because DealJump looks up tab
            // indexes in mTechCategoryIDs and needs it filled.
            base.OnShown();
            RefreshView(true);
            DealJump(Data.ResearchID);
        }

        protected override void OnHidden()
        {
            // Hides both prompt widgets and clears the scroll cells, so hidden cells run their
            // OnHide and the next show starts from empty cells.
            mResearchingWidget.Hide();
            mSuggestWidget.Hide();
            mLoopScrollTechTree.ClearCells();
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            
            EventMgr.I.RegisterEvent<int>(TEventType.StartResearchTech, OnStartResearchTech, this);
            EventMgr.I.RegisterEvent<int>(TEventType.CancelResearchTech, OnCancelResearchTech, this);
            EventMgr.I.RegisterEvent<int>(TEventType.FinishResearchTech, OnFinishResearchTech, this);
            EventMgr.I.RegisterEvent<int>(TEventType.UpdateTechInfo, OnUpdateTechInfo, this);
            EventMgr.I.RegisterEvent<int>(TEventType.GemSpeedUpResearchTech, OnGemSpeedUpResearchTech, this);
            EventMgr.I.RegisterEvent<int, BuildingConst.BuildingUpgradeType>(TEventType.BuildingUpgradeFinished, OnBuildingUpgradeFinished, this);
            EventMgr.I.RegisterEvent(TEventType.OnRefreshUnionHelpList, OnRefreshUnionHelpList, this);
            EventMgr.I.RegisterEvent<int>(TEventType.ResearchSpeedUpTimeChanged, OnResearchSpeedUpTimeChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
            base.OnDestroyed();
        }

        private void OnStartResearchTech(int researchID)
        {
            RefreshPromptTech();
        }

        private void OnCancelResearchTech(int researchID)
        {
            RefreshPromptTech();
        }

        private void OnFinishResearchTech(int researchID)
        {
            RefreshPromptTech();
        }

        private void OnUpdateTechInfo(int researchID)
        {
            RefreshPromptTech();
        }

        private void OnGemSpeedUpResearchTech(int researchID)
        {
            RefreshPromptTech();
        }

        private void OnBuildingUpgradeFinished(int buildingID, BuildingConst.BuildingUpgradeType upgradeType)
        {
            RefreshPromptTech();
        }
        
        private void OnRefreshUnionHelpList()
        {
            RefreshPromptTech();
        }

        private void OnResearchSpeedUpTimeChanged(int researchID)
        {
            //如果加速的是当前正在研究的科技，刷新提示界面
            int currentResearchId = G.Player.GetMeta<TechMeta>().GetResearchingIds(M_TECH_GROUP_TYPE);
            if (researchID == currentResearchId)
            {
                RefreshPromptTech();
            }
        }

        /// <summary>
        /// Chooses a research to bring into view, then switches to its category tab and scrolls to
        /// its row. Priority: an explicit researchID (overridden by the running research when both
        /// are in the same category), then the running research, then the suggested one.
        /// </summary>
        private void DealJump(int researchID = 0)
        {
            int jumpResearchID = 0;
            var techMeta = G.Player.GetMeta<TechMeta>();
            var techID = techMeta.GetResearchingIds(M_TECH_GROUP_TYPE);
            // When a research is requested but the running research is in the same category, the
            // view goes to the running one instead. This is also what happens when OnClickTab
            // passes the deepest available research.
            if (researchID > 0)
            {
                jumpResearchID = researchID;
                //点开科技的时候跳到正在研究的界面
                if (CResearch.Instance.ResearchInfos.TryGetValue(jumpResearchID, out var cResearchInfoTarget)
                    && CResearch.Instance.ResearchInfos.TryGetValue(techID, out var cResearchInfoResearching))
                {
                    if (cResearchInfoTarget.Category == cResearchInfoResearching.Category)
                    {
                        jumpResearchID = techID;
                    }
                }
            }
            else if (techID > 0)
            {
                jumpResearchID = techID;
            }
            else
            {
                var suggestID = techMeta.GetSuggestID(M_TECH_GROUP_TYPE);
                if (suggestID > 0)
                {
                    jumpResearchID = suggestID;
                }
            }

            if (CResearch.Instance.ResearchInfos.TryGetValue(jumpResearchID, out var cResearchInfo))
            {
                var categoryIndex = mTechCategoryIDs.IndexOf(cResearchInfo.Category);
                if (categoryIndex >= 0)
                {
                    // The tab is switched only when it is not already active, so a jump within the
                    // current category just scrolls.
                    if (mTabGroupTech.ActivaIndexGet() != categoryIndex)
                    {
                        mTabGroupTech.SwitchTab(categoryIndex);
                    }
                    
                    // The key is built the same way as OnClickTab builds mTechRows, so IndexOf
                    // finds the row only if that category's rows are already loaded.
                    var rowIndex = mTechRows.IndexOf(cResearchInfo.Category * CR_OFFSET + cResearchInfo.Row);
                    if (rowIndex >= 0)
                    {
                        // Puts the target two rows below the top, with the start clamped to [0,
                        // max(0, count-4)]. For example, with 10 rows, a target at index 9 gives
                        // 7, clamped to 6; a target at index 1 gives -1, clamped to 0.
                        mLoopScrollTechTree.RefreshCells(Math.Clamp(rowIndex - 2, 0, Math.Max(0, mTechRows.Count - 4))); //当滚到最后一个时，就算已经滚动到内容的底部了，但还是不能显示后面的cell，从后面的第4个开始，可以使后面的3个全部显示
                    }
                }
            }
            else
            {
                // If nothing could be chosen, the view falls back to the first tab. A non-zero ID
                // that is missing from the config changes nothing.
                if (jumpResearchID == 0)
                {
                    mTabGroupTech.SwitchTab(0);
                }
            }
        }

        /// <summary>
        /// Rebuilds the sorted category list and the tab count, then the prompt. When autoSwitch is
        /// false, the tab is not switched again, so the scroll list is redrawn from the mTechRows
        /// already loaded.
        /// </summary>
        private void RefreshView(bool autoSwitch)
        {
            mTechCategoryIDs.Clear();
            // Uses every category key under group type 1. Sorting makes tab order follow ascending
            // category ID and not dictionary order.
            mTechCategoryIDs.AddRange(CResearch.Instance.CategoryInfos.GetValueOrDefault(M_TECH_GROUP_TYPE).CategoryInfos.Keys);
            mTechCategoryIDs.Sort();

            mTabGroupTech.RefreshChildCount(mTechCategoryIDs.Count, autoSwitch);
            
            if (!autoSwitch)
            {
                mLoopScrollTechTree.totalCount = mTechRows.Count;
                mLoopScrollTechTree.RefreshCells();
            }

            RefreshPromptTech();
        }

        /// <summary>
        /// Shows one of two prompts: the researching widget while something in group type 1 is
        /// being researched, otherwise the suggestion widget if there is a suggestion. If there is
        /// neither, both prompts are hidden.
        /// </summary>
        private void RefreshPromptTech()
        {
            var techMeta = G.Player.GetMeta<TechMeta>();
            var researchingID = techMeta.GetResearchingIds(M_TECH_GROUP_TYPE);
            if (researchingID > 0)
            {
                mSuggestWidget.Hide();
                mResearchingWidget.ShowResearching(techMeta.GetResearchingIds(M_TECH_GROUP_TYPE));
            }
            else
            {
                mResearchingWidget.Hide();
                var suggestID = techMeta.GetSuggestID(M_TECH_GROUP_TYPE);
                if (suggestID > 0)
                {
                    mSuggestWidget.ShowSuggest(suggestID);
                }
                else
                {
                    mSuggestWidget.Hide();
                }
            }
        }

        /// <summary>
        /// Called for each tab while the tab strip refreshes; index is the tab position, looked up
        /// in mTechCategoryIDs.
        /// </summary>
        private void BindTabData(int index, UITechTab model)
        {
            model.BindData(mTechCategoryIDs[index]);
        }

        /// <summary>
        /// Builds the row list for the clicked category from MinRow to MaxRow inclusive. For
        /// example, rows 1 to 4 of category 2 give 201, 202, 203, 204.
        /// </summary>
        private void OnClickTab(int index)
        {
            mTechRows.Clear();
            var researchType = mTechCategoryIDs[index];
            // If group type 1 is missing from the config, the method returns with mTechRows
            // already cleared, and the scroll list is not refreshed.
            if (!CResearch.Instance.CategoryInfos.TryGetValue(M_TECH_GROUP_TYPE, out var cCategoryTypeInfos))
            {
                return;
            }

            if (cCategoryTypeInfos.CategoryInfos.TryGetValue(researchType, out var cCategoryInfos))
            {
                for (int i = cCategoryInfos.MinRow; i <= cCategoryInfos.MaxRow; i++)
                {
                    mTechRows.Add(researchType * CR_OFFSET + i);
                }
            }

            mLoopScrollTechTree.totalCount = mTechRows.Count;
            // The scroll list is reset to the new row count before the jump, so DealJump can find
            // the row index in the updated mTechRows.
            mLoopScrollTechTree.RefreshCells(true);

            // Brings the deepest row the player can research in this category into view. If it
            // returns zero, the list stays at the position RefreshCells set.
            var maxResearchID = G.Player.GetMeta<TechMeta>().GetMaxRowCanResearchTechID(researchType, M_TECH_GROUP_TYPE);
            if (maxResearchID > 0)
            {
                DealJump(maxResearchID);
            }
        }

        private void ProvideItemData(ResearchRowGroup model, int index)
        {
            // Reverses the packing in OnClickTab. For example, 307 / 100 = 3 (category) and 307 %
            // 100 = 7 (row).
            var techConst = mTechRows[index];
            var researchType = techConst / CR_OFFSET;
            var rowNum = techConst % CR_OFFSET;
            model.BindData(researchType, rowNum, M_TECH_GROUP_TYPE);
        }

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            // Opens the rule tips for the fixed rule ID given here.
            UIHelper.ShowRuleTips(2002);
        }

        private void OnBtnOverallTrigger(GameObject go, PointerEventData data)
        {
            // The overview window is opened for personal research, not for a shared research type.
            var data1 = new UIResearchOverallData()
            {
                techType = TechType.Personal
            };
            
            WndMgr.Show<UIResearchOverall>(data1);
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
