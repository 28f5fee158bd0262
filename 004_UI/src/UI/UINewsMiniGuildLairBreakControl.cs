/*
 * Shows a news entry about a wonder changing hands. It reads a winning guild, a losing guild, a
 * wonder config id and a day count from win_guild_id, fail_guild_id, wonder_id and
 * lag_continue_days. OnLoad finds the lair, name and text widgets and wraps the emblem object.
 * BindData looks up the losing guild, then the winning guild inside that callback, and formats the
 * entry once both names and the wonder config are known.
 */
using System.Collections.Generic;
using alteria;
using GameCommon.Cfg;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;

namespace UI
{
	[UINodeDescribe(typeof(UINewsMiniGuildLairBreakControl), "Assets/Res/UI/Prefab/News/UINewsMiniGuildLairBreakControl.prefab")]
	public class UINewsMiniGuildLairBreakControl : INewsMiniPrefab
	{
		#region AutoFields
		GameObject mGoUIAllianceSymbolUnit;
		GARBEZOText mGARBEZOTextName;
		GARBEZOImage mGARBEZOImageLair;
		GARBEZOText mGARBEZOTextArenaName;
		GARBEZOText mGARBEZOTextTxt;
		#endregion
	
		#region Load
		public UINewsMiniGuildLairBreakControl() { }
		public UINewsMiniGuildLairBreakControl(GameObject go) { GameObject = go; }
        void OnAutoLoad()
        {
			mGoUIAllianceSymbolUnit = mGo.FindByFullPath("UIAllianceSymbolUnit");
			mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("LairIcon/Lair/Name");
			mGARBEZOImageLair = mGo.GetComponent<GARBEZOImage>("LairIcon/Lair");
			mGARBEZOTextArenaName = mGo.GetComponent<GARBEZOText>("ArenaName");
			mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
		protected override void OnLoad()
		{
			OnAutoLoad();
			mSymbolUnit = WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
            OnNewsAutoLoad();
        }
        #endregion
		
		#region BindData
		public override void BindData(DailyNewsInfo dailyNewsInfo)
		{
			var winGuildId = dailyNewsInfo.content.GetValueOrDefault("win_guild_id", "");
			var failGuildId = dailyNewsInfo.content.GetValueOrDefault("fail_guild_id", "");
			var wonderId = dailyNewsInfo.content.GetValueOrDefault("wonder_id", "");
			var lagContinueDays = dailyNewsInfo.content.GetValueOrDefault("lag_continue_days", "");
			// All four keys must be non-empty; any missing one returns before Show.
			if(string.IsNullOrEmpty(failGuildId) || string.IsNullOrEmpty(winGuildId) || string.IsNullOrEmpty(wonderId) || string.IsNullOrEmpty(lagContinueDays)) return;
			if(!IsActive) Show();
			// Both lookups are given ArenaName rather than txt. Only the winning guild's lookup
			// receives mSymbolUnit.
			UIHelper.ShowUnionBasicCacheInfo(long.Parse(failGuildId), mGARBEZOTextArenaName, null, null, "", (failCache) =>
			{
				var failGuildName = failCache.ShowName;
				UIHelper.ShowUnionBasicCacheInfo(long.Parse(winGuildId), mGARBEZOTextArenaName, mSymbolUnit, null, "",(winCache) =>
				{
					// int.Parse throws on a non-numeric wonder_id. If CUnitConfigWonder.I returns
					// null, config?.Name yields null instead of throwing.
					var config = CUnitConfigWonder.I(int.Parse(wonderId));
					SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){winCache.ShowName, config?.Name, failGuildName, lagContinueDays});
					// SetContent receives the wonder name as stored in the config, while the shown
					// text passes it through LocalizationMgr.Get. The order is winner, wonder,
					// loser, days.
					mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], winCache.ShowName, LocalizationMgr.Get(config?.Name), failGuildName, lagContinueDays);
				});
			});
		}
		#endregion
	}
}
