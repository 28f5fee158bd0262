/*
 * Shows a headline about an alliance and a day count: BindData reads "guild_id" and
 * "continue_days", looks the alliance up with UIHelper.ShowUnionBasicCacheInfo, which is also
 * given the txt label and the emblem widget, and then rewrites the label with the formatted config
 * text.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/News/UINewsHeadGuildKillLeaderContinue.prefab")]
    public class UINewsHeadGuildKillLeaderContinue : INewsBigPrefab
    {
        GameObject mGoUIAllianceSymbolUnit;
        GARBEZOText mGARBEZOTextTxt;

        #region 脚本工具生成的代码
        public UINewsHeadGuildKillLeaderContinue()
        {
        }
        public UINewsHeadGuildKillLeaderContinue(GameObject go)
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
            string continueDays = dailyNewsInfo.content.GetValueOrDefault("continue_days", "");
            // Returns before Show when either value is missing or empty.
            if (string.IsNullOrEmpty(guildId) || string.IsNullOrEmpty(continueDays))
                return;

            if (!IsActive)
                Show();

            UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildId), mGARBEZOTextTxt, mSymbolUnit, null, "", (cache) =>
            {
                // The name is read from the label's current text and not from cache, so it is
                // whatever mGARBEZOTextTxt holds when this callback runs; the line below then
                // replaces that text.
                string name = mGARBEZOTextTxt.text;
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() { name, continueDays });
                mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], name, continueDays);
            });
        }
    }
}
