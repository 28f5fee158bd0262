/*
 * Shows a daily-news card naming a player, a count and a monster, all read from the news content.
 * OnLoad resolves the card's parts under the prefab root, wraps the avatar in a widget and runs
 * the shared news setup. BindData needs four entries to be non-empty, parses the user id and the
 * "total_nums" count, and inside the player lookup's callback resolves the monster's localized
 * name from its config id before writing the text.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Logic;
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;

namespace UI
{
    [UINodeDescribe(typeof(UINewsMiniPlayerMonsterKill), "Assets/Res/UI/Prefab/News/UINewsMiniPlayerMonsterKill.prefab")]
    public class UINewsMiniPlayerMonsterKill : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZOImage mGARBEZOImageIcon;
        private GARBEZOText mGARBEZOTextName;
        private GARBEZOText mGARBEZOTextTxt;

		public UINewsMiniPlayerMonsterKill()
		{
		}
		
        /// <summary>
        /// Keeps a supplied prefab instance through the base GameObject property.
        /// </summary>
        public UINewsMiniPlayerMonsterKill(UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        /// <summary>
        /// Every path is relative to mGo and has to match the prefab named in the attribute.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Bg/MonsterIcon/Mask/Icon");
            mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("Bg/Name");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The avatar object must already be found by OnAutoLoad.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }
        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
            if (!IsActive)
                Show();
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var maxRallyMonsterNums = dailyNewsInfo.content.GetValueOrDefault("max_num", "");
            var maxRallyMonsterCfgId = dailyNewsInfo.content.GetValueOrDefault("max_rallyMonsterCfgId", "");
            var totalRallyMonsterNums = dailyNewsInfo.content.GetValueOrDefault("total_nums", "");
            // All four entries must be non-empty, or the method returns before parsing.
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(maxRallyMonsterNums) || string.IsNullOrEmpty(maxRallyMonsterCfgId)|| string.IsNullOrEmpty(totalRallyMonsterNums)) {
                return;
            }
            var longUserId = long.Parse(userId);
            // The count displayed comes from total_nums; e.g. "35" becomes 35L, and a non-numeric
            // value throws.
            var maxRallyMonsterNum = long.Parse(totalRallyMonsterNums);
            UIHelper.ShowPlayerBasicCacheInfo(longUserId, mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var name = cache.ShowRankName;
                // max_rallyMonsterCfgId is parsed as an int to look up the monster config; if that
                // lookup yields null, ?. passes null to LocalizationMgr.Get.
                var monsterName = LocalizationMgr.Get(GameCommon.Cfg.CUnitConfigMonster.I(int.Parse(maxRallyMonsterCfgId))?.Name);
                // Argument order is name, count, monster name, and must match in both calls.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() {
                    name,UIHelper.ThreeDigitsCommaSeparated(maxRallyMonsterNum),monsterName
                });
                mGARBEZOTextTxt.text =  LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    name,UIHelper.ThreeDigitsCommaSeparated(maxRallyMonsterNum),monsterName);
            });
        }
    }
}
