/*
 * Fills a headline news card about a player's guild silver-coin donation. OnLoad finds the avatar
 * node and text component in the prefab and wraps the avatar in a widget, so it must run before
 * BindData. BindData then reads "user_id" and "guild_silver_coins" from the news content, fetches
 * the player's cached basic info, and writes the configured news text with the player's rank name
 * and the digit-grouped coin count.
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
    [UINodeDescribe(null, @"Assets/Res/UI/Prefab/News/UINewsHeadPlayerDonateGuildSliver.prefab")]
    public class UINewsHeadPlayerDonateGuildSliver : INewsBigPrefab
    {
		private GameObject mGoUIPlayerAvatar;
		private GARBEZOText    mGARBEZOTextTxt;

		public UINewsHeadPlayerDonateGuildSliver() {}
		public UINewsHeadPlayerDonateGuildSliver(GameObject go)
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
            // Depends on OnAutoLoad having run first, because it wraps the avatar node found
            // there.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
			OnNewsAutoLoad();
        }

        public override void BindData(DailyNewsInfo dailyNewsInfo)
        {
	        var user_id = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
	        var guild_silver_coins = dailyNewsInfo.content.GetValueOrDefault("guild_silver_coins", "");
	        // A missing or empty value leaves the card untouched. The check comes before Show, so
	        // an incomplete entry never makes a hidden card visible.
	        if (string.IsNullOrEmpty(user_id) || string.IsNullOrEmpty(guild_silver_coins))
	        {
		        return;
	        }
	        if(!IsActive)
		        Show();
	        // long.Parse throws on non-numeric or out-of-range text, so a bad value stops BindData
	        // here, before any player lookup starts.
	        long userId = long.Parse(user_id);
	        long longGuildSilverCoins = long.Parse(guild_silver_coins);
	        // 先获取头像和昵称
			UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, null, null,"",true,cache =>
			{
				var showRankName = cache.ShowRankName;
				SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>()
				{
					showRankName, UIHelper.ThreeDigitsCommaSeparated(longGuildSilverCoins)
				});
				mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId],showRankName, UIHelper.ThreeDigitsCommaSeparated(longGuildSilverCoins));
			});
		}
    }
}
