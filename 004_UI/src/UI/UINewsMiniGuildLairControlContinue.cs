/*
 * Shows a news entry in which a guild has held a wonder for a number of days, using win_guild_id,
 * wonder_id and continue_days. OnLoad wires the arena name, text and emblem widgets. BindData
 * performs one guild lookup with the symbol unit, then resolves the wonder config and formats the
 * entry.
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
	[UINodeDescribe(typeof(UINewsMiniGuildLairControlContinue), "Assets/Res/UI/Prefab/News/UINewsMiniGuildLairControlContinue.prefab")]
	public class UINewsMiniGuildLairControlContinue : INewsMiniPrefab
	{
		#region AutoFields
		GameObject mGoUIAllianceSymbolUnit;
		GARBEZOText mGARBEZOTextArenaName;
		GARBEZOText mGARBEZOTextTxt;
		#endregion
	
		#region Load
		public UINewsMiniGuildLairControlContinue() { }
		public UINewsMiniGuildLairControlContinue(GameObject go) { GameObject = go; }
        void OnAutoLoad()
        {
			mGoUIAllianceSymbolUnit = mGo.FindByFullPath("UIAllianceSymbolUnit");
			mGARBEZOTextArenaName = mGo.GetComponent<GARBEZOText>("ArenaName");
			mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
		/// <summary>
		/// AddSingle depends on the emblem object that OnAutoLoad assigns, so the order is fixed.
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
			var winGuildId = dailyNewsInfo.content.GetValueOrDefault("win_guild_id", "");
			var continueDays = dailyNewsInfo.content.GetValueOrDefault("continue_days", "");
			var wonderId = dailyNewsInfo.content.GetValueOrDefault("wonder_id", "");
			// Any of the three keys missing ends the call before the entry is shown.
			if(string.IsNullOrEmpty(winGuildId) || string.IsNullOrEmpty(continueDays) || string.IsNullOrEmpty(wonderId)) return;
			if(!IsActive) Show();
			// Unlike the lair-break entry, this lookup is given txt rather than ArenaName.
			UIHelper.ShowUnionBasicCacheInfo(long.Parse(winGuildId), mGARBEZOTextTxt, mSymbolUnit, null, "", (cache) =>
			{
				var txt = cache.ShowName;
				// wonder_id must parse as an int or this throws. A null config makes config?.Name
				// null.
				var config = CUnitConfigWonder.I(int.Parse(wonderId));
				SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){txt, config?.Name, continueDays});
				// SetContent gets the raw config name, while the displayed text gets
				// LocalizationMgr.Get of it. The order is guild, wonder, days.
				mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], txt, LocalizationMgr.Get(config?.Name), continueDays);
			});
		}
		#endregion
	}
}
