/*
 * Shows what an expansion level change brought: capacity, visitor limit and reputation, each
 * before and after. Refresh runs on every show, looking up a config for lastLevel and for
 * curLevel, and writes each value into its text field. A missing config turns each of its values
 * into 0 instead of failing.
 */
using System.Collections.Generic;
using UnityEngine;
using GameCommon;
using GameCommon.Cfg;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using GARBEZO;
using Logic;
using GARBEZO.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
	// 对应UIBase层级：Furniture 对应WndLayer层级：Middle1
	// 对应PbCS.WindowID：WindowID_FurnitureExpandFinish
	// 对应Config.UI_ID：UI_UIExpandFinish
	public class UIExpandFinishData : UIData
	{
		/// <summary>
		/// Both fields are levels; Refresh maps each to a config id through LvToIDLookup.
		/// </summary>
		public int lastLevel;
		public int curLevel;
	}

	[Identifier((int) UIIdentifier.UIExpandFinish)]
	[UIDescribe("Assets/Res/UI/Prefab/Furniture/UIExpandFinish.prefab", "Window", UILabel.FurnitureSkin)]
	public class UIExpandFinish : UIBase<UIExpandFinishData>
	{
		
		// UI_UIExpandFinish_Obj > Root > Animation > Content > Visitor
		protected GameObject mGoVisitor = null;
		// UI_UIExpandFinish_Obj > Root > Animation > Content > Size
		protected GameObject mGoSize = null;
		// UI_UIExpandFinish_Obj > Root > Animation > Content > Size > CurrentCapacity
		protected GARBEZOText mGARBEZOTextCurrentCapacity = null;
		// UI_UIExpandFinish_Obj > Root > Animation > Content > Size > CurrentCapacity > NextCapacity
		protected GARBEZOText mGARBEZOTextNextCapacity = null;
		// UI_UIExpandFinish_Obj > Root > Animation > Content > Visitor > CurrentVisitorNum
		protected GARBEZOText mGARBEZOTextCurrentVisitorNum = null;
		// UI_UIExpandFinish_Obj > Root > Animation > Content > Visitor > CurrentVisitorNum > NextVisitorNum
		protected GARBEZOText mGARBEZOTextNextVisitorNum = null;
		// UI_UIExpandFinish_Obj > Root > Animation > Content > Reputation > BeforeNum > BeforeNum
		protected GARBEZOText mGARBEZOTextReputationBeforeNum = null;
		// UI_UIExpandFinish_Obj > Root > Animation > Content > Reputation > BeforeNum > AfterNum
		protected GARBEZOText mGARBEZOTextReputationAfterNum = null;

		
		protected GameObject mBtnBtnConfirm;

		
		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		protected override void OnShown()
		{
			base.OnShown();
			Refresh();
		}

		private void Refresh()
		{
			// GetValueOrDefault gives -1 for a level with no entry; the ?? 0 fallbacks below cover
			// a null config.
			var lastCfg = CExpansions.I(CExpansions.Instance.LvToIDLookup.GetValueOrDefault(Data.lastLevel, -1));
			var curCfg = CExpansions.I(CExpansions.Instance.LvToIDLookup.GetValueOrDefault(Data.curLevel, -1));
			
			// The "cur" values come from the previous level and the "next" values from the new
			// one. For example, lastLevel 2 with capacity 20 and curLevel 3 with capacity 30 show
			// 20 then 30.
			int curCapacity = lastCfg?.Capacity ?? 0;
			int nextCapacity = curCfg?.Capacity ?? 0;
			mGARBEZOTextCurrentCapacity.text = curCapacity.ToString();
			mGARBEZOTextNextCapacity.text = nextCapacity.ToString();
			
			int curVisitorMax = lastCfg?.VisitorMax ?? 0;
			int nextVisitorMax = curCfg?.VisitorMax ?? 0;
			mGARBEZOTextCurrentVisitorNum.text = curVisitorMax.ToString();
			mGARBEZOTextNextVisitorNum.text = nextVisitorMax.ToString();

			// Reputation goes through SetLongText rather than ToString, with the same 0 fallback.
			UIHelper.SetLongText(mGARBEZOTextReputationBeforeNum, lastCfg?.Reputation ?? 0);
			UIHelper.SetLongText(mGARBEZOTextReputationAfterNum, curCfg?.Reputation ?? 0);
		}

		private void OnBtnBtnConfirmTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		/// <summary>
		/// Every path is relative to the window root; the confirm button only closes the window.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoVisitor = GameObject.FindByFullPath("Root/Animation/Content/Visitor");
			mGoSize = GameObject.FindByFullPath("Root/Animation/Content/Size");
			mGARBEZOTextCurrentCapacity = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Size/CurrentCapacity");
			mGARBEZOTextNextCapacity = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Size/CurrentCapacity/NextCapacity");
			mGARBEZOTextCurrentVisitorNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Visitor/CurrentVisitorNum");
			mGARBEZOTextNextVisitorNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Visitor/CurrentVisitorNum/NextVisitorNum");
			mGARBEZOTextReputationBeforeNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Reputation/BeforeNum/BeforeNum");
			mGARBEZOTextReputationAfterNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Reputation/BeforeNum/AfterNum");
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnConfirm", OnBtnBtnConfirmTrigger, out mBtnBtnConfirm);
		}
	}
}
