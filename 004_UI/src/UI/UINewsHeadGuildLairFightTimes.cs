/*
 * Fills a big news headline about fights at a lair. BindData reads a winning alliance id, a battle
 * count and a wonder id from the news content. It then asks UIHelper to show that alliance's name
 * and emblem, and builds the headline from a config text template once the alliance data arrives.
 * OnLoad has to run first, because it resolves the child objects and registers the emblem widget
 * in mSymbolUnit, which BindData passes to the helper.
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
    [UINodeDescribe(type = typeof(UINewsHeadGuildLairFightTimes), path = "Assets/Res/UI/Prefab/News/UINewsHeadGuildLairFightTimes.prefab")]
    public class UINewsHeadGuildLairFightTimes : INewsBigPrefab
    {
        private GameObject mGoUIAllianceSymbolUnit;
        private GARBEZOText mGARBEZOTextArenaName;
        private GARBEZOText mGARBEZOTextName;
        private GARBEZOImage mGARBEZOImageLair;
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadGuildLairFightTimes(){}
        public UINewsHeadGuildLairFightTimes(GameObject go) { GameObject = go; }

        private void OnAutoLoad()
        {
            mGoUIAllianceSymbolUnit = mGo.FindByFullPath("UIAllianceSymbolUnit");
            mGARBEZOTextArenaName = mGo.GetComponent<GARBEZOText>("ArenaName");
            mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("LairIcon/Lair/Name");
            mGARBEZOImageLair = mGo.GetComponent<GARBEZOImage>("LairIcon/Lair");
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
            // GetValueOrDefault turns a missing key into "", and the check below treats that the
            // same as an empty value.
            string guildId = dailyNewsInfo.content.GetValueOrDefault("win_guild_id", ""); //win_guild_id
            var battleCount = dailyNewsInfo.content.GetValueOrDefault("battle_count", ""); //battle_count
            var wonderId = dailyNewsInfo.content.GetValueOrDefault("wonder_id", ""); //wonder_id
            // All three values are required; if any is missing the method returns before Show, so
            // the panel is not made visible.
            if(string.IsNullOrEmpty(battleCount) || string.IsNullOrEmpty(guildId) || string.IsNullOrEmpty(wonderId))
                return;
        
            if(IsActive == false){
                Show();
            }
            
            // long.Parse and int.Parse throw on content that is not a whole number, such as "abc"
            // or "12.5".
            UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildId), mGARBEZOTextArenaName,  mSymbolUnit, null, "", (cache) =>
            {
                // Both SetContent and Format take the same argument order: wonder name, battle
                // count, alliance name. SetContent receives the raw Name value, while the text
                // line passes it through LocalizationMgr.Get. ?.Name yields null when no wonder
                // config is returned.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new(){ GameCommon.Cfg.CUnitConfigWonder.I(int.Parse(wonderId))?.Name, battleCount, cache.ShowName});
                mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], LocalizationMgr.Get(GameCommon.Cfg.CUnitConfigWonder.I(int.Parse(wonderId))?.Name), battleCount, cache.ShowName);
                
            }, false, false);
            
        }
    }
}
