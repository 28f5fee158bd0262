/*
 * Shows a black-market news card when the entry's content has a "highest_price", putting the
 * comma-grouped price into the entry's configured news text. OnLoad must run first so the "txt"
 * label is found.
 */
using System.Collections.Generic;
using GARBEZO;
namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/News/UINewsMiniBlackMarketRankMost.prefab")]
    public class UINewsMiniBlackMarketRankMost : INewsMiniPrefab
    {
        private global::GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniBlackMarketRankMost()
        {
        }

        public UINewsMiniBlackMarketRankMost(global::UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGARBEZOTextTxt = mGo.GetComponent<global::GARBEZO.UI.GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            string highestPriceValue = dailyNewsInfo.content.GetValueOrDefault("highest_price", "");
            // A missing or empty price returns before Show, leaving the card unchanged.
            if (string.IsNullOrEmpty(highestPriceValue))
            {
                return;
            }

            // Show is skipped when the card is already active, so rebinding a visible card only
            // updates its text.
            if (!IsActive)
            {
                Show();
            }

            // long.Parse throws on a non-numeric price, and by this point the card has already
            // been shown.
            SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                new()
                {
                    UIHelper.ThreeDigitsCommaSeparated(long.Parse(highestPriceValue))
                });
            mGARBEZOTextTxt.text = global::GARBEZO.Localization.LocalizationMgr.Format(
                GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                UIHelper.ThreeDigitsCommaSeparated(long.Parse(highestPriceValue)));
        }
    }
}
