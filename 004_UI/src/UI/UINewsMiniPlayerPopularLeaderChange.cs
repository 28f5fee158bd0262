/*
 * Fills a daily-news card about two players, read from "user_id" and "lag_user_id", along with the
 * "lag_continue_days" value. BindData shows the card and launches UpdatePlayerInfoAsync without
 * awaiting it. That method awaits the second player's cached info from PlayerCacheMeta using a
 * token from mCts, a field shared with the base class, then asks UIHelper for the first player's
 * info and writes the sentence in the callback.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Logic;
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;

namespace UI
{
    [UINodeDescribe(typeof(UINewsMiniPlayerPopularLeaderChange), "Assets/Res/UI/Prefab/News/UINewsMiniPlayerPopularLeaderChange.prefab")]
    public class UINewsMiniPlayerPopularLeaderChange : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

		public UINewsMiniPlayerPopularLeaderChange()
		{
		}
		
        /// <summary>
        /// Wraps a supplied prefab instance via the base GameObject property.
        /// </summary>
        public UINewsMiniPlayerPopularLeaderChange(UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }

        /// <summary>
        /// OnAutoLoad runs first so AddSingle receives a resolved avatar object.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
            if (!IsActive)
                Show();
            
            // Forget starts the task without waiting, so the text appears only later, after the
            // lookups.
            UpdatePlayerInfoAsync(dailyNewsInfo).Forget();
        }
        
        /// <summary>
        /// 填充玩家信息
        /// </summary>
        private async UniTaskVoid UpdatePlayerInfoAsync(DailyNewsInfo dailyNewsInfo)
        {
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var lagUserId = dailyNewsInfo.content.GetValueOrDefault("lag_user_id", "");
            var lagContinueDays = dailyNewsInfo.content.GetValueOrDefault("lag_continue_days", "");
            // All three entries have to be non-empty; otherwise nothing is parsed or fetched.
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(lagUserId) || string.IsNullOrEmpty(lagContinueDays)) {
                return;
            }
			
            var longUserId = long.Parse(userId);
            var longLagUserId = long.Parse(lagUserId);
            // A new source is stored in mCts on each call, and its token is passed below so
            // cancelling mCts ends the await.
            mCts = new System.Threading.CancellationTokenSource();
            var lagPlayerCacheInfo = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(longLagUserId, cancellationToken: mCts.Token);
            // When no cache comes back, the second player's name is an empty string.
            var lagPlayerName = lagPlayerCacheInfo == null ? "" : lagPlayerCacheInfo.ShowRankName;
            // Starts only once the await above has finished, so the second name is ready for the
            // callback.
            UIHelper.ShowPlayerBasicCacheInfo(longUserId, mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var name = cache.ShowRankName;
                // Order: first player's name, second player's name, raw lag_continue_days.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() {
                    name, lagPlayerName, lagContinueDays
                });
                mGARBEZOTextTxt.text =  LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    name, lagPlayerName, lagContinueDays);
            });
        }
    }
}
