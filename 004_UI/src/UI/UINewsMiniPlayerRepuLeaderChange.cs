/*
 * Shows a daily-news entry about two players and a day count, read from "user_id", "lag_user_id"
 * and "lag_continue_days". OnLoad resolves the avatar and text nodes and wraps the avatar in a
 * UIPlayerAvatar widget. BindData makes the panel visible and fires an unawaited async update. The
 * update fetches the lag player's cache record first. It then has ShowPlayerBasicCacheInfo display
 * the main player, whose callback formats the configured text with both names and the day count.
 */
using System.Collections.Generic;
using GARBEZO;
namespace UI
{
    [UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/News/UINewsMiniPlayerRepuLeaderChange.prefab")]
    public  class UINewsMiniPlayerRepuLeaderChange : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerRepuLeaderChange()
        {
        }

        public UINewsMiniPlayerRepuLeaderChange(UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            // This must precede AddSingle, since AddSingle uses mGoUIPlayerAvatar assigned here.
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            if(!IsActive)
            {
                Show();
            }
            // The update runs detached, so the text is filled some time after BindData has
            // returned.
            UpdatePlayerInfoAsync(dailyNewsInfo).Forget();
        }

        private async Cysharp.Threading.Tasks.UniTaskVoid UpdatePlayerInfoAsync(alteria.DailyNewsInfo dailyNewsInfo)
        {
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var lagUserId = dailyNewsInfo.content.GetValueOrDefault("lag_user_id", "");
            var lagContinueDays = dailyNewsInfo.content.GetValueOrDefault("lag_continue_days", "");
            // If any of the three keys is empty or missing, the update stops here. The panel stays
            // visible with its previous text.
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(lagUserId) || string.IsNullOrEmpty(lagContinueDays))
            {
                return;
            }
            long longUserId = long.Parse(userId);
            // Both ids must be numeric, or long.Parse throws. The day count is kept as the raw
            // string.
            long longLagUserId = long.Parse(lagUserId);
            // The token from this new source is passed to the lag player lookup below.
            mCts = new System.Threading.CancellationTokenSource();
            var cache = await Logic.G.Player.GetMeta<Logic.PlayerCacheMeta>().GetPlayerCacheAsync(longLagUserId,cancellationToken:mCts.Token);
            // A null record for the lag player becomes an empty name, and the line is still built.
            var lagPlayerName = cache == null ? "" : cache.ShowRankName;
            UI.UIHelper.ShowPlayerBasicCacheInfo(longUserId, this.mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var showPlayerName = cache.ShowRankName;
                // The order is main name, lag name, day count. For example, 1001, 2002 and "3"
                // become {name of 1001, name of 2002, "3"}, and the template's placeholders must
                // follow that order.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],new() { showPlayerName, lagPlayerName, lagContinueDays });
                this.mGARBEZOTextTxt.text = GARBEZO.Localization.LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],showPlayerName,lagPlayerName,lagContinueDays);
            });
        }
    }
}
