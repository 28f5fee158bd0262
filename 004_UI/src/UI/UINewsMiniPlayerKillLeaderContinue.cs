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
    /// Mini news card showing a player's ShowRankName together with the continue_days count, using
    /// the template for the news config id.
    /// </summary>
    [UINodeDescribe(typeof(UINewsMiniPlayerKillLeaderContinue), assetPath: "Assets/Res/UI/Prefab/News/UINewsMiniPlayerKillLeaderContinue.prefab")]
    public class UINewsMiniPlayerKillLeaderContinue : INewsMiniPrefab
    {
        private GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerKillLeaderContinue(){}
        public UINewsMiniPlayerKillLeaderContinue(GameObject go){ GameObject = go; }
        private void OnAutoLoad() {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Wraps the node that OnAutoLoad resolved, so OnAutoLoad must run first. The avatar
            // goes into the inherited mPlayerAvatar.
            mPlayerAvatar = (UIPlayerAvatar) WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            // Shown before the fields are validated, so an incomplete item still makes the card
            // visible.
            if (!this.IsActive)
            {
                Show();
            }
            
            var content = dailyNewsInfo.content;
            var strUserId = content.GetValueOrDefault("user_id", "");
            var strContinueDays = content.GetValueOrDefault("continue_days", "");
            // Only emptiness is tested. user_id is parsed inline below and throws if it is not a
            // whole number.
            if (string.IsNullOrEmpty(strUserId) || string.IsNullOrEmpty(strContinueDays))
            {
                return;
            }
            
            // The text is set in the callback from the player's ShowRankName and continue_days.
            // The count is inserted as the raw string, so "9" stays 9.
            UIHelper.ShowPlayerBasicCacheInfo(long.Parse(strUserId), mGARBEZOTextTxt, mPlayerAvatar, onGetCacheCallback:(cache) =>
            {
                var leaderName = cache.ShowRankName;
                SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){ leaderName, strContinueDays});
                mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], leaderName, strContinueDays);
            });
        }

    }
}
