/*
 * Shows a daily-news card naming a player and a number read from the "popularity_limit" entry of
 * the news content. OnLoad finds the avatar and text, wraps the avatar in a widget, then runs the
 * shared news setup. BindData parses both entries and fills the text inside the player lookup's
 * callback.
 */
using System.Collections.Generic;
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;

namespace UI
{
    [UINodeDescribe(typeof(UINewsMiniPlayerPopularMost), "Assets/Res/UI/Prefab/News/UINewsMiniPlayerPopularMost.prefab")]
    public class UINewsMiniPlayerPopularMost : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

		public UINewsMiniPlayerPopularMost()
		{
		}
		
        /// <summary>
        /// Stores a supplied prefab instance through the base GameObject property.
        /// </summary>
        public UINewsMiniPlayerPopularMost(UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            // These paths are resolved under mGo and must match the prefab.
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // mGoUIPlayerAvatar must already be set by OnAutoLoad.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }
        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
            if (!IsActive)
                Show();
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var popularity_limit = dailyNewsInfo.content.GetValueOrDefault("popularity_limit");
            // A missing key gives null and an empty value gives ""; both end the method before
            // parsing.
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(popularity_limit))
            {
                return;
            }
            var longUserId = long.Parse(userId);
            // Parsed before the lookup starts; e.g. "98000" becomes 98000L, and non-numeric text
            // throws.
            var popularityLimitValue = long.Parse(popularity_limit);
            UIHelper.ShowPlayerBasicCacheInfo(longUserId, mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var name = cache.ShowRankName;
                // SetContent and the text use the same template and order, name then value; change
                // them together.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() {
                    name,UIHelper.ThreeDigitsCommaSeparated(popularityLimitValue)
                });
                mGARBEZOTextTxt.text =  LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    name,UIHelper.ThreeDigitsCommaSeparated(popularityLimitValue));
            });
        }
    }
}
