/*
 * Renders a news headline about a player's monster kills. The prefab has an avatar, a text label,
 * a name label and a monster icon image. BindData shows the panel, requires four content keys, and
 * parses the player id and the total count. The shared helper then loads the player into the
 * avatar and label. Its callback fills the config text with the rank name, the formatted total and
 * the name of the monster config looked up by id.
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
    [UINodeDescribe(typeof(UINewsHeadPlayerMonsterKill), "Assets/Res/UI/Prefab/News/UINewsHeadPlayerMonsterKill.prefab")]
    public class UINewsHeadPlayerMonsterKill : INewsBigPrefab
    {
        #region Auto Loelad
        private GameObject mGoUIPlayerAvatar;

        private GARBEZOText mGARBEZOTextName;

        private GARBEZOText mGARBEZOTextTxt;

        private GARBEZOImage mGARBEZOImageIcon;

        public UINewsHeadPlayerMonsterKill()
        {
        }

        public UINewsHeadPlayerMonsterKill(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("Bg/Name");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Bg/MonsterIcon/Mask/Icon");
        }
        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Uses the avatar node found by OnAutoLoad, so this call has to come after it.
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
            string maxNum = dailyNewsInfo.content.GetValueOrDefault("max_num", "");
            string maxRallyMonsterCfgId = dailyNewsInfo.content.GetValueOrDefault("max_rallyMonsterCfgId", "");
            string totalNum = dailyNewsInfo.content.GetValueOrDefault("total_nums", "");

            // All four keys must be present and non-empty. If any is missing, the method returns
            // and the already shown panel keeps its old text.
            if (string.IsNullOrEmpty(userIdStr) || string.IsNullOrEmpty(maxNum) || string.IsNullOrEmpty(maxRallyMonsterCfgId) || string.IsNullOrEmpty(totalNum))
            {
                return;
            }

            long userId = long.Parse(userIdStr);
            // The count is parsed here, so a non-numeric total throws before the helper runs. For
            // example, "1500" becomes 1500 and is then formatted by ThreeDigitsCommaSeparated. The
            // monster id, by contrast, is parsed inside the callback, so a bad id throws only
            // there.
            long totalNumCount = long.Parse(totalNum);
            UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, (cache) =>
            {
                string rankName = cache.ShowRankName;
                // If CUnitConfigMonster.I returns null for the id, ?. makes the monster name null
                // in both the content list and the label.
                SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() { rankName, totalNumCount.ThreeDigitsCommaSeparated(), CUnitConfigMonster.I(int.Parse(maxRallyMonsterCfgId))?.Name });
                // The content list gets the raw config Name, while the label gets that name passed
                // through LocalizationMgr.Get.
                mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], rankName, totalNumCount.ThreeDigitsCommaSeparated(), LocalizationMgr.Get(CUnitConfigMonster.I(int.Parse(maxRallyMonsterCfgId))?.Name));
            });
        }
    }
}
