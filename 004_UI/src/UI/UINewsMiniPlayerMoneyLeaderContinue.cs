/*
 * Shows a daily-news card naming a player and a day count read from "continue_days" in the news
 * content. OnLoad finds the avatar and text, wraps the avatar in a widget and runs the shared news
 * setup. BindData checks both entries and builds the text in the player lookup's callback.
 */
using System.Collections.Generic;
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;

namespace UI
{
    [UINodeDescribe(typeof(UINewsMiniPlayerMoneyLeaderContinue), "Assets/Res/UI/Prefab/News/UINewsMiniPlayerMoneyLeaderContinue.prefab")]
    public class UINewsMiniPlayerMoneyLeaderContinue : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

		public UINewsMiniPlayerMoneyLeaderContinue()
		{
		}
		
        /// <summary>
        /// Wraps a supplied prefab instance through the base GameObject property.
        /// </summary>
        public UINewsMiniPlayerMoneyLeaderContinue(UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            // Paths are resolved against mGo and must match the prefab.
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Needs mGoUIPlayerAvatar from the call above.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }
        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
            if (!IsActive)
                Show();
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var continueDays = dailyNewsInfo.content.GetValueOrDefault("continue_days", "");
            
            // Either value missing or empty ends the method with the card left unfilled.
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(continueDays)) {
                return;
            }
			
            var longUserId = long.Parse(userId);
            // continue_days is never parsed; it is shown as the raw string, e.g. "7".
            UIHelper.ShowPlayerBasicCacheInfo(longUserId, mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var name = cache.ShowRankName;
                // Both calls use the same template and order, name then days.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() {
                    name,continueDays
                });
                mGARBEZOTextTxt.text =  LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    name,continueDays);
            });
        }
    }
}
