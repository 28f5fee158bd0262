/*
 * Shows a ranking news item's localized text above a list of at most ten player rows taken from
 * its content. BindData stores the news item, sets the list's row count and fills the heading. The
 * list controller then calls OnBindChildData for each row, which passes the row the content entry
 * keyed by its index. OnLoad registers that callback on the list.
 */
namespace UI
{
    using GameCommon;
    using System;
    using System.Collections.Generic;
    using GARBEZO;
    using GARBEZO.Localization;
    using GARBEZO.UI;
    using UnityEngine;
    using UnityEngine.UI;

    [UINodeDescribe(typeof(UINewsHeadRepuRankingListChange), "rankinfo")]
    public class UINewsPlayerRankinfo : UIWidget
    {
        private ChildGroupController mChildGroupControllerList;
        private alteria.DailyNewsInfo mDailyNewsInfo;
        private GameObject mGoRankItem;
        private GARBEZOText mGARBEZOTextTxtContent;
        private const int RANK_MAX_NUM = 10;

        public UINewsPlayerRankinfo()
        {
        }

        public UINewsPlayerRankinfo(GameObject go)
        {
            this.GameObject = go;
        }

        public void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            if (dailyNewsInfo.content.Count < 0)
            {
                return;
            }
            if (!base.IsActive)
            {
                base.Show();
            }
            // This is stored before the refresh because OnBindChildData reads the rows from this
            // field.
            this.mDailyNewsInfo = dailyNewsInfo;
            // With 15 content entries only 10 rows are made; with 4 entries, 4 rows are made.
            this.mChildGroupControllerList.RefreshChildCount(Math.Min(dailyNewsInfo.content.Count, RANK_MAX_NUM));
            this.mGARBEZOTextTxtContent.text = LocalizationMgr.GetText(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId]);
        }

        private void OnAutoLoad()
        {
            this.mGoRankItem = this.mGo.FindByFullPath("List/RankItem (1)");
            this.mChildGroupControllerList = this.mGo.GetComponent<ChildGroupController>("List");
            this.mGARBEZOTextTxtContent = this.mGo.GetComponent<GARBEZOText>("txtContent");
        }

        private void OnBindChildData(int index, UI.UINewsPlayerRankItem rankItem)
        {
            // The index check keeps lookups within the content count. Row 2 reads the entry under
            // key "2". A missing key gives null, which UINewsPlayerRankItem.BindData ignores.
            if (((this.mDailyNewsInfo != null) && (index >= 0)) && (index < this.mDailyNewsInfo.content.Count))
            {
                rankItem.BindData(this.mDailyNewsInfo.content.GetValueOrDefault<string, string>(index.ToString()));
            }
        }

        protected override void OnLoad()
        {
            this.OnAutoLoad();
            this.mChildGroupControllerList.AddRefreshBarEvent<UINewsPlayerRankItem>(new Action<int, UINewsPlayerRankItem>(this.OnBindChildData));
        }
    }
}
