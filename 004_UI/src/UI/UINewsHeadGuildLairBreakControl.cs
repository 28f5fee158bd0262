/*
 * Builds a headline from a winning guild id, a failing guild id, a wonder id and a day count in
 * the news content. BindData resolves the failing alliance first and the winning one inside that
 * callback, so both names exist before the text is formatted. The wonder's config entry supplies
 * the remaining argument.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/News/UINewsHeadGuildLairBreakControl.prefab")]
    public class UINewsHeadGuildLairBreakControl : INewsBigPrefab
    {
        GameObject mGoUIAllianceSymbolUnit;
        GARBEZOText mGARBEZOTextArenaName;
        GARBEZOText mGARBEZOTextName;
        GARBEZOText mGARBEZOTextTxt;
        GARBEZOImage mGARBEZOImageLair;
        #region 脚本工具生成的代码
        public UINewsHeadGuildLairBreakControl()
        {
        }
        public UINewsHeadGuildLairBreakControl(GameObject go)
        {
            this.GameObject = go;
        }
        private void OnAutoLoad()
        {
            mGoUIAllianceSymbolUnit = mGo.FindByFullPath("UIAllianceSymbolUnit");
            mGARBEZOTextArenaName = mGo.GetComponent<GARBEZOText>("ArenaName");
            mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("LairIcon/Lair/Name");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
            mGARBEZOImageLair = mGo.GetComponent<GARBEZOImage>("LairIcon/Lair");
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
            string winGuildId = dailyNewsInfo.content.GetValueOrDefault("win_guild_id", "");
            string failGuildId = dailyNewsInfo.content.GetValueOrDefault("fail_guild_id", "");
            string wonderId = dailyNewsInfo.content.GetValueOrDefault("wonder_id", "");
            string lagContinueDays = dailyNewsInfo.content.GetValueOrDefault("lag_continue_days", "");
            // All four values are required; any missing or empty one returns before Show.
            if (string.IsNullOrEmpty(failGuildId) || string.IsNullOrEmpty(winGuildId) || string.IsNullOrEmpty(wonderId) || string.IsNullOrEmpty(lagContinueDays))
                return;

            if (!IsActive)
                Show();

            // Both lookups target mGARBEZOTextArenaName. The winning guild's lookup is started
            // second, from inside this callback, and it alone receives mSymbolUnit, so the emblem
            // is filled for the winner.
            UIHelper.ShowUnionBasicCacheInfo(long.Parse(failGuildId), mGARBEZOTextArenaName, null, null, "", (cache) =>
            {
                string failGuildName = cache.ShowName;
                UIHelper.ShowUnionBasicCacheInfo(long.Parse(winGuildId), mGARBEZOTextArenaName, mSymbolUnit, null, "", (winCache) =>
                {
                    var wonder = GameCommon.Cfg.CUnitConfigWonder.I(int.Parse(wonderId));
                    // SetContent gets the raw wonder name, while the label gets it through
                    // LocalizationMgr.Get. The argument order in both calls is winner, wonder,
                    // loser, days.
                    SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() { winCache.ShowName, wonder?.Name, failGuildName, lagContinueDays });
                    mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], winCache.ShowName, 
                        LocalizationMgr.Get(wonder?.Name), failGuildName, lagContinueDays);
                });
            });
        }
    }
}
