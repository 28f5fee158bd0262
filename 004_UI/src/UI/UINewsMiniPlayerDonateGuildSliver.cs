//========================================================
/*
 * 创建日期:    2021-06-22
 * 描述说明:     迷你新闻预制体
  新闻数据字段定义:
  user_id          : 捐赠者
  guild_silver_coins    : 银币数量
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
    /// user_id          : 捐赠者
    /// guild_silver_coins    : 银币数量
    /// </summary>
    [UINodeDescribe(typeof(UINewsMiniPlayerDonateGuildSliver), assetPath: "Assets/Res/UI/Prefab/News/UINewsMiniPlayerDonateGuildSliver.prefab")]
    public class UINewsMiniPlayerDonateGuildSliver : INewsMiniPrefab
    {
        /// <summary>
        /// Avatar node under Bg/PlayerAvatarRoot; OnLoad wraps it as a UIPlayerAvatar for the
        /// helper call.
        /// </summary>
        private GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerDonateGuildSliver(){}
        public UINewsMiniPlayerDonateGuildSliver(GameObject go){ GameObject = go; }
        private void OnAutoLoad() {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
        /// <summary>
        /// The lookup must precede AddSingle. The wrapped avatar becomes the inherited
        /// mPlayerAvatar used in BindData.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar) WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            // Show runs before the fields are checked, so an incomplete item still shows the card
            // with its text left as it was.
            if (!this.IsActive)
            {
                Show();
            }
            
            var content = dailyNewsInfo.content;
            var strUserId = content.GetValueOrDefault("user_id", "");
            var strGuildSilverCoins = content.GetValueOrDefault("guild_silver_coins", "");
            // A missing key yields the empty fallback, and this check then stops binding.
            // Non-numeric values are not caught here.
            if (string.IsNullOrEmpty(strUserId) || string.IsNullOrEmpty(strGuildSilverCoins))
            {
                return;
            }
            
            var userId = long.Parse(strUserId);
            // Parsed here rather than inside the callback, so an invalid number throws before
            // UIHelper is called. For example, "25000" becomes 25000 and later goes through
            // ThreeDigitsCommaSeparated.
            var longGuildSilverCoins = long.Parse(strGuildSilverCoins);
            // The callback overwrites the text with the formatted template: donor ShowRankName
            // first, then the formatted coin count. SetContent receives the same two values in the
            // same order.
            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, onGetCacheCallback:(cache) =>
            {
                var leaderName = cache.ShowRankName;
                SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){ leaderName, UIHelper.ThreeDigitsCommaSeparated(longGuildSilverCoins)});
                mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], leaderName, UIHelper.ThreeDigitsCommaSeparated(longGuildSilverCoins));
            });
        }

    }
}
