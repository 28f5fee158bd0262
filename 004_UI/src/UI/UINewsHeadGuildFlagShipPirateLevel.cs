/*
 * Shows a headline pairing an alliance with a pirate level: BindData needs both "guild_id" and
 * "pirate_level" in the news content, resolves the alliance name through
 * UIHelper.ShowUnionBasicCacheInfo, and in its callback formats the config text with the name and
 * the level.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/News/UINewsHeadGuildFlagShipPirateLevel.prefab")]
    public class UINewsHeadGuildFlagShipPirateLevel : INewsBigPrefab
    {
        GameObject mGoUIAllianceSymbolUnit;
        GARBEZOText mGARBEZOTextTxt;

        #region 脚本工具生成的代码
        public UINewsHeadGuildFlagShipPirateLevel()
        {
        }
        public UINewsHeadGuildFlagShipPirateLevel(GameObject go)
        {
            this.GameObject = go;
        }
        private void OnAutoLoad()
        {
            mGoUIAllianceSymbolUnit = mGo.FindByFullPath("Bg/UIAllianceSymbolUnit");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
        #endregion
        protected override void OnLoad()
        {
            OnAutoLoad();
            mSymbolUnit = (UIAllianceSymbolUnit)WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
            OnNewsAutoLoad();
        }
        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            string guildId = dailyNewsInfo.content.GetValueOrDefault("guild_id", "");
            string pirateLevel = dailyNewsInfo.content.GetValueOrDefault("pirate_level", "");
            // Missing either value returns before Show.
            if (string.IsNullOrEmpty(guildId) || string.IsNullOrEmpty(pirateLevel))
                return;

            if (!IsActive)
                Show();

            // This lookup passes null instead of mSymbolUnit, so only the text label is handed to
            // it.
            UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildId), mGARBEZOTextTxt, null, null, "", (cache) => 
            {
                string name = cache.ShowName;
                // pirate_level is parsed as a long and run through
                // UIHelper.ThreeDigitsCommaSeparated inside the callback, so a non-numeric value
                // throws only when the callback runs.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() { name, UIHelper.ThreeDigitsCommaSeparated(long.Parse(pirateLevel)) });
                mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], name, UIHelper.ThreeDigitsCommaSeparated(long.Parse(pirateLevel)));
            });
        }
    }
}
