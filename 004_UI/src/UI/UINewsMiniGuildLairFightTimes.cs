/*
 * Shows a news entry reporting how many battles were fought over a wonder and which guild won,
 * from win_guild_id, battle_count and wonder_id. OnLoad finds the lair image, name labels and
 * text, and wraps the emblem object. BindData performs one guild lookup and then formats the entry
 * with the wonder name first.
 */
using alteria;
using GameCommon.Cfg;
using System.Collections.Generic;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;

namespace UI
{
	[UINodeDescribe(typeof(UINewsMiniGuildLairFightTimes), "Assets/Res/UI/Prefab/News/UINewsMiniGuildLairFightTimes.prefab")]
	public class UINewsMiniGuildLairFightTimes : INewsMiniPrefab
	{
		#region AutoFields
		GameObject mGoUIAllianceSymbolUnit;
		GARBEZOImage mGARBEZOImageLair;
		GARBEZOText mGARBEZOTextName;
		GARBEZOText mGARBEZOTextArenaName;
		GARBEZOText mGARBEZOTextTxt;
		#endregion

		#region Load
		public UINewsMiniGuildLairFightTimes() { }
		public UINewsMiniGuildLairFightTimes(GameObject go) { GameObject = go; }
        void OnAutoLoad()
        {
			mGoUIAllianceSymbolUnit = mGo.FindByFullPath("UIAllianceSymbolUnit");
			mGARBEZOImageLair = mGo.GetComponent<GARBEZOImage>("LairIcon/Lair");
			mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("LairIcon/Lair/Name");
			mGARBEZOTextArenaName = mGo.GetComponent<GARBEZOText>("ArenaName");
			mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
		/// <summary>
		/// OnAutoLoad has to set the emblem object before AddSingle wraps it.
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
			var battleCount = dailyNewsInfo.content.GetValueOrDefault("battle_count", "");
			var wonderId = dailyNewsInfo.content.GetValueOrDefault("wonder_id", "");
			// The entry stays untouched unless all three keys hold non-empty values.
			if(string.IsNullOrEmpty(battleCount) || string.IsNullOrEmpty(winGuildId) || string.IsNullOrEmpty(wonderId)) return;
			if(!IsActive) Show();
			// The lookup is given ArenaName and mSymbolUnit. long.Parse throws on a non-numeric
			// winner id.
			UIHelper.ShowUnionBasicCacheInfo(long.Parse(winGuildId), mGARBEZOTextArenaName, mSymbolUnit, null, "", (cache) =>
			{
				var config = CUnitConfigWonder.I(int.Parse(wonderId));
				// Argument order here is wonder, battle count, guild. SetContent takes the raw
				// config name, and the text takes its LocalizationMgr.Get form. A null config from
				// CUnitConfigWonder.I gives a null name.
				SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){config?.Name, battleCount, cache.ShowName});
				mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], LocalizationMgr.Get(config?.Name), battleCount, cache.ShowName);
			});
		}
		#endregion
	}
}
