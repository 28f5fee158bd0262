/*
 * Runs the furniture-mode menu window, which routes its button clicks to other furniture windows
 * and the build system. OnLoad first binds the six buttons by path, because each AddRedPoint call
 * needs a button that OnAutoLoad has already assigned. The window's visibility follows the build
 * system's selected piece: it hides whenever a piece is selected and shows again when none is. The
 * expand button runs a chain of checks (function unlock, expansion queue, extra-room limit) and
 * then opens either the expand pop-up or the expansion editor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using UnityEngine.Events;
using GARBEZO.UI;
using UnityEngine.UI.Extensions;
using TMPro;
using Animancer;
using TGS;
using DG.Tweening;
using Logic;
using EasyTouch = HedgehogTeam.EasyTouch.EasyTouch;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
	//ID      : 1781140564
	//Path    : Assets/Res/UI/Prefab/Furniture/FurnitureHome.prefab
	[GameCommon.Identifier(1781140564)]
	[UIDescribe("Assets/Res/UI/Prefab/Furniture/FurnitureHome.prefab", "Window", UILabel.FurnitureHome)]
	public class FurnitureHome : UIBase
	{
		protected GameObject mBtnFurniturebtn;
		protected GameObject mBtnExteriorbtn;
		protected GameObject mBtnPetbtn;
		protected GameObject mBtnBtn;
		protected GameObject mBtnExpandbtn;
		protected GameObject mBtnCellarbtn;

		protected override void OnLoad()
		{
			// Must come first: the red points below attach to mBtnFurniturebtn and mBtnExpandbtn,
			// which stay null until OnAutoLoad fills them through its out parameters.
			OnAutoLoad();
			RedPointComponentHelper.AddRedPoint(mBtnFurniturebtn, Red.RedPointType.Furniture, Red.RedPointMode.Point, true);
			RedPointComponentHelper.AddRedPoint(mBtnExpandbtn, Red.RedPointType.Expand, Red.RedPointMode.Point, true);

		}

		protected override void OnShown()
		{
			RefreshExpansionBtn();
			base.OnShown();
			// The previous piece is passed as null because the handler only reads the current one,
			// so a piece that is already selected when the window opens hides it at once.
			OnSelectPieceChange(null, EasyBuildSystem.Features.BuildManager.SelectedPiece);
		}
		protected override void OnHidden()
		{
			base.OnHidden();
		}
		protected override void RegisterEvent()
		{
			GameEvent.EventMgr.I.RegisterEvent<EasyBuildSystem.Features.PieceBehaviour, EasyBuildSystem.Features.PieceBehaviour>(GameEvent.TEventType.OnSelectPieceChange, OnSelectPieceChange, this);
			base.RegisterEvent();
		}

		private void OnSelectPieceChange(EasyBuildSystem.Features.PieceBehaviour arg1, EasyBuildSystem.Features.PieceBehaviour cur)
		{
			// Hides the whole window while any piece is selected and shows it again when the
			// selection clears.
			GameObject.SetActive(cur == null);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			// Drops every handler registered with this window as owner, including the selection
			// listener.
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}

		private void RefreshExpansionBtn()
		{
			// Within this class the enabled state is set only here, from OnShown, so it reflects
			// the unlock state at the moment the window is shown.
			UIHelper.SetEventEnabled(mBtnExpandbtn, G.Player.GetMeta<FunctionUnlockMeta>()
				.IsUnlock(GameCommon.Const.FunctionType.Expand));
		}

		private void OnBtnFurniturebtnTrigger(GameObject go, PointerEventData data)
		{
			WndMgr.Show<FurnitureShop>();
		}

		private void OnBtnExteriorbtnTrigger(GameObject go, PointerEventData data)
		{
			WndMgr.Show<FurnitureDdecoration>();
		}

		private void OnBtnPetbtnTrigger(GameObject go, PointerEventData data)
		{
		}

		private void OnBtnBtnTrigger(GameObject go, PointerEventData data)
		{
			// Leaves build mode before the window closes itself.
			EasyBuildSystem.Features.BuildManager.ExitModel();
			CloseSelf();
		}

		private void OnBtnExpandbtnTrigger(GameObject go, PointerEventData data)
		{
			if (!G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(GameCommon.Const.FunctionType.Expand, true))
			{
				return;
			}

			FurnitureMeta furnitureMeta = G.Player.GetMeta<FurnitureMeta>();
			// A count of 1 or more blocks a new expansion, so only one can be in progress at a
			// time; the extra-room limit is checked only after the queue check passes.
			if (furnitureMeta.GetInExpansionCount() >= 1)
			{
				UIHelper.PopErrCodeTips(GameCommon.ErrCode.ErrCodeNoRoomExpansionQueue);
				return;
			}
			else if (furnitureMeta.IsReachAdditionalRoom())
			{
				UIHelper.PopErrCodeTips(GameCommon.ErrCode.ErrCodeExpansionUpperLimit);
				return;
			}
			
			// This check runs only after both error checks pass, and it picks between the pop-up
			// window and entering expansion build mode.
			if (furnitureMeta.IsReachMaxRoom())
			{
				WndMgr.Show<FurnitureExpandPop>();
			}
			else
			{
				// The build mode is switched before the edit window opens.
				EasyBuildSystem.Features.BuildManager.ChangeBuildMode(EasyBuildSystem.Features.BuildMode.Expansion);
				WndMgr.Show<FurnitureExpandEdit>();
			}
		}

		private void OnBtnCellarbtnTrigger(GameObject go, PointerEventData data)
		{
		}

		private void OnAutoLoad()
		{
			// Paths are relative to the window root; each out parameter receives the button object
			// that owns the click listener.
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Left/FurnitureBtn", OnBtnFurniturebtnTrigger, out mBtnFurniturebtn);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Left/ExteriorBtn", OnBtnExteriorbtnTrigger, out mBtnExteriorbtn);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Left/PetBtn", OnBtnPetbtnTrigger, out mBtnPetbtn);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Btn", OnBtnBtnTrigger, out mBtnBtn);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Right/ExpandBtn", OnBtnExpandbtnTrigger, out mBtnExpandbtn);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Right/CellarBtn", OnBtnCellarbtnTrigger, out mBtnCellarbtn);
		}
	}
}
