/*
 * Drives a shop visitor through a meal as a phase machine. On entry it claims the nearest free
 * dining-table seat, picks a food prop, and then either warps straight into the seat or walks
 * there. OnUpdate then steps through StartGo, Going, SeatRotating, SeatAnim, EatAnim, EatWait and
 * StandUp to End, and animation end callbacks move it past the SeatWait hold. A furniture nav-mesh
 * rebuild can restart the walk, snap the visitor back onto its seat, or let the state exit when
 * the table is gone. OnExit gives back the seat, prop mount, nav-mesh modifier and height tween
 * claimed along the way.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Render.Anim;
using Render.Effect;
using Render.FSM;
using Render.Scene;
using UnityEngine;
using UnityEngine.AI;
using GARBEZO;

namespace Render.AI
{
	public class VisitorDiningStateCreator : StateCreatorBase
	{
		private class VisitorDiningState : ShopVisitorStateBase
		{
			/// <summary>
			/// Shared settings from the creator; every state made by one creator reads the same
			/// Data instance.
			/// </summary>
			private readonly Data Data;

			/// <summary>
			/// Build piece ID of the claimed table. It is looked up again through BuildManager on
			/// each use, so a removed table reads as null.
			/// </summary>
			private long mDiningTableID;

			private int mDiningTableSeatIndex;

			private Phase mPhase;

			/// <summary>
			/// Seconds left in EatWait; float.MaxValue holds the visitor at the table until a gift
			/// arrives.
			/// </summary>
			private float mEatCountdown;

			/// <summary>
			/// -1 means no hand prop mount is held; OnEnter resets it before any mount is taken.
			/// </summary>
			private int mPropMountIndex;

			private string mPropDisplayKey;

			/// <summary>
			/// Y to tween or return to on standing, recorded just before the visitor is raised by
			/// SittingHeight.
			/// </summary>
			private float mAgentStandUpY;

			private DG.Tweening.Tweener mAgentSitTweener;

			private MovementComp.IRotateHandle mRotateHandle;

			/// <summary>
			/// When false, seat choice skips the reachability check, because the visitor is warped
			/// into the seat rather than walked there.
			/// </summary>
			private bool mCheckArrive;
			
			public VisitorDiningState(string name, Data data) : base(name, data.interactData)
			{
				Data = data;
				mMoveParam.reserveAreaMask = MovementComp.UnblockedAreaMask;
			}
			
			public override void OnEnter()
			{
				base.OnEnter();
				mPropMountIndex = -1;
				mPropDisplayKey = string.Empty;
				mRotateHandle = null;
				// Visitors flagged to act immediately skip walking and are placed straight into
				// the seat.
				bool eatImmediately = Agent.GetComponent<ShopVisitorComp>().IsActImmediately;
				mCheckArrive = !eatImmediately;
				// The seat is claimed before any event or prop setup; with no free seat the state
				// goes straight to End, which still settles the customer record.
				if (OccupyDiningTable())
				{
					Agent.GetSystem<EventSystem>()
						.RegisterEvent<string, ICollection<string>>(GameEvent.TEventType.OnSceneNavMeshBuilt, OnSceneNavMeshBuilt, this);
					DiningConfig.Category diningCategory = GetDiningCategory();
					List<GARBEZO.DisplayKeyRef> displayKeys = diningCategory.foodDisplayKeys;
					// A category with no food display keys leaves mPropDisplayKey empty, so no
					// prop is mounted anywhere.
					if (displayKeys is { Count: > 0 })
					{
						mPropDisplayKey = diningCategory.foodDisplayKeys[GameCommon.Random.RandomUtils.Range(0, diningCategory.foodDisplayKeys.Count)].DisplayKey;
					}
					// If the table has vanished, EatImmediately returns false and the visitor
					// falls back to walking.
					if (eatImmediately && EatImmediately())
					{
						mPhase = Phase.EatAnim;
						return;
					}
					mMoveParam.moveAnimName = diningCategory.moveAnimName;
					if (!string.IsNullOrEmpty(mPropDisplayKey))
					{
						// The prop is held on the body while walking; SeatRotate may move it onto
						// the seat.
						mPropMountIndex = Agent.GetComponent<PropMountComponent>()
							.RandomMount(mPropDisplayKey, MountableConfig.MountType.Role);
					}
					mPhase = Phase.StartGo;
				}
				else
				{
					mPhase = Phase.End;
				}
			}

			public override void OnUpdate(float deltaTime)
			{
				switch (mPhase)
				{
					case Phase.StartGo:
						// MoveToDiningTable is false when the table is gone or its sit point fails
						// CheckArrive.
						mPhase = MoveToDiningTable() ? Phase.Going : Phase.End;
						break;
					case Phase.Going:
						// Waits for the move to stop; a null handle keeps the visitor in Going.
						if (mMoveHandle is { IsMoving: false })
						{
							if (mMoveHandle.IsArrived)
							{
								mPhase = Phase.SeatRotating;
								AddNavMeshModifier();
							}
							else
							{
								D.I?.InfoFormat("VisitorDiningState: OnUpdate: {0} failed to move to dining table.", Agent.ID);
								mPhase = Phase.End;
							}
						}
						break;
					case Phase.SeatRotating:
						// SeatRotate starts the turn on the first tick in this phase; later ticks
						// move on once the handle has stopped rotating.
						if (mRotateHandle == null)
						{
							SeatRotate();
						}
						else if (mRotateHandle is not { IsRotating: true })
						{
							mPhase = Phase.SeatAnim;
						}
						break;
					case Phase.SeatAnim:
						// Seating either parks in SeatWait until the sit-down animation ends or
						// moves straight to EatAnim.
						Seating();
						break;
					case Phase.EatAnim:
						EatAnim();
						break;
					case Phase.EatWait:
						mEatCountdown -= deltaTime;
	                    var visitThumbsUpComp = Agent.GetComponent<VisitThumbsUpComp>();
	                    // Receiving a gift ends eating on this tick, whatever time is left.
	                    if (visitThumbsUpComp is { IsReceivedGift: true }) mEatCountdown = 0;
						if (mEatCountdown <= 0)
						{
							mPhase = Phase.StandUp;
						}
						break;
					case Phase.StandUp:
						StandUp();
						break;
					case Phase.End:
					{
						var data = Agent.GetComponent<ShopVisitorComp>().CustomerData;
						// Only a Served customer still on record is deleted; other statuses leave
						// the record as it is.
						if (data.status == alteria.CustomerStatus.Served && !data.isRemoved)
						{
							Agent.GetSystem<ShopTradeSystem>().ShopTradeMgr?.RequestDeleteCustomer(data.ID);
						}
						CanExit = true;
						break;
					}
				}
			}

			public override void OnExit()
			{
				base.OnExit();
				// Releases, in turn, the event listener, the held prop mount, the nav-mesh
				// modifier, the seat and the height tween; the seat is released only if its table
				// still exists.
				Agent.GetSystem<EventSystem>().UnregisterEvent(this);
				Agent.GetComponent<PropMountComponent>().ReleaseMount(mPropMountIndex);
				Agent.GetSystem<HomeMapSystem>().RemoveNavMeshModifier(Agent.ID);

				var diningTable = EasyBuildSystem.Features.BuildManager.GetBehaviourByID(mDiningTableID);
				diningTable?.GetComponentInChildren<DiningTable>()?.ReleaseSeat(mDiningTableSeatIndex);
				mAgentSitTweener?.Kill();
				mAgentSitTweener = null;
			}

			protected override bool CheckInteract(UnitInteractType interactType)
			{
				// Dining visitors reject every interaction type.
				return false;
			}

			private bool OccupyDiningTable()
			{
				// The pooled list gathers build pieces for every configured table config ID before
				// the distance search.
				using var _ = GameCommon.Pool.ListPool<EasyBuildSystem.Features.PieceBehaviour>.Get(out var pieceList);
				foreach (int cfgID in Data.diningConfig.DiningTableCfgIDs)
				{
					EasyBuildSystem.Features.BuildManager.GetBehaviorsByCfgID(cfgID, pieceList);
				}
				float distSq = float.MaxValue;
				DiningTable diningTable = null;
				foreach (var piece in pieceList)
				{
					var dt = piece.GetComponentInChildren<DiningTable>();
					// Strict < keeps the first-found seat when distances tie. Example: seats at
					// squared distances 9 and 4 on two tables select the one at 4.
					if (dt != null && dt.FindNearestEmptySeat(CheckDingingTableSeat, out int seatIndex, out float sqrDist) && sqrDist < distSq)
					{
						distSq = sqrDist;
						mDiningTableID = piece.ID;
						mDiningTableSeatIndex = seatIndex;
						diningTable = dt;
					}
				}

				if (diningTable != null)
				{
					// Only the winning seat is occupied, and only after the whole search.
					diningTable.OccupySeat(mDiningTableSeatIndex);
					return true;
				}
				else
				{
					return false;
				}
			}

			private DiningConfig.Category GetDiningCategory()
			{
				var ct = Agent.GetComponent<ShopVisitorComp>().CustomerData;
				// The category is chosen by the item ID of the customer's purchase.
				return Data.diningConfig.GetCategoryWithItemID(ct.buyData.itemID);
			}

			private (bool, float) CheckDingingTableSeat(DiningTable.Seat seat)
			{
				var seatPos = seat.sitPoint.position;
				// Reachability counts as true when mCheckArrive is false; the squared distance is
				// measured from the agent's display position.
				bool arrived = !mCheckArrive || Agent.GetComponent<MovementComp>().CheckArrive(seatPos);
				float sqrDist = (seatPos - Agent.GetComponent<DisplayComp>().Position).sqrMagnitude;
				return (arrived, sqrDist);
			}

			private void OnSceneNavMeshBuilt(string sceneName, ICollection<string> reasons)
			{
				// Only rebuilds caused by furniture are handled.
				if (reasons.Contains("BuildNavMeshReasonFurniture"))
				{
					var dt = EasyBuildSystem.Features.BuildManager.GetBehaviourByID(mDiningTableID);
					if (dt != null)
					{
						// Relies on enum order: StartGo and Going come before SeatRotating, so a
						// visitor still walking re-paths from the start.
						if (mPhase < Phase.SeatRotating)
						{
							mPhase = Phase.StartGo;
						}
						else
						{
							// Once the visitor is turning or seated, it is warped onto the sit
							// point, facing the food point.
							var seat = dt.GetComponentInChildren<DiningTable>().GetSeat(mDiningTableSeatIndex);
							Agent.GetComponent<MovementComp>().WarpPositionAndLookAt(seat.sitPoint.position, seat.foodPoint.position);
						}
					}
					else
					{
						// With the table removed, the walk is cancelled and the state is allowed
						// to exit.
						mMoveHandle?.Cancel();
						mMoveHandle = null;
						CanExit = true;
					}
				}
			}

			private DiningTable GetDiningTable()
			{
				var dt = EasyBuildSystem.Features.BuildManager.GetBehaviourByID(mDiningTableID);
				if (dt == null)
				{
					return null;
				}

				return dt.GetComponentInChildren<DiningTable>();
			}

			private bool EatImmediately()
			{
				DiningTable diningTable = GetDiningTable();
				if (diningTable == null)
				{
					return false;
				}
				else
				{
					AddNavMeshModifier();
					var seat = diningTable.GetSeat(mDiningTableSeatIndex);
					var pos = seat.sitPoint.position;
					// Example: a sit point at y 1.0 with SittingHeight 0.4 warps the visitor to y
					// 1.4, and StandUp later tweens back to 1.0.
					mAgentStandUpY = pos.y;
					pos.y += diningTable.SittingHeight;
					Agent.GetComponent<MovementComp>().WarpPositionAndLookAt(pos, seat.foodPoint.position);
					diningTable.Sitting(mDiningTableSeatIndex, true);
					if (GetDiningCategory().putDownProp)
					{
						diningTable.MountPropToSeat(mDiningTableSeatIndex, mPropDisplayKey);
					}
					return true;
				}
			}
			
			private bool MoveToDiningTable()
			{
				DiningTable diningTable = GetDiningTable();
				if (diningTable == null)
				{
					return false;
				}
				else
				{
					var seat = diningTable.GetSeat(mDiningTableSeatIndex);
					// Refuses the trip when MovementComp.CheckArrive rejects the sit point.
					if (!Agent.GetComponent<MovementComp>().CheckArrive(seat.sitPoint.position))
					{
						return false;
					}
					mMoveParam.destination = seat.sitPoint.position;
					mMoveHandle = Agent.GetComponent<MovementComp>().MoveTo(mMoveParam);
					return true;
				}
			}

			private void SeatRotate()
			{
				DiningTable diningTable = GetDiningTable();
				if (diningTable == null)
				{
					return;
				}
				var seat = diningTable.GetSeat(mDiningTableSeatIndex);
				mRotateHandle = Agent.GetComponent<MovementComp>().RotateTo(seat.foodPoint.position, Data.rotateSpeed);

				// The body prop is released and the same display key is mounted on the seat.
				if (GetDiningCategory().putDownProp)
				{
					Agent.GetComponent<PropMountComponent>().ReleaseMount(mPropMountIndex);
					diningTable.MountPropToSeat(mDiningTableSeatIndex, mPropDisplayKey);
				}
			}

			private void Seating()
			{
				var diningCategory = GetDiningCategory();

				var displayComp = Agent.GetComponent<DisplayComp>();
				var seatAnimState = displayComp.PlayAnim(diningCategory.sitDownAnimName);
				// A null anim state means no sit-down animation played, so eating starts at once
				// with no height change.
				if (seatAnimState != null)
				{
					mPhase = Phase.SeatWait;
					// SeatWait has no case in OnUpdate; only this callback leaves it.
					seatAnimState.OnEndOnce += () => { mPhase = Phase.EatAnim; };
					DiningTable diningTable = GetDiningTable();
					diningTable.Sitting(mDiningTableSeatIndex, false);
					mAgentStandUpY = displayComp.Transform.position.y;
					// Example: standing at y 0 with SittingHeight 0.4 tweens the body to y 0.4
					// over SittingDuration.
					float agentSeatY = mAgentStandUpY + diningTable.SittingHeight;
					mAgentSitTweener = displayComp.Transform.DOMoveY(agentSeatY, diningTable.SittingDuration)
						.SetEase(DG.Tweening.Ease.Linear);
				}
				else
				{
					mPhase = Phase.EatAnim;
				}
			}
			
			private void EatAnim()
			{
				var diningCategory = GetDiningCategory();
				// Picks a random eat animation; an empty list plays none.
				if (diningCategory.eatAnimNames.Count > 0)
				{
					string anim = diningCategory.eatAnimNames[GameCommon.Random.RandomUtils.Range(0, diningCategory.eatAnimNames.Count)];
					Agent.GetComponent<DisplayComp>().PlayAnim(anim);
				}

				if (Data.interactData?.interactConfig != null && Data.interactData.interactConfig.diningEmote != null)
				{
					Agent.GetComponent<AIComp>().PlayEmote(Data.interactData.interactConfig.diningEmote);
				}
				
				mEatCountdown = diningCategory.eatDuration;
				var thumbsUp = Agent.GetComponent<VisitThumbsUpComp>();
				// Example: eatDuration 5 with no VisitThumbsUpComp gives five seconds of EatWait.
				// With the component and no gift yet, the wait lasts until IsReceivedGift turns
				// true, and EatWait then zeroes the countdown.
				if (thumbsUp is { IsReceivedGift: false }) mEatCountdown = float.MaxValue;
				mPhase = Phase.EatWait;
			}

			private void StandUp()
			{
				var diningCategory = GetDiningCategory();

				var displayComp = Agent.GetComponent<DisplayComp>();
				var seatAnimState = displayComp.PlayAnim(diningCategory.standUpAnimName);
				if (seatAnimState != null)
				{
					mPhase = Phase.SeatWait;
					// Reuses SeatWait as the hold; the end callback jumps to End.
					seatAnimState.OnEndOnce += () => { mPhase = Phase.End; };
					DiningTable diningTable = GetDiningTable();
					diningTable.StandUp(mDiningTableSeatIndex);
					// Any running sit tween is killed first, so two tweens never drive Y at once.
					mAgentSitTweener?.Kill();
					mAgentSitTweener = displayComp.Transform.DOMoveY(mAgentStandUpY, diningTable.SittingDuration)
						.SetEase(DG.Tweening.Ease.Linear);
				}
				else
				{
					mPhase = Phase.End;
				}
			}

			/// <summary>
			/// Declaration order matters, because OnSceneNavMeshBuilt compares phases with &lt;.
			/// </summary>
			private enum Phase
			{
				StartGo,
				Going,
				SeatRotating,
				SeatAnim,
				SeatWait,
				EatAnim,
				EatWait,
				StandUp,
				StandUpWait,
				End,
			}
		}
		
		[Serializable]
		private class Data
		{
			public DiningConfig diningConfig;
			public UnitInteractData interactData = new UnitInteractData();
			/// <summary>
			/// Speed passed to MovementComp.RotateTo when turning toward the food point.
			/// </summary>
			public float rotateSpeed = 180;
		}

		[UnityEngine.SerializeField]
		private Data data = new Data();

		public override StateBase Create(string stateName)
		{
			return new VisitorDiningState(stateName, data);
		}
	}
}
