/*
 * Shows a big news headline about an alliance keeping its lead for a number of days. BindData
 * needs a guild id and a day count from the news content. It shows the panel, starts a UIHelper
 * lookup that fills the emblem widget registered in OnLoad, and builds the headline from the
 * config template inside the lookup's callback.
 */
using Cysharp.Threading.Tasks;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using GARBEZO.Localization;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UI
{
    [UINodeDescribe(type = typeof(UINewsHeadGuildRepuLeaderContinue), path = "Assets/Res/UI/Prefab/News/UINewsHeadGuildRepuLeaderContinue.prefab")]
    public class UINewsHeadGuildRepuLeaderContinue : INewsBigPrefab
    {
        private GameObject mGoUIAllianceSymbolUnit;
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadGuildRepuLeaderContinue(){}
        public UINewsHeadGuildRepuLeaderContinue(GameObject go) { GameObject = go; }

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
            var continueDays = dailyNewsInfo.content.GetValueOrDefault("continue_days", ""); //continue_days
            // Either value missing means an early return, so Show is not called and the previous
            // content stays.
            if(string.IsNullOrEmpty(guildId) || string.IsNullOrEmpty(continueDays))
                return;
        
            if(IsActive == false){
                Show();
            }
            
            // The helper writes the alliance name into mGARBEZOTextTxt before the callback runs.
            UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildId), mGARBEZOTextTxt,  mSymbolUnit, null, "", (cache) =>
            {
                // Unlike the sibling panels, this one reads the name back from the text component
                // instead of cache.ShowName. The read has to happen before the Format line below
                // overwrites the text.
                var guildName = mGARBEZOTextTxt.text;
                // The argument order is alliance name, then continue_days as a raw string.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new(){ guildName, continueDays});
                mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], guildName, continueDays);
                
            }, false, false);
            
        }
    }
}
