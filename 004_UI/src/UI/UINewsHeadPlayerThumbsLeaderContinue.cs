/*
 * Shows a daily news headline naming one player and a continue_days value. OnLoad binds the avatar
 * widget and the text label. BindData shows the panel, reads user_id and continue_days, parses
 * only the id, and passes the day count on as raw text. The player-cache callback then writes the
 * cfgId template into both SetContent and the label.
 */
using GARBEZO.Localization;
using UnityEngine;
using System.Collections.Generic;
using GARBEZO;

namespace UI
{
    [UINodeDescribe(typeof(UINewsHeadPlayerThumbsLeaderContinue), "Assets/Res/UI/Prefab/News/UINewsHeadPlayerThumbsLeaderContinue.prefab")]
    public class UINewsHeadPlayerThumbsLeaderContinue : INewsBigPrefab
    {
        private GameObject mGoUIPlayerAvatar;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerThumbsLeaderContinue()
        {
        }

        public UINewsHeadPlayerThumbsLeaderContinue(GameObject go)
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
            OnAutoLoad();
            mPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            // Show runs before the content check, so the panel becomes visible even when the check
            // below returns early.
            if (!IsActive)
            {
                Show();
            }

            var userIdStr = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var continueDays = dailyNewsInfo.content.GetValueOrDefault("continue_days", "");
            if (string.IsNullOrEmpty(userIdStr) || string.IsNullOrEmpty(continueDays))
            {
                return;
            }
            // Only the id is parsed. A non-integer user_id throws here, after the panel is already
            // shown.
            var userId = long.Parse(userIdStr);

            // The text is set only inside this callback, so the headline depends on UIHelper
            // delivering a cache entry for userId.
            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, onGetCacheCallback: (cache) =>
            {
                var rankName = cache.ShowRankName;
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    new() {rankName, continueDays});

                mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    rankName, continueDays);
            });
        }
    }
}
