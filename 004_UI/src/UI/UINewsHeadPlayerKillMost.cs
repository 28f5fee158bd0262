/*
 * Fills a headline news card about the player with the most PvP kills. OnLoad prepares the avatar
 * widget and text. BindData then reads "user_id" and "Add_PvpKillNums", parses both, fetches the
 * player's cached basic info, and puts the rank name and the digit-grouped kill count into the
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
    [UINodeDescribe(null, @"Assets/Res/UI/Prefab/News/UINewsHeadPlayerKillMost.prefab")]
    public class UINewsHeadPlayerKillMost : INewsBigPrefab
    {
		private GameObject mGoUIPlayerAvatar;
		private GARBEZOText    mGARBEZOTextTxt;

		public UINewsHeadPlayerKillMost() {}
		public UINewsHeadPlayerKillMost(GameObject go)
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
	        // Visibility is set before the data is checked, so a card with incomplete data still
	        // appears.
	        if(!IsActive)
		        Show();
	        var user_id = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
	        // With no default argument, a missing key is handled by the null-or-empty check that
	        // follows.
	        var add_pvp_kill_nums = dailyNewsInfo.content.GetValueOrDefault("Add_PvpKillNums");
	        if (string.IsNullOrEmpty(user_id) || string.IsNullOrEmpty(add_pvp_kill_nums))
	        {
		        return;
	        }
	        long userId = long.Parse(user_id);
	        // Parsing happens before the player lookup, so a malformed count throws here and no
	        // request is made.
	        long longAddPvpKillNums = long.Parse(add_pvp_kill_nums);
	        // 先获取头像和昵称
			UIHelper.ShowPlayerBasicCacheInfo(userId, mGARBEZOTextTxt, mPlayerAvatar, null, null,"",true,cache =>
			{
				var showRankName = cache.ShowRankName;
				SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>()
				{
					showRankName, UIHelper.ThreeDigitsCommaSeparated(longAddPvpKillNums)
				});
				mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId],showRankName, UIHelper.ThreeDigitsCommaSeparated(longAddPvpKillNums));
			});
		}
    }
}
