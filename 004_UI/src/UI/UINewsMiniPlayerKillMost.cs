/*
 * Shows one daily-news card that names a player and a PvP kill count, both read from the news
 * item's content map. OnLoad resolves the avatar object and text component under the prefab root,
 * wraps the avatar in a widget, then runs the shared news setup. BindData later reads "user_id"
 * and "Add_PvpKillNums", and the player lookup's callback writes the finished sentence.
 */
using System.Collections.Generic;
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;

namespace UI
{
    [UINodeDescribe(typeof(UINewsMiniPlayerKillMost), "Assets/Res/UI/Prefab/News/UINewsMiniPlayerKillMost.prefab")]
    public class UINewsMiniPlayerKillMost : INewsMiniPrefab
    {
        private UnityEngine.GameObject mGoUIPlayerAvatar;
        private GARBEZOText mGARBEZOTextTxt;

		public UINewsMiniPlayerKillMost()
		{
		}
		
        /// <summary>
        /// Binds to a prefab instance passed in, through the base GameObject property.
        /// </summary>
        public UINewsMiniPlayerKillMost(UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        /// <summary>
        /// Both paths are relative to mGo and must match the prefab named in the attribute, or the
        /// fields stay unset.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
        }

        protected override void OnLoad()
        {
            // OnAutoLoad has to come first, because AddSingle needs mGoUIPlayerAvatar already
            // found.
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            OnNewsAutoLoad();
        }
        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
            if (!IsActive)
                Show();
            var userId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
            var Add_PvpKillNums = dailyNewsInfo.content.GetValueOrDefault("Add_PvpKillNums");
            // The raw strings are checked before parsing; a missing key or an empty value leaves
            // the card shown but unfilled.
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(Add_PvpKillNums)) {
                return;
            }
			
            // For example "1200" becomes 1200L; a non-numeric value makes long.Parse throw here.
            var longUserId = long.Parse(userId);
            var longAddPvpKillNums = long.Parse(Add_PvpKillNums);
            UIHelper.ShowPlayerBasicCacheInfo(longUserId, mGARBEZOTextTxt, mPlayerAvatar, null, null, "", true, cache =>
            {
                var name = cache.ShowRankName;
                // SetContent and the text receive the same template and argument order, so edit
                // both together.
                SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>() {
                    name,UIHelper.ThreeDigitsCommaSeparated(longAddPvpKillNums)
                });
                mGARBEZOTextTxt.text =  LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],
                    name,UIHelper.ThreeDigitsCommaSeparated(longAddPvpKillNums));
            });
        }
    }
}
