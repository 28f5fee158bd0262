/*
 * Draws one row of the research tree inside the tech window's scroll list. The window hands it a
 * group type, a category and a row through BindData. RefreshView looks those up in the CResearch
 * tables, hides both column slots and shows each research of that row in the slot for its
 * configured column. The same research-state events the window listens to also make every bound
 * row redraw itself.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Utils;
using Logic;
using GameEvent;
using DG.Tweening;
using Sirenix.Utilities;
using Tween;

namespace UI
{
    public partial class UITechPort
    {
        [UINodeDescribe(typeof(UITechPort),"Root/Animation/Page/ScrollRect/Viewport/Content/ResearchRowGroup")]
        class ResearchRowGroup:UIWidget
        {
            private GameObject mGoResearchTemplate1;
            private GameObject mGoResearchTemplate2;
            
            /// <summary>
            /// Maps a column number to its slot template. Keys 1 and 2 are filled in OnLoad and
            /// match the column values read from CResearch.ColInfos, so a research in any other
            /// column is not drawn.
            /// </summary>
            Dictionary<int, ResearchTemplate> mColResearchTemplates = new Dictionary<int, ResearchTemplate>();
            
            /// <summary>
            /// These lookup keys are set by BindData, and all three must resolve in the CResearch
            /// tables for RefreshView to draw anything.
            /// </summary>
            int mCategoryID;
            int mRowID;
            int mGroupType;
            public ResearchRowGroup() { }
            public ResearchRowGroup(GameObject go)
            {
                this.GameObject = go;
            }
            public GameObject GoResearchTemplate1 =>mGoResearchTemplate1;
            public GameObject GoResearchTemplate2 =>mGoResearchTemplate2;
            private void OnAutoLoad()
            {
                mGoResearchTemplate1 = this.mGo.FindByFullPath("1/ResearchTemplate");
                mGoResearchTemplate2 = this.mGo.FindByFullPath("2/ResearchTemplate");
            }
            /// <summary>
            /// The slot objects are found first because the templates are built over them.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();

                mColResearchTemplates[1] = new ResearchTemplate(mGoResearchTemplate1);
                mColResearchTemplates[2] = new ResearchTemplate(mGoResearchTemplate2);
            }

            protected override void OnHide()
            {
                foreach (var template in mColResearchTemplates.Values)
                {
                    template.Hide();
                }
            }

            /// <summary>
            /// Each handler below ignores the ID it receives and redraws the whole row.
            /// </summary>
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

            /// <summary>
            /// Removes every handler this row registered, in one call keyed on this instance.
            /// </summary>
            protected override void UnregisterEvent()
            {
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
            void OnFinishResearchTech(int researchID)
            {
                RefreshView();
            }
            void OnUpdateTechInfo(int researchID)
            {
                RefreshView();
            }
            private void OnGemSpeedUpResearchTech(int researchID)
            {
                RefreshView();
            }
            void OnBuildingUpgradeFinished(int buildingID,BuildingConst.BuildingUpgradeType upgradeType)
            {
                RefreshView();
            }
            void OnRefreshUnionHelpList()
            {
                RefreshView();
            }
            /// <summary>
            /// Redraws only when TechMeta still has researching info for this ID, so speed-up
            /// changes for research that is not running are ignored.
            /// </summary>
            void OnResearchSpeedUpTimeChanged(int researchID)
            {
                var meta = G.Player.GetMeta<TechMeta>();
                var researchInfo = meta.GetTechResearchingInfo(researchID);
                if (researchInfo != null)
                {
                    RefreshView();
                }
            }
            /// <summary>
            /// Called for each list cell the window binds. The row is renamed from its row number,
            /// e.g. Row7, before it is drawn.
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
            /// Walks three nested tables: group type to categories, category to rows, and row to
            /// its research IDs. A miss at any level returns before the slots are hidden, so they
            /// keep what they last showed.
            /// </summary>
            void RefreshView()
            {
                if (!CResearch.Instance.CategoryInfos.TryGetValue(mGroupType, out var categoryTypeInfos))
                    return;
                if(!categoryTypeInfos.CategoryInfos.TryGetValue(mCategoryID,out var categoryInfos))
                    return;
                if(!categoryInfos.RowInfos.TryGetValue(mRowID,out var listResearch))
                    return;
                // Both slots are hidden first so that a slot with no research in this row stays
                // empty. For example, a row holding only a column-1 research leaves slot 2 hidden.
                mColResearchTemplates.ForEach(n => { n.Value.Hide(); });
                foreach (var researchID in  listResearch.Vals)
                {
                    // Both lookups must succeed: the research needs a column entry, and that
                    // column needs a slot.
                    if (CResearch.Instance.ColInfos.TryGetValue(researchID, out var col)
                        && mColResearchTemplates.TryGetValue(col, out var template))
                    {
                        template.Show(researchID, true, false);
                    }
                }
            }
        }
    }
}
