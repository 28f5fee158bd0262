/*
 * Renders a news headline about the most recipe drawings mastered. BindData validates the player
 * id and the count before showing the panel, so bad data leaves the panel in its prior state. The
 * shared helper loads the player into the avatar widget and label. Its callback fills the config
 * text with the count first and the rank name second, the reverse of the other headline classes
 * here.
 */
using System.Collections.Generic;
using UnityEngine;
using GameCommon;
using GameCommon.Cfg;
using Cysharp.Threading.Tasks;
using UnityEngine.UI;
using alteria;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;

namespace UI
{
    [UINodeDescribe(typeof(UINewsHeadPlayerRecipesCompleteMost), "Assets/Res/UI/Prefab/News/UINewsHeadPlayerRecipesCompleteMost.prefab")]
    public class UINewsHeadPlayerRecipesCompleteMost : INewsBigPrefab
    {
        #region Auto Loelad
        private GameObject mGoUIPlayerAvatar;

        private GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerRecipesCompleteMost()
        {
        }

        public UINewsHeadPlayerRecipesCompleteMost(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Needs the avatar node found by OnAutoLoad, so it follows that call.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        #region override
        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
            string userIdStr = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            string recipeMasteredDrawing = dailyNewsInfo.content.GetValueOrDefault("mastered_drawing_count");

            // Unlike the other binders, this returns before Show, so a hidden panel stays hidden
            // when either key is missing or empty.
            if (string.IsNullOrEmpty(userIdStr) || string.IsNullOrEmpty(recipeMasteredDrawing))
            {
                return;
            }

            if (!IsActive)
            {
                Show();
            }
            long userId = long.Parse(userIdStr);
            // For example, "1234" parses to 1234, while non-numeric text throws before the helper
            // is reached.
            long recipeMasteredDrawingCount = long.Parse(recipeMasteredDrawing);
            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, (cache) =>
            {
                // The count comes first and the rank name second, the same order as the Format
                // call below.
                SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>()
                {
                    recipeMasteredDrawingCount.ThreeDigitsCommaSeparated(),
                    cache.ShowRankName,
                });
                mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], recipeMasteredDrawingCount.ThreeDigitsCommaSeparated(), cache.ShowRankName);
            });
        }
        #endregion
    }
}
