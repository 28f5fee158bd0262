/*
 * Shows a daily-news entry naming a leading guild, a lagging guild and a day count, read from the
 * item's content under guild_id, lag_guild_id and lag_continue_days. OnLoad resolves the child
 * widgets and wraps the emblem object in an alliance symbol unit. BindData then looks up both
 * guilds one after the other through UIHelper.ShowUnionBasicCacheInfo and fills the entry only
 * once both callbacks have run.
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
	[UINodeDescribe(typeof(UINewsMiniGuildFlagShipLeaderChange), "Assets/Res/UI/Prefab/News/UINewsMiniGuildFlagShipLeaderChange.prefab")]
	public class UINewsMiniGuildFlagShipLeaderChange : INewsMiniPrefab
	{
		#region AutoFields
		GameObject mGoUIAllianceSymbolUnit;
		GARBEZOText mGARBEZOTextTxt;
		#endregion
	
		#region Load
		public UINewsMiniGuildFlagShipLeaderChange() { }
		public UINewsMiniGuildFlagShipLeaderChange(GameObject go) { GameObject = go; }
        void OnAutoLoad()
        {
			mGoUIAllianceSymbolUnit = mGo.FindByFullPath("UIAllianceSymbolUnit");
			mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
		/// <summary>
		/// OnAutoLoad must run first, because AddSingle is handed the emblem object that OnAutoLoad
		/// finds and would otherwise get null.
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
			// A missing key comes back as an empty string, so any absent value returns here before
			// Show, leaving the entry's visibility unchanged.
			if(string.IsNullOrEmpty(guildID) || string.IsNullOrEmpty(lagContinueDays) || string.IsNullOrEmpty(lagGuildID)) return;
			if(!IsActive) Show();
			// long.Parse throws on a guild id that is not a whole number. Only this first lookup
			// receives mSymbolUnit.
			UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildID), mGARBEZOTextTxt, mSymbolUnit, null, "", (cache) =>
			{
				var name = cache.ShowName;
				// The second lookup starts inside the first callback, so the leading name is
				// already in hand when the lagging name arrives. The arguments go in the order
				// leader, lagging guild, days.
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
