/*
 * Shows a mini news card about an alliance's trap damage. BindData reads an alliance id and a
 * damage total from the news content and returns early if either is empty. Otherwise it makes the
 * card visible and asks UIHelper for the alliance's cached info. The callback fills the text from
 * the localized template picked by the news config id. OnLoad must run before BindData because it
 * creates the symbol widget that the helper receives.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 数据字段定义:
    /// guild_id          : 盟主
    /// totalTrapDamage    : 本周战争总伤害
    /// </summary>
    [UINodeDescribe(typeof(UINewsMiniGuildTrapDamageMost), assetPath: "Assets/Res/UI/Prefab/News/UINewsMiniGuildTrapDamageMost.prefab")]
    public class UINewsMiniGuildTrapDamageMost : INewsMiniPrefab
    {
        /// <summary>
        /// Node looked up by name directly under the card root; OnLoad wraps it as the alliance
        /// symbol widget.
        /// </summary>
        private GameObject mGoUIAllianceSymbolUnit;
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniGuildTrapDamageMost(){}
        public UINewsMiniGuildTrapDamageMost(GameObject go){ GameObject = go; }
        private void OnAutoLoad() {
            mGoUIAllianceSymbolUnit = mGo.FindByFullPath("UIAllianceSymbolUnit");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
        /// <summary>
        /// The lookup has to come first because AddSingle wraps the node it found. The wrapped
        /// widget goes into the inherited mSymbolUnit, which BindData hands to UIHelper.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mSymbolUnit = (UIAllianceSymbolUnit) WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            var content = dailyNewsInfo.content;
            var guildId = content.GetValueOrDefault("guild_id", "");
            var totalTrapDamage = content.GetValueOrDefault("totalTrapDamage", "");
            // Both fields are checked before Show, so an incomplete news item leaves an inactive
            // card hidden. Only emptiness is tested, and long.Parse throws on text that is not a
            // whole number.
            if (string.IsNullOrEmpty(guildId) || string.IsNullOrEmpty(totalTrapDamage))
            {
                return;
            }
            
            if (!this.IsActive)
            {
                Show();
            }
            
            // The fourth argument is passed as null. The callback receives the alliance cache, and
            // its ShowName becomes the first template argument. The parsed total, for example
            // "1500" giving 1500, goes through ThreeDigitsCommaSeparated and becomes the second.
            UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildId), mGARBEZOTextTxt, mSymbolUnit, null, onGetCacheCallback:(cache) =>
            {
                var leaderName = cache.ShowName;
                SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){ leaderName, UIHelper.ThreeDigitsCommaSeparated(long.Parse(totalTrapDamage))});
                mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], leaderName, UIHelper.ThreeDigitsCommaSeparated(long.Parse(totalTrapDamage)));
            });
        }

    }
}
