/*
 * Renders a news headline about a player keeping the recipe lead. BindData shows the panel, reads
 * the player id and the day count, and lets the shared helper fill the avatar and label. The
 * helper's callback formats the config text with the rank name and the raw day count.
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
    [UINodeDescribe(typeof(UINewsHeadPlayerRecipeLeaderContinue), "Assets/Res/UI/Prefab/News/UINewsHeadPlayerRecipeLeaderContinue.prefab")]
    public class UINewsHeadPlayerRecipeLeaderContinue : INewsBigPrefab
    {
        #region Auto Loelad
        private GameObject mGoUIPlayerAvatar;

        private GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerRecipeLeaderContinue()
        {
        }

        public UINewsHeadPlayerRecipeLeaderContinue(GameObject go)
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
            // Must run after OnAutoLoad, which supplies the avatar node.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
            if (!IsActive)
            {
                Show();
            }
            string userIdStr = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            string continueDays = dailyNewsInfo.content.GetValueOrDefault("continue_days", "");

            // Both keys are needed. If either is empty, the already shown panel keeps its old
            // text.
            if (string.IsNullOrEmpty(userIdStr) || string.IsNullOrEmpty(continueDays))
            {
                return;
            }

            // Throws on a non-numeric id. The day count is never parsed, so it is displayed as
            // given.
            var userId = long.Parse(userIdStr);

            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, (cache) =>
            {
                string rankName = cache.ShowRankName;
                SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>()
                {
                    rankName,
                    continueDays
                });
                mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], rankName, continueDays);
            });
        }
    }
}
