/*
 * Shows a mini news card for a player's fishing level. BindData reads the player id and the level
 * from the news content and makes the card visible only when both are present. It then has
 * UIHelper load the player's cached info, passing the avatar and the text. The callback formats
 * the localized template for the config id with the rank name and the level. OnLoad must run first
 * because it creates the avatar widget that the helper receives.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 数据字段定义:
    /// user_id          : 玩家
    /// fishing_level : 鱼塘等级
    /// </summary>
    [UINodeDescribe(typeof(UINewsMiniPlayerFishLevel), assetPath: "Assets/Res/UI/Prefab/News/UINewsMiniPlayerFishLevel.prefab")]
    public class UINewsMiniPlayerFishLevel : INewsMiniPrefab
    {
        private GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

        public UINewsMiniPlayerFishLevel(){}
        public UINewsMiniPlayerFishLevel(GameObject go){ GameObject = go; }
        private void OnAutoLoad() {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Wraps the node found by OnAutoLoad, so the lookup has to happen first. The result
            // lands in the inherited mPlayerAvatar.
            mPlayerAvatar = (UIPlayerAvatar) WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }

        public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
        {
            var content = dailyNewsInfo.content;
            var playerId = content.GetValueOrDefault("user_id", "");
            var fishingLevel = content.GetValueOrDefault("fishing_level", "");
            // Validated before Show, so an inactive card stays hidden when either field is
            // missing.
            if (string.IsNullOrEmpty(playerId)||string.IsNullOrEmpty(fishingLevel))
            {
                return;
            }
            
            if (!this.IsActive)
            {
                Show();
            }
            
            // fishing_level is parsed inside the callback, so non-numeric text throws only when
            // the callback runs. For example, "15" gives 15, which is then passed to
            // ThreeDigitsCommaSeparated. user_id is parsed earlier, before UIHelper is called.
            UIHelper.ShowPlayerBasicCacheInfo(long.Parse(playerId), mGARBEZOTextTxt, mPlayerAvatar, onGetCacheCallback:(cache) =>
            {
                var leaderName = cache.ShowRankName;
                SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>(){ leaderName, UIHelper.ThreeDigitsCommaSeparated(long.Parse(fishingLevel))});
                mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], leaderName, UIHelper.ThreeDigitsCommaSeparated(long.Parse(fishingLevel)));
            });
        }

    }
}
