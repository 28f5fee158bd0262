/*
 * Shows a big news headline in which one alliance took the lead from another. The first UIHelper
 * lookup resolves the leading alliance and fills its emblem. Only inside that lookup's callback
 * does a second lookup resolve the displaced alliance. Because of this nesting, the headline is
 * formatted only after both names are known.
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
    [UINodeDescribe(type = typeof(UINewsHeadGuildRepuLeaderChange), path = "Assets/Res/UI/Prefab/News/UINewsHeadGuildRepuLeaderChange.prefab")]
    public class UINewsHeadGuildRepuLeaderChange : INewsBigPrefab
    {
        private GameObject mGoUIAllianceSymbolUnit;
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadGuildRepuLeaderChange(){}
        public UINewsHeadGuildRepuLeaderChange(GameObject go) { GameObject = go; }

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
            var lagContinueDays = dailyNewsInfo.content.GetValueOrDefault("lag_continue_days", ""); //lag_continue_days
            var lagGuildId = dailyNewsInfo.content.GetValueOrDefault("lag_guild_id", ""); //lag_guild_id
            // If any of the three keys is missing or empty, the method returns before Show and no
            // lookup starts.
            if(string.IsNullOrEmpty(guildId) || string.IsNullOrEmpty(lagContinueDays) || string.IsNullOrEmpty(lagGuildId))
                return;
        
            if(IsActive == false){
                Show();
            }
            
            UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildId), mGARBEZOTextTxt,  mSymbolUnit, null, "", (cache) =>
            {
                var guildName = cache.ShowName;
                // This call passes null where the first call passed mSymbolUnit, so only the
                // leading alliance's lookup is given the emblem widget.
                UIHelper.ShowUnionBasicCacheInfo(long.Parse(lagGuildId), mGARBEZOTextTxt,  null, null, "", (lagCache) =>
                {
                    var lagGuildName = lagCache.ShowName;
                    // The argument order is leader name, displaced alliance name, then
                    // lag_continue_days exactly as received, for example "3"; both SetContent and
                    // the text below use this order.
                    SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new(){ guildName, lagGuildName, lagContinueDays});
                    mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], guildName, lagGuildName, lagContinueDays);
                
                }, false, false);
                
                
            }, false, false);
            
        }
    }
}
