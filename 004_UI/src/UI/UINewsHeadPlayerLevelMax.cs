/*
 * Fills a headline news card about a player reaching a building level. After load sets up the
 * avatar widget and text, BindData reads "user_id" and "building_level", asks for the player's
 * cached basic info, and writes the configured text with the player's rank name and the level.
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
    [UINodeDescribe(null, @"Assets/Res/UI/Prefab/News/UINewsHeadPlayerLevelMax.prefab")]
    public class UINewsHeadPlayerLevelMax : INewsBigPrefab
    {
    	private GameObject mGoUIPlayerAvatar;
    	private GARBEZOText    mGARBEZOTextTxt;

		public UINewsHeadPlayerLevelMax() {}
		public UINewsHeadPlayerLevelMax(GameObject go)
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
		    // The card is shown before the fields are validated, so an entry missing either value
		    // still becomes visible.
		    if(!IsActive)
			    Show();
		    var user_id = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
		    var buildingLevel = dailyNewsInfo.content.GetValueOrDefault("building_level");
		    if (string.IsNullOrEmpty(user_id) || string.IsNullOrEmpty(buildingLevel))
		    {
			    return;
		    }

		    // 先获取头像和昵称
		    UIHelper.ShowPlayerBasicCacheInfo(long.Parse(user_id), mGARBEZOTextTxt, mPlayerAvatar, null, null,"",true,cache =>
		    {
			    var showRankName = cache.ShowRankName;
			    // buildingLevel is passed through as the raw content string. It is never parsed,
			    // so it is never rejected for not being a number.
			    SetContent(CNewsText.Instance.Groups[dailyNewsInfo.cfgId], new List<string>()
			    {
				    showRankName, buildingLevel
			    });
			    mGARBEZOTextTxt.text = LocalizationMgr.Format(CNewsText.Instance.Groups[dailyNewsInfo.cfgId],showRankName, buildingLevel);
		    });
	    }
    }
}
