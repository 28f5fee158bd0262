/*
 * Builds a leader-change headline from a current guild id, a lagging guild id and a day count in
 * the news content. BindData resolves both alliance names through two nested
 * UIHelper.ShowUnionBasicCacheInfo lookups before it formats the text. OnLoad must run first so
 * the txt label and the emblem widget in mSymbolUnit exist when BindData uses them.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/News/UINewsHeadGuildFlagShipLeaderChange.prefab")]
    public class UINewsHeadGuildFlagShipLeaderChange : INewsBigPrefab
    {
        GameObject mGoUIAllianceSymbolUnit;
        GARBEZOText mGARBEZOTextTxt;

        #region 脚本工具生成的代码
        public UINewsHeadGuildFlagShipLeaderChange()
        {
        }
        public UINewsHeadGuildFlagShipLeaderChange(GameObject go)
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
            // The emblem widget is attached after OnAutoLoad because it needs
            // mGoUIAllianceSymbolUnit, which is found there.
            mSymbolUnit = (UIAllianceSymbolUnit)WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
            OnNewsAutoLoad();
        }
        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            string guildId = dailyNewsInfo.content.GetValueOrDefault("guild_id", "");
            string lagContinueDays = dailyNewsInfo.content.GetValueOrDefault("lag_continue_days", "");
            string lagGuildId = dailyNewsInfo.content.GetValueOrDefault("lag_guild_id", "");
            // All three keys must be present and non-empty; otherwise nothing is shown or changed.
            if (string.IsNullOrEmpty(guildId) || string.IsNullOrEmpty(lagContinueDays) || string.IsNullOrEmpty(lagGuildId))
                return;

            if (!IsActive)
                Show();

            // Only this first lookup gets mSymbolUnit, so the emblem is filled for the current
            // guild and not the lagging one.
            UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildId), mGARBEZOTextTxt, mSymbolUnit, null, "", (cache) => 
            {
                string name = cache.ShowName;
                // Lookups are nested so that both names are known before the text is built; the
                // second lookup also writes to mGARBEZOTextTxt, which the Format call then overwrites.
                UIHelper.ShowUnionBasicCacheInfo(long.Parse(lagGuildId), mGARBEZOTextTxt, null, null, "", (lagCache) =>
                {
                    var lagName = lagCache.ShowName;
                    // The arguments go to SetContent and Format in the same order: current name,
                    // lagging name, then the day count as a raw string.
                    SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() { name, lagName, lagContinueDays });
                    mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], name, lagName, lagContinueDays);
                });
            });
        }
    }
}
