/*
 * Shows the manufacture order queue as a part of a larger window. It displays the count of orders
 * left, a tip for unlocking more slots, and a sliding list of order rows. On show, and whenever an
 * order is added, cancelled or refreshed, it re-reads ManufactureMeta, sorts the orders and
 * rebinds the list by index. When a finished-order reward arrives, it finds the matching row and
 * flies the reward item out from that row's position. Clicking the panel opens the full
 * manufacture window, and a guide click can preselect a blueprint.
 */
using System;
using System.Collections.Generic;
using GameEvent;
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using GameCommon.Const;
using Logic;
using ProtoBuf;
using Cfg = GameCommon.Cfg;
using UnityEngine.EventSystems;

namespace UI
{
	[UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/Manufacture/UIManufactureQueue.prefab")]
	public class UIManufactureQueue : UIPart
	{
		protected GameObject mGoCount;
		protected GameObject mGoUnlockTips;
		protected GARBEZOText mTextLeftMfNum;
		protected SlideStackComp mSlideStackComp;
		protected GameObject mBtnOpen;

		/// <summary>
		/// After RefreshItems this holds the meta's own order list, not a copy. Row binding reads
		/// it by index.
		/// </summary>
		private List<alteria.ManufactureTaskData> mManufactureTaskDatas = new List<alteria.ManufactureTaskData>();

		private void OnAutoLoad()
		{
			mGoCount = this.GameObject.FindByFullPath("Root/Product/Status/MfLeftNum");
			mGoUnlockTips = this.GameObject.FindByFullPath("Root/Product/Status/MfAddNum");
			mTextLeftMfNum = this.GameObject.GetComponent<GARBEZOText>("Root/Product/Status/MfLeftNum/Text");
			mSlideStackComp = this.GameObject.GetComponent<SlideStackComp>("Root/List");
			UIHelper.AddListener( GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Product", OnBtnOpenTrigger, out mBtnOpen);
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			// Attaches the blueprint red-point marker to the open button in point mode.
			mBtnOpen.AddRedPoint(Red.RedPointType.Blueprints, redPointMode: Red.RedPointMode.Point);
			mSlideStackComp.AddRefreshBarEvent<UIUnlockSlotItem>(BindQuestData);
		}

		protected override void OnShown()
        {
			base.OnShown();

            // DealOrderInfo runs before both refreshes, so the count and the list use its result.
            G.Player.GetMeta<ManufactureMeta>().DealOrderInfo();
            RefreshStatus();
            RefreshItems();
		}
        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            // Add, cancel and refresh events all end in OnBPTaskRefresh. The finished-award event
            // carries the order that was completed.
            EventMgr.I.RegisterEvent(TEventType.AddOrder, OnAddOrder, this);
            EventMgr.I.RegisterEvent(TEventType.CancelOrder, OnCancelOrder, this);
			EventMgr.I.RegisterEvent(TEventType.OnBPTaskRefresh, OnBPTaskRefresh, this);
			EventMgr.I.RegisterEvent<alteria.ManufactureTaskData>(TEventType.OnReceiveBPTaskFinishedAward, OnBPTaskFinished, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            // Removes every handler registered with this part as owner, including all four above.
            EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshStatus()
        {
	        ManufactureMeta meta = G.Player.GetMeta<ManufactureMeta>();
	        // The count shows while orders remain, and the unlock tip only when none remain.
	        bool hasOrdersLeft = meta.LeftOrderCount > 0;
	        // The unlock tip also requires the MakeSlot function to be unlocked and the queue to
	        // be below its maximum size.
	        bool showUnlockTip = (!hasOrdersLeft) && G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.MakeSlot,false) && (!meta.IsMaxQueueCount());
	        mTextLeftMfNum.text = string.Format("{0}", meta.LeftOrderCount);
	        mGoCount.SetActive(hasOrdersLeft);
	        mGoUnlockTips.SetActive(showUnlockTip);
        }
        private void RefreshItems()
        {
	        mManufactureTaskDatas.Clear();
	        ManufactureMeta meta = G.Player.GetMeta<ManufactureMeta>();
	        // List<T> is a reference type, so the sort below reorders the meta's OrderTaskDatas in
	        // place.
	        mManufactureTaskDatas = meta.OrderTaskDatas;
	        // Higher orderState comes first, and ties go to the earlier addOrderTime. For example,
	        // states 2, 1, 2 added at times 5, 3, 9 end up ordered as (2,5), (2,9), (1,3).
	        mManufactureTaskDatas.Sort((m1, m2) =>
	        {
		        if (m1.orderState!=m2.orderState)
		        {
			        return m2.orderState.CompareTo(m1.orderState);
		        }
		        return  m1.addOrderTime.CompareTo(m2.addOrderTime);
	        });
	        mSlideStackComp.RefreshChildCount(mManufactureTaskDatas.Count);
        }

        private void BindQuestData(int index, UIUnlockSlotItem item)
        {
	        item.SetData(new UIUnlockSlotItemData
	        {
		        mfData = mManufactureTaskDatas[index]
	        });
        }

        private void OnAddOrder()
        {
            OnBPTaskRefresh();
        }
        
        private void OnCancelOrder()
        {
            OnBPTaskRefresh();
        }

		private void OnBPTaskRefresh()
        {
			RefreshStatus();
			RefreshItems();

			// After the view refresh, OnCheckOnce is fired for other listeners.
			EventMgr.I.FireEvent(TEventType.OnCheckOnce);
        }

		private void OnBPTaskFinished(alteria.ManufactureTaskData orderData)
		{
			if (orderData==null)
            {
				return;
			}

			// Only the currently bound rows are searched, and the loop stops at the first row
			// whose order ID matches. A missing blueprint stops the search without any fly-out.
			for (int i=0; i < mSlideStackComp.CurrentDataCount(); i++)
            {
				var item = mSlideStackComp.GetChildBindObject<UIUnlockSlotItem>(i);
				if (item.Data?.mfData.orderID == orderData.orderID)
				{
					var blueprintCfg = Cfg.CBlueprints.I(orderData.cfgID);
					if (blueprintCfg==null)
					{
						break;
					}

					var flyPositionData = new UIResourceFly.FlyPositionData()
					{
						pos = item.GameObject.transform.position,
						isWorldSpace = false
					};
					// A double order flies 2 of the blueprint's item, otherwise 1.
					var flyCount = orderData.isDouble ? 2 : 1;
					UIResourceFly.Fly(blueprintCfg.ItemLink, flyCount, flyPositionData);
					break;
				}
            }
        }
        
        private void OnBtnOpenTrigger(GameObject go, PointerEventData data)
        {
	        // A plain click opens the manufacture window with no selection. A guide click with
	        // extra type JumpTargetBlueprint parses its extra string as the blueprint ID to
	        // select.
	        CustomPointerEventData customPointerEventData = data as CustomPointerEventData;
	        int? innerID = null;
	        if (customPointerEventData!=null)
	        {
		        var extra = ((GuideCustomData)customPointerEventData.CustomData).guideExtra;
		        var innerStr = ((GuideCustomData)customPointerEventData.CustomData).guideExtraData;
		        if (extra==GuideTargetExtraType.JumpTargetBlueprint)
		        {
			        innerID = int.Parse(innerStr);
		        }
	        }
	        WndMgr.Show<UIManufacture>(new UIManufactureData()
	        {
		        selectBlueprintCfgID = innerID
	        });
        }
	}
}
