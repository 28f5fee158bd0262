/*
 * Shows a daily-news card about a player's streak. BindData shows the card, checks user_id and
 * continue_days, then has UIHelper fetch the player's cache. It fills the template with the rank
 * name and the day count. OnLoad must run first to locate the avatar and text nodes.
 */
using System.Collections.Generic;
using GARBEZO;
namespace UI
{
	[UINodeDescribe(null, "Assets/Res/UI/Prefab/News/UINewsMiniPlayerThumbsLeaderContinue.prefab")]
	public class UINewsMiniPlayerThumbsLeaderContinue : INewsMiniPrefab
	{
		UnityEngine.GameObject mGoUIPlayerAvatar = null;
		GARBEZO.UI.GARBEZOText mGARBEZOTextTxt = null;

		public UINewsMiniPlayerThumbsLeaderContinue()
		{
		}
		public UINewsMiniPlayerThumbsLeaderContinue(UnityEngine.GameObject go)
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
			mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
			OnNewsAutoLoad();
		}
		public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
		{
			// Show comes before the key check here, so the card is visible even when the content
			// lacks the keys and nothing is bound.
			if (!IsActive)
			{
				Show();
			}
			string strUserId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
			string continueDays = dailyNewsInfo.content.GetValueOrDefault("continue_days", "");
			if (string.IsNullOrEmpty(strUserId)
			    || string.IsNullOrEmpty(continueDays))
			{
				return;
			}

			// Only the user id is parsed; continue_days goes into the template as the raw string.
			long userId = long.Parse(strUserId);

			UIHelper.ShowPlayerBasicCacheInfo<GARBEZO.UI.GARBEZOText>(userId, mGARBEZOTextTxt, mPlayerAvatar, null, null, onGetCacheCallback: (cache) =>
			{
				string playerName = cache.ShowRankName;

				SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],new System.Collections.Generic.List<string>
				{
					playerName,
					continueDays,
				});

				mGARBEZOTextTxt.text = GARBEZO.Localization.LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], playerName, continueDays);
				
			});
		
		}
	}
}
