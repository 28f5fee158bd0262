/*
 * A full-screen tech window built from a looped vertical list of research rows and a panel that
 * shows either the running research or a suggestion. On show, RefreshView takes the first category
 * for the group type M_TECH_GROUP_TYPE, packs each of its rows into one int, sizes the list and
 * redraws it. The list calls ProvideItemData to unpack each int and bind a ResearchRowGroup.
 * Research-state events redraw only the top panel here, because each row group listens for the
 * same events itself. DealJump scrolls the list toward a research's row.
 */
using UnityEngine;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameCommon.Cfg;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Const;
using Logic;
using UnityEngine.Events;
using System.Linq;
using System;
using alteria;
using GameEvent;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [GameCommon.Identifier(124628715)]
    [UIDescribe("Assets/Res/UI/Prefab/Research/UITechPort.prefab", "Window", UILabel.FullScreen)]
    public partial class UITechPort : UIBase
    {
        #region Private Variable

        //推荐研发
        protected GameObject mGoSuggest;
        //正在研发
        protected GameObject mGoResearching;
        //技能树所有技能
        protected GameObject mGoResearchRowGroup;
        //技能树组件
        protected LoopVerticalScrollRect mLoopScrollTechTree;
        protected GameObject mBtnOverall;
        protected GameObject mBtnReturn;

        protected GameObject mBtnInfo;
        //常数
        const int CR_OFFSET = 10000;
        const int M_TECH_GROUP_TYPE = 2;
        /// <summary>
        /// The category shown in the list; reset to 0 at the start of each RefreshView.
        /// </summary>
        int mTechCategoryID;
        /// <summary>
        /// Packed category/row keys, one per list cell, in display order.
        /// </summary>
        List<int> mTechRows = new List<int>();
        ResearchingTech mResearchingTech;
        SuggestTech mSuggestTech;



        #endregion
        #region 自动生成代码

        private void OnAutoLoad()
        {
            mGoSuggest = this.mGameObject.FindByFullPath("Root/Animation/Suggest");
            mGoResearching = this.mGameObject.FindByFullPath("Root/Animation/Researching");
            mGoResearchRowGroup = this.mGameObject.FindByFullPath("Root/Animation/Page/ScrollRect/Viewport/Content/ResearchRowGroup");
            mLoopScrollTechTree = this.mGameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/ScrollRect");
            UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/Animation/BtnOverall",OnBtnOverallTrigger, out mBtnOverall);
            UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/Animation/Bottom/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/Animation/Top/BtnInfo", OnBtnInfoTrigger, out mBtnInfo);
        }

        #endregion
        #region Override Function

        /// <summary>
        /// The two panels are added as single widgets and the row list is wired to ProvideItemData.
        /// All of this happens after OnAutoLoad has found their objects.
        /// </summary>
        protected override void OnLoad()
        {
            //所有自动生成代码只能在OnAutoLoad中添加
            OnAutoLoad();
            mResearchingTech = (ResearchingTech)WidgetContainer.AddSingle<ResearchingTech>(mGoResearching);
            mSuggestTech = (SuggestTech) WidgetContainer.AddSingle<SuggestTech>(mGoSuggest);
            LoopScrollFactory.Create<ResearchRowGroup>(mLoopScrollTechTree,mGoResearchRowGroup, ProvideItemData,WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        /// <summary>
        /// Clears the list's cells on hide; RefreshView rebuilds them on the next show.
        /// </summary>
        protected override void OnHidden()
        {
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
            EventMgr.I.RegisterEvent<int>(TEventType.ResearchSpeedUpTimeChanged, OnResearchSpeedUpTimeChanged,this);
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
        #endregion
        private void OnStartResearchTech(int researchID)
        {
            RefreshPromptTech();
        }
        void OnCancelResearchTech(int researchID)
        {
            RefreshPromptTech();
        }
        void OnFinishResearchTech(int researchID)
        {
            RefreshPromptTech();
        }
        void OnUpdateTechInfo(int researchID)
        {
            RefreshPromptTech();
        }
        void OnGemSpeedUpResearchTech(int researchID)
        {
            RefreshPromptTech();
        }
        void OnBuildingUpgradeFinished(int buildingID,BuildingConst.BuildingUpgradeType upgradeType)
        {
            RefreshPromptTech();
        }
        void OnRefreshUnionHelpList()
        {
            RefreshPromptTech();
        }
        /// <summary>
        /// Redraws the panel only when the changed ID is the research running in this group type.
        /// </summary>
        void OnResearchSpeedUpTimeChanged(int researchID)
        {
            var meta = G.Player.GetMeta<TechMeta>();
            var currentResearchID=meta.GetResearchingIds(M_TECH_GROUP_TYPE);
            if (currentResearchID == researchID)
            {
                RefreshPromptTech();
            }
        }
        /// <summary>
        /// With no jumpID, the target is the running research, or else the suggestion. When jumpID
        /// is in the same category as the running research, the running research becomes the target
        /// instead. The list scrolls only when the target belongs to the shown category, and the
        /// target row is found by its packed key in mTechRows.
        /// </summary>
        void DealJump(int jumpID=0)
        {
            var metaTech = G.Player.GetMeta<TechMeta>();
            var researchID = metaTech.GetResearchingIds(M_TECH_GROUP_TYPE);
            if (jumpID > 0)
            {
                //同类别内
                if (CResearch.Instance.ResearchInfos.TryGetValue(jumpID,out var jumpTemp)
                    && CResearch.Instance.ResearchInfos.TryGetValue(researchID, out var currentResearch)
                    && jumpTemp.Category == currentResearch.Category)
                {
                    jumpID = researchID;
                }
            }
            else
            {
                if (researchID > 0)
                {
                    jumpID = researchID;
                }
                else
                {
                    var suggestID = metaTech.GetSuggestID(M_TECH_GROUP_TYPE);
                    if (suggestID > 0)
                    {
                        jumpID = suggestID;
                    }
                }
            }

            if (CResearch.Instance.ResearchInfos.TryGetValue(jumpID, out var researchInfo) && researchInfo.Category == mTechCategoryID)
            {
                // For example, category 3 and row 12 look up 30012. A result of -1 means the row
                // is not in the list, and nothing scrolls.
                var row = this.mTechRows.IndexOf(researchInfo.Category * CR_OFFSET + researchInfo.Row);
                if (row>=0)
                {
                        // Starts two rows above the target and clamps the start so a full page of
                        // four rows stays filled. For example, with 20 rows, row 19 gives 17,
                        // which clamps to 16, and row 1 clamps to 0. When there are fewer than
                        // four rows the upper bound is held at 0.
                        mLoopScrollTechTree.RefreshCells(Math.Clamp(row-2,0,Math.Max(0,mTechRows.Count-4)));
                }
            }
        }
        /// <summary>
        /// Rebuilds the row list from the CResearch tables. When the group type has no entry, both
        /// panels are hidden and the list is left as it was. Otherwise the first category key is
        /// used, and its rows from MinRow to MaxRow inclusive are packed. For example, category 2
        /// with rows 1 to 3 gives 20001, 20002 and 20003 and a list of three cells.
        /// </summary>
        void RefreshView()
        {
            mTechCategoryID = 0;
            mTechRows.Clear();
            if (!CResearch.Instance.CategoryInfos.TryGetValue(M_TECH_GROUP_TYPE, out var categoryTypeInfos))
            {
                mResearchingTech.Hide();
                mSuggestTech.Hide();
                return;
            }
            // FirstOrDefault gives 0 for an empty table. The lookup below then finds nothing,
            // which leaves zero rows.
            mTechCategoryID = categoryTypeInfos.CategoryInfos.Keys.FirstOrDefault();
            if (categoryTypeInfos.CategoryInfos.TryGetValue(mTechCategoryID, out var categoryInfos))
            {
                for (var row = categoryInfos.MinRow; row <= categoryInfos.MaxRow; row++)
                {
                    mTechRows.Add(mTechCategoryID*CR_OFFSET+row);
                }
            }
            mLoopScrollTechTree.totalCount = mTechRows.Count;
            mLoopScrollTechTree.RefreshCells();
            RefreshPromptTech();
        }
        /// <summary>
        /// Shows at most one of the two panels: the running research when there is one, otherwise
        /// the suggestion when there is one, otherwise neither.
        /// </summary>
        void RefreshPromptTech()
        {
            var metaTech = G.Player.GetMeta<TechMeta>();
            var researchID=metaTech.GetResearchingIds(M_TECH_GROUP_TYPE);
            if (researchID > 0)
            {
                mResearchingTech.Show(researchID);
                mSuggestTech.Hide();
            }
            else
            {
                var suggestID = metaTech.GetSuggestID(M_TECH_GROUP_TYPE);
                if (suggestID>0)
                {
                    mSuggestTech.Show(suggestID);
                }
                else
                {
                    mSuggestTech.Hide();
                }
                mResearchingTech.Hide();
            }
        }
        /// <summary>
        /// Jumps to the ID that TechMeta returns for the shown category and group type, but only
        /// when that ID is positive.
        /// </summary>
        private void OnClickTab(int index)
        {
            var suggestID = G.Player.GetMeta<TechMeta>()
                .GetMaxRowCanResearchTechID(mTechCategoryID, M_TECH_GROUP_TYPE);
            if (suggestID > 0)
            {
                DealJump(suggestID);
            }
        }

        /// <summary>
        /// Unpacks the cell's key. For example, 30012 gives category 3 and row 12, which the row
        /// group then binds.
        /// </summary>
        private void ProvideItemData(ResearchRowGroup model, int index)
        {
            var category = mTechRows[index] / CR_OFFSET;
            var row = mTechRows[index] % CR_OFFSET;
            model.BindData(category, row, M_TECH_GROUP_TYPE);
        }
        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRuleTips(2004);
        }
        private void OnBtnOverallTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIResearchOverall>(new UIResearchOverallData(){techType = GameCommon.Const.TechType.PersonalPort});
        }
        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
