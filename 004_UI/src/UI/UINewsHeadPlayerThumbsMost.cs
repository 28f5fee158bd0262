/*
 * Shows a daily news headline naming one player and a received-like count. OnLoad finds the avatar
 * node and the label, wraps the avatar in UIPlayerAvatar, and then runs the shared news setup.
 * BindData shows the panel first, then requires user_id and received_like_count. It asks UIHelper
 * for the player's cache, and the callback formats the count into the cfgId template for both
 * SetContent and the label.
 */
using GARBEZO.Localization;
using UnityEngine;
using System.Collections.Generic;
using GARBEZO;


namespace UI
{
    [UINodeDescribe(typeof(UINewsHeadPlayerThumbsMost), "Assets/Res/UI/Prefab/News/UINewsHeadPlayerThumbsMost.prefab")]
    public class UINewsHeadPlayerThumbsMost : INewsBigPrefab
    {
        private GameObject mGoUIPlayerAvatar;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerThumbsMost()
        {
        }

        public UINewsHeadPlayerThumbsMost(GameObject go)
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
            // The panel is shown before validation, so missing keys leave it visible.
            if (!IsActive)
            {
                Show();
            }

            
            var userIdStr = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var receivedLikeCount = dailyNewsInfo.content.GetValueOrDefault("received_like_count", "");
            // Missing keys yield the "" default, which ends the call before any player lookup.
            if (string.IsNullOrEmpty(userIdStr) || string.IsNullOrEmpty(receivedLikeCount))
            {
                return;
            }
            var userId = long.Parse(userIdStr);
            
            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, onGetCacheCallback: (cache) =>
            {
                var rankName = cache.ShowRankName;
                // The like count is parsed inside the callback, so a non-integer value is only hit
                // there, after the avatar request. The same parse runs a second time for the
                // label.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    new() {rankName, UIHelper.ThreeDigitsCommaSeparated(long.Parse(receivedLikeCount))});

                mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    rankName, UIHelper.ThreeDigitsCommaSeparated(long.Parse(receivedLikeCount)));
            });
        }
    }
}
