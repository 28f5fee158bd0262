/*
 * Renders a news headline about a player holding the popularity lead. BindData shows the panel and
 * reads the player id and the day count. It then passes the player to the shared helper, whose
 * callback formats the config text with the rank name and the day count.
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
    [UINodeDescribe(typeof(UINewsHeadPlayerPopularLeaderContinue), "Assets/Res/UI/Prefab/News/UINewsHeadPlayerPopularLeaderContinue.prefab")]
    public class UINewsHeadPlayerPopularLeaderContinue : INewsBigPrefab
    {
        #region Auto Loelad
        private GameObject mGoUIPlayerAvatar;

        private GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerPopularLeaderContinue()
        {
        }

        public UINewsHeadPlayerPopularLeaderContinue(GameObject go)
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
            // OnAutoLoad must have set mGoUIPlayerAvatar before this widget is created.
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

            // Both keys are required. If one is absent, BindData returns after Show, and the label
            // keeps its previous content.
            if (string.IsNullOrEmpty(userIdStr) || string.IsNullOrEmpty(continueDays))
            {
                return;
            }

            // Only the id is parsed, and it throws on non-numeric text. The day count is inserted
            // as the raw string.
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
