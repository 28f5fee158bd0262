/*
 * Shows a daily news headline naming one player and a like_count figure. OnLoad resolves the
 * avatar node and the text label and creates the UIPlayerAvatar widget. BindData checks both
 * content keys before showing the panel, parses them, and asks UIHelper for the player's cache.
 * The callback writes the rank name and the grouped count into SetContent and the label from the
 * cfgId template.
 */
using UnityEngine;
using System.Collections.Generic;
using GARBEZO;

namespace UI
{
    [UINodeDescribe(typeof(UINewsHeadPlayerThumbsUpMost), "Assets/Res/UI/Prefab/News/UINewsHeadPlayerThumbsUpMost.prefab")]
    public class UINewsHeadPlayerThumbsUpMost : INewsBigPrefab
    {
        private GameObject mGoUIPlayerAvatar;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerThumbsUpMost()
        {
        }

        public UINewsHeadPlayerThumbsUpMost(GameObject go)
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
            var userIdStr = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var likeCountStr = dailyNewsInfo.content.GetValueOrDefault("like_count");
            // like_count has no default, so a missing key gives null. IsNullOrEmpty catches both
            // null and "", and the method returns before Show.
            if (string.IsNullOrEmpty(userIdStr) || string.IsNullOrEmpty(likeCountStr))
            {
                return;
            }

            if (!IsActive)
            {
                Show();
            }

            var userId = long.Parse(userIdStr);
            // Both values are parsed before the lookup. For example, "1200" becomes 1200, and a
            // non-integer throws before UIHelper is called.
            var likeCount = long.Parse(likeCountStr);
            
            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, onGetCacheCallback: (cache) =>
            {
                var rankName = cache.ShowRankName;
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    new() {rankName, UIHelper.ThreeDigitsCommaSeparated(likeCount)});

                // LocalizationMgr is written with its full namespace here because this file does
                // not import GARBEZO.Localization.
                mGARBEZOTextTxt.text = GARBEZO.Localization.LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    rankName, UIHelper.ThreeDigitsCommaSeparated(likeCount));
            });
        }
    }
}
