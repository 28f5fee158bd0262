/*
 * Chat card for a shared alliance help request: it shows a description and a helped/max count. On
 * Jump it opens either the activity revive help window or the general union help view. Jump does
 * nothing without help info or when the player has no union, and shows a finished tip when the
 * request has expired or is full.
 */
using Coffee.UIExtensions;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace UI
{
	public class UIShareReviveHelp : UIWidget, IUserDefineContentUIBase
	{
		private alteria.UnionHelpInfo mUnionHelpInfo;

		private GARBEZOText mGARBEZOTextTitle;
		private GARBEZOText mGARBEZOTextUnit;

		public UIShareReviveHelp()
		{
		}

		public UIShareReviveHelp(GameObject go)
		{
			GameObject = go;
		}

		private void OnAutoLoad()
		{
			mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Share/Coordinate/Title");
			mGARBEZOTextUnit = mGo.GetComponent<GARBEZOText>("Share/Coordinate/Unit");
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		void IUserDefineContentUIBase.Show()
		{
			Show();
		}

		void IUserDefineContentUIBase.Hide()
		{
			Hide();
		}

		public void Refresh(alteria.ChatUserDefineInfo info, bool bTranslate)
		{
			mUnionHelpInfo = info.shareInfo?.unionHelpInfo?.helpInfo;
			if(mUnionHelpInfo == null)
				return;

			mGARBEZOTextTitle.text = UIHelper.GetUnionHelpDesc(mUnionHelpInfo);

			// Both counts go through the same number formatting before being inserted into the
			// localized count template.
			string helpedTimes = UIHelper.ThreeDigitsCommaSeparated(mUnionHelpInfo.helpedTimes);
			string maxTimes = UIHelper.ThreeDigitsCommaSeparated(mUnionHelpInfo.maxTimes);
			mGARBEZOTextUnit.text = LocalizationMgr.Format("Text_Guild_Assistant_Count", helpedTimes, maxTimes);
		}

		public bool Jump(RectTransform a)
		{
			if(mUnionHelpInfo == null)
				return true;

			UnionMeta meta = G.Player.GetMeta<UnionMeta>();
			if(!meta.HaveUnion)
				return true;

			// A request counts as finished once the game time is past expireTime or the helped
			// count has reached the maximum, e.g. 5 of 5.
			if (GameTime.Time > mUnionHelpInfo.expireTime || mUnionHelpInfo.helpedTimes >= mUnionHelpInfo.maxTimes)
			{
				UIHelper.PopTips("Text_Guild_Assistant_Finished_Tips");
				return true;
			}


			if (mUnionHelpInfo.type == alteria.UnionHelpType.ActivityRevive)
			{
				// The help list request is sent before the revive window opens.
				meta.ReqPullUnionHelpList();   
				WndMgr.Show<UIActvReviveHelp>(new UIActvReviveHelpData() { helpInfo = mUnionHelpInfo });
			}
			else
			{
				UIHelper.ShowUnionHelp();
			}

			return true;
		}
	}
}
