/*
 * Shows a server-wide daily headline built from the single count InformationCompleted_count. With
 * no avatar, OnLoad only finds the text label before the shared news setup. BindData requires the
 * count, shows the panel, and formats it with UIHelper.ThreeDigitsCommaSeparated into the cfgId
 * template for both SetContent and the label.
 */
using GARBEZO.Localization;
using UnityEngine;
using GameCommon;
using System.Collections.Generic;
using GARBEZO;

namespace UI
{
    [UINodeDescribe(typeof(UINewsHeadServerIntelTimes), "Assets/Res/UI/Prefab/News/UINewsHeadServerIntelTimes.prefab")]
    public class UINewsHeadServerIntelTimes : INewsBigPrefab
    {
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadServerIntelTimes()
        {
        }

        public UINewsHeadServerIntelTimes(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            // A missing key gives the "" default, which returns before Show and leaves the panel's
            // visibility unchanged.
            var count = dailyNewsInfo.content.GetValueOrDefault("InformationCompleted_count", "");
            if (string.IsNullOrEmpty(count))
            {
                return;
            }

            if (!IsActive)
            {
                Show();
            }

            // The count is parsed here and again for the label. For example, "250" becomes 250,
            // and a non-integer throws after the panel is already shown.
            SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                new() {UIHelper.ThreeDigitsCommaSeparated(long.Parse(count))});

            mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                UIHelper.ThreeDigitsCommaSeparated(long.Parse(count)));
        }
    }
}
