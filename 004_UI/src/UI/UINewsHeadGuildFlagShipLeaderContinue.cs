/*
 * Shows a headline about an alliance and a day count: BindData reads "guild_id" and
 * "continue_days" from the news content, resolves the alliance through
 * UIHelper.ShowUnionBasicCacheInfo with the emblem widget, and in the callback formats the config
 * text with the name and the days.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/News/UINewsHeadGuildFlagShipLeaderContinue.prefab")]
    public class UINewsHeadGuildFlagShipLeaderContinue : INewsBigPrefab
    {
        GameObject mGoUIAllianceSymbolUnit;
        GARBEZOText mGARBEZOTextTxt;

        #region 脚本工具生成的代码
        public UINewsHeadGuildFlagShipLeaderContinue()
        {
        }
        public UINewsHeadGuildFlagShipLeaderContinue(GameObject go)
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
            // mSymbolUnit is inherited from the base class and is set here so BindData can hand it
            // to the lookup.
            mSymbolUnit = (UIAllianceSymbolUnit)WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
            OnNewsAutoLoad();
        }
        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            string guildId = dailyNewsInfo.content.GetValueOrDefault("guild_id", "");
            string continueDays = dailyNewsInfo.content.GetValueOrDefault("continue_days", "");
            // Either key missing or empty ends the call before Show.
            if (string.IsNullOrEmpty(guildId) || string.IsNullOrEmpty(continueDays))
                return;

            if (!IsActive)
                Show();

            // The lookup writes the alliance name into mGARBEZOTextTxt first; the callback then
            // replaces it with the full headline.
            UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildId), mGARBEZOTextTxt, mSymbolUnit, null, "", (cache) => 
            {
                string name = cache.ShowName;
                // continueDays is inserted as the raw string with no parsing; only the guild id
                // goes through long.Parse, which throws on non-numeric input.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() { name, continueDays });
                mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], name, continueDays);
            });
        }
    }
}
