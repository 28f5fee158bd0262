/*
 * Shows a headline about the fishing leader changing hands. BindData shows the card and starts
 * UpdatePlayerInfoAsync without waiting for it. That method reads the new leader ("user_id"), the
 * previous leader ("lag_user_id") and "lag_continue_days". It awaits the previous leader's cached
 * info to get a name, then fetches the new leader's info and writes the configured text with both
 * names and the day count.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(null, @"Assets/Res/UI/Prefab/News/UINewsHeadPlayerFishingLeaderChange.prefab")]
    public class UINewsHeadPlayerFishingLeaderChange : INewsBigPrefab
    {
		private GameObject mGoUIPlayerAvatar;
		private GARBEZOText    mGARBEZOTextTxt;

		public UINewsHeadPlayerFishingLeaderChange() {}
		public UINewsHeadPlayerFishingLeaderChange(GameObject go)
		{
			GameObject = go;
		}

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

        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
	        if(!IsActive)
		        Show();
	        // Forget lets BindData return at once. The text appears only after both lookups
	        // finish, and a parse error surfaces through the unawaited task rather than to
	        // BindData's caller.
	        UpdatePlayerInfoAsync(dailyNewsInfo).Forget();
		}

        private async UniTaskVoid UpdatePlayerInfoAsync(DailyNewsInfo dailyNewsInfo)
        {
	        var user_id = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
	        var lag_user_id = dailyNewsInfo.content.GetValueOrDefault("lag_user_id","");
	        string lagContinueDays = dailyNewsInfo.content.GetValueOrDefault("lag_continue_days", "");
	        if (string.IsNullOrEmpty(user_id) || string.IsNullOrEmpty(lag_user_id) || string.IsNullOrEmpty(lagContinueDays))
	        {
		        return;
	        }
	        long longUserId = long.Parse(user_id);
	        long longLagUserId = long.Parse(lag_user_id);
	        // Each bind creates a new token source, and its token is passed to the cache fetch
	        // below.
	        mCts = new CancellationTokenSource();
	        alteria.PlayerCacheInfoNew playerCache = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(longLagUserId,null, false, mCts.Token);
	        // When no cache entry comes back, the previous leader's name becomes an empty string
	        // instead of failing. The text still formats, with a blank in that slot.
	        var lagPlayerName = playerCache == null ? "" :  playerCache.ShowRankName;
	        // 先获取头像和昵称
			UIHelper.ShowPlayerBasicCacheInfo(longUserId, mGARBEZOTextTxt, mPlayerAvatar, null, null,"",true,cache =>
			{
				var showRankName = cache.ShowRankName;
				// The argument order is new leader's name, previous leader's name, then days.
				// Format below uses the same order, so both must match the placeholders of the
				// configured text.
				SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>()
				{
					showRankName, lagPlayerName, lagContinueDays
				});
				mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId],showRankName, lagPlayerName, lagContinueDays);
			});
		}
    }
}
