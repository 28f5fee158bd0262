/*
 * Fills a headline news card about a player's fishing level. It loads the avatar and text the same
 * way as the other headline cards, then binds "user_id" and "fishing_level" from the news content.
 * The player's cached info supplies the rank name, and the level is shown digit-grouped inside the
 * configured news text.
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
    [UINodeDescribe(null, @"Assets/Res/UI/Prefab/News/UINewsHeadPlayerFishLevel.prefab")]
    public class UINewsHeadPlayerFishLevel : INewsBigPrefab
    {
		private GameObject mGoUIPlayerAvatar;
		private GARBEZOText    mGARBEZOTextTxt;

		public UINewsHeadPlayerFishLevel() {}
		public UINewsHeadPlayerFishLevel(GameObject go)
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
	        var user_id = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
	        var fishingLevel = dailyNewsInfo.content.GetValueOrDefault("fishing_level","");
	        // The fields are validated before Show, so a card whose data is incomplete stays in
	        // whatever visibility it had.
	        if (string.IsNullOrEmpty(user_id) || string.IsNullOrEmpty(fishingLevel))
	        {
		        return;
	        }
	        if(!IsActive)
		        Show();
	        long userId = long.Parse(user_id);
	        // 先获取头像和昵称
			UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, null, null,"",true,cache =>
			{
				var showRankName = cache.ShowRankName;
				// fishingLevel is parsed inside the callback rather than up front. A non-numeric
				// value therefore throws only when the player info arrives, after the card has
				// already been shown.
				SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>()
				{
					showRankName, UIHelper.ThreeDigitsCommaSeparated(long.Parse(fishingLevel))
				});
				mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId],showRankName, UIHelper.ThreeDigitsCommaSeparated(long.Parse(fishingLevel)));
			});
		}
    }
}
