/*
 * Fills a headline news card about a player's total hero favor level. Once the avatar widget and
 * text are set up on load, BindData reads "user_id" and "total_favor_level", parses both, and asks
 * for the player's cached info. When that info arrives, the callback fills the configured text
 * with the rank name and the digit-grouped level.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(null, @"Assets/Res/UI/Prefab/News/UINewsHeadPlayerHeroFavorSumLevel.prefab")]
    public class UINewsHeadPlayerHeroFavorSumLevel : INewsBigPrefab
    {
		private GameObject mGoUIPlayerAvatar;
		private GARBEZOText    mGARBEZOTextTxt;

		public UINewsHeadPlayerHeroFavorSumLevel() {}
		public UINewsHeadPlayerHeroFavorSumLevel(GameObject go)
		{
			GameObject = go;
		}

		private void OnAutoLoad()
		{
			mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
			mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("txt");
		}

        protected override void OnLoad()
        {
            OnAutoLoad();
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
			OnNewsAutoLoad();
        }

        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
	        // The card becomes visible before the fields are checked, so an entry with missing
	        // data still shows up.
	        if(!IsActive)
		        Show();
	        var user_id = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
	        // No default is given here. The IsNullOrEmpty check below covers both a null result
	        // and an empty one.
	        var total_favor_level = dailyNewsInfo.content.GetValueOrDefault("total_favor_level");
	        if (string.IsNullOrEmpty(user_id) || string.IsNullOrEmpty(total_favor_level))
	        {
		        return;
	        }
	        long userId = long.Parse(user_id);
	        // Both values are parsed before the lookup starts, so malformed text throws here and
	        // the avatar and name are never requested.
	        long longTotalFavorLevel = long.Parse(total_favor_level);
	        // 先获取头像和昵称
			UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, null, null,"",true,cache =>
			{
				var showRankName = cache.ShowRankName;
				SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>()
				{
					showRankName, UIHelper.ThreeDigitsCommaSeparated(longTotalFavorLevel)
				});
				mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId],showRankName, UIHelper.ThreeDigitsCommaSeparated(longTotalFavorLevel));
			});
		}
    }
}
