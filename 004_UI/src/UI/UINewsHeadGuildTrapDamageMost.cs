/*
 * Shows a big news headline naming the alliance that dealt the most trap damage. BindData needs a
 * guild id and a damage total. It starts a UIHelper lookup that fills the emblem widget, and
 * inside the callback it fills the headline template with the alliance name and the damage figure
 * passed through UIHelper.ThreeDigitsCommaSeparated.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using GARBEZO.Localization;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UI
{
    [UINodeDescribe(type = typeof(UINewsHeadGuildTrapDamageMost), path = "Assets/Res/UI/Prefab/News/UINewsHeadGuildTrapDamageMost.prefab")]
    public class UINewsHeadGuildTrapDamageMost : INewsBigPrefab
    {
        private GameObject mGoUIAllianceSymbolUnit;
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadGuildTrapDamageMost(){}
        public UINewsHeadGuildTrapDamageMost(GameObject go) { GameObject = go; }

        private void OnAutoLoad()
        {
            mGoUIAllianceSymbolUnit = mGo.FindByFullPath("Bg/UIAllianceSymbolUnit");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            //控件加载
            mSymbolUnit = (UIAllianceSymbolUnit)WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            string guildId = dailyNewsInfo.content.GetValueOrDefault("guild_id", ""); //guild_id
            var totalTrapDamage = dailyNewsInfo.content.GetValueOrDefault("totalTrapDamage", ""); //totalTrapDamage
            // A missing key reads as "" and causes a return before Show.
            if(string.IsNullOrEmpty(guildId) || string.IsNullOrEmpty(totalTrapDamage))
                return;
        
            if(IsActive == false){
                Show();
            }
            
            UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildId), mGARBEZOTextTxt,  mSymbolUnit, null, "", (cache) =>
            {
                var guildName = cache.ShowName;
                // The damage string is parsed separately on this line and the next. For example,
                // "1234567" becomes 1234567L. A value beyond long's range, or one already
                // containing separators, makes long.Parse throw.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new(){ guildName, UIHelper.ThreeDigitsCommaSeparated(long.Parse(totalTrapDamage))});
                mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], guildName, UIHelper.ThreeDigitsCommaSeparated(long.Parse(totalTrapDamage)));
                
            }, false, false);
            
        }
    }
}
