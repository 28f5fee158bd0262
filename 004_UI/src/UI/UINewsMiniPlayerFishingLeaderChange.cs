/*
 * Shows a mini news card in which one player overtakes another in fishing. BindData makes the card
 * visible and starts an async step without waiting for it. That step reads both player ids and a
 * count, awaits the overtaken player's cache for a name, then asks UIHelper for the leader's info.
 * The leader callback writes the localized text from the leader name, the overtaken name and the
 * raw count. OnLoad must run beforehand, since it creates the avatar passed to the helper.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 数据字段定义:
    /// user_id          : 玩家目前持有最高的钓鱼等级
    /// lag_user_id    : 超越的对手
    /// lag_continue_days : 被超越的钓鱼等级
    /// </summary>
    [UINodeDescribe(typeof(UINewsMiniPlayerFishingLeaderChange), assetPath: "Assets/Res/UI/Prefab/News/UINewsMiniPlayerFishingLeaderChange.prefab")]
    public class UINewsMiniPlayerFishingLeaderChange : INewsMiniPrefab
    {
        private GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerFishingLeaderChange(){}
        public UINewsMiniPlayerFishingLeaderChange(GameObject go){ GameObject = go; }
        private void OnAutoLoad() {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
            // AddSingle needs the node found by OnAutoLoad. The wrapped avatar is stored in the
            // inherited mPlayerAvatar.
            mPlayerAvatar = (UIPlayerAvatar) WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            // Visibility is set before any validation, so an item whose fields turn out empty
            // still shows the card.
            if (!this.IsActive)
            {
                Show();
            }
            // BindData returns at once, and exceptions inside the async step do not propagate to
            // its caller.
            UpdatePlayerInfoAsync(dailyNewsInfo).Forget();
        }

        private async UniTaskVoid UpdatePlayerInfoAsync(alteria.DailyNewsInfo dailyNewsInfo)
        {
            var content = dailyNewsInfo.content;
            var strUserId = content.GetValueOrDefault("user_id", "");
            var strLagUserId = content.GetValueOrDefault("lag_user_id", "");
            
            // Passed as a string and inserted unchanged, so "4" shows as 4 without digit grouping.
            var lagContinueDays = content.GetValueOrDefault("lag_continue_days", "");
            
            if (string.IsNullOrEmpty(strUserId) || string.IsNullOrEmpty(strLagUserId)
                    || string.IsNullOrEmpty(lagContinueDays))
            {
                return;
            }
            
            var userId = long.Parse(strUserId);
            var lagUserId = long.Parse(strLagUserId);
            
            // A fresh source replaces the inherited mCts on each call, and its token goes to the
            // cache request.
            mCts = new CancellationTokenSource();
            var lagPlayerCache = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(lagUserId, cancellationToken: mCts.Token);
            // If no cache comes back, the overtaken name is empty and the text is still produced.
            var lagPlayerName = lagPlayerCache == null ? "": lagPlayerCache.ShowRankName;

            // The lag name is resolved before this closure exists. The template receives the
            // leader's ShowRankName, the overtaken name and lag_continue_days, in that order.
            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, onGetCacheCallback:(cache) =>
            {
                var leaderName = cache.ShowRankName;
                SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){ leaderName, lagPlayerName, lagContinueDays});
                mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], leaderName, lagPlayerName, lagContinueDays);
            });
        }

    }
}
