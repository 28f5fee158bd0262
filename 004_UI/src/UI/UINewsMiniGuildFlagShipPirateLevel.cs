/*
 * Shows a news entry pairing a guild, from guild_id, with a number read from pirate_level in the
 * item's content. OnLoad wires the widgets. BindData fills SetContent and the text from the guild
 * name returned by UIHelper.ShowUnionBasicCacheInfo.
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
	[UINodeDescribe(typeof(UINewsMiniGuildFlagShipPirateLevel), "Assets/Res/UI/Prefab/News/UINewsMiniGuildFlagShipPirateLevel.prefab")]
	public class UINewsMiniGuildFlagShipPirateLevel : INewsMiniPrefab
	{
		#region AutoFields
		GameObject mGoUIAllianceSymbolUnit;
		GARBEZOText mGARBEZOTextTxt;
		#endregion
	
		#region Load
		public UINewsMiniGuildFlagShipPirateLevel() { }
		public UINewsMiniGuildFlagShipPirateLevel(GameObject go) { GameObject = go; }
        void OnAutoLoad()
        {
			mGoUIAllianceSymbolUnit = mGo.FindByFullPath("UIAllianceSymbolUnit");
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
			var guildID = dailyNewsInfo.content.GetValueOrDefault("guild_id", "");
			var pirateLevel = dailyNewsInfo.content.GetValueOrDefault("pirate_level", "");
			// Both keys must be non-empty; otherwise the method returns before the entry is shown.
			if(string.IsNullOrEmpty(guildID) || string.IsNullOrEmpty(pirateLevel)) return;
			if(!IsActive) Show();
			// Null goes where the sibling entries pass mSymbolUnit, so this lookup is handed no
			// emblem widget.
			UIHelper.ShowUnionBasicCacheInfo(long.Parse(guildID), mGARBEZOTextTxt, null, null, "", (cache) =>
			{
				var name = cache.ShowName;
				// pirate_level is parsed as a long, so a non-numeric value throws inside the
				// callback. It is parsed and run through ThreeDigitsCommaSeparated twice: once for
				// SetContent and again for the displayed text.
				SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){name, UIHelper.ThreeDigitsCommaSeparated(long.Parse(pirateLevel))});
				mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], name, UIHelper.ThreeDigitsCommaSeparated(long.Parse(pirateLevel)));
			});
		}
		#endregion
	}
}
