/*
 * Shows a big news headline in which one player took the arena lead from another. BindData shows
 * the panel and starts UpdatePlayerInfoAsync without waiting for it. That method first awaits the
 * displaced player's cached data, then asks UIHelper to fill the leader's avatar and name. The
 * headline is formatted in that callback with both names and the day count.
 */
using Cysharp.Threading.Tasks;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using GARBEZO.Localization;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UI
{
    [UINodeDescribe(type = typeof(UINewsHeadPlayerArenaLeaderChange), path = "Assets/Res/UI/Prefab/News/UINewsHeadPlayerArenaLeaderChange.prefab")]
    public class UINewsHeadPlayerArenaLeaderChange : INewsBigPrefab
    {
        private GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerArenaLeaderChange(){}
        public UINewsHeadPlayerArenaLeaderChange(GameObject go) { GameObject = go; }

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            //控件加载
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            if(IsActive == false){
                Show();
            }
            // Forget starts the task and returns straight away, so BindData finishes before either
            // lookup completes. Exceptions thrown inside the async method, such as from
            // long.Parse, do not reach BindData's caller.
            UpdatePlayerInfoAsync(dailyNewsInfo).Forget();
        }
        private async UniTaskVoid UpdatePlayerInfoAsync(alteria.DailyNewsInfo dailyNewsInfo)
        {
            string userId = dailyNewsInfo.content.GetValueOrDefault("user_id", ""); //user_id
            var lagUserId = dailyNewsInfo.content.GetValueOrDefault("lag_user_id", ""); //lag_user_id
            var lagContinueDays = dailyNewsInfo.content.GetValueOrDefault("lag_continue_days", ""); //lag_continue_days
            // The check comes after Show in BindData, so when content is missing the panel is
            // visible but its text is not updated.
            if(string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(lagUserId) || string.IsNullOrEmpty(lagContinueDays))
                return;

            long longUserId = long.Parse(userId);
            long longLagUserId = long.Parse(lagUserId);
            // A new CancellationTokenSource is stored in mCts, and its token is the one passed to
            // GetPlayerCacheAsync.
            mCts = new();
            var lagCache = await Logic.G.Player.GetMeta<Logic.PlayerCacheMeta>().GetPlayerCacheAsync(longLagUserId, null, false, mCts.Token);
            // A null cache gives an empty name, so the headline is still built with an empty slot
            // for the displaced player.
            var lagPlayerName = lagCache == null ? "" : lagCache.ShowRankName;


            // This runs only after the await above, so lagPlayerName is already set when the
            // callback uses it.
            UIHelper.ShowPlayerBasicCacheInfo(longUserId, mGARBEZOTextTxt, mPlayerAvatar, null,null, "", true, (cache) =>
            {
                var name = cache.ShowRankName;
                // The argument order is leader name, displaced player name, then lag_continue_days
                // as a raw string.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new(){ name, lagPlayerName, lagContinueDays});
                mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], name, lagPlayerName, lagContinueDays);
            
            }, "", "", false, false);

        }
    }
}
