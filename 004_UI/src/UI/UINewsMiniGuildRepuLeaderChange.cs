/*
 * Shows a news entry naming a leading guild, a lagging guild and a day count, from guild_id,
 * lag_guild_id and lag_continue_days. OnLoad resolves the widgets and wraps the emblem object in
 * an alliance symbol unit. BindData runs two chained guild lookups and formats the entry only
 * inside the innermost callback.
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
	[UINodeDescribe(typeof(UINewsMiniGuildRepuLeaderChange), "Assets/Res/UI/Prefab/News/UINewsMiniGuildRepuLeaderChange.prefab")]
	public class UINewsMiniGuildRepuLeaderChange : INewsMiniPrefab
	{
		#region AutoFields
		GameObject mGoUIAllianceSymbolUnit;
		GARBEZOText mGARBEZOTextTxt;
		#endregion
	
		#region Load
		public UINewsMiniGuildRepuLeaderChange() { }
		public UINewsMiniGuildRepuLeaderChange(GameObject go) { GameObject = go; }
        void OnAutoLoad()
        {
			mGoUIAllianceSymbolUnit = mGo.FindByFullPath("UIAllianceSymbolUnit");
			mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
		/// <summary>
		/// OnAutoLoad runs before AddSingle so the emblem object passed in is already assigned.
		/// </summary>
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
			var guildID = dailyNewsInfo.content.GetValueOrDefault("guild_id", "");
			var lagContinueDays = dailyNewsInfo.content.GetValueOrDefault("lag_continue_days", "");
			var lagGuildID = dailyNewsInfo.content.GetValueOrDefault("lag_guild_id", "");
			// Any absent key falls back to an empty string and returns here, before Show.
			if(string.IsNullOrEmpty(guildID) || string.IsNullOrEmpty(lagContinueDays) || string.IsNullOrEmpty(lagGuildID)) return;
			if(!IsActive) Show();
			// Only this first lookup gets mSymbolUnit. A non-numeric guild_id makes long.Parse
			// throw.
			UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildID), mGARBEZOTextTxt, mSymbolUnit, null, "", (cache) =>
			{
				var name = cache.ShowName;
				// Nesting keeps the order fixed: the lagging guild is fetched only after the
				// leading guild's name is known, so both are present for SetContent.
				UIHelper.ShowUnionBasicCacheInfo(long.Parse(lagGuildID), mGARBEZOTextTxt, null, null, "", (lagCache) =>
				{
					var lagName = lagCache.ShowName;
					SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){name, lagName, lagContinueDays});
					mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], name, lagName, lagContinueDays);
				});
			});
		}
		#endregion
	}
}
