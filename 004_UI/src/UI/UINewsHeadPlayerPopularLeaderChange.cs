/*
 * Renders a news headline about a change of popularity leader. BindData shows the panel and runs
 * an async fill. The fill needs three content keys: the current player's id, the previous player's
 * id and that player's streak. It first awaits the previous player's cache, then hands the current
 * player to the shared helper. The helper's callback formats the entry's config text with both
 * rank names and the streak. OnLoad has to run first so the avatar widget and label exist.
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
    [UINodeDescribe(typeof(UINewsHeadPlayerPopularLeaderChange), "Assets/Res/UI/Prefab/News/UINewsHeadPlayerPopularLeaderChange.prefab")]
    public class UINewsHeadPlayerPopularLeaderChange : INewsBigPrefab
    {
        #region Auto Loelad
        private GameObject mGoUIPlayerAvatar;

        private GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerPopularLeaderChange()
        {
        }

        public UINewsHeadPlayerPopularLeaderChange(GameObject go)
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
            // Wraps the node OnAutoLoad located, so this call relies on it having run first. The
            // helper receives this widget during the fill.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
            if (!IsActive)
            {
                Show();
            }
            // The async fill is started and not awaited, so BindData returns before any text or
            // avatar is updated.
            UpdatePlayerInfoAsync(dailyNewsInfo).Forget();
        }

        private async UniTaskVoid UpdatePlayerInfoAsync(DailyNewsInfo dailyNewsInfo)
        {
            string userIdStr = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            string lagUserIdStr = dailyNewsInfo.content.GetValueOrDefault("lag_user_id", "");
            string lagContinueDays = dailyNewsInfo.content.GetValueOrDefault("lag_continue_days", "");

            // A missing or empty value for any of the three keys ends the fill early. The panel
            // was already shown, so it stays visible with its earlier text.
            if (string.IsNullOrEmpty(userIdStr) || string.IsNullOrEmpty(lagUserIdStr) || string.IsNullOrEmpty(lagContinueDays))
            {
                return;
            }

            var userId = long.Parse(userIdStr);
            var lagUserId = long.Parse(lagUserIdStr);

            // A new source is made on each fill, and its token goes to the cache lookup below.
            mCts = new CancellationTokenSource();
            var lagCache = await G.Player.GetMeta<Logic.PlayerCacheMeta>().GetPlayerCacheAsync(lagUserId, null, false, mCts.Token);
            // When the lookup yields no cache, an empty string stands in for the previous leader's
            // name, so the format still gets three arguments.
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
