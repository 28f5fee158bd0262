/*
 * Renders a ranking list inside a news headline. UINewsGuildRankinfo keeps the DailyNewsInfo,
 * whose content maps row indices "0", "1" and so on to JSON strings. It sizes a
 * ChildGroupController to at most ten rows, and the controller calls OnBindChildData for each row.
 * Each UINewsGuildRankItem deserializes its JSON into an id, a rank and a rank change. It fills
 * its labels and emblem through an alliance lookup and shows one of three change markers.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    [UINodeDescribe(typeof(UINewsHeadListChangeGuildRepuRanking), "rankinfo")]
    public class UINewsGuildRankinfo : UIWidget
    {
        private GameObject mGoRankItem;

        private ChildGroupController mChildGroupControllerList;

        private GARBEZOText mGARBEZOTextTxtContent;
        #region 脚本工具生成的代码
        public UINewsGuildRankinfo()
        {
        }
        public UINewsGuildRankinfo(GameObject go)
        {
            this.GameObject = go;
        }
        private void OnAutoLoad()
        {
            mGoRankItem = mGo.FindByFullPath("List/RankItem (1)");
            mChildGroupControllerList = mGo.GetComponent<ChildGroupController>("List");
            mGARBEZOTextTxtContent = mGo.GetComponent<GARBEZOText>("txtContent");
        }

        alteria.DailyNewsInfo mDailyNewsInfo;
        /// <summary>
        /// Caps the visible rows: with 14 content entries RefreshChildCount receives Math.Min(14,
        /// 10) = 10.
        /// </summary>
        const int RANK_MAX_NUM = 10;
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Rows are bound only through OnBindChildData, which reads the stored mDailyNewsInfo.
            mChildGroupControllerList.AddRefreshBarEvent<UINewsGuildRankItem>(OnBindChildData);
        }
        #endregion
        void OnBindChildData(int index, UINewsGuildRankItem rankItem)
        {
            // A refresh before any BindData call, or one past the content size, skips the row and
            // leaves it as it was.
            if (mDailyNewsInfo == null || index < 0 || index >= mDailyNewsInfo.content.Count)
                return;

            // Row keys are the index as a string, so row 0 reads content["0"]; a missing key
            // yields null, and the item's BindData then returns at once.
            rankItem.BindData(mDailyNewsInfo.content.GetValueOrDefault(index.ToString()));
        }

        public void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            if (dailyNewsInfo.content.Count < 0)
                return;

            if (!IsActive)
                Show();

            // Stored before RefreshChildCount so that any row callbacks it triggers see the new
            // data.
            mDailyNewsInfo = dailyNewsInfo;

            mChildGroupControllerList.RefreshChildCount(Math.Min(dailyNewsInfo.content.Count, RANK_MAX_NUM));

            // The config text is shown as it stands, with no format arguments.
            mGARBEZOTextTxtContent.text = LocalizationMgr.GetText(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId]);
        }
    }

    [UINodeDescribe(typeof(UINewsHeadListChangeGuildRepuRanking), "rankinfo/List/RankItem (1)")]
    public class UINewsGuildRankItem : UIWidget
    {
        GameObject mGoUIAllianceSymbolUnit;
        GameObject mGoDown;
        GameObject mGoUp;
        GameObject mGoHold;
        GARBEZOText mGARBEZOTextTxtNum;
        GARBEZOText mGARBEZOTextTxtGuildShortName;
        GARBEZOText mGARBEZOTextTxtName;
        GARBEZOText mGARBEZOTextTxtDownNum;
        GARBEZOText mGARBEZOTextTxtUpNum;
        #region 脚本工具生成的代码
        public UINewsGuildRankItem()
        {
        }
        public UINewsGuildRankItem(GameObject go)
        {
            this.GameObject = go;
        }
        private void OnAutoLoad()
        {
            mGoUIAllianceSymbolUnit = mGo.FindByFullPath("UIAllianceSymbolUnit");
            mGoDown = mGo.FindByFullPath("Mark/Down");
            mGoUp = mGo.FindByFullPath("Mark/Up");
            mGoHold = mGo.FindByFullPath("Mark/Hold");
            mGARBEZOTextTxtNum = mGo.GetComponent<GARBEZOText>("txtNum");
            mGARBEZOTextTxtGuildShortName = mGo.GetComponent<GARBEZOText>("txtGuildShortName");
            mGARBEZOTextTxtName = mGo.GetComponent<GARBEZOText>("txtName");
            mGARBEZOTextTxtDownNum = mGo.GetComponent<GARBEZOText>("Mark/Down/txtDownNum");
            mGARBEZOTextTxtUpNum = mGo.GetComponent<GARBEZOText>("Mark/Up/txtUpNum");
        }
        #endregion
        UIAllianceSymbolUnit mSymbolUnit;
        protected override void OnLoad()
        {
            OnAutoLoad();
            mSymbolUnit = (UIAllianceSymbolUnit)WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
        }

        public void BindData(string content)
        {
            if (string.IsNullOrEmpty(content))
                return;

            // Each row's JSON holds only long values; absent keys read as 0 through
            // GetValueOrDefault.
            var dic = GameCommon.JsonUtility.Deserialize<Dictionary<string, long>>(content);
            var userId = dic.GetValueOrDefault("user_id");
            var rank = dic.GetValueOrDefault("rank");
            var change = dic.GetValueOrDefault("change_rank");
            // An id of 0 or below, including a missing "user_id", leaves the row untouched.
            if (userId <= 0)
                return;

            if (!IsActive)
                Show();

            // The id is looked up as an alliance. The callback overwrites the name label with
            // cache.name and hides the short-name label when nickName is empty.
            UIHelper.ShowUnionBasicCacheInfo(userId, mGARBEZOTextTxtName, mSymbolUnit, null, "", (cache) => 
            {
                mGARBEZOTextTxtGuildShortName.gameObject.SetActive(!string.IsNullOrEmpty(cache.nickName));
                mGARBEZOTextTxtGuildShortName.text = cache.nickName;
                mGARBEZOTextTxtName.text = cache.name;
            });
            // rank is zero-based in the data, so 0 is shown as rank 1.
            UIHelper.ShowRank((int)rank+1, mGARBEZOTextTxtNum);

            // Exactly one marker is active: a change of -3 shows Down, 2 shows Up and 0 shows
            // Hold.
            mGoDown.SetActive(change < 0);
            mGoUp.SetActive(change > 0);
            mGoHold.SetActive(change == 0);

            // Both labels get the same signed value, so -3 appears as "-3" under Down. Each label
            // is a child of its marker, so only the active marker's label is visible.
            mGARBEZOTextTxtDownNum.text = change.ToString();
            mGARBEZOTextTxtUpNum.text = change.ToString();
        }
    }
}
