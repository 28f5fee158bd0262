/*
 * Shows one daily-news entry about two players and a day count: the player in "user_id", a second
 * player in "lag_user_id", and the value in "lag_continue_days". OnLoad finds the avatar and text
 * nodes and wraps the avatar node in a UIPlayerAvatar widget. BindData makes the panel visible and
 * starts an update that it does not await. The update first looks up the second player's cache
 * record. It then asks ShowPlayerBasicCacheInfo to fill the avatar for the first player, and that
 * call's callback formats the configured news text with both names and the day count.
 */
using System.Collections.Generic;
using GARBEZO;
namespace UI
{
    [UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/News/UINewsMiniPlayerRecipeLeaderChange.prefab")]
    public  class UINewsMiniPlayerRecipeLeaderChange : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerRecipeLeaderChange()
        {
        }

        public UINewsMiniPlayerRecipeLeaderChange(UnityEngine.GameObject go)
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
            // This must run before AddSingle, because AddSingle reads mGoUIPlayerAvatar and only
            // this call sets it.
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
            // Forget starts the update without awaiting it, so BindData returns before the lookup
            // finishes and the text is written later.
            UpdatePlayerInfoAsync(dailyNewsInfo).Forget();
        }

        private async Cysharp.Threading.Tasks.UniTaskVoid UpdatePlayerInfoAsync(alteria.DailyNewsInfo dailyNewsInfo)
        {
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var lagUserId = dailyNewsInfo.content.GetValueOrDefault("lag_user_id", "");
            var lagContinueDays = dailyNewsInfo.content.GetValueOrDefault("lag_continue_days", "");
            // All three keys must be present and non-empty. Otherwise the method returns before
            // writing anything, and the panel, already shown, keeps whatever text it had.
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(lagUserId) || string.IsNullOrEmpty(lagContinueDays))
            {
                return;
            }
            // long.Parse throws on text that is not a number. lag_continue_days stays a string and
            // goes into the text as given.
            long longUserId = long.Parse(userId);
            long longLagUserId = long.Parse(lagUserId);
            mCts = new System.Threading.CancellationTokenSource();
            // The second player's record is awaited before the first player's display is
            // requested, so that name is known when the callback formats the line.
            var cache = await Logic.G.Player.GetMeta<Logic.PlayerCacheMeta>().GetPlayerCacheAsync(longLagUserId,cancellationToken:mCts.Token);
            // A null record gives an empty second name and does not stop the update.
            var lagPlayerName = cache == null ? "" : cache.ShowRankName;
            UI.UIHelper.ShowPlayerBasicCacheInfo(longUserId, this.mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var showPlayerName = cache.ShowRankName;
                // Arguments go in this order: first player's name, second player's name, day
                // count. For example, user 1001, lag user 2002 and days "5" give {name of 1001,
                // name of 2002, "5"}.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],new() { showPlayerName, lagPlayerName, lagContinueDays });
                this.mGARBEZOTextTxt.text = GARBEZO.Localization.LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],showPlayerName,lagPlayerName,lagContinueDays);
            });
        }
    }
}
