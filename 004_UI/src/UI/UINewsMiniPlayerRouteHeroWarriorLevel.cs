/*
 * Shows a daily-news entry naming one player and the level in "exploration_chnl_level". OnLoad
 * resolves the avatar and text nodes and wraps the avatar in a UIPlayerAvatar widget. BindData
 * rejects entries missing either key, makes the panel visible, and parses both values to long.
 * ShowPlayerBasicCacheInfo's callback then fills the configured template with the player's rank
 * name and the formatted level.
 */
using System.Collections.Generic;
using GARBEZO;
namespace UI
{
    [UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/News/UINewsMiniPlayerRouteHeroWarriorLevel.prefab")]
    public  class UINewsMiniPlayerRouteHeroWarriorLevel : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerRouteHeroWarriorLevel()
        {
        }

        public UINewsMiniPlayerRouteHeroWarriorLevel(UnityEngine.GameObject go)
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
            // This must precede AddSingle, which reads the avatar node found here.
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            // This variable is the unparsed string. No fallback is given, so a missing key yields
            // null, and the check below rejects it.
            var longExplorationChnlLevel = dailyNewsInfo.content.GetValueOrDefault("exploration_chnl_level");
            if (string.IsNullOrEmpty(userId)  || string.IsNullOrEmpty(longExplorationChnlLevel))
            {
                return;
            }
            // Showing happens after validation, so an incomplete entry leaves the panel's
            // visibility unchanged.
            if(!IsActive)
            {
                Show();
            }
            long longUserId = long.Parse(userId);
            // long.Parse throws on a non-numeric level, so such an entry never reaches the display
            // request.
            long longLongExplorationChnlLevel = long.Parse(longExplorationChnlLevel);
            UI.UIHelper.ShowPlayerBasicCacheInfo(longUserId, this.mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var showPlayerName = cache.ShowRankName;
                // The name comes first, then the level. For example, player 1001 at level 15 gives
                // {name of 1001, 15 formatted by ThreeDigitsCommaSeparated}.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],new() { showPlayerName, UIHelper.ThreeDigitsCommaSeparated(longLongExplorationChnlLevel) });
                // The formatted line goes into the same text component passed to
                // ShowPlayerBasicCacheInfo.
                this.mGARBEZOTextTxt.text = GARBEZO.Localization.LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],showPlayerName,UIHelper.ThreeDigitsCommaSeparated(longLongExplorationChnlLevel));
            });
        }
    }
}
