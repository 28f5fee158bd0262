/*
 * Shows a news entry naming one guild and a day count, from guild_id and continue_days. OnLoad
 * wires the widgets, and BindData performs a single guild lookup with the symbol unit before
 * writing the formatted text.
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
	[UINodeDescribe(typeof(UINewsMiniGuildKillLeaderContinue), "Assets/Res/UI/Prefab/News/UINewsMiniGuildKillLeaderContinue.prefab")]
	public class UINewsMiniGuildKillLeaderContinue : INewsMiniPrefab
	{
		#region AutoFields
		GameObject mGoUIAllianceSymbolUnit;
		GARBEZOText mGARBEZOTextTxt;
		#endregion
	
		#region Load
		public UINewsMiniGuildKillLeaderContinue() { }
		public UINewsMiniGuildKillLeaderContinue(GameObject go) { GameObject = go; }
        void OnAutoLoad()
        {
			mGoUIAllianceSymbolUnit = mGo.FindByFullPath("UIAllianceSymbolUnit");
			mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
		/// <summary>
		/// OnAutoLoad fills the emblem object before AddSingle wraps it.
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
			// A missing key returns early, before Show.
			if(string.IsNullOrEmpty(guildID) || string.IsNullOrEmpty(continueDays)) return;
			if(!IsActive) Show();
			UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildID), mGARBEZOTextTxt, mSymbolUnit, null, "", (cache) =>
			{
				// The first argument is whatever the text component holds when the callback runs,
				// rather than cache.ShowName as in the sibling entries. The formatted string then
				// overwrites that same component.
				var txt = mGARBEZOTextTxt.text;
				SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){txt, continueDays});
				mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], txt, continueDays);
			});
		}
		#endregion
	}
}
