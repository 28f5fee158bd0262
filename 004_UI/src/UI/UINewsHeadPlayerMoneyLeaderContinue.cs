/*
 * Renders a news headline about a player keeping the lead. BindData shows the panel and reads the
 * player id and a day count from the news content. It then lets the shared helper load that player
 * into the avatar widget and label. The helper's callback fills the entry's config text with the
 * player's rank name and the day count.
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
    [UINodeDescribe(typeof(UINewsHeadPlayerMoneyLeaderContinue), "Assets/Res/UI/Prefab/News/UINewsHeadPlayerMoneyLeaderContinue.prefab")]
    public class UINewsHeadPlayerMoneyLeaderContinue : INewsBigPrefab
    {
        #region Auto Loelad
        private GameObject mGoUIPlayerAvatar;

        private GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerMoneyLeaderContinue()
        {
        }

        public UINewsHeadPlayerMoneyLeaderContinue(GameObject go)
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
            // Depends on the avatar node that OnAutoLoad found. The widget made here is the one
            // handed to the helper in BindData.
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

            // Both keys are required. If either is missing, the method returns with the panel
            // already shown and its text unchanged.
            if (string.IsNullOrEmpty(userIdStr) || string.IsNullOrEmpty(continueDays))
            {
                return;
            }

            // Only the id is parsed. continueDays is shown exactly as stored, so any non-empty
            // string passes through.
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
