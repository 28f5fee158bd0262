/*
 * Shows a reward popup that lists received items in a loop scroll and reveals them one at a time.
 * On each showing, OnShown sets the header for the source, empties the reveal queue and refreshes
 * the scroll. The scroll calls ProvideItem for each cell, which fills the cell, hides it and
 * queues it. Update then shows one queued cell per configured interval and plays its tween. The
 * collect button flies eligible items, may trigger a level guide, fires an event and closes. A
 * second window fills two reward lists, one from a reward ID and one from a dictionary.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GameEvent;
using UI.Guide;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Logic;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
	[Identifier(1285323798)]
	[UIDescribe("Assets/Res/UI/Prefab/Public/UIItemReceive.prefab", "Window", UILabel.Jump)]
	public class UIItemReceive : UIBase<UIItemReceiveData>,IUpdate
	{
		/// <summary>
		/// Endow item kinds that get no fly effect; the code gives no values, so they follow
		/// EndowItemType's last.
		/// </summary>
		private enum ItemTypEnum
		{
			/// <summary>
			/// FavorItem is one past Reward, so EquipPart is Reward + 2; OnBtnCollectTrigger
			/// compares item Typ against both to skip the fly effect.
			/// </summary>
			FavorItem = (int)GameCommon.Endow.EndowItemType.Reward + 1,
			EquipPart,
		}

		protected GameObject mGoUIItemTemplate;
		protected GameObject mGoMemoryFragmentHint;
		protected GameObject mGoMemoryFragmentOverflow;
		protected UnityEngine.UI.LoopVerticalScrollRect mLoopListItems;
		protected GARBEZO.ScrollRectFilter mScrollRectFilterItemScroll;
		protected GARBEZO.UI.GARBEZOText mTextTitle;
		protected ModelDisplayConfig mExploreModelDisplay;
		protected GARBEZO.UI.GARBEZOText mTextMemoryChipCount;
		protected GameObject mBtnCollect;
		protected GameObject mBtnGather;

		/// <summary>
		/// Cells filled by ProvideItem wait here hidden, in the order the scroll requested them,
		/// until Update reveals them.
		/// </summary>
		private Queue<Transform> mItemUnits = new Queue<Transform>();
		private UIItemReceiveConfig mConfig;
		/// <summary>
		/// Seconds left until the next reveal; OnShown sets it to 0 so the first queued cell
		/// appears on the next Update.
		/// </summary>
		private float mAnimElapsed;

		private void OnAutoLoad()
		{
			mGoUIItemTemplate = GameObject.FindByFullPath("Root/CollectContent/UIItemTemplate") ;
			mGoMemoryFragmentHint = GameObject.FindByFullPath("Root/MemoryFragmentHint") ;
			mGoMemoryFragmentOverflow = GameObject.FindByFullPath("Root/MemoryFragmentOverflow") ;
			mLoopListItems = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/CollectContent/ItemScroll") ;
			mScrollRectFilterItemScroll = GameObject.GetComponent<GARBEZO.ScrollRectFilter>("Root/CollectContent/ItemScroll") ;
			mTextTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/CollectContent/Title/Txt") ;
			mExploreModelDisplay = GameObject.GetComponent<ModelDisplayConfig>("Root/CollectContent/Explore") ;
			mTextMemoryChipCount = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/MemoryFragmentHint/MemoryChipCount") ;
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Btn/CollectBtn", OnBtnCollectTrigger, out mBtnCollect);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Btn/UIBtnCommon", OnBtnGatherTrigger, out mBtnGather);
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			// This component on the window root supplies itemAnimInterval for Update.
			mConfig = GameObject.GetComponent<UIItemReceiveConfig>();
			LoopScrollFactory.Create(mLoopListItems, mGoUIItemTemplate, ProvideItem);
		}

		protected override void OnShown()
		{
			base.OnShown();
			mExploreModelDisplay.gameObject.SetActive(false);
			mGoMemoryFragmentHint.SetActive(false);
			mGoMemoryFragmentOverflow.SetActive(false);
			// Only UnlockGathering shows the gather button and model; DateMemory shows the chip
			// hint and leaves the title text as it was.
			if (Data.source == UIItemReceiveData.Source.UnlockGathering)
			{
				mTextTitle.text = "Text_Explore_Unlock_Title";
				mBtnGather.SetActive(true);
				CreateGatheringModel(Data.gatheringCfgID);
			}
			else if (Data.source == UIItemReceiveData.Source.DateMemory)
			{
				mGoMemoryFragmentHint.SetActive(true);
				// The overflow note appears only when hasTransition is set.
				mGoMemoryFragmentOverflow.SetActive(Data.hasTransition);
				mTextMemoryChipCount.text = $"+{Data.chipCount}";
				mBtnGather.SetActive(false);
			}
			else
			{
				mTextTitle.text = "Text_MileStone_Receive_Scroll";
				mBtnGather.SetActive(false);
			}
			
			// A null items list is treated as zero cells.
			var total  = Data.items?.Count  ?? 0;
			// The queue is cleared before RefreshCells because RefreshCells refills it through
			// ProvideItem; clearing afterwards would drop the new cells, and skipping it would
			// re-reveal old ones.
			mItemUnits.Clear();
			mAnimElapsed = 0f;
			mLoopListItems.totalCount = total;
			mLoopListItems.RefreshCells(true);
		}

		void IUpdate.Update(float deltaTime)
		{
			// With an interval of 0.1 and frames of about 0.0167 seconds, one cell appears roughly
			// every 6 frames.
			mAnimElapsed -= deltaTime;
			// While the queue is empty the counter keeps falling below zero, so the next queued
			// cell shows at once.
			if (mAnimElapsed <= 0f && mItemUnits.Count > 0)
			{
				mAnimElapsed = mConfig.itemAnimInterval;
				var unit = mItemUnits.Dequeue();
				unit.gameObject.SetActive(true);
				// The tween is built and restarted so each revealed cell plays its animation from
				// the beginning.
				if (unit.TryGetComponent(out DOTweenAnimation anim))
				{
					anim.CreateTween(false, false);
					anim.DORestart();
				}
			}
		}

		private void ProvideItem(Transform itemUnit, int index)
		{
			// A cell without ItemUnitView is still hidden and queued, so Update still reveals it,
			// but without item data.
			if (itemUnit.TryGetComponent(out ItemUnitView component))
			{
				var item = Data.items[index];
				component.Refresh(item);
			}
			itemUnit.gameObject.SetActive(false);
			mItemUnits.Enqueue(itemUnit);
		}

		private void OnBtnCollectTrigger(GameObject go, PointerEventData data)
		{
			// A null or empty list skips the fly effects, but the guide, event and close still
			// run.
			if (Data.items is { Count: > 0 })
			{
				var transfer = Data.source == UIItemReceiveData.Source.DateMemory;
				foreach (var itemData in Data.items)
				{
					// Items with config ID 1019 get no fly effect only for the DateMemory source.
					if (transfer && ItemUtils.GetItemCfgID(itemData.itemID) == 1019)
					{
						continue;
					}

					if (itemData.Typ != (long)ItemTypEnum.FavorItem && itemData.Typ != (long)ItemTypEnum.EquipPart)
					{
						UIResourceFly.Fly(itemData.itemID, itemData.num);
					}
				}
			}

			if (Data.source == UIItemReceiveData.Source.LevelUp)
			{
				// The player's current level is passed to the guide as a string.
				Singleton<UIGuideMgr>.Instance.DoTriggerGuide(TriggerGuideEnum.AtPlayerLevel, G.Player.GetMeta<Logic.BasicMeta>().Level.ToString(), "");
			}

			// The event carries the same data object the window showed, and is fired before the
			// window closes.
			EventMgr.I.FireEvent(TEventType.ItemReceiveCollected, Data);
			CloseSelf();
		}

		private void OnBtnGatherTrigger(GameObject go, PointerEventData data)
		{
			// Pushed windows are cleared before jumping to the gathering view.
			WndMgr.ClearPushes();
			UIHelper.GoToGather(GameCommon.Const.CUnitType.GATHERING_CIRCLE, Data.gatheringCfgID);
			CloseSelf();
		}

		private void CreateGatheringModel(int cfgID)
		{
			// When no config exists for the ID, the model display stays hidden.
			var cfg = CGathering.I(cfgID);
			if (cfg != null)
			{
				mExploreModelDisplay.gameObject.SetActive(true);
				mExploreModelDisplay.DisplayKey = cfg.DKUIPrefab;
			}
			else
			{
				mExploreModelDisplay.gameObject.SetActive(false);
			}
		}
	}

	[Identifier(-167564137)]
	[UIDescribe("Assets/Res/UI/Prefab/Public/UIItemReceiveSpecialEvent.prefab", "Window", UILabel.Jump)]
	public class UIItemReceiveSpecialEvent : UIBase<UIItemReceiveSpecialEventData>
	{
		protected GameObject mGoItemScroll1;
		protected GameObject mGoItemScroll;
		protected GameObject mGoTitle1;
		protected GameObject mBtnCollectBtn;

		private void OnAutoLoad()
		{
			mGoItemScroll1 = GameObject.FindByFullPath("Root/CollectContent/ItemScroll1") ;
			mGoItemScroll = GameObject.FindByFullPath("Root/CollectContent/ItemScroll") ;
			mGoTitle1 = GameObject.FindByFullPath("Root/CollectContent/Title1") ;
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Btn/CollectBtn", OnBtnCollectBtnTrigger, out mBtnCollectBtn);
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		protected override void OnShown()
		{
			base.OnShown();
			// The first list is built from the reward ID; the second list and its title come from
			// rewardItems.
			ItemUnitHelper.RefreshLoopReward(mGoItemScroll, Data.rewardID);
			// Title1 is shown only when the dictionary has entries.
			mGoTitle1.SetActive(Data.rewardItems.Count > 0);
			ItemUnitHelper.RefreshLoopReward(mGoItemScroll1, (IReadOnlyDictionary<long, long>)Data.rewardItems);
		}

		protected override void OnHidden()
		{
			base.OnHidden();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		private void OnBtnCollectBtnTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}
	}
}
