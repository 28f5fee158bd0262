/*
 * Shows a daily-news entry naming one player and the level in "exploration_chnl_level". OnLoad
 * binds the avatar and text nodes and creates the avatar widget. BindData validates both keys
 * before showing the panel and parses them to long. It then lets ShowPlayerBasicCacheInfo's
 * callback write the configured template, filled with the player's rank name and the formatted
 * level.
 */
using System.Collections.Generic;
using GARBEZO;
namespace UI
{
    [UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/News/UINewsMiniPlayerRouteShipArcherLevel.prefab")]
    public  class UINewsMiniPlayerRouteShipArcherLevel : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerRouteShipArcherLevel()
        {
        }

        public UINewsMiniPlayerRouteShipArcherLevel(UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            // This must run before AddSingle, because AddSingle needs the avatar node assigned
            // here.
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            // This holds the raw string from content. With no fallback, a missing key gives null,
            // which the IsNullOrEmpty check rejects.
            var longExplorationChnlLevel = dailyNewsInfo.content.GetValueOrDefault("exploration_chnl_level");
            if (string.IsNullOrEmpty(userId)  || string.IsNullOrEmpty(longExplorationChnlLevel))
            {
                return;
            }
            // The panel is shown only after both keys have passed the check.
            if(!IsActive)
            {
                Show();
            }
            long longUserId = long.Parse(userId);
            // The parsed level goes into longLongExplorationChnlLevel. A non-numeric value throws
            // here, before anything is displayed.
            long longLongExplorationChnlLevel = long.Parse(longExplorationChnlLevel);
            UI.UIHelper.ShowPlayerBasicCacheInfo(longUserId, this.mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var showPlayerName = cache.ShowRankName;
                // The order is name, then level. For example, player 1001 at level 30 gives {name
                // of 1001, 30 formatted by ThreeDigitsCommaSeparated}.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],new() { showPlayerName, UIHelper.ThreeDigitsCommaSeparated(longLongExplorationChnlLevel) });
                // The callback writes this line into the text component that was also passed to
                // ShowPlayerBasicCacheInfo.
                this.mGARBEZOTextTxt.text = GARBEZO.Localization.LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],showPlayerName,UIHelper.ThreeDigitsCommaSeparated(longLongExplorationChnlLevel));
            });
        }
    }
}
