/*
 * Renders a news headline about the highest popularity value. BindData shows the panel and reads
 * the player id and the popularity value. The shared helper loads that player into the avatar
 * widget and label, and its callback fills the config text with the rank name and the value
 * formatted by ThreeDigitsCommaSeparated.
 */
using System.Collections.Generic;
using UnityEngine;
using GameCommon;
using GameCommon.Cfg;
using Cysharp.Threading.Tasks;
using UnityEngine.UI;
using alteria;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;

namespace UI
{
    [UINodeDescribe(typeof(UINewsHeadPlayerPopularMost), "Assets/Res/UI/Prefab/News/UINewsHeadPlayerPopularMost.prefab")]
    public class UINewsHeadPlayerPopularMost : INewsBigPrefab
    {
        #region Auto Loelad
        private GameObject mGoUIPlayerAvatar;

        private GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerPopularMost()
        {
        }

        public UINewsHeadPlayerPopularMost(GameObject go)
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
            // Depends on OnAutoLoad having found the avatar node first.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
            if (!IsActive)
            {
                Show();
            }
            string userIdStr = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            // Called without a default, but the check after it rejects both null and empty values.
            string popularityLimit = dailyNewsInfo.content.GetValueOrDefault("popularity_limit");
            // If either key is missing, the method returns with the panel shown and its label
            // unchanged.
            if (string.IsNullOrEmpty(userIdStr) || string.IsNullOrEmpty(popularityLimit))
            {
                return;
            }

            long userId = long.Parse(userIdStr);
            // A non-numeric value makes long.Parse throw before the helper is called. For example,
            // "98765" becomes 98765 and is then formatted inside the callback.
            var popularityLimitValue = long.Parse(popularityLimit);
            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, (cache) =>
            {
                string rankName = cache.ShowRankName;
                SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>()
                {
                    rankName,
                    popularityLimitValue.ThreeDigitsCommaSeparated(),
                });
                mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], rankName, popularityLimitValue.ThreeDigitsCommaSeparated());
            });
        }
    }
}
