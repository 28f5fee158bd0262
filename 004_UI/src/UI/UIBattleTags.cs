/*
 * Widget that lists battle tags in a child group and opens a detail window when its RealArea node
 * is clicked. Show fills the tag IDs from the battle value config for a troop battle type, while
 * ShowByTags takes the IDs directly and turns off the two-sided rate view. Both then resize the
 * child group, which calls BindTagItemData once per item. On click, the stored battle type, side
 * and flags are handed to UIBattleTagsDetail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO.UI;
using GARBEZO;
using GameCommon;

namespace UI
{
	[UINodeDescribe(null, "Assets/Res/UI/Prefab/Common/UIBattleTags.prefab")]
	public partial class UIBattleTags : UIWidget
	{
		private alteria.TroopBattleType mBattleType;
		private bool mIsAttacker;
		private bool mShowBilateral;
		private ChildGroupController mChildGroupContent;
		private GameObject mBtnTagContent;
		private List<int> mBattleTagIDs = new List<int>();

		protected override void OnLoad()
		{
			OnAutoLoad();
			// OnAutoLoad must run first, because it assigns mChildGroupContent, which the bind
			// callback is attached to.
			mChildGroupContent.AddRefreshBarEvent<BattleTagTemplate>(BindTagItemData);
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

		public void Show(alteria.TroopBattleType battleType, bool isAttacker, bool showBilateral = true)
		{
			Show();

			mBattleType = battleType;
			mIsAttacker = isAttacker;
			mShowBilateral = showBilateral;
			
			mBattleTagIDs.Clear();
			// A missing config row leaves the list empty, so no tag items are shown and clicks are
			// ignored.
			var cfg = GameCommon.Cfg.CBattleValue.I((int)mBattleType);
			if (cfg != null)
			{
				mBattleTagIDs.AddRange(cfg.BattleTags);
			}
			
			RefreshView();
		}

		public void ShowByTags(IReadOnlyList<int> tagIDs)
		{
			Show();

			// With no battle type, the detail window uses these IDs when they are non-empty, and
			// mShowBilateral false keeps its rate section hidden.
			mBattleType = alteria.TroopBattleType.None;
			mIsAttacker = true;
			mShowBilateral = false;
			
			mBattleTagIDs.Clear();
			mBattleTagIDs.AddRange(tagIDs);
			
			RefreshView();
		}

		private void RefreshView()
		{
			this.mChildGroupContent.RefreshChildCount(this.mBattleTagIDs.Count);
		}

		private void BindTagItemData(int index, BattleTagTemplate model)
		{
			// Only the first item is bound with true.
			model.BindData(this.mBattleTagIDs[index], index == 0);
		}

		private void OnBtnTagContentTrigger(GameObject go, PointerEventData data)
		{
			if (mBattleTagIDs.Count == 0)
			{
				return;
			}

			// The list itself is passed, not a copy, so a later Show or ShowByTags on this widget
			// clears and refills what the detail window holds.
			WndMgr.Show<UIBattleTagsDetail>(new UIBattleTagsDetailData { BattleType = mBattleType, IsAttacker = mIsAttacker, ShowBilateral = mShowBilateral, BattleTagIDs = mBattleTagIDs });
		}
	}

	public partial class UIBattleTags
	{
		public UIBattleTags()
		{
		}

		public UIBattleTags(GameObject go)
		{
			this.GameObject = go;
		}

		private void OnAutoLoad()
		{
			this.mChildGroupContent = this.mGo.GetComponent<ChildGroupController>("RealArea");
			this.mBtnTagContent = this.mGo.FindByFullPath("RealArea");

			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.mBtnTagContent, this.OnBtnTagContentTrigger);
		}
	}
}
