/*
 * Fills a headline news card about the player with the highest kill score. With the avatar and
 * text loaded, BindData reads "user_id" and "kill_score", requests the player's cached info, and
 * writes the configured text with the rank name and the digit-grouped score.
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
    [UINodeDescribe(null, @"Assets/Res/UI/Prefab/News/UINewsHeadPlayerKillPointMost.prefab")]
    public class UINewsHeadPlayerKillPointMost : INewsBigPrefab
    {
		private GameObject mGoUIPlayerAvatar;
		private GARBEZOText    mGARBEZOTextTxt;

		public UINewsHeadPlayerKillPointMost() {}
		public UINewsHeadPlayerKillPointMost(GameObject go)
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
	        // Show comes first, so the card is visible even when the fields below turn out to be
	        // missing.
	        if(!IsActive)
		        Show();
	        var user_id = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
	        var killScore = dailyNewsInfo.content.GetValueOrDefault("kill_score");
	        if (string.IsNullOrEmpty(user_id) || string.IsNullOrEmpty(killScore))
	        {
		        return;
	        }
			// 先获取头像和昵称
			UIHelper.ShowPlayerBasicCacheInfo(long.Parse(user_id), mGARBEZOTextTxt, mPlayerAvatar, null, null,"",true,cache =>
			{
				var showRankName = cache.ShowRankName;
				// killScore is parsed only inside the callback, twice. A malformed score therefore
				// throws after the player info arrives, not during BindData.
				SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>()
				{
					showRankName, UIHelper.ThreeDigitsCommaSeparated(long.Parse(killScore))
				});
				mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId],showRankName, UIHelper.ThreeDigitsCommaSeparated(long.Parse(killScore)));
			});
		}
    }
}
