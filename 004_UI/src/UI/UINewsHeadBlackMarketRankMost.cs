/*
 * Renders a black-market news headline: BindData pulls the "highest_price" value out of the news
 * content, shows the widget, and fills both SetContent and the txt label with the config text
 * group for the news cfgId, formatted with that price.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/News/UINewsHeadBlackMarketRankMost.prefab")]
    public class UINewsHeadBlackMarketRankMost : INewsBigPrefab
    {
        GARBEZOText mGARBEZOTextTxt;

        #region 脚本工具生成的代码
        public UINewsHeadBlackMarketRankMost()
        {
        }
        public UINewsHeadBlackMarketRankMost(GameObject go)
        {
            this.GameObject = go;
        }
        private void OnAutoLoad()
        {
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
        #endregion
        protected override void OnLoad()
        {
            OnAutoLoad();
            OnNewsAutoLoad();
        }
        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            string highestPrice = dailyNewsInfo.content.GetValueOrDefault("highest_price", "");
            // An absent or empty price ends the call here, before anything is shown or written.
            if (string.IsNullOrEmpty(highestPrice))
                return;

            if (!IsActive)
                Show();

            // The price goes through long.Parse, so a non-numeric value throws here after Show has
            // already run; SetContent and the label both get the same value from
            // UIHelper.ThreeDigitsCommaSeparated.
            SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() { UIHelper.ThreeDigitsCommaSeparated(long.Parse(highestPrice)) });
            mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], UIHelper.ThreeDigitsCommaSeparated(long.Parse(highestPrice)));
        }
    }
}
