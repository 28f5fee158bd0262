/*
 * Builds the reusable row and tab widgets of the alliance tech window. A ResearchRowGroup shows
 * one row of a category. BindData stores the category and row, then RefreshView reads
 * CUnionResearchCfg to decide which of the three column slots appear and whether connector lines
 * to the next row are drawn. GetLineShowInfo turns the player's tech levels for the row into three
 * per-column flags for the lit line group. UIAllianceTechTab writes one display key into both its
 * normal and selected labels. OnAutoLoad must run inside OnLoad before any other member touches
 * the cached child objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using GameCommon.Cfg;
using ClientText;
using Sirenix.Utilities;
using GARBEZO.Localization;
using GameCommon;
using UnityEngine.UI;

namespace UI
{
    public partial class UIAllianceTech 
    {
        /// <summary>
        /// Cell recycled by the loop scroll; the same instance is rebound to different category and
        /// row pairs, so RefreshView hides every column slot before showing the ones the current
        /// row needs.
        /// </summary>
        private class ResearchRowGroup : UIWidget
        {
            private LineGroupOff mLineGroupOff;
            private LineGroupOn mLineGroupOn;
            private int mCategoryID;
            private int mRowID;

            private GameObject mGoResearchTemplate1;
            private GameObject mGoResearchTemplate2;
            private GameObject mGoResearchTemplate3;
            private GameObject mGoLineGroupOff;
            private GameObject mGoLineGroupOn;

            /// <summary>
            /// Maps a column number (1 to 3) to its slot; a research whose configured column is not
            /// one of these keys is never shown.
            /// </summary>
            private Dictionary<int, ResearchTemplate> mColResearchTemplates = new Dictionary<int, ResearchTemplate>();

            protected override void OnLoad()
            {
                OnAutoLoad();
                mLineGroupOff = new LineGroupOff(mGoLineGroupOff);
                mLineGroupOn = new LineGroupOn(mGoLineGroupOn);
                // Keys match the column values in CUnionResearchCfg.ColInfos and the child paths
                // "1/", "2/" and "3/" searched in OnAutoLoad.
                mColResearchTemplates[1] = new ResearchTemplate(mGoResearchTemplate1);
                mColResearchTemplates[2] = new ResearchTemplate(mGoResearchTemplate2);
                mColResearchTemplates[3] = new ResearchTemplate(mGoResearchTemplate3);
            }

            protected override void OnHide()
            {
                mLineGroupOff.Hide();
                mLineGroupOn.Hide();
                foreach (var template in mColResearchTemplates.Values)
                {
                    template.Hide();
                }
            }

            public void BindData(int categoryID, int rowID)
            {
                mCategoryID = categoryID;
                mRowID = rowID;
                mGo.name = $"Row{rowID}";
                RefreshView();
            }

            private void RefreshView()
            {
                // If the category or row is absent from the config, the method returns before
                // hiding anything, so the cell keeps what it showed for its previous binding.
                if (!CUnionResearchCfg.Instance.CategoryInfos.TryGetValue(mCategoryID, out var info)) 
                    return;
                if (!info.RowInfos.TryGetValue(mRowID, out var rowIds))
                    return;
                
                // Hiding all slots first matters because a row with fewer researches than the last
                // row bound to this cell would otherwise keep extra slots visible.
                mColResearchTemplates.ForEach(n=> n.Value.Hide());
                foreach (var researchID in rowIds.Vals)
                {
                    if (CUnionResearchCfg.Instance.ColInfos.TryGetValue(researchID, out var col) && mColResearchTemplates.TryGetValue(col, out var template))
                    {
                        template.Show();
                        template.Show(researchID, true, true);
                    }
                }

                //研究数据到达上限
                if (mRowID == info.MaxRow)
                {
                    mLineGroupOff.Hide();
                    mLineGroupOn.Hide();
                    return;
                }
                // Both line groups are shown before the next-row lookup; when row mRowID + 1 has
                // no entry in RowInfos, ShowLine is never called on them.
                mLineGroupOff.Show();
                mLineGroupOn.Show();
                //下一行
                if (info.RowInfos.TryGetValue(mRowID + 1, out var nextRowIds))
                {
                    // Packs both counts into one number, with the current row's count in the tens
                    // and the next row's in the ones: 2 researches here and 3 below give 23. The
                    // packing only separates cleanly while the next row has fewer than 10 entries.
                    var totalLength = rowIds.Vals.Count * 10 + nextRowIds.Vals.Count ;
                    mLineGroupOff.ShowLine(totalLength);
                    var researchIDs = new List<int>();
                    researchIDs.AddRange(rowIds.Vals);
                    var (bL1, bL2, bL3) = GetLineShowInfo(researchIDs);
                    mLineGroupOn.ShowLine(totalLength, bL1, bL2, bL3);
                }
            }

            /// <summary>
            /// Returns one flag per column for the lit line group. A row with a single research
            /// lights all three when its level is above zero, whatever its column. Otherwise a
            /// column's flag is set by any research in that column with a level above zero, so
            /// levels in columns 1 and 3 give (true, false, true). An empty list gives all false.
            /// </summary>
            private (bool, bool, bool) GetLineShowInfo(List<int> researchIDs)
            {
                var bL1 = false;
                var bL2 = false;
                var bL3 = false;
                if (researchIDs.Count == 1)
                {
                    if (G.Player.GetMeta<UnionMeta>().GetTechLevel(researchIDs[0]) > 0)
                    {
                        bL1 = true;
                        bL2 = true;
                        bL3 = true;
                    }
                }
                else
                {
                    foreach (var researchID in researchIDs)
                    {
                        // A research with no column entry, or with a column other than 1, 2 or 3,
                        // sets no flag.
                        if (G.Player.GetMeta<UnionMeta>().GetTechLevel(researchID) > 0 && CUnionResearchCfg.Instance.ColInfos.TryGetValue(researchID, out var col))
                        {
                            if (col == 1)
                            {
                                bL1 = true;
                            }
                            else if (col == 2)
                            {
                                bL2 = true;
                            }
                            else if (col == 3)
                            {
                                bL3 = true;
                            }
                        }
                    }
                }
                return (bL1, bL2, bL3);
            }
            
            public ResearchRowGroup() { }
            public ResearchRowGroup(GameObject go) { this.GameObject = go; }

            #region 生成代码

            public GameObject GoResearchTemplate1 { get { return mGoResearchTemplate1; } }
            public GameObject GoResearchTemplate2 { get { return mGoResearchTemplate2; } }
            public GameObject GoResearchTemplate3 { get { return mGoResearchTemplate3; } }
            public GameObject GoLineGroupOff { get { return mGoLineGroupOff; } }
            public GameObject GoLineGroupOn { get { return mGoLineGroupOn; } }

            private void OnAutoLoad()
            {
                // Paths are relative to this row's GameObject, and the leading digits are the
                // column keys used in OnLoad.
                mGoResearchTemplate1 = mGo.FindByFullPath("1/ResearchTemplate");
                mGoResearchTemplate2 = mGo.FindByFullPath("2/ResearchTemplate");
                mGoResearchTemplate3 = mGo.FindByFullPath("3/ResearchTemplate");
                mGoLineGroupOff = mGo.FindByFullPath("LineGroupOff");
                mGoLineGroupOn = mGo.FindByFullPath("LineGroupOn");
            }

            #endregion
        }
        
        /// <summary>
        /// 标签页
        /// </summary>
        private class UIAllianceTechTab : UIWidget
        {
            private int mTechCategoryID;
            private GARBEZOText mTextNormal;
            private GARBEZOText mTextSelect;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Called from the window's tab refresh with the category at this tab's index.
            /// </summary>
            public void BindData(int techCategoryID)
            {
                mTechCategoryID = techCategoryID;
                RefreshView();
            }

            private void RefreshView()
            {
                // The same key goes to both labels, so the tab shows the same text whether it is
                // selected or not.
                var key = ClientTextConst.GetUnionTechTabDisplayKey(mTechCategoryID);
                mTextNormal.text = key;
                mTextSelect.text = key;
            }
            
            public UIAllianceTechTab() { }
            public UIAllianceTechTab(GameObject go) { this.GameObject = go; }

            #region 生成代码

            public GARBEZOText TextNormal
            {
                get { return mTextNormal; }
            }

            public GARBEZOText TextSelect
            {
                get { return mTextSelect; }
            }
            
            private void OnAutoLoad()
            {
                mTextNormal = mGo.GetComponent<GARBEZOText>("Normal/Text");
                mTextSelect = mGo.GetComponent<GARBEZOText>("Select/Text");
            }

            #endregion
        }
    }
}
