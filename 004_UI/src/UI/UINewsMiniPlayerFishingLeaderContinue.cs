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
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 数据字段定义:
    /// user_id          : 玩家目前持有最高鱼塘等级
    /// continue_days : 玩家持有最高等级的连续天数
    /// </summary>
    [UINodeDescribe(typeof(UINewsMiniPlayerFishingLeaderContinue), assetPath: "Assets/Res/UI/Prefab/News/UINewsMiniPlayerFishingLeaderContinue.prefab")]
    public class UINewsMiniPlayerFishingLeaderContinue : INewsMiniPrefab
    {
        /// <summary>
        /// Avatar node under Bg/PlayerAvatarRoot; OnLoad wraps it as a UIPlayerAvatar.
        /// </summary>
        private GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerFishingLeaderContinue(){}
        public UINewsMiniPlayerFishingLeaderContinue(GameObject go){ GameObject = go; }
        private void OnAutoLoad() {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
        /// <summary>
        /// OnAutoLoad fills the node field that AddSingle then wraps into the inherited
        /// mPlayerAvatar, so these lines cannot be reordered.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar) WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            // Shown before the fields are checked, so the card appears even when the method
            // returns without setting text.
            if (!this.IsActive)
            {
                Show();
            }
            var content = dailyNewsInfo.content;
            var strUserId = content.GetValueOrDefault("user_id", "");
            var strContinueDays = content.GetValueOrDefault("continue_days", "");
            // Only emptiness is checked. A non-numeric user_id still makes long.Parse throw in
            // BindData.
            if (string.IsNullOrEmpty(strUserId) || string.IsNullOrEmpty(strContinueDays))
            {
                return;
            }
            
            var userId = long.Parse(strUserId);

            // The text changes only in the callback. The leader's ShowRankName is the first
            // argument and continue_days the second, passed as raw text, so "30" appears as 30 and
            // is not comma-formatted.
            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, onGetCacheCallback:(cache) =>
            {
                var leaderName = cache.ShowRankName;
                SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){ leaderName, strContinueDays});
                mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], leaderName, strContinueDays);
            });
        }

    }
}
