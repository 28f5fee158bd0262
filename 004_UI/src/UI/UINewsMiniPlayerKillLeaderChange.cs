//========================================================
/*
 * 创建日期:    2021-06-22
 * 描述说明:     迷你新闻预制体
  新闻数据字段定义:
  user_id          : 击杀者
  lag_user_id    : 被击杀者
  lag_continue_days : 被击杀者连杀的次数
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

namespace UI
{
    /// <summary>
    /// 数据字段定义:
    /// user_id          : 击杀者
    /// lag_user_id    : 被击杀者
    /// lag_continue_days : 被击杀者连杀的次数
    /// </summary>
    [UINodeDescribe(typeof(UINewsMiniPlayerKillLeaderChange), assetPath: "Assets/Res/UI/Prefab/News/UINewsMiniPlayerKillLeaderChange.prefab")]
    public class UINewsMiniPlayerKillLeaderChange : INewsMiniPrefab
    {
        private GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerKillLeaderChange(){}
        public UINewsMiniPlayerKillLeaderChange(GameObject go){ GameObject = go; }
        private void OnAutoLoad() {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
        /// <summary>
        /// AddSingle depends on the node OnAutoLoad just found; the wrapped avatar goes into the
        /// inherited mPlayerAvatar.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar) WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            // Visible before validation, so the card shows even when the async step later returns
            // on empty fields.
            if (!this.IsActive)
            {
                Show();
            }
            // BindData does not wait for this call. The names arrive later, and parse exceptions
            // thrown inside the call are not seen by BindData's caller.
            UpdatePlayerInfoAsync(dailyNewsInfo).Forget();
        }

        /// <summary>
        /// Resolves two players in order. It awaits the overtaken player's cache first, then
        /// requests the leader's info, whose callback builds the text from both names.
        /// </summary>
        private async UniTaskVoid UpdatePlayerInfoAsync(alteria.DailyNewsInfo dailyNewsInfo)
        {
            var content = dailyNewsInfo.content;
            var strUserId = content.GetValueOrDefault("user_id", "");
            var strLagUserId = content.GetValueOrDefault("lag_user_id", "");
            
            // Kept as a string and inserted verbatim, so "5" appears as 5 with no grouping.
            var lagContinueDays = content.GetValueOrDefault("lag_continue_days", "");
            
            if (string.IsNullOrEmpty(strUserId) || string.IsNullOrEmpty(strLagUserId)
                    || string.IsNullOrEmpty(lagContinueDays))
            {
                return;
            }
            
            // The emptiness check above does not cover malformed ids, so either parse can throw at
            // this point.
            var userId = long.Parse(strUserId);
            var lagUserId = long.Parse(strLagUserId);
            
            // The inherited mCts is replaced by a new source on every call, and its token is what
            // the cache request observes.
            mCts = new CancellationTokenSource();
            var lagPlayerCache = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(lagUserId, cancellationToken: mCts.Token);
            // A null cache gives an empty overtaken name instead of aborting, so the text is still
            // built.
            var lagPlayerName = lagPlayerCache == null ? "": lagPlayerCache.ShowRankName;

            // lagPlayerName is fixed before this closure is created. The template arguments are
            // the leader's ShowRankName, the overtaken name and lag_continue_days, in that order,
            // and SetContent gets the same list.
            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, onGetCacheCallback:(cache) =>
            {
                var leaderName = cache.ShowRankName;
                SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){ leaderName, lagPlayerName, lagContinueDays});
                mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], leaderName, lagPlayerName, lagContinueDays);
            });
        }

    }
}
