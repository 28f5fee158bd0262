/*
 * Shows a news entry naming one guild and a day count, taken from guild_id and continue_days in
 * the item's content. OnLoad wires the text and the alliance symbol widget. BindData shows the
 * entry, asks UIHelper.ShowUnionBasicCacheInfo for the guild, and fills both SetContent and the
 * text from the returned name.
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
	[UINodeDescribe(typeof(UINewsMiniGuildFlagShipLeaderContinue), "Assets/Res/UI/Prefab/News/UINewsMiniGuildFlagShipLeaderContinue.prefab")]
	public class UINewsMiniGuildFlagShipLeaderContinue : INewsMiniPrefab
	{
		#region AutoFields
		GameObject mGoUIAllianceSymbolUnit;
		GARBEZOText mGARBEZOTextTxt;
		#endregion
	
		#region Load
		public UINewsMiniGuildFlagShipLeaderContinue() { }
		public UINewsMiniGuildFlagShipLeaderContinue(GameObject go) { GameObject = go; }
        void OnAutoLoad()
        {
			mGoUIAllianceSymbolUnit = mGo.FindByFullPath("UIAllianceSymbolUnit");
			mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
		/// <summary>
		/// The emblem object must be found before AddSingle wraps it, so OnAutoLoad comes first.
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
			var continueDays = dailyNewsInfo.content.GetValueOrDefault("continue_days", "");
			// If either key is missing, its empty default triggers an early return before Show is
			// called.
			if(string.IsNullOrEmpty(guildID) || string.IsNullOrEmpty(continueDays)) return;
			if(!IsActive) Show();
			// guild_id goes through long.Parse and throws if it is not numeric. continue_days is
			// passed on as the raw string.
			UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildID), mGARBEZOTextTxt, mSymbolUnit, null, "", (cache) =>
			{
				var name = cache.ShowName;
				SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){name, continueDays});
				mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], name, continueDays);
			});
		}
		#endregion
	}
}
