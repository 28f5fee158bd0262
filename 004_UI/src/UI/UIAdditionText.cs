/*
 * Renders one price-rise addition line as a reusable widget. OnLoad binds the text and icon
 * children, then Refresh turns an (AdditionType, int, float) tuple into localized text and shows
 * an icon only for series additions. For both handled types the float is passed as the second
 * argument of the shared price-rise tip.
 */
using UnityEngine;
using GARBEZO.UI;
using GARBEZO;
using GARBEZO.Localization;
using GameCommon;
using GameCommon.Const;
using GameCommon.Cfg;

namespace UI
{
    public class UIAdditionText : UIWidget
    {
        private GARBEZOText mTextContent;
        private GARBEZOImage mImageIcon;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// Item2 packs series and count as series*10+count, so 23 gives series 2 and count 3, and
        /// the count is a single digit. The icon is hidden first. For an unknown series or an
        /// unhandled type, the icon stays hidden and the text keeps its previous value.
        /// </summary>
        public void Refresh((AdditionType, int, float) addition)
        {
            mImageIcon.gameObject.SetActive(false);
            switch (addition.Item1)
            {
                case AdditionType.Series:
                    var seriesIndex = addition.Item2 / 10;
                    var count = addition.Item2 % 10;
                    var cBlackMarketSeriesWelfare = CBlackMarketSeriesWelfare.I(seriesIndex);
                    if (cBlackMarketSeriesWelfare != null)
                    {
                        mImageIcon.gameObject.SetActive(true);
                        UIHelper.SetImageWithDisplayKey(mImageIcon, cBlackMarketSeriesWelfare.DKIcon);
                        var testName = LocalizationMgr.Get(cBlackMarketSeriesWelfare.Name);
                        var tips = LocalizationMgr.Format("Text_BlackMarket_Series_Addition", testName, count);
                        mTextContent.text = LocalizationMgr.Format("Text_BlackMarket_Price_Rise_Tip", tips, addition.Item3);
                    }

                    break;
                case AdditionType.MinStar:
                    var testContent = LocalizationMgr.Format("Text_BlackMarket_Star_Addition", addition.Item2);
                    mTextContent.text = LocalizationMgr.Format("Text_BlackMarket_Price_Rise_Tip", testContent, addition.Item3);
                    break;
            }

        }

        public UIAdditionText()
        {
        }

        public UIAdditionText(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mTextContent = mGo.GetComponent<GARBEZOText>("TextContent");
            mImageIcon = mGo.GetComponent<GARBEZOImage>("Icon");
        }
    }
}
