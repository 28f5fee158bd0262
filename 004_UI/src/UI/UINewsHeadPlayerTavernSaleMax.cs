/*
 * Shows a daily news headline naming one player and a tavern sales figure. OnLoad has to run
 * before BindData, because it resolves the avatar node and the text label and creates the
 * UIPlayerAvatar widget that BindData passes to UIHelper. BindData pulls user_id and sales, shows
 * the panel, and parses both values. The player-cache callback then writes the cfgId template and
 * its two values into SetContent and the label.
 */
using GARBEZO.Localization;
using UnityEngine;
using System.Collections.Generic;
using GARBEZO;

namespace UI
{
    [UINodeDescribe(typeof(UINewsHeadPlayerTavernSaleMax), "Assets/Res/UI/Prefab/News/UINewsHeadPlayerTavernSaleMax.prefab")]
    public class UINewsHeadPlayerTavernSaleMax : INewsBigPrefab
    {
        private GameObject mGoUIPlayerAvatar;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerTavernSaleMax()
        {
        }

        public UINewsHeadPlayerTavernSaleMax(GameObject go)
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
            var userIdStr = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var salesStr = dailyNewsInfo.content.GetValueOrDefault("sales");
            // Both keys are required. A missing key gives "" or null, and either one returns
            // before the panel is shown.
            if (string.IsNullOrEmpty(userIdStr) || string.IsNullOrEmpty(salesStr))
            {
                return;
            }

            if (!IsActive)
            {
                Show();
            }

            var userId = long.Parse(userIdStr);
            // The sales text must be a plain integer such as "4500", which becomes 4500. Anything
            // else makes long.Parse throw after Show has already run.
            var longSales = long.Parse(salesStr);

            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, onGetCacheCallback: (cache) =>
            {
                // The rank name is read once, so SetContent and the label get the same value.
                var rankName = cache.ShowRankName;
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    new() {rankName, UIHelper.ThreeDigitsCommaSeparated(longSales)});

                mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    rankName, UIHelper.ThreeDigitsCommaSeparated(longSales));
            });
        }
    }
}
