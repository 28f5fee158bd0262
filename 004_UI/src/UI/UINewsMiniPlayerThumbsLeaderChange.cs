/*
 * Shows a daily-news card about two players, one named by user_id and one by lag_user_id, plus a
 * day count. BindData shows the card and starts UpdatePlayerInfoAsync without awaiting it. That
 * method checks the three keys, awaits the second player's cache, and only then asks UIHelper for
 * the first player, so the text is written after both lookups.
 */
using System.Collections.Generic;
using GARBEZO;
namespace UI
{
	[UINodeDescribe(null, "Assets/Res/UI/Prefab/News/UINewsMiniPlayerThumbsLeaderChange.prefab")]
	public class UINewsMiniPlayerThumbsLeaderChange : INewsMiniPrefab
	{
		UnityEngine.GameObject mGoUIPlayerAvatar = null;
		GARBEZO.UI.GARBEZOText mGARBEZOTextTxt = null;

		public UINewsMiniPlayerThumbsLeaderChange()
		{
		}
		public UINewsMiniPlayerThumbsLeaderChange(UnityEngine.GameObject go)
		{
			GameObject = go;
		}
		void OnAutoLoad()
		{
			//子节点
			mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
			mGARBEZOTextTxt = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt");
		}
		protected override void OnLoad()
		{
			OnAutoLoad();
			mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
			OnNewsAutoLoad();
		}
		public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
		{
			if (!IsActive)
			{
				Show();
			}

			// BindData returns before any text is set.
			UpdatePlayerInfoAsync(dailyNewsInfo).Forget();
		}
		
		private async Cysharp.Threading.Tasks.UniTaskVoid UpdatePlayerInfoAsync(alteria.DailyNewsInfo dailyNewsInfo)
		{
			string strUserId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
			string strLagUserId = dailyNewsInfo.content.GetValueOrDefault("lag_user_id", "");
			// The day count stays a string and is passed to the template unparsed.
			string lagContinueDays = dailyNewsInfo.content.GetValueOrDefault("lag_continue_days", "");
			if (string.IsNullOrEmpty(strUserId) || string.IsNullOrEmpty(strLagUserId)
			    || string.IsNullOrEmpty(lagContinueDays))
			{
				return;
			}

			long userId = long.Parse(strUserId);
			long lagUserId = long.Parse(strLagUserId);

			
			// Its token goes to the cache request so the lookup can be cancelled through mCts.
			mCts = new();
			var lagPlayerCache = await Logic.G.Player.GetMeta<Logic.PlayerCacheMeta>().GetPlayerCacheAsync(lagUserId, null, false, mCts.Token);
			// A null cache leaves the second name empty instead of stopping the update.
			string lagPlayerName = lagPlayerCache == null ? "" : lagPlayerCache.ShowRankName;
			
			
			UIHelper.ShowPlayerBasicCacheInfo<GARBEZO.UI.GARBEZOText>(userId, mGARBEZOTextTxt, mPlayerAvatar, null, null, onGetCacheCallback: (cache) =>
			{
				string playerName = cache.ShowRankName;

				// Only the text component is written here; the template takes three arguments:
				// first name, second name, days.
				mGARBEZOTextTxt.text = GARBEZO.Localization.LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], playerName, lagPlayerName, lagContinueDays);
				
			});
		}
	}
}
