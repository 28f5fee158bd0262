/*
 * Shows a daily-news card naming a player and a day count taken from "continue_days" in the news
 * content. OnLoad resolves the avatar and text, wraps the avatar in a widget and runs the shared
 * news setup. BindData checks both entries and writes the text from the player lookup's callback.
 */
using System.Collections.Generic;
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;

namespace UI
{
    [UINodeDescribe(typeof(UINewsMiniPlayerPopularLeaderContinue), "Assets/Res/UI/Prefab/News/UINewsMiniPlayerPopularLeaderContinue.prefab")]
    public class UINewsMiniPlayerPopularLeaderContinue : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

		public UINewsMiniPlayerPopularLeaderContinue()
		{
		}
		
        /// <summary>
        /// Takes a prefab instance and stores it through the base GameObject property.
        /// </summary>
        public UINewsMiniPlayerPopularLeaderContinue(UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            // Relative to mGo; must match the prefab's node names.
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Relies on the avatar object found by OnAutoLoad.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
            if (!IsActive)
                Show();
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var continueDays = dailyNewsInfo.content.GetValueOrDefault("continue_days", "");
            
            // If either value is missing or empty, the card stays shown but unfilled.
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(continueDays)) {
                return;
            }
			
            var longUserId = long.Parse(userId);
            // The day count is used as the raw string and never parsed.
            UIHelper.ShowPlayerBasicCacheInfo(longUserId, mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var name = cache.ShowRankName;
                // Name then days, identical in both calls.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() {
                    name,continueDays
                });
                mGARBEZOTextTxt.text =  LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    name,continueDays);
            });
        }
    }
}
