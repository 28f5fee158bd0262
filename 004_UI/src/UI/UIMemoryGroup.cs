/*
 * Lists memory groups in a scrolling window, either every shown group or only those tied to
 * Data.memoryID depending on a toggle, with unlocked groups first. OnShown copies Data.isShowAll
 * into the toggle and calls RefreshView, which rebuilds and sorts mGroupIDs and then resizes the
 * loop scroll. The scroll then asks BindGroupItemData for each visible cell, which hands one group
 * ID to a recycled GroupItem. Each GroupItem fills in its name, power, buff and per-memory cards
 * from the group config, offers an unlock button, and redraws when that group is activated.
 */
namespace UI
{
	using System;
	using System.Collections.Generic;
	using GARBEZO.UI;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using GARBEZO;
	using Logic;
	using EventTriggerType = GARBEZO.EventTriggerType;

	[GameCommon.Identifier(38789705)]
	[UIDescribe("Assets/Res/UI/Prefab/Memory/UIMemoryGroup.prefab", "Window", UILabel.Window)]
	public class UIMemoryGroup : UIBase<UIMemoryGroupData>
	{
		#region --Members--
		protected GameObject mGoGroupItem;
		protected GARBEZOToggle mToggleShowAll;
		protected LoopVerticalScrollRect mLoopScrollContent;
		protected GameObject mBtnClose;
		/// <summary>
		/// Shared by RefreshView and BindGroupItemData: cell indexes from the scroll read from this
		/// list, so it must be fully rebuilt and sorted before totalCount changes.
		/// </summary>
		private List<int> mGroupIDs = new List<int>();
		#endregion
		
		#region --Lifecycle--
		protected override void OnLoad()
		{
			OnAutoLoad();
			// Builds the scroll cells as GroupItem widgets from the mGoGroupItem template and
			// routes each cell's binding through BindGroupItemData.
			LoopScrollFactory.Create<GroupItem>(mLoopScrollContent, mGoGroupItem, BindGroupItemData);
			mToggleShowAll.onValueChanged.AddListener(OnToggleShowAllValueChanged);
		}

		protected override void OnShown()
		{
			base.OnShown();
			// If this assignment raises onValueChanged, the handler finds the value already equals
			// Data.isShowAll and skips, so only the RefreshView below runs.
			mToggleShowAll.isOn = Data.isShowAll;
			RefreshView();
		}
		#endregion
		
		#region --Event Handlers--
		private void OnToggleShowAllValueChanged(bool showAll)
		{
			// Skips work when the toggle reports the value already stored, avoiding a second
			// rebuild.
			if (Data.isShowAll != showAll)
			{
				Data.isShowAll = showAll;
				RefreshView();
			}
		}
		#endregion
		
		#region --Private Methods--
		private void RefreshView()
		{
			mToggleShowAll.gameObject.SetActive(Data.showToggle);
			var dateMemoryMeta = G.Player.GetMeta<DateMemoryMeta>();
			// Cleared so IDs from the previous mode do not remain.
			mGroupIDs.Clear();
			if (Data.isShowAll)
			{
				var groupIDSet = dateMemoryMeta.GetAllShowMemoryGroupIDs();
				mGroupIDs.AddRange(groupIDSet);
			}
			else
			{
				var memoryIDSet = dateMemoryMeta.GetAllShowMemoryIDsWithMemoryID(Data.memoryID);
				mGroupIDs.AddRange(memoryIDSet);
			}

			// 激活的永远往上放
			mGroupIDs.Sort((a, b) =>
			{
				var stateA = (int) dateMemoryMeta.GetMemoryGroupState(a);
				var stateB = (int) dateMemoryMeta.GetMemoryGroupState(b);
				// Two unlocked groups order by descending ID. Otherwise Unlocked is given rank 10
				// and ranks compare in descending order, then ties fall back to descending ID;
				// e.g. IDs 3 and 7, both unlocked, give 7 before 3.
				if (stateA == (int) DataModel.DateMemoryGroupState.Unlocked &&
				    stateB == (int) DataModel.DateMemoryGroupState.Unlocked)
				{
					return b.CompareTo(a);
				}
				if (stateA == (int) DataModel.DateMemoryGroupState.Unlocked) stateA = 10;
				if (stateB == (int) DataModel.DateMemoryGroupState.Unlocked) stateB = 10;
				if (stateA != stateB)
				{
					return stateB.CompareTo(stateA);
				}

				return b.CompareTo(a);
			});

			// Set after sorting so refreshed cells index into the final order.
			mLoopScrollContent.totalCount = mGroupIDs.Count;
			mLoopScrollContent.RefreshCells();
		}

		private void BindGroupItemData(GroupItem model, int index)
		{
			// The index comes from the scroll cell and is expected to be below mGroupIDs.Count,
			// which totalCount guarantees.
			model.BindData(mGroupIDs[index]);
		}

		private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}
		#endregion

		#region --Components--
		private void OnAutoLoad()
		{
			// These paths must match the prefab hierarchy or lookups fail.
			mGoGroupItem = this.GameObject.FindByFullPath("Animation/BG/Cont1/ScrollRect/Viewport/Grid/GroupItem");
			mToggleShowAll = this.GameObject.GetComponent<GARBEZOToggle>("Animation/BG/ToggleShowAll");
			mLoopScrollContent = this.GameObject.GetComponent<LoopVerticalScrollRect>("Animation/BG/Cont1/ScrollRect");
			UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Animation/BG/BGup/BtnClose", OnBtnCloseTrigger, out this.mBtnClose);
		}
		#endregion

