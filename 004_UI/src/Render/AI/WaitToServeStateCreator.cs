/*
 * Handles a shop visitor waiting at the counter. On entry it listens for nav-mesh, suggestion and
 * buy-data check events, then either places a WaitToServe customer around the counter at once or
 * walks any other customer there. Once the visitor has settled, CheckServeState decides by
 * customer type whether to join the counter and show the HUD, ask the server to recheck buy data
 * first, or refuse the customer. While a move handle is live the visitor can be interacted with
 * but not served; after it clears, selecting the visitor serves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Render.AI;
using Render.Anim;
using Render.Effect;
using Render.FSM;
using Render.Scene;
using UnityEngine;
using UnityEngine.AI;
using GARBEZO;

namespace Render.AI
{
	public class WaitToServeStateCreator : StateCreatorBase
	{
		private class WaitToServeState : ShopVisitorStateBase, IUnitSelectResponder
		{
			private readonly Data Data;

			public WaitToServeState(string name, Data data) : base(name, data.interactData)
			{
				Data = data;
				mMoveParam.reserveAreaMask = MovementComp.UnblockedAreaMask;
			}

			public override void OnEnter()
			{
				base.OnEnter();
				var ct = Agent.GetComponent<ShopVisitorComp>().CustomerData;
				Agent.GetSystem<EventSystem>()
					.RegisterEvent<string, ICollection<string>>(GameEvent.TEventType.OnSceneNavMeshBuilt, OnSceneNavMeshBuilt, this);
				Agent.GetSystem<EventSystem>()
					.RegisterEvent<long, GameCommon.ErrorCode>(GameEvent.TEventType.OnShopCustomerSuggested, OnSuggestCustomer, this);
				Agent.GetSystem<EventSystem>().RegisterEvent<IReadOnlyCollection<long>, GameCommon.ErrorCode>(GameEvent.TEventType.ShopCheckCustomerBuyData,
							OnCheckBuyData, this);

				// A customer already in WaitToServe is placed directly; with no free spot it is
				// sent to the entrance and refused.
				if (ct.status == alteria.CustomerStatus.WaitToServe)
				{
					// 挤不出去的，不用寻路
					if (StandAroundFurniture(EasyBuildSystem.Features.BuildManager.GetCounter()))
					{
						CheckServeState();
					}
					else
					{
						HandleNoPlaceToStand();
					}
				}
				else
				{
					// 反馈回来的，可能要寻路
					mMoveParam.delayFrame = 2;
					bool canMove = MoveToFurniture(EasyBuildSystem.Features.BuildManager.GetCounter(), false);
					if (!canMove)
					{
						Agent.GetSystem<ShopTradeSystem>().ShopTradeMgr?.RequestRefuseCustomer(ct.ID);
						CanExit = true;
					}
				}
			}

			public override void OnUpdate(float deltaTime)
			{
				// Runs once per move, because the handle is cleared at the end of this block.
				if (mMoveHandle is { IsMoving: false })
				{
					if (mMoveHandle.IsArrived)
					{
						AddNavMeshModifier();
						// On arrival the visitor registers the nav-mesh modifier and its seat at
						// its actual position, turns toward the counter, then has serving
						// evaluated.
						Agent.GetSystem<HomeMapSystem>().CorrectsSeat(Agent.ID, Agent.GetComponent<DisplayComp>().Position);
						Agent.GetComponent<MovementComp>().RotateTo(EasyBuildSystem.Features.BuildManager.GetCounter().Position, Data.rotateSpeed);
						CheckServeState();
					}
					else
					{
						// A failed walk asks the trade manager to refuse the customer.
						Agent.GetSystem<ShopTradeSystem>().ShopTradeMgr?.RequestRefuseCustomer(Agent.GetComponent<ShopVisitorComp>().CustomerData.ID);
					}
					mMoveHandle = null;
				}
			}

			public override void OnExit()
			{
				base.OnExit();
				// Cleanup undoes the counter entry, seat, nav-mesh modifier and HUD.
				Agent.GetSystem<EventSystem>().UnregisterEvent(this);
				Agent.GetSystem<CounterSystem>()?.RemoveCustomer(Agent.ID);
				Agent.GetSystem<HomeMapSystem>().UnregisterSeat(Agent.ID);
				Agent.GetSystem<HomeMapSystem>().RemoveNavMeshModifier(Agent.ID);
				Agent.GetComponent<ShopVisitorComp>().SetHUDVisible(false);
			}

			private void OnSuggestCustomer(long customerID, GameCommon.ErrorCode errCode)
			{
				var comp = Agent.GetComponent<ShopVisitorComp>();
				if (customerID == comp.CustomerData?.ID)
				{
					// The HUD appears for the suggested customer unless the counter already has it
					// selected; errCode is not read.
					if (Agent.GetSystem<CounterSystem>()?.SelectedCustomerID != customerID)
					{
						comp.SetHUDVisible(true);
					}
				}
			}

			private void CheckServeState()
			{
				var comp = Agent.GetComponent<ShopVisitorComp>();
				var data = comp.CustomerData;
				// Customer types not listed below do nothing here.
				switch (data.type)
				{
					// WaitForBuyer的， 普通的，显示
					case alteria.CustomerType.WaitForBuyer:
						// With CheckBuyData set, the server is asked first, and OnCheckBuyData
						// calls RefreshBuyer when the reply arrives.
						if (comp.CheckBuyData)
						{
							Agent.GetSystem<ShopTradeSystem>().ShopTradeMgr?.RequestCheckCustomerBuyData(data.ID);
						}
						else
						{
							RefreshBuyer();
						}
						break;

					// 购买反馈的，强制显示
					case alteria.CustomerType.Promoter:
					case alteria.CustomerType.VIPPromoter:
						// Promoters skip the refusal check; the HUD shows only if the counter
						// accepts them.
						if (Agent.GetSystem<CounterSystem>()?.AddCustomer(Agent.ID) ?? false)
						{
							Agent.GetComponent<ShopVisitorComp>().SetHUDVisible(true);
						}
						break;
				}
			}

			private void OnCheckBuyData(IReadOnlyCollection<long> customerIDs, GameCommon.ErrorCode errCode)
			{
				var comp = Agent.GetComponent<ShopVisitorComp>();
				// A reply may list many customers; only a matching ID triggers a refresh.
				if (customerIDs.Contains(comp.CustomerID))
				{
					RefreshBuyer();
				}
			}

			private void RefreshBuyer()
			{
				var comp = Agent.GetComponent<ShopVisitorComp>();
				// Faker visitors show the HUD without joining the counter.
				if (Agent.GetComponent<AIComp>().IsFaker)
				{
					comp.SetHUDVisible(true);
				}
				else if (CounterSystem.CheckRefuseBuyer(comp.CustomerData))
				{
					Agent.GetSystem<ShopTradeSystem>().ShopTradeMgr?.RequestRefuseCustomer(comp.CustomerID);
					CanExit = true;
				}
				else if (Agent.GetSystem<CounterSystem>()?.AddCustomer(Agent.ID) ?? false)
				{
					comp.SetHUDVisible(true);
				}
			}

			protected override bool CheckInteract(UnitInteractType interactType)
			{
				// Interaction is open only while walking.
				return mMoveHandle != null;
			}

			void IUnitSelectResponder.OnRespond(Unit unit)
			{
				// Serving is allowed only after the move handle has been cleared.
				if (mMoveHandle == null)
				{
					Agent.GetSystem<CounterSystem>()?.ServeCustomer(Agent.ID);
				}
			}

			private void OnSceneNavMeshBuilt(string sceneName, ICollection<string> reasons)
			{
				if (reasons.Contains("BuildNavMeshReasonFurniture"))
				{
					// Still walking: re-path to the counter; otherwise re-check the standing spot
					// and leave if none is free.
					if (mMoveHandle != null)
					{
						MoveToFurniture(EasyBuildSystem.Features.BuildManager.GetCounter(), true);
					}
					else
					{
						if (!StandAroundFurniture(EasyBuildSystem.Features.BuildManager.GetCounter()))
						{
							HandleNoPlaceToStand();
						}
					}
				}
			}

			private void HandleNoPlaceToStand()
			{
				var pos = Agent.GetSystem<HomeMapSystem>().ShopEntrancePoint;
				// Snaps the entrance point onto the nav mesh within 1 unit when possible;
				// otherwise the raw point is used.
				if (NavMesh.SamplePosition(pos, out var hit, 1f, MovementComp.NormalAreaMask))
				{
					pos = hit.position;
				}
				Agent.GetComponent<MovementComp>().WarpPositionAndRotation(pos, Quaternion.identity);
				Agent.GetSystem<ShopTradeSystem>().ShopTradeMgr?.RequestRefuseCustomer(Agent.GetComponent<ShopVisitorComp>().CustomerData.ID);
				CanExit = true;
			}
		}

		[Serializable]
		private class Data
		{
			public UnitInteractData interactData = new UnitInteractData();
			/// <summary>
			/// Speed passed to MovementComp.RotateTo when turning toward the counter on arrival.
			/// </summary>
			public float rotateSpeed = 180;
		}

		[UnityEngine.SerializeField]
		private Data data = new Data();

		public override StateBase Create(string stateName)
		{
			return new WaitToServeState(stateName, data);
		}
	}
}
