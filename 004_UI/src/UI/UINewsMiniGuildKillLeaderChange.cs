/*
 * Shows a news entry that names the guild now in front, the guild behind it, and a day count, from
 * guild_id, lag_guild_id and lag_continue_days. OnLoad finds the text and emblem objects and wraps
 * the emblem in an alliance symbol unit. BindData chains two guild lookups and formats the entry
 * from both names.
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
	[UINodeDescribe(typeof(UINewsMiniGuildKillLeaderChange), "Assets/Res/UI/Prefab/News/UINewsMiniGuildKillLeaderChange.prefab")]
	public class UINewsMiniGuildKillLeaderChange : INewsMiniPrefab
	{
		#region AutoFields
		GameObject mGoUIAllianceSymbolUnit;
		GARBEZOText mGARBEZOTextTxt;
		#endregion
	
		#region Load
		public UINewsMiniGuildKillLeaderChange() { }
		public UINewsMiniGuildKillLeaderChange(GameObject go) { GameObject = go; }
        void OnAutoLoad()
        {
			mGoUIAllianceSymbolUnit = mGo.FindByFullPath("UIAllianceSymbolUnit");
			mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
		/// <summary>
		/// The order matters: AddSingle needs the emblem object that OnAutoLoad assigns.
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
			// All three keys must be present. An empty default from GetValueOrDefault ends the
			// call here.
			if(string.IsNullOrEmpty(guildID) || string.IsNullOrEmpty(lagContinueDays) || string.IsNullOrEmpty(lagGuildID)) return;
			if(!IsActive) Show();
			// Only the leading guild's lookup is given mSymbolUnit. Both ids go through
			// long.Parse, which throws on a non-numeric value.
			UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildID), mGARBEZOTextTxt, mSymbolUnit, null, "", (cache) =>
			{
				var name = cache.ShowName;
				// This nested lookup runs only after the first callback, so both names exist when
				// SetContent and the text are written.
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
