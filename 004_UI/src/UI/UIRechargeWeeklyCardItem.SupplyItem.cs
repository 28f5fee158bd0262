/*
 * Draws one row of the weekly card make-up window: a title with the claim date and a horizontal
 * list of that day's rewards. UIWeeklyCardReplacement creates these rows through its loop scroll
 * and calls BindData for each row, and BindData rebuilds the list that ProvideData reads by index.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Logic;

namespace UI
{
    //标签类型 (BaseType: UIWeeklyCardReplacement)
    public partial class UIWeeklyCardReplacement
    {
        private class SupplyItem : UIWidget
        {
            private UnityEngine.GameObject mGoUIItemTemplate;
            private GARBEZOText mTextTitle;
            private LoopHorizontalScrollRect mLoopScrollReward;
            
            public UnityEngine.GameObject GoUIItemTemplate
            {
                get { return this.mGoUIItemTemplate; }
            }
            public GARBEZOText TextTitle
            {
                get { return this.mTextTitle; }
            }
            public LoopHorizontalScrollRect LoopScrollReward
            {
                get { return this.mLoopScrollReward; }
            }
            
            /// <summary>
            /// Backing list for the row's reward scroll, rebuilt on every bind.
            /// </summary>
            private List<alteria.EndowItemData> mEndowItemDatas = new List<alteria.EndowItemData>();

            public SupplyItem() { }

            public SupplyItem(UnityEngine.GameObject go) { this.GameObject = go; }
            
            private void OnAutoLoad()
            {
                this.mGoUIItemTemplate = this.GameObject.FindByFullPath("LoopScrollReward/Viewport/Content/UIItemTemplate");
                this.mTextTitle = this.GameObject.GetComponent<GARBEZOText>("Title/Txt");
                this.mLoopScrollReward = this.GameObject.GetComponent<LoopHorizontalScrollRect>("LoopScrollReward");
            }

            protected override void OnLoad()
            { 
                OnAutoLoad();
                LoopScrollFactory.Create<UIItemTemplate>(this.mLoopScrollReward, this.mGoUIItemTemplate, this.ProvideData, null);
            }
            
            public void BindData(DateTime claimDate, int packCfgID)
            {
                // The date is formatted as year-month-day, with no time part.
                this.mTextTitle.text = LocalizationMgr.Format("Text_WeeklyCard_Reward", claimDate.ToString("yyyy-MM-dd"));

                // Cleared before the config lookups, so a row with a missing config shows zero
                // rewards instead of the previous row's.
                this.mEndowItemDatas.Clear();
                var packCfg = GameCommon.Cfg.CPack.I(packCfgID);
                if (packCfg != null)
                {
                    var weeklyCardCfg = GameCommon.Cfg.CWeeklyCard.I(packCfg.ContentID);
                    if (weeklyCardCfg != null)
                    {
                        // Uses the same DailyRewards preview as the daily list in
                        // UIWeeklyCardItem, so each missed day shows one day's rewards.
                        var goodsData = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(weeklyCardCfg.DailyRewards, false);
                        this.mEndowItemDatas.AddRange(goodsData);
                    }
                }
            
                this.mLoopScrollReward.totalCount = this.mEndowItemDatas.Count; 
                // Rows are reused for different dates, so the cells are refreshed with refill set
                // to true.
                this.mLoopScrollReward.RefreshCells(true);
            }
            
            private void ProvideData(UIItemTemplate item, int index)
            {
                item.ItemUnitView.Refresh(this.mEndowItemDatas[index]);
            }
        } 
    }
}
