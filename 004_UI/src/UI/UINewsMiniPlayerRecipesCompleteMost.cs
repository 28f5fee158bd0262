/*
 * Shows a daily-news entry naming one player and the number in "mastered_drawing_count". OnLoad
 * binds the avatar and text nodes and creates the avatar widget. BindData checks both keys before
 * making the panel visible and parses both values to long. It then lets ShowPlayerBasicCacheInfo's
 * callback fill the configured template with the formatted count and the player's rank name.
 */
using System.Collections.Generic;
using GARBEZO;
namespace UI
{
    [UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/News/UINewsMiniPlayerRecipesCompleteMost.prefab")]
    public  class UINewsMiniPlayerRecipesCompleteMost : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerRecipesCompleteMost()
        {
        }

        public UINewsMiniPlayerRecipesCompleteMost(UnityEngine.GameObject go)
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
            // This runs before AddSingle, which reads the avatar node that this call sets.
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            // No fallback is given, so a missing key yields null for the string value. The
            // IsNullOrEmpty check below rejects null the same way as an empty value.
            var masteredDrawingCount = dailyNewsInfo.content.GetValueOrDefault("mastered_drawing_count");
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(masteredDrawingCount))
            {
                return;
            }
            // The panel is made visible only after both keys pass, so an incomplete entry leaves
            // its visibility as it was.
            if(!IsActive)
            {
                Show();
            }
            var longUserId = long.Parse(userId);
            // Both values must parse as long. Non-numeric text throws before any display request
            // is made.
            var longMasteredDrawingCount = long.Parse(masteredDrawingCount);
            UI.UIHelper.ShowPlayerBasicCacheInfo(longUserId, this.mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                // The count comes before the name. For example, count 12345 for player 1001 gives
                // {12345 formatted by ThreeDigitsCommaSeparated, name of 1001}.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],new() { UIHelper.ThreeDigitsCommaSeparated(longMasteredDrawingCount), cache.ShowRankName });
                this.mGARBEZOTextTxt.text = GARBEZO.Localization.LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], UIHelper.ThreeDigitsCommaSeparated(longMasteredDrawingCount),cache.ShowRankName);
            });
        }
    }
}
