/*
 * Renders a news entry that names one player (user_id) together with a total read from
 * total_exploration_chnl. OnLoad finds the avatar and text nodes, wraps the avatar in a
 * UIPlayerAvatar widget, and then runs OnNewsAutoLoad. BindData checks both keys before showing
 * the node, parses them to long, and asks UIHelper for the player's cache. The callback fills the
 * CNewsText template for cfgId with the rank name and the formatted total.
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
	/// UI_News_HeadPlayer_RouteSumLevel类
	/// </summary>
	[UINodeDescribe(t:null, p:"Assets/Res/UI/Prefab/News/UINewsHeadPlayerRouteSumLevel.prefab")]
	public class UINewsHeadPlayerRouteSumLevel : INewsBigPrefab
	{
		#region Component

		/// <summary>
		/// Set by OnAutoLoad from Bg/PlayerAvatarRoot/UIPlayerAvatar and read once by OnLoad.
		/// </summary>
		private GameObject mGoUIPlayerAvatar;
		private GARBEZOText mGARBEZOTextTxt;
		#endregion

		#region Life

		public UINewsHeadPlayerRouteSumLevel()
		{
		}

		public UINewsHeadPlayerRouteSumLevel(GameObject go) : base()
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
			// Has to run before AddSingle, which reads mGoUIPlayerAvatar.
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
			string totalExplorationChnl = dailyNewsInfo.content.GetValueOrDefault("total_exploration_chnl");

			// The check runs before Show, so this call never makes an incomplete entry visible.
			if (string.IsNullOrEmpty(playerId) || string.IsNullOrEmpty(totalExplorationChnl))
			{
				return;
			}

			if (!IsActive)
			{
				Show();
			}
				
			long longUserId		 			= long.Parse(playerId);
			// For example, "2500" becomes 2500L. Text that is not a whole number makes long.Parse
			// throw.
			long longTotalExplorationChnl 	= long.Parse(totalExplorationChnl);

			UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(longUserId, mGARBEZOTextTxt, avatarHead: mPlayerAvatar, onGetCacheCallback: (cache) => {
				var cur_player_name = cache.ShowRankName;
				// The name and the formatted total reach SetContent and LocalizationMgr.Format in
				// the same order, and only after UIHelper calls back.
				SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new System.Collections.Generic.List<string>() { cur_player_name, UIHelper.ThreeDigitsCommaSeparated(longTotalExplorationChnl) });
				mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], cur_player_name, UIHelper.ThreeDigitsCommaSeparated(longTotalExplorationChnl));

			});
		}
		#endregion
	}
}
