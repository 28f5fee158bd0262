/*
 * Renders a news headline about a change of recipe leader. BindData makes the panel visible and
 * starts an async fill. The fill reads the current and previous player ids and the previous
 * player's streak. It waits for the previous player's cache before asking the shared helper to
 * load the current player into the avatar and label. The helper's callback formats the config text
 * with both rank names and the streak, so OnLoad must already have resolved the widgets.
 */
using System.Collections.Generic;
using UnityEngine;
using GameCommon;
using GameCommon.Cfg;
using Cysharp.Threading.Tasks;
using UnityEngine.UI;
using System.Threading;
using Logic;
using alteria;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;

namespace UI
{
    [UINodeDescribe(typeof(UINewsHeadPlayerRecipeLeaderChange), "Assets/Res/UI/Prefab/News/UINewsHeadPlayerRecipeLeaderChange.prefab")]
    public class UINewsHeadPlayerRecipeLeaderChange : INewsBigPrefab
    {
        #region Auto Loelad
        private GameObject mGoUIPlayerAvatar;

        private GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerRecipeLeaderChange()
        {
        }

        public UINewsHeadPlayerRecipeLeaderChange(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Uses the avatar node from OnAutoLoad, so these two calls must stay in this order.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
            if (!IsActive)
            {
                Show();
            }
            UpdatePlayerInfoAsync(dailyNewsInfo).Forget();
        }

        private async UniTaskVoid UpdatePlayerInfoAsync(DailyNewsInfo dailyNewsInfo)
        {
            string userIdStr = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            string lagUserIdStr = dailyNewsInfo.content.GetValueOrDefault("lag_user_id", "");
            string lagContinueDays = dailyNewsInfo.content.GetValueOrDefault("lag_continue_days", "");

            // Every key must be non-empty. Otherwise the fill exits, leaving the visible panel
            // with whatever text it had.
            if (string.IsNullOrEmpty(userIdStr) || string.IsNullOrEmpty(lagUserIdStr) || string.IsNullOrEmpty(lagContinueDays))
            {
                return;
            }

            var userId = long.Parse(userIdStr);
            // Both ids are parsed before any fetch, so a malformed id throws before the lookup
            // starts.
            var lagUserId = long.Parse(lagUserIdStr);

            mCts = new CancellationTokenSource();
            // The current player's display waits on this call. A null result is accepted on the
            // next line.
            var lagCache = await G.Player.GetMeta<Logic.PlayerCacheMeta>().GetPlayerCacheAsync(lagUserId, null, false, mCts.Token);
            // A missing cache yields an empty name rather than stopping the fill.
            string lagPlayerName = lagCache == null ? "" : lagCache.ShowRankName;
            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, (cache) =>
            {
                string rankName = cache.ShowRankName;
                SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>()
                {
                    rankName,
                    lagPlayerName,
                    lagContinueDays
                });
                mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], rankName, lagPlayerName, lagContinueDays);
            });
        }
    }
}
