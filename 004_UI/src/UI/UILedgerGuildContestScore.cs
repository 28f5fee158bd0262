/*
 * Fills a mail-report widget with three result rows for each side of a guild contest battle. Show
 * pulls the left and right result dictionaries out of the mail's detail info, SetData stores them
 * and makes the widget visible, and RefreshView writes each row's count text and color. Keys 0, 1
 * and 2 map to rows Result1, Result2 and Result3.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using TGS;
using alteria;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	[UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/ActvGuildContest/UILedgerGuildContestScore.prefab")]
	public class UILedgerGuildContestScore : UIWidget
	{
		private MailDataEx mMailData;
		/// <summary>
		/// Result per row key for each side; RefreshView reads only keys 0 to 2.
		/// </summary>
		private Dictionary<int, GvGDirBattleResult> mLeftUnionBattleResults;
		private Dictionary<int, GvGDirBattleResult> mRightUnionBattleResults;
		/// <summary>
		/// Normal text color and the green used for a winning row.
		/// </summary>
		private Color mColorNormal;
		private Color mColorGreen;
		private GARBEZO.UI.GARBEZOText mTextLeft1;
		private GARBEZO.UI.GARBEZOText mTextLeft2;
		private GARBEZO.UI.GARBEZOText mTextLeft3;
		private GARBEZO.UI.GARBEZOText mTextRight3;
		private GARBEZO.UI.GARBEZOText mTextRight1;
		private GARBEZO.UI.GARBEZOText mTextRight2;

		/// <summary>
		/// The two colors are parsed once here and reused by every RefreshView call.
		/// </summary>
		protected override void OnLoad()
		{
			OnAutoLoad();
			ColorUtility.TryParseHtmlString("#FFF6E9", out mColorNormal);
			ColorUtility.TryParseHtmlString("#2AFF2E", out mColorGreen);
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}

		/// <summary>
		/// Returns without changing the view when the mail has no detail info or no battle info, so
		/// the rows keep whatever they showed before.
		/// </summary>
		public void Show(MailDataEx mailDataEx)
		{
			mMailData = mailDataEx;
			if (mMailData.MailTypeDetailInfo == null) return;

			var gvgBattleInfo = mMailData.MailTypeDetailInfo.gvgBattleInfo;
			if (gvgBattleInfo == null) return;
			
			SetData(gvgBattleInfo.leftGirBattleInfos, gvgBattleInfo.rightGirBattleInfos);
		}

		/// <summary>
		/// Shows the widget first if it is inactive, then replaces both dictionaries and redraws
		/// every row.
		/// </summary>
		public void SetData(
			Dictionary<int, GvGDirBattleResult> leftUnionBattleResults, 
			Dictionary<int, GvGDirBattleResult> rightUnionBattleResults)
		{
			if (!IsActive)
			{
				Show();
			}
			
			mLeftUnionBattleResults = leftUnionBattleResults;
			mRightUnionBattleResults = rightUnionBattleResults;
			RefreshView();
		}

		private void RefreshView()
		{
#region [左侧公会]

			// A missing key yields null, so the row formats 0 and 0 and uses the normal color;
			// only a result with isWin true turns green. For example, a result with leftCount 12,
			// totalCount 20 and isWin true passes 12 and 20 to the format and is drawn in green.
			var leftResult1 = mLeftUnionBattleResults.GetValueOrDefault(0);
			mTextLeft1.color = leftResult1 is { isWin: true } ? mColorGreen : mColorNormal; 
			mTextLeft1.text = LocalizationMgr.Format("Text_GvG_PeopleNumble", leftResult1?.leftCount ?? 0, leftResult1?.totalCount ?? 0);
			
			var leftResult2 = mLeftUnionBattleResults.GetValueOrDefault(1);
			mTextLeft2.color = leftResult2 is { isWin: true } ? mColorGreen : mColorNormal; 
			mTextLeft2.text = LocalizationMgr.Format("Text_GvG_PeopleNumble", leftResult2?.leftCount ?? 0, leftResult2?.totalCount ?? 0);
			
			var leftResult3 = mLeftUnionBattleResults.GetValueOrDefault(2);
			mTextLeft3.color = leftResult3 is { isWin: true } ? mColorGreen : mColorNormal; 
			mTextLeft3.text = LocalizationMgr.Format("Text_GvG_PeopleNumble", leftResult3?.leftCount ?? 0, leftResult3?.totalCount ?? 0);

#endregion

#region [右侧公会]
			
			// The right side uses the same keys and rules, also reading leftCount from each
			// right-side result.
			var rightResult1 = mRightUnionBattleResults.GetValueOrDefault(0);
			mTextRight1.color = rightResult1 is { isWin: true } ? mColorGreen : mColorNormal; 
			mTextRight1.text = LocalizationMgr.Format("Text_GvG_PeopleNumble", rightResult1?.leftCount ?? 0, rightResult1?.totalCount ?? 0);
			
			var rightResult2 = mRightUnionBattleResults.GetValueOrDefault(1);
			mTextRight2.color = rightResult2 is { isWin: true } ? mColorGreen : mColorNormal; 
			mTextRight2.text = LocalizationMgr.Format("Text_GvG_PeopleNumble", rightResult2?.leftCount ?? 0, rightResult2?.totalCount ?? 0);
			
			var rightResult3 = mRightUnionBattleResults.GetValueOrDefault(2);
			mTextRight3.color = rightResult3 is { isWin: true } ? mColorGreen : mColorNormal; 
			mTextRight3.text = LocalizationMgr.Format("Text_GvG_PeopleNumble", rightResult3?.leftCount ?? 0, rightResult3?.totalCount ?? 0);
			
#endregion
		}

		public UILedgerGuildContestScore()
		{
		}

		public UILedgerGuildContestScore(GameObject go)
		{
			GameObject = go;
		}

		/// <summary>
		/// Paths must match the prefab's Content/Result rows.
		/// </summary>
		private void OnAutoLoad()
		{
			mTextLeft1 = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Content/Result1/txt_left");
			mTextLeft2 = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Content/Result2/txt_left");
			mTextLeft3 = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Content/Result3/txt_left");
			mTextRight3 = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Content/Result3/txt_right");
			mTextRight1 = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Content/Result1/txt_right");
			mTextRight2 = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Content/Result2/txt_right");
		}
	}
}
