/*
 * Shows a daily-news entry about one player and a "continue_days" value. OnLoad binds the avatar
 * and text nodes. BindData makes the panel visible and checks both content keys. It then passes
 * the parsed player id to ShowPlayerBasicCacheInfo, whose callback fills the configured template
 * with the player's rank name and the day count.
 */
using System.Collections.Generic;
using GARBEZO;
namespace UI
{
    [UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/News/UINewsMiniPlayerRecipeLeaderContinue.prefab")]
    public  class UINewsMiniPlayerRecipeLeaderContinue : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerRecipeLeaderContinue()
        {
        }

        public UINewsMiniPlayerRecipeLeaderContinue(UnityEngine.GameObject go)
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
            // This must come first: AddSingle below needs mGoUIPlayerAvatar, which is set only
            // here.
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            // The panel is shown before the key check, so an entry missing either key still
            // appears, with its text unchanged.
            if(!IsActive)
            {
                Show();
            }
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var continueDays = dailyNewsInfo.content.GetValueOrDefault("continue_days", "");
            // A missing key falls back to "", so an absent key and an empty value are rejected the
            // same way.
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(continueDays))
            {
                return;
            }
            // Only the id is parsed, and long.Parse throws if it is not numeric. The day count is
            // used as given, so "7" for player 1001 fills the template with {name of 1001, "7"}.
            UI.UIHelper.ShowPlayerBasicCacheInfo(long.Parse(userId), this.mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var showPlayerName = cache.ShowRankName;
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],new() { showPlayerName, continueDays });
                // The callback writes the formatted line into the same text component that was
                // passed to ShowPlayerBasicCacheInfo.
                this.mGARBEZOTextTxt.text = GARBEZO.Localization.LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],showPlayerName,continueDays);
            });
        }
    }
}
