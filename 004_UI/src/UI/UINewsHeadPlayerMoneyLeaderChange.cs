/*
 * Renders a news headline about a change of leader. BindData shows the panel and starts an async
 * fill, which reads three content keys: the current player's id, the previous player's id and the
 * previous player's streak. The fill fetches the previous player's cache first. It then lets the
 * shared helper load the current player into the avatar widget and label. The helper's callback
 * formats the news entry's config text with both rank names and the streak. OnLoad must run before
 * BindData, because it resolves the nodes that the fill writes into.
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
    [UINodeDescribe(typeof(UINewsHeadPlayerMoneyLeaderChange), "Assets/Res/UI/Prefab/News/UINewsHeadPlayerMoneyLeaderChange.prefab")]
    public class UINewsHeadPlayerMoneyLeaderChange : INewsBigPrefab
    {
        #region Auto Loelad
        private GameObject mGoUIPlayerAvatar;

        private GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerMoneyLeaderChange()
        {
        }

        public UINewsHeadPlayerMoneyLeaderChange(GameObject go)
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
            // Reads mGoUIPlayerAvatar, which OnAutoLoad sets just above, so the two calls cannot
            // swap. The widget made here is the one later passed to the helper.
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

            // All three keys are required. If any is null or empty, the fill stops. The panel
            // stays visible, since BindData already showed it, and the label keeps its previous
            // text.
            if (string.IsNullOrEmpty(userIdStr) || string.IsNullOrEmpty(lagUserIdStr) || string.IsNullOrEmpty(lagContinueDays))
            {
                return;
            }

            // long.Parse throws on text that is not a whole number within the long range. For
            // example, "42" parses to 42, but "4x" throws.
            var userId = long.Parse(userIdStr);
            var lagUserId = long.Parse(lagUserIdStr);

            mCts = new CancellationTokenSource();
            // Because of this await, the current player's avatar and name are only filled once the
            // previous player's lookup has completed.
            var lagCache = await G.Player.GetMeta<Logic.PlayerCacheMeta>().GetPlayerCacheAsync(lagUserId, null, false, mCts.Token);
            // A null cache becomes an empty name, so the text still formats, with a blank in that
            // slot.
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
