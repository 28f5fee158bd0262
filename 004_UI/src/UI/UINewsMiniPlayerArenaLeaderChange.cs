//========================================================
/*
 * 创建日期:    2021-06-22
 * 描述说明:     迷你新闻预制体
 */
//========================================================

using System.Collections.Generic;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using Logic;
using UnityEngine;
using System.Threading;
using Cysharp.Threading.Tasks;
using alteria;

namespace UI
{
    /// <summary>
    /// 数据字段定义:
    /// user_id          : 玩家目前持有最高竞技场积分
    /// lag_user_id    : 超越的对手
    /// lag_continue_days : 被超越的竞技场积分
    /// </summary>
    [UINodeDescribe(typeof(UINewsMiniPlayerArenaLeaderChange), assetPath: "Assets/Res/UI/Prefab/News/UINewsMiniPlayerArenaLeaderChange.prefab")]
    public class UINewsMiniPlayerArenaLeaderChange : INewsMiniPrefab
    {
        private GameObject mGoUIPlayerAvatar;
        private GameObject mGoRoot;
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerArenaLeaderChange(){}
        public UINewsMiniPlayerArenaLeaderChange(GameObject go){ GameObject = go; }
        private void OnAutoLoad() {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGoRoot = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar/Root");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
        /// <summary>
        /// OnAutoLoad must run before AddSingle, which wraps the avatar node it found. The avatar
        /// goes into the inherited mPlayerAvatar that the async step passes to UIHelper.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar) WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
            // Show runs before any field is checked, so the card becomes visible even when the
            // content turns out incomplete and nothing else is set.
            if (!this.IsActive)
            {
                Show();
            }
            // BindData does not wait for this call and returns before any name is fetched.
            // Exceptions from the async step, such as long.Parse failing on a non-numeric id, do
            // not reach BindData's caller.
            UpdatePlayerInfoAsync(dailyNewsInfo).Forget();
        }

        /// <summary>
        /// Runs two lookups in sequence. First it awaits the cache of the overtaken player, then it
        /// requests the leader's info with a callback that builds the text from both names.
        /// </summary>
        private async UniTaskVoid UpdatePlayerInfoAsync(DailyNewsInfo dailyNewsInfo)
        {
            var content = dailyNewsInfo.content;
            var strUserId = content.GetValueOrDefault("user_id", "");
            var strLagUserId = content.GetValueOrDefault("lag_user_id", "");
            
            // Kept as a string and inserted into the text unchanged, so "3" appears as 3 without
            // number formatting.
            var lagContinueDays = content.GetValueOrDefault("lag_continue_days", "");
            
            if (string.IsNullOrEmpty(strUserId) || string.IsNullOrEmpty(strLagUserId)
                    || string.IsNullOrEmpty(lagContinueDays))
            {
                return;
            }
            
            var userId = long.Parse(strUserId);
            var lagUserId = long.Parse(strLagUserId);
            
            // Every call replaces the inherited mCts with a new source, and the cache request
            // observes that source's token.
            mCts = new CancellationTokenSource();
            var lagPlayerCache = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(lagUserId, cancellationToken: mCts.Token);
            // A null cache yields an empty second name, so the text is still formatted rather than
            // skipped.
            var lagPlayerName = lagPlayerCache == null ? "": lagPlayerCache.ShowRankName;

            // The awaited lag name is already set when this closure is built. The template
            // arguments go in order: the leader's ShowRankName, the overtaken name, then
            // lag_continue_days.
            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, onGetCacheCallback:(cache) =>
            {
                var leaderName = cache.ShowRankName;
                SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){ leaderName, lagPlayerName, lagContinueDays});
                mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], leaderName, lagPlayerName, lagContinueDays);
            });
        }

    }
}
