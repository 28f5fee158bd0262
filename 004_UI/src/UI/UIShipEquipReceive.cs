/*
 * Shows the result window after a ship equipment is received, or after an equipment skill upgrade
 * when Data.isSkillDisplay is set. Either way, the buttons stay hidden until the attribute
 * animation calls back, then RefreshButtonVisible shows them. The static CurrentUseItemId passes
 * an item id between windows. A caller sets it before opening, OnShown copies it into mUseItemId
 * and clears it, and Use Again spends one more of that item and stores the id back before closing.
 * The per-frame Update drives the rolling favorite-points number.
 */
using Logic;
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;

using UnityEngine.UI;
using GameCommon.Cfg;
using GameCommon;
using GameEvent;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using Spine;

using DG.Tweening;
using DG.Tweening.Core;
using Spine.Unity;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
	[Identifier(898192950)]
	[UIDescribe("Assets/Res/UI/Prefab/Ship/ShipEquip/UIShipEquipReceive.prefab", "Window", UILabel.Ship)]
	public class UIShipEquipReceive : UIBase<UIShipEquipReceiveData>, IUpdate
	{
		#region Variable
		protected GameObject mGoTermGroup;
		protected GameObject mGoEquipUpTitle;
		protected GameObject mGoReceiveTitle;
		protected GameObject mGoIconNew;
		protected GameObject mGoFavoritePoints;
		protected ItemUnitView mItemUnitView;
		protected GARBEZOText mGARBEZOTextNow;
		protected GARBEZOText mGARBEZOTextAdd;
		protected GameObject mBtnSureBtn;
		protected GameObject mBtnUseAgainBtn;

		private UIShipAttribute mUIShipAttribute;
		private int mUseItemId;

		private UITextNumberRollUnit mRollUnit;
		#endregion

		#region Auto generate


		private void OnAutoLoad()
		{
			mGoTermGroup =GameObject.FindByFullPath("Root/CollectContent/Title/TermGroup");
			mGoEquipUpTitle =GameObject.FindByFullPath("Root/CollectContent/Title/EquipUpTitle");
			mGoReceiveTitle =GameObject.FindByFullPath("Root/CollectContent/Title/ReceiveTitle");
			mGoIconNew =GameObject.FindByFullPath("Root/CollectContent/Title/Icon_New");
			mGoFavoritePoints =GameObject.FindByFullPath("Root/CollectContent/Title/FavoritePoints");
			mItemUnitView =GameObject.GetComponent<ItemUnitView>("Root/CollectContent/Title/UIItemTemplate");
			mGARBEZOTextNow =GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Title/FavoritePoints/Now");
			mGARBEZOTextAdd =GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Title/FavoritePoints/Add");
			UIHelper.AddListener(EventTriggerType.PointerDown, GameObject, "Root/Btn/SureBtn", OnBtnSureBtnTrigger, out 	mBtnSureBtn);
			UIHelper.AddListener(EventTriggerType.PointerDown, GameObject, "Root/Btn/UseAgainBtn ", OnBtnUseAgainBtnTrigger, out 	mBtnUseAgainBtn);

		}

		#endregion
		/// <summary>
		/// Static, so every instance shares it; it is read and cleared only on the new-equipment
		/// path in OnShown.
		/// </summary>
		public static int CurrentUseItemId { get; set; }
		#region Base methods

		protected override void OnLoad()
		{
			OnAutoLoad();
			mUIShipAttribute = new UIShipAttribute(mGoTermGroup);
			mRollUnit = new UITextNumberRollUnit(mGARBEZOTextNow);
		}

		protected override void OnShown()
		{
			base.OnShown();
			if (Data.isSkillDisplay)
			{
				RefreshShipEquipSkillUp();
			}
			else
			{
				// Copy then reset, so a later opening from elsewhere does not inherit the id. The
				// skill path leaves both values as they were.
				mUseItemId = CurrentUseItemId;
				CurrentUseItemId = 0;
				RefreshNewShipEquip();
			}
		}

		protected override void OnHidden()
		{
			base.OnHidden();
			mUIShipAttribute.Hide();
		}

		private void RefreshNewShipEquip()
		{
			mUIShipAttribute.Show();
			mUIShipAttribute.RefreshByShipEquipData(Data.equipData);
			RefreshButtonVisible(false);
			mGoEquipUpTitle.SetActive(false);
			mGoReceiveTitle.SetActive(true);
			mGoIconNew.SetActive(true);
			// The callback re-enables the buttons when the random attribute effect ends.
			mUIShipAttribute.PlayRandomEffect(Data.equipData.cfgId, () =>
			{
				RefreshButtonVisible(true);
			});
			mItemUnitView.Refresh(Data.equipData);
			// Example: lastCollectScore 120 and nowCollectScore 150 sets the roll to 120 and
			// passes 30 to GetSymbolNumber for the Add label. A score of 0 or less hides the
			// block.
			if (Data.nowCollectScore > 0)
			{
				mGoFavoritePoints.SetActive(true);
				mRollUnit.Set(Data.lastCollectScore);
				mGARBEZOTextAdd.text = UIHelper.GetSymbolNumber((int)(Data.nowCollectScore - Data.lastCollectScore));
			}
			else
			{
				mGoFavoritePoints.SetActive(false);
			}
		}

		private void RefreshShipEquipSkillUp()
		{
			RefreshButtonVisible(false);
			mGoEquipUpTitle.SetActive(true);
			mGoReceiveTitle.SetActive(false);
			mGoIconNew.SetActive(false);
			mUIShipAttribute.PlayShipEquipDataWithSkillUp(Data.equipData, () =>
			{
				RefreshButtonVisible(true);
			});
			mItemUnitView.Refresh(Data.equipData);
		}
		#endregion

		#region Update
		public void Update(float deltaTime)
		{
			// The null check covers calls made before OnLoad creates the roll unit.
			mRollUnit?.Update(deltaTime);
		}

		#endregion
		#region UI event methods
		private void RefreshButtonVisible(bool visible)
		{
			// When the window is inactive, the method returns without touching the buttons. A
			// callback that arrives after closing therefore changes nothing.
			if (!IsActive)
			{
				return;
			}
			mBtnSureBtn.SetActive(visible);
            // An id of 0 or less counts as zero stock, so Use Again stays hidden.
            long itemNum = mUseItemId > 0 ? G.Player.GetMeta<StorageMeta>().GetItemNum(mUseItemId, alteria.ItemQualityType.White) : 0;
            // Use Again needs all three: buttons visible, at least one White-quality item in
            // storage, and Data.isCompose false.
            mBtnUseAgainBtn.SetActive(visible && itemNum > 0 && !Data.isCompose);
            // Fired on every call, whether showing or hiding.
            EventMgr.I.FireEvent(TEventType.OnCheckOnce);
		}
		private void OnBtnSureBtnTrigger(GameObject go, PointerEventData data)
		{
			
			// Clearing the id means the next opening starts without a Use Again item.
			CurrentUseItemId = 0;
			CloseSelf();
		}

		private void OnBtnUseAgainBtnTrigger(GameObject arg0, PointerEventData arg1)
		{
			// Stock is checked again at click time, since it can change while the window is open.
			if (G.Player.GetMeta<StorageMeta>().GetItemNum(mUseItemId, alteria.ItemQualityType.White) <= 0) 
			{
				return;
			}
			// Uses exactly one of the item, with target type All and target 0.
			var errCode = G.Player.GetMeta<StorageMeta>().ReqUseItem(alteria.UseItemTargetType.All, 0, mUseItemId, 1);
			if (errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				UIHelper.PopErrCodeTips(errCode);
			}
			// The id is stored and the window closes whether or not the request succeeded; a
			// failure only adds the error tip.
			CurrentUseItemId = mUseItemId;
			CloseSelf();
		}
		#endregion
	}
}
