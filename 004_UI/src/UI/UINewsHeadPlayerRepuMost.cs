/*
 * Renders a news entry that names one player (user_id) together with a prosperity value. After
 * OnLoad wires the avatar and text nodes, BindData checks both keys and shows the node. It then
 * parses the id and the value to long and lets UIHelper look up the player's cache. The callback
 * fills the CNewsText template with the rank name and the formatted value.
 */
using System.Collections.Generic;
using GameCommon;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	/// <summary>
	/// UI_News_HeadPlayer_RepuMost类
	/// </summary>
	[UINodeDescribe(t:null, p:"Assets/Res/UI/Prefab/News/UINewsHeadPlayerRepuMost.prefab")]
	public class UINewsHeadPlayerRepuMost : INewsBigPrefab
	{
		#region Component

		/// <summary>
		/// Set by OnAutoLoad from Bg/PlayerAvatarRoot/UIPlayerAvatar and wrapped into mPlayerAvatar
		/// in OnLoad.
		/// </summary>
		private GameObject mGoUIPlayerAvatar;
		private GARBEZOText mGARBEZOTextTxt;
		#endregion

		#region Life

		public UINewsHeadPlayerRepuMost()
		{
		}

		public UINewsHeadPlayerRepuMost(GameObject go) : base()
		{
			GameObject = go;
		}

		#endregion

		#region Load
		private void OnAutoLoad()
		{
			mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
			mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
		}
		protected override void OnLoad()
		{
			OnAutoLoad();

			mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
			OnNewsAutoLoad();
		}
		#endregion
		#region Bind
		/// <summary>
		/// 绑定到数据
		/// </summary>
		/// <param name="dailyNewsInfo">Daily news info.</param>
		public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
		{
			string playerId 	 	= dailyNewsInfo.content.GetValueOrDefault("user_id", "");
			// No default is passed here. The IsNullOrEmpty check below catches a missing key as
			// well as an empty value.
			string prosperity 		= dailyNewsInfo.content.GetValueOrDefault("prosperity");

			if (string.IsNullOrEmpty(playerId) || string.IsNullOrEmpty(prosperity))
			{
				return;
			}

			// Show is reached only when both keys have text.
			if (!IsActive)
			{
				Show();
			}
				
			long longUserId		 = long.Parse(playerId);
			// The parsed value is used only as input to UIHelper.ThreeDigitsCommaSeparated. Text
			// such as "1.5" makes long.Parse throw.
			long longRepuValue 	 = long.Parse(prosperity);

			UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(longUserId, mGARBEZOTextTxt, avatarHead: mPlayerAvatar, onGetCacheCallback: (cache) => {
				// ThreeDigitsCommaSeparated is called twice with the same input, once for
				// SetContent and once for Format, so both receive the same text.
				SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new System.Collections.Generic.List<string>() { cache.ShowRankName, UIHelper.ThreeDigitsCommaSeparated(longRepuValue) });
				mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], cache.ShowRankName, UIHelper.ThreeDigitsCommaSeparated(longRepuValue));

			});
		}
		#endregion
	}
}
