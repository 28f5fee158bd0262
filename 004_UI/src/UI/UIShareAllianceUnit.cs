/*
 * Chat card for a shared alliance recruitment: it shows the alliance symbol, member count, power
 * and full name, and opens alliance info when its button is clicked. OnAutoLoad resolves child
 * nodes by path and wires the button. OnLoad then attaches the symbol sub-widget, which is shown
 * and hidden together with the card through OnShow and OnHide. Refresh stores the recruit info
 * that Jump later reads, so a click acts on the most recently refreshed data.
 */
using Coffee.UIExtensions;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Const = GameCommon.Const;

namespace UI
{
	[UINodeDescribe(null, "Assets/Res/UI/Prefab/Chat/UIShareAllianceUnit.prefab")]
	public class UIShareAllianceUnit : UIWidget, IUserDefineContentUIBase
	{
		private UIAllianceSymbolUnit mSymbolUnit;
		/// <summary>
		/// Null until a Refresh finds recruit info; Jump does nothing while it is null.
		/// </summary>
		private alteria.ChatShareUnionRecruitInfo mUnionRecruitInfo;

		private GameObject mGoIconAllianceSymbolK1;
		private GARBEZOText mMemberText;
		private GARBEZOText mPowerText;
		private GARBEZOText mTextName;
		private GARBEZOText mButtomText;
		private GameObject mBtnButton;

		public UIShareAllianceUnit()
		{
		}

		public UIShareAllianceUnit(GameObject go)
		{
			GameObject = go;
		}

		private void OnAutoLoad()
		{
			mGoIconAllianceSymbolK1 = mGo.FindByFullPath("Share/Grid/IconAllianceSymbol_k1");
			mMemberText = mGo.GetComponent<GARBEZOText>("Share/Grid/Content/Member/Text");
			mPowerText = mGo.GetComponent<GARBEZOText>("Share/Grid/Content/Power/Text");
			mTextName = mGo.GetComponent<GARBEZOText>("Share/Grid/Content/Name");
			mButtomText = mGo.GetComponent<GARBEZOText>("Share/Grid/Content/Button/GARBEZOText");
			mBtnButton = mGo.FindByFullPath("Share/Grid/Content/Button");
			// A click routes into Jump with a null rect.
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnButton, OnBtnButtonTrigger, false);
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			// This must follow OnAutoLoad, which is what resolves the symbol node.
			mSymbolUnit = (UIAllianceSymbolUnit)WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoIconAllianceSymbolK1);
		}

		protected override void OnShow()
		{
			base.OnShow();
			mSymbolUnit.Show();
		}

		protected override void OnHide()
		{
			base.OnHide();
			mSymbolUnit.Hide();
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
			// Show runs before the null check, so a message without recruit info still shows the
			// card, with the texts left from earlier use.
			Show();
			mUnionRecruitInfo = info.shareInfo?.unionRecruitInfo;
			if (mUnionRecruitInfo == null)
				return;

			mSymbolUnit.Refresh(mUnionRecruitInfo.flag);
			// For example, num 35 and maxNum 50 display as "35/50".
			mMemberText.text = $"{mUnionRecruitInfo.num}/{mUnionRecruitInfo.maxNum}";
			mPowerText.text = UIHelper.ExchangeValue(mUnionRecruitInfo.power);
			mTextName.text = UIHelper.GetUnionFullName(mUnionRecruitInfo.nickName, mUnionRecruitInfo.name);
		}

		public bool Jump(RectTransform a)
		{
			if(mUnionRecruitInfo == null)
				return true;

			// If the union feature is still locked, a tip is shown instead of the alliance page;
			// every path returns true.
			if (!G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(Const.FunctionType.Union)) {            
				UIHelper.PopTips("Text_Guid_not_open");
				return true;
			}

			UIHelper.ShowUnionInfo(mUnionRecruitInfo.unionID);
			return true;
		}

		void OnBtnButtonTrigger(GameObject arg0, PointerEventData arg1)
		{
			Jump(null);
		}
	}
}
