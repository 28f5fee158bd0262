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
    /// user_id          : 玩家目前持有最高竞技场积分
    /// continue_days : 玩家持有最高积分的连续天数
    /// </summary>
    [UINodeDescribe(typeof(UINewsMiniPlayerArenaLeaderContinue), assetPath: "Assets/Res/UI/Prefab/News/UINewsMiniPlayerArenaLeaderContinue.prefab")]
    public class UINewsMiniPlayerArenaLeaderContinue : INewsMiniPrefab
    {
        /// <summary>
        /// Avatar node under Bg/PlayerAvatarRoot; OnLoad wraps it as a UIPlayerAvatar.
        /// </summary>
        private GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerArenaLeaderContinue(){}
        public UINewsMiniPlayerArenaLeaderContinue(GameObject go){ GameObject = go; }
        private void OnAutoLoad() {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
        /// <summary>
        /// The node must be found before AddSingle wraps it into the inherited mPlayerAvatar, which
        /// BindData passes to UIHelper.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar) WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            // Shown before validation, so the card is visible even if the method then returns on
            // missing fields.
            if (!this.IsActive)
            {
                Show();
            }
            
            var content = dailyNewsInfo.content;
            var strUserId = content.GetValueOrDefault("user_id", "");
            var strContinueDays = content.GetValueOrDefault("continue_days", "");
            // Only emptiness is tested. user_id must still be a whole number, or long.Parse throws
            // inside BindData.
            if (string.IsNullOrEmpty(strUserId) || string.IsNullOrEmpty(strContinueDays))
            {
                return;
            }
            
            var userId = long.Parse(strUserId);
            
            // The text is set only inside the callback, with ShowRankName first and continue_days
            // second. The day count is inserted as the raw string, so "12" stays 12 and receives
            // no digit grouping.
            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, onGetCacheCallback:(cache) =>
            {
                var leaderName = cache.ShowRankName;
                SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){ leaderName, strContinueDays});
                mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], leaderName, strContinueDays);
            });
        }

    }
}
