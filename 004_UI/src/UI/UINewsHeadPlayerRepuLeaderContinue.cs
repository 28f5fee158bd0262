/*
 * Renders a news entry that names one player (user_id) with a count of continuing days
 * (continue_days). OnLoad wires the avatar and text nodes and wraps the avatar in a UIPlayerAvatar
 * widget before the shared news setup. BindData checks both keys, shows the node, and passes the
 * player id to UIHelper. The UIHelper cache callback writes the formatted line.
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
	/// UI_News_HeadPlayer_RepuLeaderContinue类
	/// </summary>
	[UINodeDescribe(t:null, p:"Assets/Res/UI/Prefab/News/UINewsHeadPlayerRepuLeaderContinue.prefab")]
	public class UINewsHeadPlayerRepuLeaderContinue : INewsBigPrefab
	{
		#region Component

		/// <summary>
		/// Found by OnAutoLoad at Bg/PlayerAvatarRoot/UIPlayerAvatar. OnLoad hands it to
		/// WidgetContainer.AddSingle.
		/// </summary>
		private GameObject mGoUIPlayerAvatar;
		private GARBEZOText mGARBEZOTextTxt;
		#endregion

		#region Life

		public UINewsHeadPlayerRepuLeaderContinue()
		{
		}

		public UINewsHeadPlayerRepuLeaderContinue(GameObject go) : base()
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
			// The lookups must come before AddSingle, which needs mGoUIPlayerAvatar already set.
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
			string continueDays 	= dailyNewsInfo.content.GetValueOrDefault("continue_days", "");

			// The keys are checked before Show, so an incomplete entry leaves the node's
			// visibility as it was.
			if (string.IsNullOrEmpty(playerId) || string.IsNullOrEmpty(continueDays))
			{
				return;
			}

			if (!IsActive)
			{
				Show();
			}
				
			// Only the player id is parsed. continueDays goes into the text as the raw string from
			// content.
			UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(long.Parse(playerId), mGARBEZOTextTxt, avatarHead: mPlayerAvatar, onGetCacheCallback: (cache) => {
				var cur_player_name = cache.ShowRankName;
				// SetContent and LocalizationMgr.Format get the same template and the same two
				// arguments in the same order.
				SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new System.Collections.Generic.List<string>() { cur_player_name, continueDays });
				mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], cur_player_name, continueDays);

			});

			
		}
		#endregion
	}
}
