/*
 * Shows a headline about an alliance, a wonder and a day count: BindData reads the guild id, the
 * day count and the wonder id, resolves the alliance together with its emblem, and in the callback
 * formats the config text with the name, the localized wonder name and the days.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    //控制巨兽荒野某地块连续控制x天及以上
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/News/UINewsHeadGuildLairControlContinue.prefab")]
    public class UINewsHeadGuildLairControlContinue : INewsBigPrefab
    {
        GameObject mGoUIAllianceSymbolUnit;
        GARBEZOText mGARBEZOTextArenaName;
        GARBEZOText mGARBEZOTextTxt;

        #region 脚本工具生成的代码
        public UINewsHeadGuildLairControlContinue()
        {
        }
        public UINewsHeadGuildLairControlContinue(GameObject go)
        {
            this.GameObject = go;
        }
        private void OnAutoLoad()
        {
            mGoUIAllianceSymbolUnit = mGo.FindByFullPath("UIAllianceSymbolUnit");
            mGARBEZOTextArenaName = mGo.GetComponent<GARBEZOText>("ArenaName");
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
            // The guild id is read from "win_guild_id", not "guild_id"; without that key the
            // method returns early.
            string guildId = dailyNewsInfo.content.GetValueOrDefault("win_guild_id", "");
            string continueDays = dailyNewsInfo.content.GetValueOrDefault("continue_days", "");
            string wonderId = dailyNewsInfo.content.GetValueOrDefault("wonder_id", "");
            // All three values are required before the widget is shown.
            if (string.IsNullOrEmpty(guildId) || string.IsNullOrEmpty(continueDays) || string.IsNullOrEmpty(wonderId))
                return;

            if (!IsActive)
                Show();

            // The lookup fills the emblem and first writes the name into mGARBEZOTextTxt; the headline
            // then replaces it.
            UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildId), mGARBEZOTextTxt, mSymbolUnit, null, "", (cache) =>
            {
                string name = cache.ShowName;
                // The wonder id is parsed only inside the callback; a null config entry leaves the
                // wonder argument null.
                var wonder = GameCommon.Cfg.CUnitConfigWonder.I(int.Parse(wonderId));
                // SetContent gets the wonder name unlocalized, while the label below gets
                // LocalizationMgr.Get of it.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() { name, wonder?.Name, continueDays});
                mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], name,
                    LocalizationMgr.Get(wonder?.Name), continueDays);
            });
        }
    }
}
