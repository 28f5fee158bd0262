/*
 * Drives a wandering starfish NPC in the home scene. The NPC alternates between standing and
 * moving to a random stand position or room. While standing, it places a nav-mesh modifier at its
 * own box and turns off its navigation. It removes that modifier whenever a move starts. A click
 * or Select opens the UIStarFish window, pausing any move. When the window hides, the paused move
 * resumes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EasyBuildSystem.Features;
using GameCommon.Cfg;
using GameCommon.Pool;
using UI;
using Logic;
using GameEvent;

namespace Render.Scene
{
	public class StarfishNpcComp : UnitComp, GameCommon.IUpdate, IHandleActive
	{
		public override void OnEnterScene()
		{
			base.OnEnterScene();
			// Passing false makes the shop chance zero, so the first position is always a stand
			// position.
			var position = GetRandomPosition(false);
			GetComponent<MovementComp>().WarpPositionAndRotation(position, Quaternion.identity);
			var display = GetComponent<DisplayComp>();
			display.PlayIdle();
			display.CheckAddCollider();
			display.OnClick += OnClick;
			display.SetColliderEnabled(mClickable);
			AddNavMeshModifier();
		}

		public override void OnExitScene()
		{
			base.OnExitScene();
			SetHUDVisibleImpl(false);
			RemoveNavMeshModifier();
		}

		void GameCommon.IUpdate.Update(float dt)
		{
			// The stand timer runs only while no window is open. Each time it passes
			// randomInterval, a new destination is picked. If that destination equals the current
			// position, no move is made.
			if (!mInteracting)
			{
				mStandElapsed += dt;
				if (mStandElapsed > PathSetting.randomInterval)
				{
					mStandElapsed = 0;
					var destination = GetRandomPosition(true);
					if (destination != GetComponent<DisplayComp>().Position)
					{
						mMoveParam.destination = destination;
						mMoveHandle = GetComponent<MovementComp>().MoveTo(mMoveParam);
						RemoveNavMeshModifier();
					}
				}
			}

			// When a move ends, the modifier is restored and the handle is cleared, so this runs
			// once per move.
			if (mMoveHandle?.IsMoving == false)
			{
				AddNavMeshModifier();
				mMoveHandle = null;
			}
		}

		void IHandleActive.HandleActive(bool active)
		{
			if(active)
			{
				EnableSelect();
				SetHUDVisibleImpl(true);
			}
			else
			{
				DisableSelect();
				SetHUDVisibleImpl(false);
			}
		}

		public void EnableSelect()
		{
			mClickable = true;
			GetComponent<DisplayComp>().SetColliderEnabled(mClickable);
		}

		public void DisableSelect()
		{
			mClickable = false;
			GetComponent<DisplayComp>().SetColliderEnabled(mClickable);
		}

		/// <summary>
		/// NpcType 1 sells, either to self when there is no cache info or to another player.
		/// NpcType 2 buys. Any other type does nothing. A cancelled move is resumed later with the
		/// same mMoveParam, so it keeps its earlier destination.
		/// </summary>
		public void Select()
		{
			UIStarfishData.OperateType type;
			if (NpcType == 1)
				type = PlayerCacheInfo == null ? UIStarfishData.OperateType.SellToSelf : UIStarfishData.OperateType.SellToOther;
			else if (NpcType == 2)
				type = UIStarfishData.OperateType.Buy;
			else
				return;

			if (mMoveHandle != null)
			{
				mContinueMove = true;
				mMoveHandle.Cancel();
				AddNavMeshModifier();
			}
			else
			{
				mContinueMove = false;
			}
			mInteracting = true;
			var wnd = WndMgr.Show<UIStarFish>(new UIStarfishData { OpType = type, PlayerCacheInfo = PlayerCacheInfo });
			wnd.OnHiddenCallback += () =>
			{
				if (mContinueMove)
				{
					mMoveHandle = GetComponent<MovementComp>().MoveTo(mMoveParam);
					RemoveNavMeshModifier();
				}
				mInteracting = false;
			};
		}

		private Vector3 GetRandomPosition(bool enterShop)
		{
			var enterShopProb = enterShop ? PathSetting.enterShopProbability : 0;
			// Unity's integer Random.Range excludes its maximum, so the probability is in
			// ten-thousandths. For example, 2500 gives a 25% chance. A room position is used only
			// if MovementComp reports it reachable. Otherwise, or when no room is in the Room
			// state, a stand position is used, so standPositions must not be empty.
			if (Random.Range(0, 10000) < enterShopProb)
			{
				using var _ = ListPool<RoomBehaviour>.Get(out var rooms);
				rooms.AddRange(BuildManager.I.GetManager<RoomManager>().Rooms.Where(r =>r.mRoomState == RoomState.Room));
				if (rooms.Count > 0)
				{
					var idx = Random.Range(0, rooms.Count);
					var position = rooms[idx].RandomPosition();
					if (GetComponent<MovementComp>().CheckArrive(position))
						return position;
				}
			}

			var randomIdx = Random.Range(0, PathSetting.standPositions.Count);
			return PathSetting.standPositions[randomIdx];
		}

		private void SetHUDVisibleImpl(bool visible)
		{
			if (visible)
				UIHUDMapWidgets.ShowUnit(Master.ID, HudTypes.Starfish, Master);
			else
				UIHUDMapWidgets.HideUnit(Master.ID);
		}

		private void AddNavMeshModifier()
		{
			var display = GetComponent<DisplayComp>();
			// The modifier uses the BoxCollider size when there is one, and a unit cube otherwise.
			// It is keyed by Master.ID, so each unit has at most one.
			var size = display.GameObject.TryGetComponent<BoxCollider>(out var collider) ? collider.size : Vector3.one;
			GetSystem<HomeMapSystem>().AddNavMeshModifier(Master.ID, display.Position, display.Rotation, size, "RoomLeave");
			GetComponent<MovementComp>().SetNavigateEnable(false);
		}

		private void RemoveNavMeshModifier()
		{
			GetSystem<HomeMapSystem>().RemoveNavMeshModifier(Master.ID);
		}

		private void OnClick(GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			Select();
		}

		public int NpcType { get; set; }
		public alteria.PlayerCacheInfoNew PlayerCacheInfo { get; set; }
		public StarfishSettings.PathSetting PathSetting { get; set; }

		private bool mClickable = true;
		private MovementComp.IMoveHandle mMoveHandle;
		/// <summary>
		/// The same parameter object is reused for every move, which is how a resumed move keeps
		/// its destination.
		/// </summary>
		private MovementComp.MoveParam mMoveParam = new MovementComp.MoveParam { delayFrame = 2 };
		private bool mInteracting;
		private float mStandElapsed;
		private bool mContinueMove;
	}
}
