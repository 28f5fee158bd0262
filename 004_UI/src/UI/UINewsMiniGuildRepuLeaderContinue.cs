/*
 * Shows a news entry naming one guild and a day count, from guild_id and continue_days. OnLoad
 * wires the widgets, and BindData performs a single guild lookup with the symbol unit and then
 * writes the formatted text.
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
	[UINodeDescribe(typeof(UINewsMiniGuildRepuLeaderContinue), "Assets/Res/UI/Prefab/News/UINewsMiniGuildRepuLeaderContinue.prefab")]
	public class UINewsMiniGuildRepuLeaderContinue : INewsMiniPrefab
	{
		#region AutoFields
		GameObject mGoUIAllianceSymbolUnit;
		GARBEZOText mGARBEZOTextTxt;
		#endregion
	
		#region Load
		public UINewsMiniGuildRepuLeaderContinue() { }
		public UINewsMiniGuildRepuLeaderContinue(GameObject go) { GameObject = go; }
        void OnAutoLoad()
        {
			mGoUIAllianceSymbolUnit = mGo.FindByFullPath("UIAllianceSymbolUnit");
			mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
		/// <summary>
		/// The emblem object found by OnAutoLoad is what AddSingle wraps, hence the order.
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
			// Either key missing returns early, leaving the entry as it was.
			if(string.IsNullOrEmpty(guildID) || string.IsNullOrEmpty(continueDays)) return;
			if(!IsActive) Show();
			UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildID), mGARBEZOTextTxt, mSymbolUnit, null, "", (cache) =>
			{
				// The name comes from the text component's current content when the callback runs,
				// not from cache.ShowName. The formatted result is then written back into that
				// component.
				var name = mGARBEZOTextTxt.text;
				SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){name, continueDays});
				mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], name, continueDays);
			});
		}
		#endregion
	}
}
