//========================================================
/*
 * 创建日期:    2021-06-22
 * 描述说明:     迷你新闻预制体
  新闻数据字段定义:
  user_id          : 玩家
  total_favor_level : 好感度总合
 */
//========================================================

using System.Collections.Generic;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 数据字段定义:
    /// user_id          : 玩家
    /// total_favor_level : 好感度总合
    /// </summary>
    [UINodeDescribe(typeof(UINewsMiniPlayerHeroFavorSumLevel), assetPath: "Assets/Res/UI/Prefab/News/UINewsMiniPlayerHeroFavorSumLevel.prefab")]
    public class UINewsMiniPlayerHeroFavorSumLevel : INewsMiniPrefab
    {
        private GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerHeroFavorSumLevel(){}
        public UINewsMiniPlayerHeroFavorSumLevel(GameObject go){ GameObject = go; }
        private void OnAutoLoad() {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
        /// <summary>
        /// The avatar node has to be resolved before AddSingle wraps it into the inherited
        /// mPlayerAvatar used by BindData.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar) WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            // Show runs ahead of validation, so the card becomes visible even for news with
            // missing fields.
            if (!this.IsActive)
            {
                Show();
            }
            var content = dailyNewsInfo.content;
            var strPlayerId = content.GetValueOrDefault("user_id", "");
            // No fallback is given here, so a missing key returns the value type's default rather
            // than the empty string used for user_id. IsNullOrEmpty treats null and empty alike.
            var strTtotalFavorLevel = content.GetValueOrDefault("total_favor_level");
            if (string.IsNullOrEmpty(strPlayerId)||string.IsNullOrEmpty(strTtotalFavorLevel))
            {
                return;
            }
            // Both values are parsed before UIHelper is called, so a non-numeric value throws here
            // rather than in the callback.
            var playerId = long.Parse(strPlayerId);
            var totalFavorLevel = long.Parse(strTtotalFavorLevel);
            
            // In the callback the player's ShowRankName fills the first slot. The favor total, for
            // example "1234" parsed to 1234, goes through ThreeDigitsCommaSeparated and fills the
            // second.
            UIHelper.ShowPlayerBasicCacheInfo(playerId, mGARBEZOTextTxt, mPlayerAvatar, onGetCacheCallback:(cache) =>
            {
                var leaderName = cache.ShowRankName;
                SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){ leaderName, UIHelper.ThreeDigitsCommaSeparated(totalFavorLevel)});
                mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], leaderName, UIHelper.ThreeDigitsCommaSeparated(totalFavorLevel));
            });
        }

    }
}
