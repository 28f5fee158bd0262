/*
 * Shows a one-line daily news item built from the level_10_count entry of the news content. The
 * count gets digit grouping and is placed into a localized template picked by the item's cfgId.
 * OnLoad caches the txt label before BindData can write to it.
 */
namespace UI
{
    using System;
    using System.Collections.Generic;
    using GARBEZO;
    using GARBEZO.Localization;
    using GARBEZO.UI;
    using UnityEngine;
    using UnityEngine.UI;

    [UINodeDescribe((Type) null, "Assets/Res/UI/Prefab/News/UINewsMiniServer10LevelNum.prefab")]
    public class UINewsMiniServer10LevelNum : INewsMiniPrefab
    {
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniServer10LevelNum()
        {
        }

        public UINewsMiniServer10LevelNum(GameObject go)
        {
            this.GameObject = go;
        }

        private void OnAutoLoad()
        {
            this.mGARBEZOTextTxt = this.mGo.GetComponent<GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            this.OnAutoLoad();
            this.OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            // A missing key gives the empty default. The method then returns without showing the
            // item or changing its text.
            string countText = dailyNewsInfo.content.GetValueOrDefault<string, string>("level_10_count", "");
            if (string.IsNullOrEmpty(countText))
            {
                return;
            }
            if (!base.IsActive)
            {
                base.Show();
            }
            // long.Parse throws on text that is not a whole number. For "1234567", the value
            // 1234567 goes to UIHelper.ThreeDigitsCommaSeparated, and the same string is used both
            // for SetContent and for the label.
            base.SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string> { UI.UIHelper.ThreeDigitsCommaSeparated(long.Parse(countText)) });
            this.mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new object[] { UI.UIHelper.ThreeDigitsCommaSeparated(long.Parse(countText)) });
        }
    }
}
