/*
 * Shows a daily news headline that names one player and a net-profit figure. OnLoad finds the
 * avatar node and the text label in the prefab, wraps the avatar in a UIPlayerAvatar widget, and
 * then runs the shared news setup. BindData reads user_id and net_profit from the news content,
 * shows the panel, and asks UIHelper for the player's cached info. Its callback fills both
 * SetContent and the label from the CNewsText template chosen by cfgId.
 */
using GARBEZO.Localization;
using UnityEngine;
using System.Collections.Generic;
using GARBEZO;

namespace UI
{
    [UINodeDescribe(typeof(UINewsHeadPlayerSumCoinsMost), "Assets/Res/UI/Prefab/News/UINewsHeadPlayerSumCoinsMost.prefab")]
    public class UINewsHeadPlayerSumCoinsMost : INewsBigPrefab
    {
        private GameObject mGoUIPlayerAvatar;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerSumCoinsMost()
        {
        }

        public UINewsHeadPlayerSumCoinsMost(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            // A missing user_id yields the empty-string default and a missing net_profit yields
            // null. Either case returns before Show, so the panel keeps whatever visibility it
            // had.
            var userIdStr = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var netProfitStr = dailyNewsInfo.content.GetValueOrDefault("net_profit");
            if (string.IsNullOrEmpty(userIdStr) || string.IsNullOrEmpty(netProfitStr))
            {
                return;
            }

            if (!IsActive)
            {
                Show();
            }

            // long.Parse throws on text that is not a whole number. For example, "12a" fails,
            // while "4500" becomes 4500.
            var userId = long.Parse(userIdStr);
            var netProfit = long.Parse(netProfitStr);
            // The headline text is written only inside this callback, so nothing appears until
            // UIHelper hands over a cache entry for userId.
            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, onGetCacheCallback: (cache) =>
            {
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    new() {cache.ShowRankName, UIHelper.ThreeDigitsCommaSeparated(netProfit)});

                mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    cache.ShowRankName, UIHelper.ThreeDigitsCommaSeparated(netProfit));
            });
        }
    }
}
