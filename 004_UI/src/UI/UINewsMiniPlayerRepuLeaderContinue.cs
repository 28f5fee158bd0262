/*
 * Shows a daily-news entry naming one player and the "continue_days" value. OnLoad binds the
 * avatar and text nodes. BindData validates both content keys before making the panel visible. It
 * then requests the player's display through ShowPlayerBasicCacheInfo, whose callback fills the
 * configured template with the rank name and the day count.
 */
using System.Collections.Generic;
using GARBEZO;
namespace UI
{
    [UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/News/UINewsMiniPlayerRepuLeaderContinue.prefab")]
    public  class UINewsMiniPlayerRepuLeaderContinue : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerRepuLeaderContinue()
        {
        }

        public UINewsMiniPlayerRepuLeaderContinue(UnityEngine.GameObject go)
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
            // This has to run before AddSingle, which reads the avatar node found here.
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var continueDays = dailyNewsInfo.content.GetValueOrDefault("continue_days", "");
            // A missing key returns "", so absent and empty keys are both rejected. The panel is
            // then left as it was.
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(continueDays))
            {
                return;
            }
            // The panel is shown only for entries that passed the check above.
            if(!IsActive)
            {
                Show();
            }
            // Only the user id is parsed to long, and long.Parse throws on non-numeric text. The
            // day count is used unchanged.
            UI.UIHelper.ShowPlayerBasicCacheInfo(long.Parse(userId), this.mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var showPlayerName = cache.ShowRankName;
                // The arguments are name, then day count. For example, player 1001 with "10" gives
                // {name of 1001, "10"}.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],new() { showPlayerName, continueDays });
                this.mGARBEZOTextTxt.text = GARBEZO.Localization.LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],showPlayerName,continueDays);
            });
        }
    }
}
