/*
 * Shows a daily-news entry naming one player and the number in "prosperity". OnLoad binds the
 * avatar and text nodes and creates the avatar widget. BindData checks both keys before showing
 * the panel and parses both to long. ShowPlayerBasicCacheInfo's callback then fills the configured
 * template with the rank name and the formatted number.
 */
using System.Collections.Generic;
using GARBEZO;
namespace UI
{
    [UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/News/UINewsMiniPlayerRepuMost.prefab")]
    public  class UINewsMiniPlayerRepuMost : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerRepuMost()
        {
        }

        public UINewsMiniPlayerRepuMost(UnityEngine.GameObject go)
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
            // This runs before AddSingle, because AddSingle needs the avatar node set here.
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            // With no fallback given, a missing key gives null. The check below rejects null just
            // like an empty value.
            var prosperity = dailyNewsInfo.content.GetValueOrDefault("prosperity");
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(prosperity))
            {
                return;
            }
            // Visibility changes only after validation, so a rejected entry leaves the panel as it
            // was.
            if(!IsActive)
            {
                Show();
            }
            var longUserId = long.Parse(userId);
            // A value that is not numeric makes long.Parse throw before the display request.
            var longProsperity = long.Parse(prosperity);
            UI.UIHelper.ShowPlayerBasicCacheInfo(longUserId, this.mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                // The name comes first here. For example, player 1001 with prosperity 25000 gives
                // {name of 1001, 25000 formatted by ThreeDigitsCommaSeparated}.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],new() { cache.ShowRankName,UIHelper.ThreeDigitsCommaSeparated(longProsperity)});
                this.mGARBEZOTextTxt.text = GARBEZO.Localization.LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],cache.ShowRankName,UIHelper.ThreeDigitsCommaSeparated(longProsperity));
            });
        }
    }
}
