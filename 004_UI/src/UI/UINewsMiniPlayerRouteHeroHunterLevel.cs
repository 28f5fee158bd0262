/*
 * Shows a daily-news entry naming one player and the level in "exploration_chnl_level". OnLoad
 * binds the avatar and text nodes and creates the avatar widget. BindData validates both keys
 * before making the panel visible and parses them to long. It then hands the player id to
 * ShowPlayerBasicCacheInfo, whose callback fills the configured template with the rank name and
 * the formatted level.
 */
using System.Collections.Generic;
using GARBEZO;
namespace UI
{
    [UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/News/UINewsMiniPlayerRouteHeroHunterLevel.prefab")]
    public  class UINewsMiniPlayerRouteHeroHunterLevel : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerRouteHeroHunterLevel()
        {
        }

        public UINewsMiniPlayerRouteHeroHunterLevel(UnityEngine.GameObject go)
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
            // This runs first because AddSingle below needs mGoUIPlayerAvatar, which only this
            // call sets.
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            // This variable holds the raw string from content, not a number. Without a fallback, a
            // missing key gives null, which the check below rejects.
            var longExplorationChnlLevel = dailyNewsInfo.content.GetValueOrDefault("exploration_chnl_level");
            if (string.IsNullOrEmpty(userId)  || string.IsNullOrEmpty(longExplorationChnlLevel))
            {
                return;
            }
            // The panel becomes visible only for entries that passed the key check.
            if(!IsActive)
            {
                Show();
            }
            long longUserId = long.Parse(userId);
            // The parsed level goes into longLongExplorationChnlLevel. Non-numeric text throws
            // here, before any display request.
            long longLongExplorationChnlLevel = long.Parse(longExplorationChnlLevel);
            UI.UIHelper.ShowPlayerBasicCacheInfo(longUserId, this.mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var showPlayerName = cache.ShowRankName;
                // The arguments are name, then level. For example, player 1001 at level 7 gives
                // {name of 1001, 7 formatted by ThreeDigitsCommaSeparated}.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],new() { showPlayerName, UIHelper.ThreeDigitsCommaSeparated(longLongExplorationChnlLevel) });
                // The callback overwrites the text component that was passed to
                // ShowPlayerBasicCacheInfo with this formatted line.
                this.mGARBEZOTextTxt.text = GARBEZO.Localization.LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],showPlayerName,UIHelper.ThreeDigitsCommaSeparated(longLongExplorationChnlLevel));
            });
        }
    }
}
