/*
 * Popup that compares the player's current expansion config with the next one (capacity, visitor
 * maximum, reputation) and sends the expansion request. Refresh reads FurnitureMeta for both
 * config ids and checks the next config's PlayerLevel. If the level check passes, the free button
 * is shown. If it fails, the popup shows a goto button, a gem purchase button, an "or" separator
 * and the requirement text. Both the free button and the gem button lead to ExpansionRoom, and
 * Data.roomID decides which request it sends. The popup closes only after the request's error code
 * passes UIHelper.CheckErrorCode.
 */
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
	public class UIFurnitureExpandPopData:UIData
	{
		/// <summary>
		/// The default of -1 makes ExpansionRoom take the additional-room request; any id of 0 or
		/// above expands that specific room.
		/// </summary>
		public int roomID = -1;
	}
	
	[GameCommon.Identifier(-238164222)]
	[UIDescribe(
		"Assets/Res/UI/Prefab/Furniture/FurnitureExpandPop.prefab", 
		nameof(UILayer.Window),
		UILabel.Popup
	)]
	public class FurnitureExpandPop: UIBase<UIFurnitureExpandPopData>
	{
		UIBtnGemUnlock gemBtn;
		protected UnityEngine.GameObject mGoUibtngemunlock;
		protected UnityEngine.GameObject mGoVisitor;
		protected UnityEngine.GameObject mGoOr;
		protected GARBEZOText mGARBEZOTextCurrentcapacity;
		protected GARBEZOText mGARBEZOTextTimetext;
		protected GARBEZOText mGARBEZOTextNextcapacity;
		protected GARBEZOText mTextRequirement;
		protected GARBEZOText mGARBEZOTextCurrentVisitorNum;
		protected GARBEZOText mGARBEZOTextNextVisitorNum;
		protected GARBEZOText mGARBEZOTextReputationBeforeNum;
		protected GARBEZOText mGARBEZOTextReputationAfterNum;
		protected UnityEngine.GameObject mBtnReturn;
		protected UnityEngine.GameObject mBtnUIBtnFree;
		protected UnityEngine.GameObject mBtnUIBtnGoto;

		public override bool IsInputDataRequired => false;

		protected override void OnLoad()
		{
			OnAutoLoad();
			// The gem button wrapper is built once per load and starts hidden; Refresh decides
			// whether to show it each time the popup opens.
			gemBtn = new UIBtnGemUnlock(mGoUibtngemunlock);
			mGoUibtngemunlock.SetActive(false);
		}

		protected override void OnShown()
		{
			base.OnShown();
			Refresh();
		}

		protected override void OnHidden()
		{
			base.OnHidden();
			// Hiding the gem button on every hide means it only reappears when Refresh finds the
			// level check failed.
			gemBtn.Hide();
		}

		private void Refresh()
		{
			if(G.Player == null)return; 
			FurnitureMeta meta = G.Player.GetMeta<FurnitureMeta>();
			// If no config exists for the next id, Refresh returns early and every label keeps
			// whatever it showed before.
			int expansionCfgId = meta.GetNextRoomCfgID();
			var expansionCfg = CExpansions.I(expansionCfgId);
			if(expansionCfg == null)return;
			var currentExpansionCfg = CExpansions.I(meta.GetCurrentOpenExpansionCfgID());
			var errorCode = G.Player.GetMeta<Logic.BasicMeta>().CheckLevelLimit(expansionCfg.PlayerLevel);
			// The error code cast to bool acts as the pass flag: true shows the free button, and
			// false shows the goto button instead.
			mBtnUIBtnFree.SetActive((bool)errorCode);
			mBtnUIBtnGoto.SetActive(!((bool)errorCode));
			// Only a failed level check offers the gem price, with the "or" separator between the
			// gem button and the goto button.
			if(!(bool)errorCode)
			{
				gemBtn.ShowGem(expansionCfg.Gems, OnClickGemButton);
				mGoOr.SetActive(true);
			}
			else
			{
				gemBtn.Hide();
				mGoOr.SetActive(false);
			}


			// The offset carries capacity the player has beyond the current config's base into the
			// preview; for example, a capacity of 30 with a current base of 25 gives an offset of
			// 5, so a next base of 40 is shown as 45.
			int offset = meta.GetCapacity() - currentExpansionCfg.Capacity;
			mGARBEZOTextCurrentcapacity.text = meta.GetCapacity().ToString();
			mGARBEZOTextNextcapacity.text = (expansionCfg.Capacity + offset).ToString();

			// Visitor and reputation values fall back to 0 when a config is missing. The capacity
			// lines above read the current config without such a check.
			var visitorCurrect = currentExpansionCfg?.VisitorMax ?? 0;
			var nextvisitorCurrect = expansionCfg?.VisitorMax ?? 0;
			mGARBEZOTextCurrentVisitorNum.text = visitorCurrect.ToString();
			mGARBEZOTextNextVisitorNum.text = nextvisitorCurrect.ToString();
			mTextRequirement.text = GARBEZO.Localization.LocalizationMgr.Format("Text_expansion_condition",expansionCfg.PlayerLevel);
			// The requirement line is visible only while the level check fails.
			mTextRequirement.gameObject.SetActive(!((bool)errorCode));

			// Reputation values are written with SetLongText and, like the visitor numbers, fall
			// back to 0 when a config is null.
			UIHelper.SetLongText(mGARBEZOTextReputationBeforeNum,currentExpansionCfg?.Reputation ?? 0);
			UIHelper.SetLongText(mGARBEZOTextReputationAfterNum,expansionCfg?.Reputation ?? 0);
		}

		private void ExpansionRoom(bool useGem)
		{
			// A non-negative roomID means a specific room was chosen, as the expand buttons do
			// when they open this popup.
			if(Data.roomID >= 0)
			{
				// useGem is true from the gem button and false from the free button; a rejected
				// error code leaves the popup open.
				if(UIHelper.CheckErrorCode(G.Player.GetMeta<Logic.FurnitureMeta>().StartExpansionRoomReq(Data.roomID, useGem)))
				{
					CloseSelf();
				}
			}
			else
			{
				if(UIHelper.CheckErrorCode(G.Player.GetMeta<Logic.FurnitureMeta>().ExpansionAdditionalRoomReq(useGem)))
				{
					CloseSelf();
					// After an additional-room expansion succeeds, the popup also leaves build
					// mode, which the specific-room path does not do.
					EasyBuildSystem.Features.BuildManager.ExitModel();
				}
			}
		}
		
		private void OnClickGemButton()
		{
			ExpansionRoom(true);
		}

		private void OnBtnReturnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			CloseSelf();
		}

		private void OnBtnUIBtnFreeTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
		{
			ExpansionRoom(false);
		}

		private void OnBtnUIBtnGotoTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
		{
			// The goto button opens UIBuildingPopup for a fixed building id with upgrade switching
			// allowed, and leaves this popup open underneath.
			WndMgr.Show<UIBuildingPopup>(new UIBuildingData
			{
				BuildingID = 1426001,
				CanSwitchUpgrade = true
			});
		}

		
		private void OnAutoLoad()
		{
			// Every node is looked up by a path under the prefab root, so renaming a node in the
			// prefab breaks the lookup that uses it.
			mGoUibtngemunlock = GameObject.FindByFullPath("Root/Btn/UIBtnGemUnlock");
			mGoVisitor = GameObject.FindByFullPath("Root/Content/Visitor");
			mGoOr = GameObject.FindByFullPath("Root/Btn/or");
			mGARBEZOTextCurrentcapacity = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Content/Size/CurrentCapacity");
			mGARBEZOTextTimetext = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Content/Visitor/TimeText");
			mGARBEZOTextNextcapacity = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Content/Size/CurrentCapacity/NextCapacity");
			mTextRequirement = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Content/TextRequirement");
			mGARBEZOTextCurrentVisitorNum = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Content/Visitor/CurrentVisitorNum");
			mGARBEZOTextNextVisitorNum = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Content/Visitor/CurrentVisitorNum/NextVisitorNum");
			mGARBEZOTextReputationBeforeNum = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Content/Reputation/BeforeNum/BeforeNum");
			mGARBEZOTextReputationAfterNum = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Content/Reputation/BeforeNum/AfterNum");
			
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/Title/Return", OnBtnReturnTrigger, out mBtnReturn);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/Btn/UIBtnFree", OnBtnUIBtnFreeTrigger, out mBtnUIBtnFree);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/Btn/UIBtnGoto", OnBtnUIBtnGotoTrigger, out mBtnUIBtnGoto);
		}
	}
}
