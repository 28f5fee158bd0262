/*
 * Renders a news entry that names one player (user_id) and a level read from
 * exploration_chnl_level. OnLoad resolves the avatar and text nodes, wraps the avatar in a
 * UIPlayerAvatar widget, and then calls OnNewsAutoLoad. BindData shows the node, checks and parses
 * the two keys, and passes the id to UIHelper.ShowPlayerBasicCacheInfo. That callback writes the
 * line built from the CNewsText template for cfgId.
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
	/// UI_News_HeadPlayer_RouteSpecialLevel类
	/// </summary>
	[UINodeDescribe(t:null, p:"Assets/Res/UI/Prefab/News/UINewsHeadPlayerRouteSpecialLevel.prefab")]
	public class UINewsHeadPlayerRouteSpecialLevel : INewsBigPrefab
	{
		#region Component

		/// <summary>
		/// Looked up by OnAutoLoad at Bg/PlayerAvatarRoot/UIPlayerAvatar and wrapped into
		/// mPlayerAvatar in OnLoad.
		/// </summary>
		private GameObject mGoUIPlayerAvatar;
		private GARBEZOText mGARBEZOTextTxt;
		#endregion

		#region Life

		public UINewsHeadPlayerRouteSpecialLevel()
		{
		}

		public UINewsHeadPlayerRouteSpecialLevel(GameObject go) : base()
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
			// The lookups must happen first, because AddSingle needs mGoUIPlayerAvatar.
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
			// Visibility is set before the keys are checked, so an incomplete entry still shows
			// the node.
			if (!IsActive)
			{
				Show();
			}

			string playerId 	 	= dailyNewsInfo.content.GetValueOrDefault("user_id", "");
			string explorationLevel = dailyNewsInfo.content.GetValueOrDefault("exploration_chnl_level");

			// No default is given for the level key. This check catches a missing key as well as
			// empty text.
			if (string.IsNullOrEmpty(playerId) || string.IsNullOrEmpty(explorationLevel))
			{
				return;
			}

			
				
			long longUserId		 			= long.Parse(playerId);
			// For example, "3" parses to 3L. The level is then used only as input to
			// ThreeDigitsCommaSeparated.
			long longExplorationChnlLevel 	= long.Parse(explorationLevel);

			UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(longUserId, mGARBEZOTextTxt, avatarHead: mPlayerAvatar, onGetCacheCallback: (cache) =>
			{
				var cur_player_name = cache.ShowRankName;

				// The text is written only when UIHelper invokes this callback, with the rank name
				// first and the formatted level second.
				SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new System.Collections.Generic.List<string>() { cur_player_name, UIHelper.ThreeDigitsCommaSeparated(longExplorationChnlLevel) });
				mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], cur_player_name, UIHelper.ThreeDigitsCommaSeparated(longExplorationChnlLevel));

			});
		}
		#endregion
	}
}
