/*
 * A bubble anchored near a given position that lists the free rewards and the pack rewards of one
 * sub-activity. RefreshView reads the activity config and fills reward ids only for the DWARF_SAVE
 * type, taking them from the CActvSaveDwarves config for subID. For any other type, both lists
 * come out empty and the groups get no children. Each child group calls its bind method per index,
 * which reads the stored preview lists, so those lists must be set before RefreshChildCount. Two
 * events for the same activity and sub id rebuild the view.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Endow;
using GameCommon.Pool;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
namespace UI
{
	public class UISaveRewardBubbleData : UIData
	{
		/// <summary>
		/// Side the bubble's arrow points to, passed on to the follow logic.
		/// </summary>
		public ArrowDir arrowDir;
		/// <summary>
		/// With pos, this is the anchor the bubble positions itself against.
		/// </summary>
		public RectTransform rectTransform;
		public Vector3 pos;
		public long activityID;
		/// <summary>
		/// Sub-activity id; it is also the CActvSaveDwarves config id.
		/// </summary>
		public int subID;
	}
	
	[Identifier(-35522196)]
	[UIDescribe("Assets/Res/UI/Prefab/Common/UISaveRewardBubble.prefab", "Window", default(UILabel))]
	public class UISaveRewardBubble : UIBase<UISaveRewardBubbleData>
	{
		private IReadOnlyList<EndowItemData> mFreeEndowItems;
		private IReadOnlyList<EndowItemData> mPackEndowItems;
		/// <summary>
		/// Assigned only in the dwarf-save branch, then passed to every reward item bind.
		/// </summary>
		private UISubActivityData mSubActivityData;

		protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot;
		protected ChildGroupController mChildGroupPack;
		protected ChildGroupController mChildGroupFree;
		protected GARBEZOText mTextUnlockTips;
		protected GameObject mBtnTouch;
		
		public UISaveRewardBubble()
		{
		}

		protected override void OnLoad()
		{
			OnAutoLoad();

			mChildGroupFree.AddRefreshBarEvent<BattlePassRwdItem>(BindFreeItemData);
			mChildGroupPack.AddRefreshBarEvent<BattlePassRwdItem>(BindPackItemData);
		}

		protected override void OnShown()
		{
			base.OnShown();
			
			RefreshView();
		}

		protected override void OnHidden()
		{
			base.OnHidden();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			// Both handlers filter on the same activity and sub id pair and then rebuild the whole
			// view.
			EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
			EventMgr.I.RegisterEvent<long, int>(TEventType.OnReceiveActivityDwarfSpecialReward, OnReceiveActivityDwarfSpecialReward, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		private void OnRefreshSubActivityUI(long activityId, int subId)
		{ 
			if (activityId != Data.activityID || subId != Data.subID)
			{
				return;
			}
			
			RefreshView();
		}

		private void OnReceiveActivityDwarfSpecialReward(long activityId, int subId)
		{
			if (activityId != Data.activityID || subId != Data.subID)
			{
				return;
			}
			
			RefreshView();
		}

		private void RefreshView()
		{
			var activityCfg = G.Player.GetMeta<ActivityMeta>().GetActivityCfg(Data.activityID);
			if (activityCfg == null)
			{
				// With no config, the method returns before any list or position is updated.
				return;
			}
			
			// Pooled lists go back to the pool when the method ends.
			using var freeRewards = ListPool<int>.Get(out var freeIds);
			using var packRewards = ListPool<int>.Get(out var packIds);

			if (activityCfg.ActvType == (int)ActiveType.DWARF_SAVE)
			{
				mSubActivityData = G.Player.GetMeta<ActivityMeta>().GetDwarfSubActivityData(Data.activityID, Data.subID);
				var actConfigCfg = CActvSaveDwarves.I(Data.subID);
				freeIds.Add(actConfigCfg.SaveReward);
				packIds.Add(actConfigCfg.GiftReward);
				mTextUnlockTips.text = actConfigCfg.ConditionDesc;
			}
		  
		    mFreeEndowItems = EndowHelper.GetPreviewEndowItems(freeIds);
		    // The list is stored before the count is set because BindFreeItemData indexes into it.
		    mChildGroupFree.RefreshChildCount(mFreeEndowItems.Count);
		  
		    mPackEndowItems = EndowHelper.GetPreviewEndowItems(packIds);
		    mChildGroupPack.RefreshChildCount(mPackEndowItems.Count);
			
			// The positioning runs asynchronously and is not awaited.
			mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.pos, Data.rectTransform, Data.arrowDir).Forget();
		}

		private void BindFreeItemData(int index, BattlePassRwdItem model)
		{ 
			// The trailing true and the Free type are passed unchanged to BattlePassRwdItem.
			model.BindData(Data.activityID, mSubActivityData, mFreeEndowItems[index], BattlePassRwdItemType.Free, true);
		}
		
		private void BindPackItemData(int index, BattlePassRwdItem model)
		{
			model.BindData(Data.activityID, mSubActivityData, mPackEndowItems[index], BattlePassRwdItemType.Pack, true);
		}

		private void OnBtnTouchTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
		}

		private void OnAutoLoad()
		{
			mAutoFollowBubbleTipRoot = base.GameObject.GetComponent<AutoFollowBubbleTip>("Touch/Root");
			mChildGroupPack = base.GameObject.GetComponent<ChildGroupController>("Touch/Root/Content/RewardList2/viewport/ItemList");
			mChildGroupFree = base.GameObject.GetComponent<ChildGroupController>("Touch/Root/Content/RewardList1/viewport/ItemList");
			mTextUnlockTips = base.GameObject.GetComponent<GARBEZOText>("Touch/Root/Content/UnlockTips");
			UIHelper.AddListener(EventTriggerType.Click, base.GameObject, "Touch", OnBtnTouchTrigger, out mBtnTouch);
		}
	}
}
