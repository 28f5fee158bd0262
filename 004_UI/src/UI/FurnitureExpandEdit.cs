/*
 * Shows one expand button per room in FurnitureConst.RoomIDList, laid out by a
 * ChildGroupController, and each button stays visible only while its room can be expanded. OnLoad
 * registers OnRefreshUnit with the controller. OnShown's Refresh sets the child count, and the
 * controller then calls OnRefreshUnit for each index, which passes the matching room id to
 * UIExpandUnit.Refresh. Pressing a unit opens FurnitureExpandPop for that room. The window closes
 * itself once build mode becomes None, and its return button closes it and restores
 * BuildManager.LastMode.
 */
using EasyBuildSystem.Features;
using GARBEZO;

namespace UI
{
	[GameCommon.Identifier(1206505337)]
	[UIDescribe(
		"Assets/Res/UI/Prefab/Furniture/FurnitureExpandEdit.prefab", 
		nameof(UILayer.Window)
	)]
	public class FurnitureExpandEdit : UIBase
	{
		protected UnityEngine.GameObject mGoBtn;
		protected ChildGroupController mChildGroupControllerExpand;
		protected UnityEngine.GameObject mBtnReturnbutton;
		protected override void OnLoad()
		{
			OnAutoLoad();
			// Registered before Refresh runs in OnShown, so the callback is in place when
			// RefreshChildCount creates or updates the children.
			this.mChildGroupControllerExpand.AddRefreshBarEvent<UIExpandUnit>(OnRefreshUnit);
		}

		private void OnRefreshUnit(int index, UIExpandUnit unit)
		{
			// The index comes from the controller, and the child count is set from this same list,
			// so the index always falls inside RoomIDList.
			unit.Refresh(GameCommon.Const.FurnitureConst.RoomIDList[index]);
		}

		protected override void OnShown()
		{
			Refresh();
			base.OnShown();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			GameEvent.EventMgr.I.RegisterEvent<EasyBuildSystem.Features.BuildMode, EasyBuildSystem.Features.BuildMode>(GameEvent.TEventType.OnBuildModeChanged, OnBuildModeChanged, this);
		}

		private void OnBuildModeChanged(EasyBuildSystem.Features.BuildMode arg1, EasyBuildSystem.Features.BuildMode curMode)
		{
			// The previous mode (arg1) is ignored; only a switch to None closes the window, and
			// any other mode change leaves it open.
			if(curMode == EasyBuildSystem.Features.BuildMode.None)
			{
				CloseSelf();
			}
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			// Removes every handler registered with this window as owner, including the build mode
			// handler added in RegisterEvent.
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}

		protected override void OnDestroyed()
		{
		}

		private void Refresh()
		{
			mChildGroupControllerExpand.RefreshChildCount(GameCommon.Const.FurnitureConst.RoomIDList.Count);
		}

		/// <summary>
		/// Proxy for one expand button: it tracks its room's UI anchor and sets its own visibility
		/// from the room's state.
		/// </summary>
		private class UIExpandUnit : UIWidget
		{
			private int roomID;
			private FollowUnitPosition mFollowUnitPositionBtn;
			protected override void OnLoad()
			{
				OnAutoLoad();
			}

		
			private void OnBtnBtnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
			{
				var uiPopup = WndMgr.Show<FurnitureExpandPop>(new UIFurnitureExpandPopData{ roomID = roomID });
			}

			public void Refresh(int roomID)
			{
				// When either is missing it returns before storing roomID, so the unit keeps its
				// previous room, anchor and visibility.
				if(Logic.G.Player == null || BuildManager.I == null)
				{
					return;
				}
				this.roomID = roomID;
			
				var room = BuildManager.I.GetManager<RoomManager>().GetRoom(roomID);
				mFollowUnitPositionBtn.followWorld = false;
				mFollowUnitPositionBtn.FollowTrans = room.UIFollowRoot;
				// A room counts as expandable only if its state is neither Room nor Building and
				// FurnitureMeta reports an unlocked room next to it; a room in the Room state
				// stays hidden even with an unlocked neighbour.
				bool canExpand = room.mRoomState != EasyBuildSystem.Features.RoomState.Room && room.mRoomState != EasyBuildSystem.Features.RoomState.Building && Logic.G.Player.GetMeta<Logic.FurnitureMeta>().AnyUnLockedRoomNearby(roomID);
				mGo.SetActive(canExpand);

				// The room's range stroke follows the same flag, so the outline and the button
				// appear and disappear together.
				room.SetRangeStrokeVisible(canExpand);

			}

			public UIExpandUnit()
			{
			}

			public UIExpandUnit(UnityEngine.GameObject go)
			{
				GameObject = go;
			}

			public FollowUnitPosition FollowUnitPositionBtn
			{
				get
				{
					return mFollowUnitPositionBtn;
				}
			}

			private void OnAutoLoad()
			{
				mFollowUnitPositionBtn = mGo.GetComponent<FollowUnitPosition>("");
				// The listener sits on the unit's own root object, so pressing anywhere on the
				// unit opens the popup for the stored roomID.
				UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mGo, OnBtnBtnTrigger, false);
			}

		}
		
		private void OnBtnReturnbuttonTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			CloseSelf();
			// The window closes first, and then build mode switches back to the mode recorded in
			// BuildManager.LastMode.
			EasyBuildSystem.Features.BuildManager.ChangeBuildMode(BuildManager.LastMode);
		}

		
		private void OnAutoLoad()
		{
			mGoBtn = GameObject.FindByFullPath("Root/Expand/Btn");
			mChildGroupControllerExpand = GameObject.GetComponent<ChildGroupController>("Root/Expand");
			
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/ReturnButton", OnBtnReturnbuttonTrigger, out mBtnReturnbutton);
		}

		

		
		
		
	}
}
