/*
 * Shows a daily-news card naming a player and a coin amount read from the "coins" entry of the
 * news content. OnLoad finds the avatar and text, wraps the avatar in a widget and runs the shared
 * news setup. BindData parses both entries and fills the text inside the player lookup's callback.
 */
using System.Collections.Generic;
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;

namespace UI
{
    [UINodeDescribe(typeof(UINewsMiniPlayerPlunderMax), "Assets/Res/UI/Prefab/News/UINewsMiniPlayerPlunderMax.prefab")]
    public class UINewsMiniPlayerPlunderMax : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

		public UINewsMiniPlayerPlunderMax()
		{
		}
		
        /// <summary>
        /// Holds a supplied prefab instance through the base GameObject property.
        /// </summary>
        public UINewsMiniPlayerPlunderMax(UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            // Paths must exist under mGo for these fields to be set.
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Depends on mGoUIPlayerAvatar set just above.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
            if (!IsActive)
                Show();
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var coins = dailyNewsInfo.content.GetValueOrDefault("coins");
            // A missing or empty user id or coin value stops the binding early.
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(coins)) {
                return;
            }
			
            var longUserId = long.Parse(userId);
            // Parsed before the lookup, so a non-numeric value throws here, e.g. "5000" is fine
            // but "5k" is not.
            var longConis = long.Parse(coins);
            UIHelper.ShowPlayerBasicCacheInfo(longUserId, mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var name = cache.ShowRankName;
                // Name then amount, in the same order for both calls.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() {
                    name,UIHelper.ThreeDigitsCommaSeparated(longConis)
                });
                mGARBEZOTextTxt.text =  LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    name,UIHelper.ThreeDigitsCommaSeparated(longConis));
            });
        }
    }
}
