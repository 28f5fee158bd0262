/*
 * Fills a daily-news card that mentions two players: the one under "user_id" and the one under
 * "lag_user_id", plus the "lag_continue_days" value. BindData shows the card and starts
 * UpdatePlayerInfoAsync without awaiting it. That method first awaits the second player's cached
 * info from PlayerCacheMeta, then asks UIHelper for the first player's info, and the callback
 * writes the sentence. The cancellation token for the first lookup comes from mCts, a field shared
 * with the base class.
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
    [UINodeDescribe(typeof(UINewsMiniPlayerMoneyLeaderChange), "Assets/Res/UI/Prefab/News/UINewsMiniPlayerMoneyLeaderChange.prefab")]
    public class UINewsMiniPlayerMoneyLeaderChange : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

		public UINewsMiniPlayerMoneyLeaderChange()
		{
		}
		
        /// <summary>
        /// Uses an existing prefab instance, stored through the base GameObject property.
        /// </summary>
        public UINewsMiniPlayerMoneyLeaderChange(UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }

        /// <summary>
        /// OnAutoLoad must run before AddSingle, which uses the avatar object it finds.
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
            
            // Forget runs the task in the background, so BindData returns before any text is set.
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
            // All three entries must be non-empty before anything is parsed or fetched.
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(lagUserId) || string.IsNullOrEmpty(lagContinueDays)) {
                return;
            }
			
            var longUserId = long.Parse(userId);
            var longLagUserId = long.Parse(lagUserId);
            // Each call creates a new source in mCts; its token is handed to the lookup below, so
            // cancelling mCts stops that await.
            mCts = new System.Threading.CancellationTokenSource();
            var lagPlayerCacheInfo = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(longLagUserId, cancellationToken: mCts.Token);
            // A null cache result shows an empty name in place of the second player.
            var lagPlayerName = lagPlayerCacheInfo == null ? "" : lagPlayerCacheInfo.ShowRankName;
            // This lookup starts only after the await above finishes, so both names are known when
            // the text is built.
            UIHelper.ShowPlayerBasicCacheInfo(longUserId, mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var name = cache.ShowRankName;
                // Order is first player's name, second player's name, then lag_continue_days as
                // its raw string.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() {
                    name, lagPlayerName, lagContinueDays
                });
                mGARBEZOTextTxt.text =  LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    name, lagPlayerName, lagContinueDays);
            });
        }
    }
}
