/*
 * Renders a news headline about a player's largest plunder. BindData shows the panel, reads the
 * player id and a coin amount, and lets the shared helper load the player into the avatar widget
 * and label. The helper's callback fills the config text with the rank name and the coin amount
 * formatted by ThreeDigitsCommaSeparated.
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
    [UINodeDescribe(typeof(UINewsHeadPlayerPlunderMax), "Assets/Res/UI/Prefab/News/UINewsHeadPlayerPlunderMax.prefab")]
    public class UINewsHeadPlayerPlunderMax : INewsBigPrefab
    {
        #region Auto Loelad
        private GameObject mGoUIPlayerAvatar;

        private GARBEZOText mGARBEZOTextTxt;

        public UINewsHeadPlayerPlunderMax()
        {
        }

        public UINewsHeadPlayerPlunderMax(GameObject go)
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
            // Must follow OnAutoLoad, which finds the avatar node this widget wraps.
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
            // No default is given here, but the check below rejects null and empty values alike.
            string coinsInc = dailyNewsInfo.content.GetValueOrDefault("coins");

            if (string.IsNullOrEmpty(userIdStr) || string.IsNullOrEmpty(coinsInc))
            {
                return;
            }

            long userId = long.Parse(userIdStr);
            // Parsed before the helper is called, so bad input throws at bind time. For example,
            // "12.5" throws and "2500000" becomes 2500000.
            var longCoins = long.Parse(coinsInc);
            // The formatted coin string is built twice, once for the stored content and once for
            // the label, from the same parsed value.
            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, (cache) =>
            {
                string rankName = cache.ShowRankName;
                SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>()
                {
                    rankName,
                    longCoins.ThreeDigitsCommaSeparated(),
                });
                mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], rankName, longCoins.ThreeDigitsCommaSeparated());
            });
        }
    }
}
