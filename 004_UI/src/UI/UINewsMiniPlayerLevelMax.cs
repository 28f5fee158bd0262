/*
 * Shows a daily-news card naming a player and a building level read from the news content. OnLoad
 * finds the avatar object and text, wraps the avatar in a widget, then runs the shared news setup.
 * BindData requires "user_id" and "building_level" and fills the text from the player lookup's
 * callback, passing the level through unchanged.
 */
using System.Collections.Generic;
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;

namespace UI
{
    [UINodeDescribe(typeof(UINewsMiniPlayerLevelMax), "Assets/Res/UI/Prefab/News/UINewsMiniPlayerLevelMax.prefab")]
    public class UINewsMiniPlayerLevelMax : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

		public UINewsMiniPlayerLevelMax()
		{
		}
		
        /// <summary>
        /// Attaches to an existing prefab instance via the base GameObject property.
        /// </summary>
        public UINewsMiniPlayerLevelMax(UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            // Lookups are relative to mGo; renaming nodes in the prefab breaks them.
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // mGoUIPlayerAvatar must already be resolved when this runs.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }
        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
            if (!IsActive)
                Show();
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var buildingLevel = dailyNewsInfo.content.GetValueOrDefault("building_level");
            // Both values must be non-empty, or the card keeps whatever it showed before.
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(buildingLevel)) {
                return;
            }
			
            var longUserId = long.Parse(userId);
            UIHelper.ShowPlayerBasicCacheInfo(longUserId, mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var name = cache.ShowRankName;
                // building_level goes in as its raw string, with no parsing or digit grouping,
                // e.g. "25" stays "25".
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() {
                    name, buildingLevel
                });
                mGARBEZOTextTxt.text =  LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    name, buildingLevel);
            });
        }
    }
}
