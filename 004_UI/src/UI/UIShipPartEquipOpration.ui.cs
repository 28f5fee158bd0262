/*
 * Declares the fields of the equipment action popup and binds them to objects under Touch/Root by
 * fixed paths. OnAutoLoad must run in OnLoad before UIBtnGemUnlock and UIShipAttribute are built
 * from mGoBtnTakeOffGem and mGoTermGroup. Only the Info, TakeOffFree and Share buttons get click
 * listeners here. The gem button's click is passed to ShowGem during Refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using UI;

namespace UI
{
	public partial class UIShipPartEquipOpration
	{
		protected UnityEngine.GameObject mGoBtnTakeOffGem;
		protected UnityEngine.GameObject mGoTermGroup;
		protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot;
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextTakeOffCD;
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextDurable;
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextLevel;
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextEquipType;
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextReputation;
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextEquipName;
		protected UnityEngine.GameObject mBtnBtnInfo;
		protected UnityEngine.GameObject mBtnBtnTakeOffFree;
		protected UnityEngine.GameObject mBtnBtnShare;

		private void OnAutoLoad()
		{
			// Shares the BtnTakeOff parent with BtnTakeOffFree and TakeOffCD, and Refresh keeps
			// only one of the two buttons active.
			mGoBtnTakeOffGem = base.GameObject.FindByFullPath("Touch/Root/Btn/BtnTakeOff/BtnTakeOffGem");
			mGoTermGroup = base.GameObject.FindByFullPath("Touch/Root/Content/TermArea/TermGroup");
			// The AutoFollowBubbleTip on Root moves the popup next to the target rect given in
			// Data.
			mAutoFollowBubbleTipRoot = base.GameObject.GetComponent<AutoFollowBubbleTip>("Touch/Root");
			mGARBEZOTextTakeOffCD = base.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Touch/Root/Btn/BtnTakeOff/TakeOffCD");
			mGARBEZOTextDurable = base.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Touch/Root/Content/Durable/Durable");
			mGARBEZOTextLevel = base.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Touch/Root/Content/Level/Level");
			mGARBEZOTextEquipType = base.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Touch/Root/Content/EquipType/EquipType");
			mGARBEZOTextReputation = base.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Touch/Root/Content/Reputation/Reputation");
			mGARBEZOTextEquipName = base.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Touch/Root/Content/EquipName/EquipName");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Touch/Root/Btn/BtnInfo/BtnInfo", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
			// Also returns the object in mBtnBtnTakeOffFree, which Refresh uses to switch this
			// button on and off.
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Touch/Root/Btn/BtnTakeOff/BtnTakeOffFree", OnBtnBtnTakeOffFreeTrigger, out mBtnBtnTakeOffFree);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Touch/Root/BtnShare", OnBtnBtnShareTrigger, out mBtnBtnShare);
		}
	}
}
