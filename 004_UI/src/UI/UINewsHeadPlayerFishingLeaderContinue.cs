/*
 * Fills a headline news card saying a player has stayed fishing leader for some days. After the
 * avatar and text are loaded, BindData takes "user_id" and "continue_days" from the news content,
 * looks up the player's cached name and avatar, and formats the configured text with the rank name
 * and the day count.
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
    [UINodeDescribe(null, @"Assets/Res/UI/Prefab/News/UINewsHeadPlayerFishingLeaderContinue.prefab")]
    public class UINewsHeadPlayerFishingLeaderContinue : INewsBigPrefab
    {
		private GameObject mGoUIPlayerAvatar;
		private GARBEZOText    mGARBEZOTextTxt;

		public UINewsHeadPlayerFishingLeaderContinue() {}
		public UINewsHeadPlayerFishingLeaderContinue(GameObject go)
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
	        // Show runs before the content check. A card with missing fields is still made
	        // visible, and its text is left unset by this call.
	        if(!IsActive)
		        Show();
	        var user_id = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
	        var continueDays = dailyNewsInfo.content.GetValueOrDefault("continue_days", "");
	        if (string.IsNullOrEmpty(user_id) || string.IsNullOrEmpty(continueDays))
	        {
		        return;
	        }
	        long longUserId = long.Parse(user_id);
	        // 先获取头像和昵称
			UIHelper.ShowPlayerBasicCacheInfo(longUserId, mGARBEZOTextTxt, mPlayerAvatar, null, null,"",true,cache =>
			{
				var showRankName = cache.ShowRankName;
				// continueDays goes into the text as the raw string from the content. Unlike the
				// count cards, it is neither parsed nor digit-grouped.
				SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>()
				{
					showRankName, continueDays
				});
				mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId],showRankName, continueDays);
			});
		}
    }
}
