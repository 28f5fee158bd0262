/*
 * Shows the odds table for one gacha in a recycling vertical list. OnLoad binds the controls and
 * registers UIHeroOdds as the cell type, with BindItemData as the fill callback. Every OnShown
 * then rebuilds mOddsIDs from the gacha config and resets the list's cell count. Cells read
 * mOddsIDs by index, so the list and totalCount must stay in step.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using Cysharp.Threading.Tasks;
using Cinemachine;

using alteria;
using GameEvent;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Task;
using GameCommon.Hero;


namespace UI
{
	public class UIHeroLotteryOddsData : UIData
	{
		public int gachaID;
	}

	[GameCommon.Identifier(-1674318062)]
	[UIDescribe("Assets/Res/UI/Prefab/Gacha/UIHeroLotteryOdds.prefab", "Window", UILabel.None)]
	public class UIHeroLotteryOdds : UIBase<UIHeroLotteryOddsData>
	{
		#region Control
		protected GameObject mGoUIHeroOdds;
		protected LoopVerticalScrollRect mLoopScroll;
		protected GameObject mBtnClose;
		#endregion

		private void OnAutoLoad()
		{
			mGoUIHeroOdds = GameObjectExtensions.FindByFullPath(this.GameObject, "CentreOther/Root/HeroPage/Viewport/Content/UIHeroOdds");
			mLoopScroll = GameObjectExtensions.GetComponent<LoopVerticalScrollRect>(this.GameObject, "CentreOther/Root/HeroPage");
			UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.GameObject, "CentreOther/Root/BtnClose", OnBtnCloseTrigger, out mBtnClose);
		}

		#region UIBase

		protected override void OnLoad()
		{
			OnAutoLoad();	

			LoopScrollFactory.Create<UIHeroOdds>(mLoopScroll
				, mGoUIHeroOdds
				, BindItemData
				, WidgetContainer);
		}

		protected override void OnShown()
		{
			base.OnShown();

			RefreshView();
		}
		#endregion

		#region private field

		private void RefreshView()
		{
			mOddsIDs.Clear();
			// An unknown gacha ID, or an odds group missing from the config, leaves the list
			// empty, so zero cells are shown.
			GameCommon.Cfg.CDrawCardsCfg cardsCfg = CDrawCards.I(this.Data.gachaID);
			CListInt32InnerMessage oddsIDList;
			if (cardsCfg != null && CDrawCardsOdds.Instance.GroupIDs.TryGetValue(cardsCfg.Odds, out oddsIDList))
			{
				mOddsIDs.AddRange(oddsIDList.Vals);
			}

			// Entries are ordered by their Sort field, lowest first. List.Sort is not stable, so
			// entries with equal Sort values may appear in any order.
			mOddsIDs.Sort((int a, int b) =>
			{
				CDrawCardsOddsCfg aCfg = CDrawCardsOdds.I(a);
				CDrawCardsOddsCfg bCfg = CDrawCardsOdds.I(b);
				return aCfg.Sort.CompareTo(bCfg.Sort);
			});

		    mLoopScroll.totalCount = mOddsIDs.Count;
			mLoopScroll.RefreshCells();
		}

		private void BindItemData(UIHeroOdds model, int index)
		{
			// The index stays within range because totalCount was set to mOddsIDs.Count.
			model.BindData(mOddsIDs[index]);
		}

		private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		#endregion

		#region private field
		private List<int> mOddsIDs = new List<int>();
		#endregion
	}

}
