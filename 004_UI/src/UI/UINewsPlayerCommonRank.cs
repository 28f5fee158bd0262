/*
 * Abstract player-rank news widget. Its BindData shows the widget if it is inactive and stores the
 * news info. It sets the share content from the CNewsText group for the info's cfgId with no
 * arguments, then passes the info to the protected player ranking child.
 */
using alteria;
using UnityEngine;
using GameCommon.Cfg;
using GameCommon;
using Logic;
using GARBEZO;
using UI;

namespace UI
{
    public abstract class UINewsPlayerCommonRank : INewsBigPrefab
    {
        private DailyNewsInfo mDailyNewsInfo;
        protected UINewsPlayerRankinfo mPlayerRanking;

        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
            if(dailyNewsInfo.content.Count<0)
                return;
            if (!IsActive)
            {
                base.Show();
            }
            mDailyNewsInfo = dailyNewsInfo;
            SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId],null);
            mPlayerRanking.BindData(mDailyNewsInfo);
        }
    }
}
