/*
 * Drives one warehouse slot that shows either a piece of ship equipment or another inventory
 * entry, switching child nodes for level, installed and lock state, durability, selection, mask
 * index, check box and affix quality icons. OnLoad locates every node once by path, and the bound
 * data is then applied by RefreshWarehouse or Refresh, which pick the visible parts from the
 * runtime type of the IIDVal and store it in mIDVal. The term child group reads mIDVal back when
 * it fills each affix icon, so mIDVal must be set before RefreshTerm runs. mShowLock is true only
 * after RefreshWarehouse binds ship equipment, and only then do unlock-change events update the
 * lock marker. Clicks on the item root and on the check box are forwarded to the onClick and
 * onCheck callbacks with this widget as the argument.
 */
namespace UI
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using GARBEZO;
    using GARBEZO.UI;
    using alteria;
    using GameCommon;
    using GameCommon.Cfg;
    using Logic;
    using GameEvent;
    using Utils;

    #region Code-behind
    /// <summary>
    /// 自定义代码块，重载以更改面板函数行为
    /// </summary>
    public class UIWarehouseEquipItem : UIWidget
    {
        /// <summary>
        /// Nested widget for one affix quality icon; the term ChildGroupController creates one per
        /// affix and OnRefreshTerm fills it.
        /// </summary>
        class UITermQualityUnit : UIWidget
        {
            private GARBEZOImage mGARBEZOImageTermQuality;
            public UITermQualityUnit() { }
            public UITermQualityUnit(GameObject go)
            {
                this.GameObject = go;
            }

            public GARBEZOImage GARBEZOImageTermQuality
            {
                get
                {
                    return this.mGARBEZOImageTermQuality;
                }
            }

            private void OnAutoLoad()
            {
                this.mGARBEZOImageTermQuality = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("TermQuality");
            }
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Asks UIHelper for the display key that matches the term's quality and applies it to
            /// the image; the grade out value is not used. OnRefreshTerm passes 0 when the affix
            /// entry is null.
            /// </summary>
            public void Refresh(int termId)
            {
                int grade;
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageTermQuality, UIHelper.GetShipEquipTermQualityDK(termId, out grade), false);
            }
        }

        private GameObject mGoSelect;
        private GameObject mGoLevel;
        private GameObject mGoOn;
        private GameObject mGoSlotTab;
        private GameObject mGoDurable;
        private GameObject mGoMask;
        private GameObject mGoRed;
        private GameObject mGoInstalled;
        private GameObject mGoTerm;
        private GameObject mGoUITermQualityUnit;
        private GameObject mGoEquipRoot;
        private GameObject mGoSureCheck;
        private GameObject mGoState;
        private GARBEZOText mLevelText;
        private GARBEZOText mCurrentSlotTips;
        private GARBEZOImage mGARBEZOImageQuality;
        private GARBEZOImage mGARBEZOImageIcon;
        private ItemUnitView mItemUnitViewRoot;
        private GARBEZOText mMaskText;
        private ChildGroupController mChildGroupControllerTerm;
        private GameObject mBtnTxtCheck;

        /// <summary>
        /// Data currently bound to the slot; set by RefreshWarehouse, Refresh and SimpleRefresh and
        /// cleared by Reset. OnRefreshTerm and the unlock handler cast it to ShipEquipData or
        /// ShipMapEquipData.
        /// </summary>
        public IIDVal mIDVal;
        /// <summary>
        /// onClick survives Reset, but onCheck is cleared there, so a caller that uses the check
        /// box must assign onCheck again after each RefreshWarehouse.
        /// </summary>
        public System.Action<UIWarehouseEquipItem> onClick;
        public System.Action<UIWarehouseEquipItem> onCheck;

        /// <summary>
        /// Gates OnShipEquipUnlockChanged: set true only for ship equipment bound through
        /// RefreshWarehouse, and false by Refresh and SimpleRefresh.
        /// </summary>
        private bool mShowLock = false;

        public UIWarehouseEquipItem()
        {
        }

        public UIWarehouseEquipItem(GameObject go)
        {
            this.GameObject = go;
        }

        private void OnAutoLoad()
        {
            this.mGoSelect = mGo.FindByFullPath("Root/select");
            this.mGoLevel = mGo.FindByFullPath("Root/level");
            this.mGoOn = mGo.FindByFullPath("Root/EquipRoot/State/on");
            this.mGoSlotTab = mGo.FindByFullPath("Root/EquipRoot/SlotTab");
            this.mGoDurable = mGo.FindByFullPath("Root/EquipRoot/Durable");
            this.mGoMask = mGo.FindByFullPath("Root/EquipRoot/Mask");
            this.mGoRed = mGo.FindByFullPath("Root/Red");
            this.mGoInstalled = mGo.FindByFullPath("Root/EquipRoot/State/Installed");
            this.mGoTerm = mGo.FindByFullPath("Root/EquipRoot/Term");
            this.mGoUITermQualityUnit = mGo.FindByFullPath("Root/EquipRoot/Term/UITermQualityUnit");
            this.mGoEquipRoot = mGo.FindByFullPath("Root/EquipRoot");
            this.mGoSureCheck = mGo.FindByFullPath("Root/EquipRoot/TxtCheck/SureCheck");
            this.mGoState = mGo.FindByFullPath("Root/EquipRoot/State");
            this.mLevelText = mGo.GetComponent<GARBEZOText>("Root/level/txt");
            this.mCurrentSlotTips = mGo.GetComponent<GARBEZOText>("Root/EquipRoot/SlotTab/Txt");
            this.mGARBEZOImageQuality = mGo.GetComponent<GARBEZOImage>("Root/Quality");
            this.mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Root/Icon");
            this.mItemUnitViewRoot = mGo.GetComponent<ItemUnitView>("Root");
            this.mMaskText = mGo.GetComponent<GARBEZOText>("Root/EquipRoot/Mask/Txt");
            this.mChildGroupControllerTerm = mGo.GetComponent<ChildGroupController>("Root/EquipRoot/Term");
            this.mBtnTxtCheck = mGo.FindByFullPath("Root/EquipRoot/TxtCheck");
            // The check box reacts on pointer down and forwards to onCheck through
            // OnBtnTxtCheckTrigger.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, this.mBtnTxtCheck, OnBtnTxtCheckTrigger, false);
        }

        protected override void OnLoad()
        {
            this.OnAutoLoad();
            // The mask starts hidden; SetMaskIndex later shows it only for a positive index.
            this.mGoMask.SetActive(false);

            // Registers OnRefreshTerm as the per-child callback, so each RefreshChildCount call
            // fills units 0 to count-1 from the affix list of mIDVal.
            this.mChildGroupControllerTerm.AddRefreshBarEvent<UITermQualityUnit>(this.OnRefreshTerm);
            this.mItemUnitViewRoot.onClick = this.OnBtnRootTrigger;
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            // Registered with this widget as owner so UnregisterEvent can drop all of its handlers
            // in one call.
            EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.ShipEquipUnlockChanged, this.OnShipEquipUnlockChanged, this);
        }

        private void OnShipEquipUnlockChanged(long equipId)
        {
            // Slots filled by Refresh or SimpleRefresh keep the state section they set, so lock
            // changes are ignored for them.
            if (!mShowLock)
            {
                return;
            }
            ShipEquipData equip = this.mIDVal as ShipEquipData;
            if (equip != null && equipId == equip.equipId)
            {
                // Keeps the state node's current visibility and only updates the two markers; for
                // example, when the equipment with the matching equipId gets locked while State is
                // shown, the on marker turns on.
                this.SetStateVisible(this.mGoState.activeSelf, equip.equipedShipId > 0, equip.locked);
            }
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }


        /// <summary>
        /// Starts from Reset so no marker from the previous binding remains. Ship equipment gets
        /// the full equip root and a New-mode red point keyed by equipId; any other type hides the
        /// equip root and uses a Point-mode red point keyed by its config ID.
        /// </summary>
        public void RefreshWarehouse(IIDVal idVal)
        {
            this.Reset();
            this.mIDVal = idVal;

            if (idVal.Typ == (int)EInventoryType.ShipEquip)
            {
                ShipEquipData equip = idVal as ShipEquipData;
                mShowLock = true;
                this.mItemUnitViewRoot.Refresh(equip);
                this.SetEquipRootVisible(true);
                this.RefreshEquipRoot(equip);

                if (equip != null)
                {
                    this.mGoRed.AddRedPoint(Red.RedPointType.ShipEquip, equip.equipId, Red.RedPointMode.New, false);
                }
            }
            else
            {
                this.SetEquipRootVisible(false);
                this.mItemUnitViewRoot.Refresh(idVal);
                this.mGoRed.AddRedPoint(Red.RedPointType.ShipEquipItem, (int)idVal.CfgID, Red.RedPointMode.Point, false);
            }
        }

        /// <summary>
        /// Without a config for cfgId it returns early, leaving level, state, durability and terms
        /// as Reset set them. The self-select tab is always hidden on this path.
        /// </summary>
        private void RefreshEquipRoot(ShipEquipData equip)
        {
            CShipEquipCfg cfg = GameCommon.Cfg.CShipEquip.I(equip.cfgId);
            if (cfg == null)
            {
                return;
            }

            // 等级
            this.SetLevelVisible(true, equip.level);
            // 「已穿戴」 & 锁定状态
            this.SetStateVisible(true, equip.equipedShipId > 0, equip.locked);
            // 「自选」
            this.SetSelfSignVisible(false);
            // 耐久结束
            this.SetDurableVisible(ShipUtils.IsHaveAffixInvalid(equip));
            // 词条
            this.RefreshTerm(true, equip.affixDatas);
        }

        /// <summary>
        /// 刷新词条
        /// </summary>
        private void RefreshTerm(bool visible, List<ShipEquipAffixData> affixDatas)
        {
            // A null list hides the term row whatever visible says, so Count is never read on
            // null.
            if (affixDatas == null)
            {
                visible = false;
            }
            this.mGoTerm.SetActive(visible);
            if (visible)
            {
                // Resizing the child group runs OnRefreshTerm for each index; a list of three
                // affixes yields three quality icons.
                this.mChildGroupControllerTerm.RefreshChildCount(affixDatas.Count);
            }
        }

        /// <summary>
        /// Reads the affix at index from whichever equipment class mIDVal holds, mapping a null
        /// entry to termId 0; for any other type the unit is left as it was.
        /// </summary>
        private void OnRefreshTerm(int index, UITermQualityUnit unit)
        {
            if (mIDVal is ShipEquipData)
            {
                ShipEquipData tEquip = mIDVal as ShipEquipData;
                ShipEquipAffixData affixData = tEquip.affixDatas[index];
                unit.Refresh(affixData?.termId ?? 0);
            }
            else if (mIDVal is ShipMapEquipData)
            {
                ShipMapEquipData tEquip = mIDVal as ShipMapEquipData;
                ShipEquipAffixData affixData = tEquip.affixDatas[index];
                unit.Refresh(affixData?.termId ?? 0);
            }
        }

        /// <summary>
        /// Null input is ignored. showEquipBase is honoured only for ShipEquip-typed data, and
        /// everything else goes to SimpleRefresh. Unlike RefreshWarehouse this does not call Reset,
        /// so selection, gray, mask and onCheck keep their earlier values.
        /// </summary>
        public void Refresh(IIDVal idVal, bool showEquipBase = false)
        {
            if(idVal == null)
            {
                return;
            }
            if(showEquipBase && idVal.Typ != (int)EInventoryType.ShipEquip)
            {
                showEquipBase = false;
            }

            if (showEquipBase)
            {
                // A missing config returns before mIDVal or any visual is touched, so the previous
                // binding stays on screen.
                CShipEquipCfg cfg = GameCommon.Cfg.CShipEquip.I((int)idVal.CfgID);
                if (cfg == null)
                {
                    return;
                }
                mShowLock = false;
                this.mIDVal = idVal;
                this.mItemUnitViewRoot.Refresh(idVal);
                this.SetEquipRootVisible(true);
                // 「自选」
                this.SetSelfSignVisible(false);
                // 隐藏穿戴
                this.SetStateVisible(false, false, false);
                // 隐藏多选框
                this.SetCheckVisible(false, false);

                // Typ was already checked to be ShipEquip, so the final else covers data whose Typ
                // says ShipEquip but whose object is neither equipment class; it gets the simple
                // display.
                if (idVal is ShipEquipData)
                {
                    ShipEquipData tEquip = idVal as ShipEquipData;
                    this.SetLevelVisible(true, tEquip.level);
                    this.SetDurableVisible(ShipUtils.IsHaveAffixInvalid(tEquip));
                    this.RefreshTerm(true, tEquip.affixDatas);
                }
                else if (idVal is ShipMapEquipData)
                {
                    ShipMapEquipData tEquip = idVal as ShipMapEquipData;
                    this.SetLevelVisible(true, tEquip.level);
                    SetDurableVisible(ShipUtils.IsHaveAffixInvalid(tEquip));
                    this.RefreshTerm(true, tEquip.affixDatas);
                }
                else
                {
                    this.SimpleRefresh(idVal);
                }
            }
            else
            {
                this.SimpleRefresh(idVal);
            }
        }

        /// <summary>
        /// Hides the whole equip root, leaving only the item view and the level badge; the badge
        /// shows for both equipment classes and is hidden for anything else.
        /// </summary>
        private void SimpleRefresh(IIDVal idVal)
        {
            mShowLock = false;
            this.mIDVal = idVal;
            this.mItemUnitViewRoot.Refresh(idVal);
            this.SetEquipRootVisible(false);

            if (idVal is ShipEquipData)
            {
                ShipEquipData tEquip = idVal as ShipEquipData;
                this.SetLevelVisible(true, tEquip.level);
            }
            else if (idVal is ShipMapEquipData)
            {
                ShipMapEquipData tEquip = idVal as ShipMapEquipData;
                this.SetLevelVisible(true, tEquip.level);
            }
            else
            {
                this.SetLevelVisible(false, 0); 
            }
        }

        /// <summary>
        /// Clears the binding and hides every optional marker; onClick is kept.
        /// </summary>
        public void Reset()
        {
            mIDVal = null;
            this.mItemUnitViewRoot.Reset();
            this.onCheck = null;

            this.SetEquipRootVisible(false);
            this.SetStateVisible(false, false, false);
            this.SetMaskIndex(0);
            this.SetGray(false);
            this.SetDurableVisible(false);
            this.SetLevelVisible(false, 0);
            this.SetSelected(false);
            this.SetSelfSignVisible(false);
            this.SetCheckVisible(false, false);
        }

        public void SetEquipRootVisible(bool visible)
        {
            this.mGoEquipRoot.SetActive(visible);
        }

        /// <summary>
        /// When visible is false the two child markers keep their last state, but they are hidden
        /// along with their parent.
        /// </summary>
        public void SetStateVisible(bool visible, bool isEquiped, bool locked)
        {
            this.mGoState.SetActive(visible);
            if (visible)
            {
                this.mGoInstalled.SetActive(isEquiped);
                this.mGoOn.SetActive(locked);
            }
        }

        /// <summary>
        /// An index of 0 or below hides the mask, yet the text is still written; index 2 shows the
        /// mask with "2".
        /// </summary>
        public void SetMaskIndex(int index)
        {
            this.mGoMask.SetActive(index > 0);
            this.mMaskText.text = index.ToString();
        }

        public void SetGray(bool isGray)
        {
            // Graying applies to the whole widget object, not only the icon.
            UIHelper.SetGray(this.GameObject, isGray);
        }

        public void SetDurableVisible(bool visible)
        {
            this.mGoDurable.SetActive(visible);
        }

        /// <summary>
        /// When hidden, the text keeps its last value until the next visible call.
        /// </summary>
        public void SetLevelVisible(bool visible, int level = 0)
        {
            this.mGoLevel.SetActive(visible);
            if (visible)
            {
                this.mLevelText.text = level.ToString();
            }
        }

        public void SetSelected(bool selected)
        {
            this.mGoSelect.SetActive(selected);
        }

        public void SetSelfSignVisible(bool visible)
        {
            this.mGoSlotTab.SetActive(visible);
        }

        /// <summary>
        /// SureCheck sits under TxtCheck, which sits under EquipRoot, so the check mark only shows
        /// while both parents are active, even if isCheck is true.
        /// </summary>
        public void SetCheckVisible(bool visible, bool isCheck)
        {
            this.mBtnTxtCheck.SetActive(visible);
            this.mGoSureCheck.SetActive(isCheck);
        }

        /// <summary>
        /// Bound to the root ItemUnitView in OnLoad; passes this widget to the callback rather than
        /// the view.
        /// </summary>
        private void OnBtnRootTrigger(ItemUnitView unit)
        {
            onClick?.Invoke(this);
        }

        private void OnBtnTxtCheckTrigger(GameObject arg0, PointerEventData arg1)
        {
            onCheck?.Invoke(this);
        }
    }
    #endregion
}
