/*
 * Fills a daily-news card about a player's received-like count. BindData shows the card, checks
 * user_id and received_like_count, and hands the parsed id to UIHelper. UIHelper's callback writes
 * the rank name and grouped count into the text. OnLoad sets up the avatar widget and text node
 * beforehand.
 */
using System.Collections.Generic;
using GARBEZO;
namespace UI
{
	[UINodeDescribe(null, "Assets/Res/UI/Prefab/News/UINewsMiniPlayerThumbsMost.prefab")]
	public class UINewsMiniPlayerThumbsMost : INewsMiniPrefab
	{
		UnityEngine.GameObject mGoUIPlayerAvatar = null;
		GARBEZO.UI.GARBEZOText mGARBEZOTextTxt = null;

		public UINewsMiniPlayerThumbsMost()
		{
		}
		public UINewsMiniPlayerThumbsMost(UnityEngine.GameObject go)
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
			// The card is shown before validation, so it stays visible even if the content is
			// incomplete.
			if (!IsActive)
			{
				Show();
			}
			string strUserId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
			string receivedLikeCount = dailyNewsInfo.content.GetValueOrDefault("received_like_count", "");
			if (string.IsNullOrEmpty(strUserId) || string.IsNullOrEmpty(receivedLikeCount))
			{
				return;
			}

			long userId = long.Parse(strUserId);

			UIHelper.ShowPlayerBasicCacheInfo<GARBEZO.UI.GARBEZOText>(userId,
				mGARBEZOTextTxt,
				mPlayerAvatar,
				null,
				null,
				onGetCacheCallback: (cache) =>
				{
					string playerName = cache.ShowRankName;

					SetContent(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId],new System.Collections.Generic.List<string>
					{
						playerName,
						UIHelper.ThreeDigitsCommaSeparated(long.Parse(receivedLikeCount)),
					});

					mGARBEZOTextTxt.text = GARBEZO.Localization.LocalizationMgr.Format(
						GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], playerName, UIHelper.ThreeDigitsCommaSeparated(long.Parse(receivedLikeCount)));
				});
		}
	}
}
