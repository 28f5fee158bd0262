/*
 * Shows a daily news headline naming one player and a by_visit_count figure. OnLoad locates the
 * avatar and the label, wraps the avatar in UIPlayerAvatar, and runs the shared news setup.
 * BindData validates both keys before showing the panel, parses them, and requests the player's
 * cache through UIHelper. Its callback fills SetContent and the label with the rank name and the
 * grouped count, using the cfgId template.
 */
using GARBEZO.Localization;
using UnityEngine;
using System.Collections.Generic;
using GARBEZO;

namespace UI
{
    [UINodeDescribe(typeof(UINewsHeadPlayerVisitMost), "Assets/Res/UI/Prefab/News/UINewsHeadPlayerVisitMost.prefab")]
    public class UINewsHeadPlayerVisitMost : INewsBigPrefab
    {
        private GameObject mGoUIPlayerAvatar;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerVisitMost()
        {
        }

        public UINewsHeadPlayerVisitMost(GameObject go)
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
            var byVisitCountStr = dailyNewsInfo.content.GetValueOrDefault("by_visit_count", "");
            // Either key missing returns before Show, so the panel keeps its earlier visibility.
            if (string.IsNullOrEmpty(userIdStr) || string.IsNullOrEmpty(byVisitCountStr))
            {
                return;
            }

            if (!IsActive)
            {
                Show();
            }

            var userId = long.Parse(userIdStr);
            // "830" parses to 830 before grouping. A non-integer throws before the player lookup
            // starts.
            var byVisitCount = long.Parse(byVisitCountStr);

            // Both text outputs are written only once the cache callback runs for userId.
            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, onGetCacheCallback: (cache) =>
            {
                var rankName = cache.ShowRankName;
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    new() {rankName, UIHelper.ThreeDigitsCommaSeparated(byVisitCount)});

                mGARBEZOTextTxt.text = LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    rankName, UIHelper.ThreeDigitsCommaSeparated(byVisitCount));
            });
        }
    }
}
