/*
 * Shows a daily news headline whose body is a ranking list. OnLoad finds the rankinfo node and
 * wraps it in a UINewsPlayerRankinfo child widget. BindData shows the panel, sets the cfgId
 * template through SetContent with no arguments, and hands the whole news item to that child
 * widget to fill.
 */
using UnityEngine;
using System;
using GARBEZO;

namespace UI
{
    [UINodeDescribe(typeof(UINewsHeadRepuRankingListChange), "Assets/Res/UI/Prefab/News/UINewsHeadRepuRankingListChange.prefab")]
    public class UINewsHeadRepuRankingListChange : INewsBigPrefab
    {
        private GameObject mGoRankinfo;
        /// <summary>
        /// Holds the most recent news item that was passed to the ranking widget.
        /// </summary>
        private alteria.DailyNewsInfo mDailyNewsInfo;
        private UINewsPlayerRankinfo mPlayerRanking;

        public UINewsHeadRepuRankingListChange()
        {
        }

        public UINewsHeadRepuRankingListChange(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoRankinfo = mGo.FindByFullPath("rankinfo");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The ranking widget is created here, so OnLoad must run before BindData calls it.
            mPlayerRanking = WidgetContainer.AddSingle<UINewsPlayerRankinfo>(mGoRankinfo);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            if (dailyNewsInfo.content.Count < 0)
            {
                return;
            }

            if (!IsActive)
            {
                Show();
            }

            mDailyNewsInfo = dailyNewsInfo;
            // SetContent receives null for its argument list, and the ranking data reaches the
            // screen only through mPlayerRanking.BindData.
            SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], null);
            mPlayerRanking.BindData(mDailyNewsInfo);
        }
    }
}
