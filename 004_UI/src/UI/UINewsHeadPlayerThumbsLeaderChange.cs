/*
 * Shows a daily news headline that names two players and a day count. BindData shows the panel at
 * once and hands the rest to an async UniTask that it does not await. That task reads user_id,
 * lag_user_id and lag_continue_days, and awaits the second player's cache entry through
 * PlayerCacheMeta. It then asks UIHelper for the first player's info, and the callback fills
 * SetContent and the label from the cfgId template with both names and the day count.
 */
using UnityEngine;
using System;
using Cysharp.Threading.Tasks;
using GARBEZO.Localization;
using System.Collections.Generic;
using GARBEZO;

namespace UI
{
    [UINodeDescribe(typeof(UINewsHeadPlayerThumbsLeaderChange), "Assets/Res/UI/Prefab/News/UINewsHeadPlayerThumbsLeaderChange.prefab")]
    public class UINewsHeadPlayerThumbsLeaderChange : INewsBigPrefab
    {
        private GameObject mGoUIPlayerAvatar;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerThumbsLeaderChange()
        {
        }

        public UINewsHeadPlayerThumbsLeaderChange(GameObject go)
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
            OnAutoLoad();
            mPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            // The panel becomes visible before any content is checked. A later early return
            // therefore leaves it shown, with its text not set by this call.
            if (!IsActive)
            {
                Show();
            }

            // Forget starts the task without awaiting it, so BindData can return before the text
            // is filled.
            UpdatePlayerInfoAsync(dailyNewsInfo).Forget();
        }

        async UniTaskVoid UpdatePlayerInfoAsync(alteria.DailyNewsInfo dailyNewsInfo)
        {
            var userIdStr = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var lagUserIdStr = dailyNewsInfo.content.GetValueOrDefault("lag_user_id", "");
            var lagContinueDays = dailyNewsInfo.content.GetValueOrDefault("lag_continue_days", "");
            // All three keys are required. A missing one yields the "" default and ends the task.
            if (string.IsNullOrEmpty(userIdStr) || string.IsNullOrEmpty(lagUserIdStr) || string.IsNullOrEmpty(lagContinueDays))
            {
                return;
            }

            var userId = long.Parse(userIdStr);
            var lagUserId = long.Parse(lagUserIdStr);
            // A fresh token source is created on each run, and its token goes to the cache lookup
            // below so that the lookup can be cancelled through mCts.
            mCts = new();
            var lagUserInfo =
                await Logic.G.Player.GetMeta<Logic.PlayerCacheMeta>().GetPlayerCacheAsync(lagUserId, cancellationToken: mCts.Token);
            // A null cache result does not stop the task. The second name becomes empty, and the
            // headline still shows with a blank in that slot.
            var lagPlayerName = lagUserInfo == null ? "" : lagUserInfo.ShowRankName;

            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, onGetCacheCallback: (cache) =>
            {
                var rankName = cache.ShowRankName;
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    new() {rankName, lagPlayerName, lagContinueDays});

                mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    rankName, lagPlayerName, lagContinueDays);
            });
        }
    }
}
