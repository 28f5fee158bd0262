/*
 * Shows a daily-news card naming a player and that player's kill score, taken from the "user_id"
 * and "kill_score" entries of the news content. OnLoad finds the avatar and text under the prefab
 * root, wraps the avatar in a widget and runs the shared news setup. BindData checks both entries,
 * then lets the player lookup's callback build the text.
 */
using System.Collections.Generic;
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;

namespace UI
{
    [UINodeDescribe(typeof(UINewsMiniPlayerKillPointMost), "Assets/Res/UI/Prefab/News/UINewsMiniPlayerKillPointMost.prefab")]
    public class UINewsMiniPlayerKillPointMost : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

		public UINewsMiniPlayerKillPointMost()
		{
		}
		
        public UINewsMiniPlayerKillPointMost(UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        /// <summary>
        /// Paths are relative to mGo and have to match the prefab layout.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            // Runs before AddSingle so that mGoUIPlayerAvatar is set when the widget is created.
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }
        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
            if (!IsActive)
                Show();
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var killScore = dailyNewsInfo.content.GetValueOrDefault("kill_score");
            // If either entry is missing or empty, the method returns and nothing is looked up.
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(killScore))
            {
                return;
            }
            // Only the user id is parsed up front; kill_score is parsed inside the callback, once
            // for each of the two calls below.
            var longUserId = long.Parse(userId);
            UIHelper.ShowPlayerBasicCacheInfo(longUserId, mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var name = cache.ShowRankName;
                // The argument order, name then score, is the same in both calls and has to stay
                // so.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() {
                    name,UIHelper.ThreeDigitsCommaSeparated(long.Parse(killScore))
                });
                mGARBEZOTextTxt.text =  LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    name,UIHelper.ThreeDigitsCommaSeparated(long.Parse(killScore)));
            });
        }
    }
}
