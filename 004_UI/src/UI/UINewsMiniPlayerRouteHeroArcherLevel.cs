/*
 * Shows a daily-news entry naming one player and the level in "exploration_chnl_level". OnLoad
 * binds the avatar and text nodes and wraps the avatar in a UIPlayerAvatar widget. BindData checks
 * both keys before making the panel visible and parses them to long. It then lets
 * ShowPlayerBasicCacheInfo's callback fill the configured template with the player's rank name and
 * the formatted level.
 */
using System.Collections.Generic;
using GARBEZO;
namespace UI
{
    [UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/News/UINewsMiniPlayerRouteHeroArcherLevel.prefab")]
    public  class UINewsMiniPlayerRouteHeroArcherLevel : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerRouteHeroArcherLevel()
        {
        }

        public UINewsMiniPlayerRouteHeroArcherLevel(UnityEngine.GameObject go)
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
            // This must come before AddSingle, because AddSingle reads the avatar node that this
            // call assigns.
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            // No fallback is passed, so a missing key yields null, which the IsNullOrEmpty check
            // below also rejects.
            var explorationChnlLevel = dailyNewsInfo.content.GetValueOrDefault("exploration_chnl_level");
            if (string.IsNullOrEmpty(userId)  || string.IsNullOrEmpty(explorationChnlLevel))
            {
                return;
            }
            // The panel is shown only once both keys are present, so a rejected entry keeps its
            // current visibility.
            if(!IsActive)
            {
                Show();
            }
            long longUserId = long.Parse(userId);
            // long.Parse throws if the level is not numeric, so nothing is displayed for such an
            // entry.
            long longExplorationChnlLevel = long.Parse(explorationChnlLevel);
            UI.UIHelper.ShowPlayerBasicCacheInfo(longUserId, this.mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var showPlayerName = cache.ShowRankName;
                // The order is name, then level. For example, player 1001 at level 42 gives {name
                // of 1001, 42 formatted by ThreeDigitsCommaSeparated}.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],new() { showPlayerName, UIHelper.ThreeDigitsCommaSeparated(longExplorationChnlLevel) });
                // The same formatted line is written into the text component that was handed to
                // ShowPlayerBasicCacheInfo.
                this.mGARBEZOTextTxt.text = GARBEZO.Localization.LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],showPlayerName,UIHelper.ThreeDigitsCommaSeparated(longExplorationChnlLevel));
            });
        }
    }
}
