/*
 * Creates a guide customer and moves the guide on once that customer's data carries this action's
 * ID. If TradeMeta has no guide customer yet, Success asks GuideMeta to create one and waits.
 * Otherwise it waits for the scene unit and its display object, or completes at once through
 * OnCreateCustomer. The CreateGuideCustom event drives the same handler, and mIsSuccessWait gates
 * it.
 */
using System;
using GameEvent;
using GARBEZO;
using Render.Scene;
using Logic;
using alteria;

namespace UI.Guide.Action
{
	public class CreateCustomer : GuideAction
	{
		private bool mIsSuccessWait;

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			EventMgr.I.RegisterEvent<long>(TEventType.CreateGuideCustom, OnCreateCustomer, this);
		}

		protected override void UnregisterEvent()
		{
			EventMgr.I.UnregisterEvent(this);
		}

		protected override void Success()
		{
			// ExtraData is expected to be "sid|tid". For example, "3|15" gives sid 3 and tid 15
			// for NewItemID. With fewer than two parts the method returns before mIsSuccessWait is
			// set, so this action never completes.
			var arr = targetCfg.ExtraData.Split("|");
			if (arr.Length <= 1)
			{
				D.I?.Error($"Guide Target Config error: {targetCfg.ID}");
				return;
			}
			
			mIsSuccessWait = true;

			var sid = int.Parse(arr[0]);
			var tid = int.Parse(arr[1]);
			var id = GameCommon.ItemUtils.NewItemID(sid, tid);

			if (G.Player.GetMeta<TradeMeta>().GetGuideCustomer(actionCfg.ID) == null)
			{
				UIGuideMgr.GuideLog($"[Guide] CreateCustomer Request: {actionCfg.ID}");
				Singleton<TgsHelper>.Instance.TraceUserFte($"CreateCustomer_Request_{actionCfg.ID}", "guide_create_customer", "guide");
				G.Player.GetMeta<GuideMeta>().CreateCustomer(id, actionCfg.ID);
				return;
			}

			var customUnit = GameApp.I.GetModule<LocalSceneModule>().GetGuideCustomerUnit(actionCfg.ID);
			// Both wait cases return with mIsSuccessWait still set, so completion comes from the
			// CreateGuideCustom event.
			if (customUnit == null)
			{
				UIGuideMgr.GuideLog($"[Guide] Wait Customer GO Create : {actionCfg.ID}");
				Singleton<TgsHelper>.Instance.TraceUserFte($"Wait_Customer_GO_Create{actionCfg.ID}", "guide_create_customer", "guide");
				return;
			}

			if (customUnit.GetComponent<DisplayComp>()?.GameObject == null)
			{
				UIGuideMgr.GuideLog($"[Guide] Wait Customer GO Create : {actionCfg.ID}");
				Singleton<TgsHelper>.Instance.TraceUserFte($"Wait_Customer_GO_Create{actionCfg.ID}", "guide_create_customer", "guide");
				return;
			}

			// Falls back to 0 when the unit has no GuideCustomComp. OnCreateCustomer then looks up
			// customer 0.
			var customerDataID = customUnit.GetComponent<GuideCustomComp>()?.GuideCustomDataID ?? 0;
			UIGuideMgr.GuideLog($"[Guide] Customer Already Created: {actionCfg.ID} customerDataID:{customerDataID}");
			Singleton<TgsHelper>.Instance.TraceUserFte($"Customer_Already_Created{actionCfg.ID}", "guide_create_customer", "guide");
			OnCreateCustomer(customerDataID);	
		}

		private void OnCreateCustomer(long id)
		{
			if (!mIsSuccessWait)
			{
				return;
			}

			if (!G.Player.GetMeta<TradeMeta>().TryGetCustomerData(id, out var data))
			{
				return;
			}

			// Completes only when the customer data belongs to this guide action. Other customer
			// events are ignored while waiting.
			if (data.guideID == actionCfg.ID)
			{
				UIGuideMgr.GuideLog($"[Guide] CreateCustomer Success: {data.guideID}");
				Singleton<TgsHelper>.Instance.TraceUserFte($"CreateCustomer_Success_{data.guideID}", "guide_create_customer", "guide");
				mIsSuccessWait = false;
				OnNext(true);
			}
		}
	}
}
