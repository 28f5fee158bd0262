/*
 * Renders a news entry that names one player (user_id) next to a second player (lag_user_id) and a
 * day count (lag_continue_days). OnLoad finds the avatar and text nodes in the prefab, wraps the
 * avatar in a UIPlayerAvatar widget, and then runs the shared news setup. BindData shows the node
 * and starts an asynchronous fill. The fill first awaits the second player's cache entry to get a
 * name, then has UIHelper load the first player's cache. Only that callback writes the formatted
 * line.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	/// <summary>
	/// UI_News_HeadPlayer_RepuLeaderChange类
	/// </summary>
	[UINodeDescribe(t:null, p:"Assets/Res/UI/Prefab/News/UINewsHeadPlayerRepuLeaderChange.prefab")]
	public class UINewsHeadPlayerRepuLeaderChange : INewsBigPrefab
	{
		#region Component

		/// <summary>
		/// Set by OnAutoLoad from Bg/PlayerAvatarRoot/UIPlayerAvatar and used only by OnLoad to
		/// create mPlayerAvatar.
		/// </summary>
		private GameObject mGoUIPlayerAvatar;
		private GARBEZOText mGARBEZOTextTxt;
		#endregion

		#region Life

		public UINewsHeadPlayerRepuLeaderChange()
		{
		}

		public UINewsHeadPlayerRepuLeaderChange(GameObject go) : base()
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
			// The node lookups must run first, because AddSingle reads mGoUIPlayerAvatar.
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
			if (!IsActive)
			{
				Show();
			}
			// Forget starts the task without awaiting it, so BindData returns before any text is
			// written.
			UpdatePlayerInfoAsync(dailyNewsInfo).Forget();
		}

		private async UniTaskVoid UpdatePlayerInfoAsync(alteria.DailyNewsInfo dailyNewsInfo)
		{
			string playerId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
			string otherPlayerId = dailyNewsInfo.content.GetValueOrDefault("lag_user_id", "");
			string lagContinueDays = dailyNewsInfo.content.GetValueOrDefault("lag_continue_days", "");

			// By this point Show has already run, so an entry missing any of the three keys leaves
			// the node visible with no new text.
			if (string.IsNullOrEmpty(playerId) || string.IsNullOrEmpty(otherPlayerId) || string.IsNullOrEmpty(lagContinueDays))
			{
				return;
			}

			// long.Parse accepts text such as "42" and throws on text such as "4a2". The check
			// above only rejects empty text.
			long longUserId = long.Parse(playerId);
			long longLagUserId = long.Parse(otherPlayerId);
			// Each call creates a new source and stores it in mCts. The lookup below observes that
			// source's token.
			mCts = new CancellationTokenSource();
			var lagPlayerCache = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(longLagUserId, cancellationToken: mCts.Token);
			// A null cache entry gives an empty name instead of stopping the fill.
			string lagPlayerName = lagPlayerCache == null ? "" : lagPlayerCache.ShowRankName;

			UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(longUserId, mGARBEZOTextTxt, avatarHead: mPlayerAvatar, onGetCacheCallback: (cache) => {
				var cur_player_name = cache.ShowRankName;
				// The same three values go, in the same order, to SetContent and to
				// LocalizationMgr.Format. Both use the CNewsText template keyed by cfgId.
				SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new System.Collections.Generic.List<string>() { cur_player_name, lagPlayerName, lagContinueDays });
				mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], cur_player_name, lagPlayerName, lagContinueDays);

			});
		}
		#endregion
	}
}