		#region --Components--
		/// <summary>
		/// One row of the list; it holds a group ID and keeps its own copy of that group's memory
		/// IDs for its child cards.
		/// </summary>
		private class GroupItem : UIWidget
		{
			#region --Members--
			private int mGroupID;
			private GameObject mGoActive;
			private ChildGroupController mChildGroupCard;
			private GARBEZOText mTextGroupName;
			private GARBEZOText mTextGroupPower;
			private GARBEZOText mTextGroupBuff;
			private GameObject mBtnGet;
			private List<int> mMemoryIDs = new List<int>();
			#endregion

			public GroupItem()
			{
			}

			public GroupItem(GameObject go)
			{
				GameObject = go;
			}

			public GameObject GoActive => mGoActive;
			public ChildGroupController ChildGroupCard => mChildGroupCard;
			public GARBEZOText TextGroupName => mTextGroupName;
			public GARBEZOText TextGroupPower => mTextGroupPower;
			public GARBEZOText TextGroupBuff => mTextGroupBuff;
			public GameObject BtnGet => mBtnGet;

			#region --Lifecycle--
			protected override void OnLoad()
			{
				OnAutoLoad();
				// The child controller calls RefreshMemoryCard with each card index up to the
				// count given in RefreshChildCount.
				mChildGroupCard.AddRefreshBarEvent<UIMemoryCard>(RefreshMemoryCard);
			}

			protected override void RegisterEvent()
			{
				base.RegisterEvent();
				// Registered with this item as owner so UnregisterEvent(this) can remove it.
				GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.DateMemoryGroupActivate,
					OnDateMemoryGroupActivate, this);
			}

			protected override void UnregisterEvent()
			{
				GameEvent.EventMgr.I.UnregisterEvent(this);
				base.UnregisterEvent();
			}
			#endregion
	
			#region --Event Handlers--
			private void OnDateMemoryGroupActivate(int groupID)
			{
				// Every item receives every activation, so only the row showing that group
				// redraws.
				if (groupID == mGroupID)
				{
					RefreshView();
				}
			}
			#endregion

			#region --Public Methods--
			public void BindData(int groupID)
			{
				mGroupID = groupID;
				RefreshView();
			}
			#endregion
			
			#region --Private Methods--
			private void RefreshView()
			{
				// Hidden first so an early return on a missing config leaves neither marker nor
				// button visible.
				mGoActive.SetActive(false);
				mBtnGet.SetActive(false);
				var dateMemoryCfg = GameCommon.Cfg.CMemoryGroup.I(mGroupID);
				if (dateMemoryCfg == null)
				{
					return;
				}
				mTextGroupName.text = dateMemoryCfg.Name;
				// Falls back to an empty string so the text is never set to null.
				mTextGroupPower.text = UIHelper.ThreeDigitsCommaSeparated(dateMemoryCfg.Power) ?? "";
				var buffName =
					GARBEZO.Localization.LocalizationMgr.Get(
						UIHelper.GetAffixName(dateMemoryCfg.BuffTemplate));
				var buffValue = UIHelper.GetAffixShowVal(dateMemoryCfg.BuffTemplate, dateMemoryCfg.BuffParam);
				mTextGroupBuff.text = buffName + buffValue;
				var data = G.Player.GetMeta<DateMemoryMeta>();
				var state = data.GetMemoryGroupState(mGroupID);
				// Any state other than Unlocked or CanUnlock leaves both elements hidden.
				switch (state)
				{
					case DataModel.DateMemoryGroupState.Unlocked:
						mGoActive.SetActive(true);
						break;
					case DataModel.DateMemoryGroupState.CanUnlock:
						mBtnGet.SetActive(true);
						break;
				}

				mMemoryIDs.Clear();
				// Copied so RefreshMemoryCard can map card indexes to memory IDs.
				mMemoryIDs.AddRange(dateMemoryCfg.Memories);
				mChildGroupCard.RefreshChildCount(mMemoryIDs.Count);
			}

			private void RefreshMemoryCard(int index, UIMemoryCard model)
			{
				var id = mMemoryIDs[index];
				// Each card is bound to its memory ID plus a one-element list holding that same
				// ID.
				model.BindData(id, new List<int>()
				{
					id
				});
			}

			private void OnBtnGetTrigger(GameObject go, PointerEventData data)
			{
				// No redraw happens here; the row updates when OnDateMemoryGroupActivate receives
				// this group ID.
				var ret = G.Player.GetMeta<DateMemoryMeta>().UnlockMemoryGroup(mGroupID);
				if (!ret)
				{
					UIHelper.PopErrCodeTips(ret);
				}
			}
			#endregion
			#region --Components--
			private void OnAutoLoad()
			{
				mGoActive = this.mGo.FindByFullPath("Prop/Active");
				mChildGroupCard = this.mGo.GetComponent<ChildGroupController>("MemoryList");
				mTextGroupName = this.mGo.GetComponent<GARBEZOText>("Name");
				mTextGroupPower = this.mGo.GetComponent<GARBEZOText>("Power/Text");
				mTextGroupBuff = this.mGo.GetComponent<GARBEZOText>("Prop/Text");
				mBtnGet = this.mGo.FindByFullPath("btnGet");
				UIHelper.AddListener(EventTriggerType.PointerClick, mBtnGet, OnBtnGetTrigger, false);
			}
			#endregion
			
		}
		#endregion
	}
}
