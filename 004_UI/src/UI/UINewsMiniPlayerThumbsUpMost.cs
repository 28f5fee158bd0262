/*
 * Presents a daily-news card about a player's like_count. BindData requires user_id and
 * like_count, shows the card, parses both, and lets UIHelper load the player's cache. The callback
 * formats the rank name and grouped count with the cfgId template. OnLoad binds the nodes this
 * uses.
 */
using System.Collections.Generic;
using GARBEZO;
namespace UI
{
	[UINodeDescribe(null, "Assets/Res/UI/Prefab/News/UINewsMiniPlayerThumbsUpMost.prefab")]
	public class UINewsMiniPlayerThumbsUpMost : INewsMiniPrefab
	{
		UnityEngine.GameObject mGoUIPlayerAvatar = null;
		GARBEZO.UI.GARBEZOText mGARBEZOTextTxt = null;

		public UINewsMiniPlayerThumbsUpMost()
		{
		}
		public UINewsMiniPlayerThumbsUpMost(UnityEngine.GameObject go)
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
			// Wraps the avatar node found by OnAutoLoad; this widget is what UIHelper receives as
			// mPlayerAvatar.
			mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
			OnNewsAutoLoad();
		}
		public override void BindData(alteria.DailyNewsInfo dailyNewsInfo)
		{

			string strUserId = dailyNewsInfo.content.GetValueOrDefault("user_id", "");
			string likeCount = dailyNewsInfo.content.GetValueOrDefault("like_count");
			if (string.IsNullOrEmpty(strUserId) || string.IsNullOrEmpty(likeCount))
			{
				return;
			}
			if (!IsActive)
			{
				Show();
			}

			long userId = long.Parse(strUserId);
			// Parsed before the cache request, so bad text throws here and UIHelper is never
			// called.
			long value = long.Parse(likeCount);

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
						UIHelper.ThreeDigitsCommaSeparated(value),
					});

					// Writes the same formatted line that SetContent receives.
					mGARBEZOTextTxt.text = GARBEZO.Localization.LocalizationMgr.Format(GameCommon.Cfg.CNewsText.Instance.Groups[dailyNewsInfo.cfgId], playerName,UIHelper.ThreeDigitsCommaSeparated(value));
				});
		}
	}
}
