/*
 * Formats a leader-change headline from three news content values: the current guild id, the
 * lagging guild id and a day count. BindData resolves the current alliance first, together with
 * its emblem, and only inside that callback resolves the lagging one, so both names are in hand
 * when SetContent and the txt label are written.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/News/UINewsHeadGuildKillLeaderChange.prefab")]
    public class UINewsHeadGuildKillLeaderChange : INewsBigPrefab
    {
        GameObject mGoUIAllianceSymbolUnit;
        GARBEZOText mGARBEZOTextTxt;

        #region 脚本工具生成的代码
        public UINewsHeadGuildKillLeaderChange()
        {
        }
        public UINewsHeadGuildKillLeaderChange(GameObject go)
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
            string lagContinueDays = dailyNewsInfo.content.GetValueOrDefault("lag_continue_days", "");
            string lagGuildId = dailyNewsInfo.content.GetValueOrDefault("lag_guild_id", "");
            // Any of the three keys missing or empty ends the call with no visible change.
            if (string.IsNullOrEmpty(guildId) || string.IsNullOrEmpty(lagContinueDays) || string.IsNullOrEmpty(lagGuildId))
                return;

            if (!IsActive)
                Show();

            UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildId), mGARBEZOTextTxt, mSymbolUnit, null, "", (cache) =>
            {
                string name = cache.ShowName;
                // The nested lookup passes null for the emblem, so mSymbolUnit is set only by the
                // current alliance's lookup; its text target is mGARBEZOTextTxt, which the Format
                // call below overwrites.
                UIHelper.ShowUnionBasicCacheInfo(long.Parse(lagGuildId), mGARBEZOTextTxt, null, null, "", (lagCache) =>
                {
                    var lagName = lagCache.ShowName;
                    // The day count stays a raw string; only the two guild ids are parsed, each
                    // with long.Parse.
                    SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() { name, lagName, lagContinueDays });
                    mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], name, lagName, lagContinueDays);
                });
            });
        }
    }
}
