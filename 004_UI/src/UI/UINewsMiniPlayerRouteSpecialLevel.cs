/*
 * Binds a daily-news entry to a small card with a player avatar and one text line. The order is
 * fixed: OnLoad finds the nodes and creates the avatar widget. BindData then validates the
 * content, parses the id and level, and lets UIHelper fetch the player's cache, whose callback
 * fills in the line.
 */
using System.Collections.Generic;
using GARBEZO;
namespace UI
{
	[UINodeDescribe(null, "Assets/Res/UI/Prefab/News/UINewsMiniPlayerRouteSpecialLevel.prefab")]
	public class UINewsMiniPlayerRouteSpecialLevel : INewsMiniPrefab
	{
		UnityEngine.GameObject mGoUIPlayerAvatar = null;
		GARBEZO.UI.GARBEZOText mGARBEZOTextTxt = null;

		public UINewsMiniPlayerRouteSpecialLevel()
		{
		}
		public UINewsMiniPlayerRouteSpecialLevel(UnityEngine.GameObject go)
		{
			GameObject = go;
		}
		void OnAutoLoad()
		{
			//子节点
			mGoUIPlayerAvatar = mGo.FindByFullPath("Bg/PlayerAvatarRoot/UIPlayerAvatar");
			mGARBEZOTextTxt = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt");
		}
		protected override void OnLoad()
		{
			OnAutoLoad();
			// AddSingle turns the found avatar node into the UIPlayerAvatar that BindData later
			// hands to UIHelper.
			mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
			OnNewsAutoLoad();
		}
		public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
		{

			string strUserId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
			string strExplorationChnlLevel = dailyNewsInfo.content.GetValueOrDefault("exploration_chnl_level");
			// Both keys are required; an absent key yields null from GetValueOrDefault without a
			// default, which IsNullOrEmpty also catches.
			if (string.IsNullOrEmpty(strUserId) || string.IsNullOrEmpty(strExplorationChnlLevel))
			{
				return;
			}
			if (!IsActive)
			{
				Show();
			}

			long userId = long.Parse(strUserId);
			long longExplorationChnlLevel = long.Parse(strExplorationChnlLevel);

			UIHelper.ShowPlayerBasicCacheInfo<GARBEZO.UI.GARBEZOText>(userId, mGARBEZOTextTxt, mPlayerAvatar, null, null, onGetCacheCallback: (cache) =>
			{
				string playerName = cache.ShowRankName;

				SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],new System.Collections.Generic.List<string>
				{
					playerName,
					UIHelper.ThreeDigitsCommaSeparated(longExplorationChnlLevel),
				});

				// The text is set here as well as through SetContent, from the same template and
				// arguments.
				mGARBEZOTextTxt.text = GARBEZO.Localization.LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], playerName,UIHelper.ThreeDigitsCommaSeparated(longExplorationChnlLevel));
				
			});
		
		}
	}
}
