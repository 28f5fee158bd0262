/*
 * Runs the ship equipment window, which pairs a detail area for the selected warehouse entry with
 * one of three action panels: normal, compose or decompose. All panels share one UIEquipWarehouse,
 * and its selection is the state every refresh reads; selectEvent and onTabChange push changes to
 * the window and to whichever panels are subscribed. Moving between panels always goes through
 * SwitchTab, which hides the other two and hands the chosen panel a warehouse tab index and an
 * equip id to preselect. Compose slots live in ShipEquipComposeData, which maps slot index to
 * equip id, while decompose picks are a plain id list. Game events such as count, lock, put on,
 * take off, repair and storage changes reload or redraw the warehouse and then the details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Coffee.UIExtensions;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using Red;
using Spine;
using Spine.Unity;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using GameCommon.Const;

namespace UI
{
    // 机甲装备界面
    [GameCommon.Identifier(1457003334)]
    [UIDescribe("Assets/Res/UI/Prefab/Ship/ShipEquip/UIShipEquipMain.prefab", "Window", UILabel.Title)]
    public class UIShipEquipMain : UIBase<UIShipEquipMainData>
    {
        /// <summary>
        /// The panels that can fill the Area root; SwitchTab shows one and hides the other two, and
        /// mCurTab records the choice so the lock button can tell when compose rules apply.
        /// </summary>
        public enum UIShipEquipMainTab
        {
            Normal,
            Composite,
            Decompose,
        }

        /// <summary>
        /// Scene references filled by OnAutoLoad from fixed paths under the window root; each mBtn
        /// field is a click target whose handler is bound in the same place, so renaming a prefab
        /// node breaks the matching lookup.
        /// </summary>
        protected GameObject mGoWearhouse;
        protected GameObject mGoUIShipPartUnit;
        protected GameObject mGoOn;
        protected GameObject mGoOff;
        protected GameObject mGoTermGroup;
        protected GameObject mGoNormalRoot;
        protected GameObject mGoCompositeRoot;
        protected GameObject mGoArea;
        protected GameObject mGoReputation;
        protected GameObject mGoEquipType;
        protected GameObject mGoState;
        protected GameObject mGoDurable;
        protected GameObject mGoPropertyPreview;
        protected GameObject mGoPreviewOn;
        protected GameObject mGoPreviewOff;
        protected GameObject mGoDecomposeRoot;
        protected GARBEZOText mStateText;
        protected GARBEZOText mDurableText;
        protected GARBEZOText mGARBEZOTextTitle;
        protected GARBEZOText mGARBEZOTextEquipType;
        protected GARBEZOText mGARBEZOTextReputation;
        protected GARBEZOText mGARBEZOTextEquipName;
        protected GameObject mBtnBtnLock;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnUpgradeMaterial;
        protected GameObject mBtnEquipBox;
        protected GameObject mBtnDurableTips;
        protected GameObject mBtnPreviewSwitch;
        protected GameObject mBtnEquipCollect;
        protected GameObject mBtnBtnShare;

        public override bool IsInputDataRequired => false;

        /// <summary>
        /// Draws the selected entry as a part card through SimplyRefresh in RefreshEquipInfo.
        /// </summary>
        private UIShipPartUnit mUIShipPartUnit;

        /// <summary>
        /// Attribute list under TermGroup, refreshed from an equip config for items or from
        /// ShipEquipData for real equips.
        /// </summary>
        private UIShipAttribute mUIShipAttribute;

        /// <summary>
        /// The single warehouse list shared by the window and all three panels; each panel rewrites
        /// its ShowAllTab, ShowWearEquip and ShowItem flags in OnShow and hooks its events, so its
        /// selection is the common state behind every refresh.
        /// </summary>
        private UIEquipWarehouse mUIEquipWarehouse;
        
        /// <summary>
        /// Each panel receives the shared warehouse and this window, so it can call SwitchTab and
        /// read ShipId and ShipPartId.
        /// </summary>
        private UIShipEquipMainComposite mMainComposite;
        
        private UIShipEquipMainNormal mMainNormal;
        
        private UIShipEquipMainDecomposeRoot mMainDecomposeRoot;

        /// <summary>
        /// 预览
        /// </summary>
        private bool mInPreview;

        /// <summary>
        /// 当前页签
        /// </summary>
        private UIShipEquipMainTab mCurTab;

        /// <summary>
        /// Resolves every node and binds every click handler; it must run before the widget
        /// constructors in OnLoad, which take the GameObjects found here.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoWearhouse = GameObject.FindByFullPath("Root/Wearhouse");
            mGoUIShipPartUnit = GameObject.FindByFullPath("Root/Equip_details/UIShipPartUnit");
            mGoOn = GameObject.FindByFullPath("Root/Equip_details/btn_lock/on");
            mGoOff = GameObject.FindByFullPath("Root/Equip_details/btn_lock/off");
            mGoTermGroup = GameObject.FindByFullPath("Root/TermArea/TermGroup");
            mGoNormalRoot = GameObject.FindByFullPath("Root/Area/NormalRoot");
            mGoCompositeRoot = GameObject.FindByFullPath("Root/Area/CompositeRoot");
            mGoArea = GameObject.FindByFullPath("Root/Area");
            mGoReputation = GameObject.FindByFullPath("Root/Equip_details/Reputation");
            mGoEquipType = GameObject.FindByFullPath("Root/Equip_details/EquipType");
            mGoState = GameObject.FindByFullPath("Root/Equip_details/State");
            mGoDurable = GameObject.FindByFullPath("Root/Equip_details/Durable");
            mGoPropertyPreview = GameObject.FindByFullPath("Root/Equip_details/PropertyPreview");
            mGoPreviewOn = GameObject.FindByFullPath("Root/Equip_details/PropertyPreview/PreviewSwitch/PreviewOn");
            mGoPreviewOff = GameObject.FindByFullPath("Root/Equip_details/PropertyPreview/PreviewSwitch/PreviewOff");
            mGoDecomposeRoot = GameObject.FindByFullPath("Root/Area/DecomposeRoot");
            mStateText = GameObject.GetComponent<GARBEZOText>("Root/Equip_details/State/InstallTxt");
            mDurableText = GameObject.GetComponent<GARBEZOText>("Root/Equip_details/Durable/Txt");
            mGARBEZOTextTitle = GameObject.GetComponent<GARBEZOText>("Root/BG_All/Bg_Top/Title");
            mGARBEZOTextEquipType = GameObject.GetComponent<GARBEZOText>("Root/Equip_details/EquipType/EquipType");
            mGARBEZOTextReputation = GameObject.GetComponent<GARBEZOText>("Root/Equip_details/Reputation/Reputation");
            mGARBEZOTextEquipName = GameObject.GetComponent<GARBEZOText>("Root/Equip_details/EquipName/EquipName");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Equip_details/btn_lock", OnBtnBtnLockTrigger, out mBtnBtnLock);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/BG_All/Bg_Bottom/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/BG_All/Bg_Bottom/UpgradeMaterial", OnBtnUpgradeMaterialTrigger, out mBtnUpgradeMaterial);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/BG_All/Bg_Bottom/EquipBox", OnBtnEquipBoxTrigger, out mBtnEquipBox);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Equip_details/DurableTips", OnBtnDurableTipsTrigger, out mBtnDurableTips);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Equip_details/PropertyPreview/PreviewSwitch", OnBtnPreviewSwitchTrigger, out mBtnPreviewSwitch);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/BG_All/Bg_Bottom/EquipCollect", OnBtnEquipCollectTrigger, out mBtnEquipCollect);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Equip_details/BtnShare", OnBtnBtnShareTrigger, out mBtnBtnShare);
        }

        /// <summary>
        /// Order matters: OnAutoLoad first finds the part unit, term group, warehouse and three
        /// area roots, then the warehouse is built before the panels because each panel keeps a
        /// reference to it. The two warehouse subscriptions added here stay for the window's
        /// lifetime, unlike the game events in RegisterEvent.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            mUIShipPartUnit = new UIShipPartUnit(mGoUIShipPartUnit);
            mUIShipAttribute = new UIShipAttribute(mGoTermGroup);
            mUIEquipWarehouse = new UIEquipWarehouse(mGoWearhouse);

            mMainComposite = new UIShipEquipMainComposite(mGoCompositeRoot, mUIEquipWarehouse, this);
            mMainNormal = new UIShipEquipMainNormal(mGoNormalRoot, mUIEquipWarehouse, this);
            mMainDecomposeRoot = new UIShipEquipMainDecomposeRoot(mGoDecomposeRoot, mUIEquipWarehouse, this);

            mUIEquipWarehouse.selectEvent += OnSelectEquip;
            mUIEquipWarehouse.onTabChange += OnClickTab;

            // The box and collect buttons carry red points keyed by their RedPointType.
            mBtnEquipBox.AddRedPoint(RedPointType.ShipEquipItem);

            mBtnEquipCollect.AddRedPoint(RedPointType.ShipEquipTask);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Each show redraws the title, then looks up the equip mounted in the opened ship
            // part; a null anywhere in the chain or an empty slot ends as id 0 below, which means
            // nothing is preselected.
            RefreshShipInfo();

            var equip = G.Player?.GetMeta<ShipMeta>()?.GetShipPartEquipData(Data.shipId, Data.shipPartId);
            // The warehouse is told the same ship and part, so its sort order is tied to the slot
            // being edited.
            mUIEquipWarehouse.SetSortShip(Data.shipId, Data.shipPartId);
            
            // Every show starts on the Normal panel at warehouse tab 0 with the mounted equip
            // selected.
            SwitchTab(UIShipEquipMainTab.Normal, 0, equip?.equipId ?? 0);
        }

        /// <summary>
        /// Hiding the window hides every panel; the compose panel also clears its slots in OnHide,
        /// so reopening never shows earlier compose picks.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            mMainComposite.Hide();
            mMainNormal.Hide();
            mMainDecomposeRoot.Hide();
        }

        /// <summary>
        /// Records the tab, hides the two other panels, then lets the chosen panel switch the
        /// warehouse to tabIndex and select selectId, where 0 means none. Example: closing compose
        /// calls SwitchTab(Normal, warehouse.CurTab, selectedId), which hides compose and decompose
        /// and reselects the same equip on the Normal panel. A value outside the enum only updates
        /// mCurTab.
        /// </summary>
        public void SwitchTab(UIShipEquipMainTab tab, int tabIndex, long selectId = 0)
        {
            mCurTab = tab;
            switch (tab)
            {
                case UIShipEquipMainTab.Normal:
                    mMainComposite.Hide();
                    mMainDecomposeRoot.Hide();
                    mMainNormal.ShowBySelect(tabIndex, selectId);
                    break;
                case UIShipEquipMainTab.Composite:
                    mMainNormal.Hide();
                    mMainDecomposeRoot.Hide();
                    mMainComposite.ShowBySelect(tabIndex, selectId);
                    break;
                case UIShipEquipMainTab.Decompose:
                    mMainNormal.Hide();
                    mMainComposite.Hide();

                    mMainDecomposeRoot.ShowBySelect(tabIndex, selectId);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 刷新机甲信息
        /// </summary>
        private void RefreshShipInfo()
        {
            // A null or empty ship name leaves the title blank instead of formatting the key with
            // an empty name; otherwise the title key gets the name and the part id.
            var shipName = UIHelper.GetShipName(Data.shipId);
            if (string.IsNullOrEmpty(shipName))
            {
                mGARBEZOTextTitle.text = string.Empty;
                return;
            }

            mGARBEZOTextTitle.text = LocalizationMgr.Format("Text_ShipEquipMain_Top_Title", shipName, Data.shipPartId);
        }

        /// <summary>
        /// Every event handler below refreshes through RefreshAll, so a step added here reaches all
        /// of them.
        /// </summary>
        private void RefreshAll()
        {
            RefreshEquipInfo();
        }

        /// <summary>
        /// Picks one of three layouts from the warehouse selection: ItemData is an equipment item
        /// in storage, null means nothing selected, and anything else is handled as ShipEquipData.
        /// Durability, install state and reputation rows appear only for non-items, while the
        /// preview switch, share and lock buttons need a real ShipEquipData.
        /// </summary>
        private void RefreshEquipInfo()
        {
            var selectData = mUIEquipWarehouse.SelectData;
            bool isItemData = selectData is ItemData;
            bool isShipEuipData = selectData is ShipEquipData;

            mUIShipPartUnit.SimplyRefresh(selectData);

            mGoDurable.SetActive(!isItemData);
            mGoState.SetActive(!isItemData);
            mGoReputation.SetActive(!isItemData);
            mGoPropertyPreview.SetActive(isShipEuipData);

            mGoEquipType.SetActive(true);

            mBtnBtnShare.SetActive(isShipEuipData);
            mBtnBtnLock.SetActive(isShipEuipData);

            if (isItemData)
            {
                #region 装备道具

                // An equipment item points at its equip config through the first UseParameter of
                // its item config; missing configs fall back to id 0, type 0 and an empty name.
                var equipCfgID = CItem.I((int)selectData.CfgID)?.UseParameter[0] ?? 0;
                var equipCfg = CShipEquip.I(equipCfgID);
                var equipType = equipCfg?.EquipType ?? 0;
                mGARBEZOTextEquipType.text = UIHelper.GetShipEquipTypeName(equipType);
                mUIShipAttribute.RefreshByEquipCfgID(equipCfgID, true);
                mGARBEZOTextEquipName.text = equipCfg?.Name ?? String.Empty;

                #endregion
            }
            else if (selectData == null)
            {
                #region 未选中装备

                // With no selection every text is cleared and the attribute group is refreshed
                // with no arguments.
                mDurableText.text = String.Empty;
                mStateText.text = String.Empty;
                mGARBEZOTextEquipType.text = String.Empty;
                mUIShipAttribute.RefreshByShipEquipData();
                mGARBEZOTextReputation.text = String.Empty;
                mGARBEZOTextEquipName.text = "Text_Arena_First_Null";
                #endregion
            }
            else
            {
                #region 刷新装备数据

                var shipEquip = selectData as ShipEquipData;

                // The shared helper fills type, durability, reputation and name; in preview mode
                // the reputation text is overwritten further down.
                UIHelper.RefreshShipEquipBaseInfo(shipEquip, null, mGARBEZOTextEquipType, mDurableText, mGARBEZOTextReputation,
                    mGARBEZOTextEquipName);

                // A positive equipedShipId means the equip sits on that ship and its name is
                // shown; 0 or below shows the uninstalled text.
                mStateText.text = shipEquip.equipedShipId > 0
                    ? LocalizationMgr.Format("Text_ShipEquipMain_InstallState_Text", UIHelper.GetShipName(shipEquip.equipedShipId))
                    : LocalizationMgr.Get("Text_ShipEquipMain_UnInstallState_Text");

                // Attributes follow the preview flag; each icon pair below shows exactly one side,
                // lock from locked and preview from mInPreview.
                mUIShipAttribute.RefreshByShipEquipData(shipEquip, mInPreview);

                mGoOff.SetActive(!shipEquip.locked);
                mGoOn.SetActive(shipEquip.locked);
                mGoPreviewOn.SetActive(mInPreview);
                mGoPreviewOff.SetActive(!mInPreview);

                // In preview the reputation text shows the value
                // ShipUtils.GetShipEquipMaxLevelPowerCap returns for this equip.
                if (mInPreview)
                {
                    long level = ShipUtils.GetShipEquipMaxLevelPowerCap(shipEquip);
                    UIHelper.SetLongText(mGARBEZOTextReputation, level);
                }

                #endregion
            }
        }

        /// <summary>
        /// The quality argument is unused here; the compose panel reads it in its own onTabChange
        /// handler.
        /// </summary>
        private void OnClickTab(int quality)
        {
            RefreshAll();
        }

        /// <summary>
        /// Every new selection leaves preview mode, so the preview toggle never carries over from
        /// one equip to another.
        /// </summary>
        private void OnSelectEquip(long equipId)
        {
            mInPreview = false;
            RefreshEquipInfo();
        }

        /// <summary>
        /// Only real equips can be locked, since SelectShipEquip is null for items and for no
        /// selection.
        /// </summary>
        private void OnBtnBtnLockTrigger(GameObject go, PointerEventData data)
        {
            var selectInfo = mUIEquipWarehouse.SelectShipEquip;
            if (selectInfo == null)
            {
                return;
            }

            // On the compose panel a slotted equip may not change its lock; this keeps every
            // slotted equip unlocked, matching the locked check in the compose add button.
            if (mCurTab == UIShipEquipMainTab.Composite && mMainComposite.IsInCompose(selectInfo.equipId))
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeShipEquipIsInComposeSlot);
                return;
            }

            // Requests the opposite lock state; the screen redraws when ShipEquipUnlockChanged
            // arrives, not here.
            G.Player.GetMeta<ShipMeta>().ReqSetShipEquipUnlock(selectInfo.equipId, !selectInfo.locked);
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnUpgradeMaterialTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIShipEquipUpgradeMaterial>();
        }

        private void OnBtnEquipBoxTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIShipEquipBox>();
        }

        private void OnBtnDurableTipsTrigger(GameObject arg0, PointerEventData arg1)
        {
            UIHelper.ShowRuleTips(6666);
        }

        /// <summary>
        /// Flips preview and redraws; the switch is shown only for ShipEquipData.
        /// </summary>
        private void OnBtnPreviewSwitchTrigger(GameObject arg0, PointerEventData arg1)
        {
            mInPreview = !mInPreview;
            RefreshEquipInfo();
        }

        private void OnBtnEquipCollectTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UIShipEquipTask>();
        }

        #region 装备道具

        /// <summary>
        /// The button is hidden unless a ShipEquipData is selected; the guard repeats that check
        /// before the cast.
        /// </summary>
        private void OnBtnBtnShareTrigger(GameObject go, PointerEventData data)
        {
            var selectInfo = mUIEquipWarehouse.SelectData;

            if (!(selectInfo is ShipEquipData))
            {
                return;
            }

            UIHelper.ShareShipEquipInfoToChat((ShipEquipData)selectInfo);
        }

        #endregion

        /// <summary>
        /// Ship and part from the open data; the Normal panel uses them to decide whether put on is
        /// offered and which slot it fills.
        /// </summary>
        private int ShipId => Data.shipId;

        private int ShipPartId => Data.shipPartId;

        /// <summary>
        /// A count change reloads the whole warehouse list before redrawing, because equips may
        /// have appeared or gone.
        /// </summary>
        private void ShipEquipNumChanged()
        {
            mUIEquipWarehouse.ReloadEquip();
            RefreshAll();
        }

        private void OnShipEquipUnlockChanged(long id)
        {
            RefreshAll();
        }

        /// <summary>
        /// Strengthening also reloads the list, while put on and repair below only redraw the
        /// current rows through RefreshCurShipEquip.
        /// </summary>
        private void OnStrengthenShipEquipResult(long id, bool success)
        {
            mUIEquipWarehouse.ReloadEquip();
            RefreshAll();
        }

        /// <summary>
        /// Take off reapplies the sort ship and part first, then redraws rows and details.
        /// </summary>
        private void OnTakeOffShipEquipSuccess(long obj, int shipId, int partId)
        {
            mUIEquipWarehouse.SetSortShip(Data.shipId, Data.shipPartId);
            mUIEquipWarehouse.RefreshCurShipEquip();
            RefreshAll();
        }

        private void OnPutOnShipEquipSuccess(long obj)
        {
            mUIEquipWarehouse.RefreshCurShipEquip();
            RefreshAll();
        }

        private void OnRepairShipEquipSuccess(long obj)
        {
            mUIEquipWarehouse.RefreshCurShipEquip();
            RefreshAll();
        }

        /// <summary>
        /// Only items whose config UseEffect is EquipmentChest matter; the break reloads once even
        /// when several changed. Example: a set holding two chest ids and one other id triggers one
        /// reload.
        /// </summary>
        private void OnStorageChanged(HashSet<int> arg0)
        {
            foreach (var cfgId in arg0)
            {
                if (CItem.I(cfgId).UseEffect == ItemUseType.EquipmentChest)
                {
                    mUIEquipWarehouse.ReloadEquip();
                    RefreshAll();
                    break;
                }
            }
        }

        /// <summary>
        /// Each game event is registered with this window as owner, the same value UnregisterEvent
        /// passes.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.ShipEquipNumChanged, ShipEquipNumChanged, this);
            EventMgr.I.RegisterEvent<long>(TEventType.ShipEquipUnlockChanged, OnShipEquipUnlockChanged, this);
            EventMgr.I.RegisterEvent<long, bool>(TEventType.StrengthenShipEquipResult, OnStrengthenShipEquipResult, this);
            EventMgr.I.RegisterEvent<long, int, int>(TEventType.TakeOffShipEquipSuccess, OnTakeOffShipEquipSuccess, this);
            EventMgr.I.RegisterEvent<long>(TEventType.PutOnShipEquipSuccess, OnPutOnShipEquipSuccess, this);
            EventMgr.I.RegisterEvent<long>(TEventType.RepairShipEquipSuccess, OnRepairShipEquipSuccess, this);
            
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Compose panel: slots filled from the warehouse, a result preview, an add or remove
        /// button, a compose button and a close button back to Normal. Slot contents and the slot
        /// cursor live in the nested compose region further down.
        /// </summary>
        [UINodeDescribe(typeof(UIShipEquipMain), "Root/Area/CompositeRoot")]
        private class UIShipEquipMainComposite : UIWidget
        {
            private GameObject mGoUICompositelSlotUnit;
            private GameObject mGoBottomCompositeState;
            private GameObject mGoCompositelState;
            private ChildGroupController mChildGroupComposeSlots;
            private ItemUnitView mComposeResultItem;
            private GARBEZOText mGetInTitleText;
            private UIAnimation mUIAnimationCompositeRoot;
            private GameObject mBtnUIBtnGetIn;
            private GameObject mBtnUIBtnCompose;
            private GameObject mComposeClose;
            private GameObject mBtnComposeTips;

            private UIEquipWarehouse mUIEquipWarehouse;

            private UIShipEquipMain mMain;

            /// <summary>
            /// This constructor and the one-argument one leave the warehouse and window references
            /// null; the window only uses the three-argument constructor.
            /// </summary>
            public UIShipEquipMainComposite()
            {
            }

            public UIShipEquipMainComposite(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoUICompositelSlotUnit => mGoUICompositelSlotUnit;

            public GameObject GoBottomCompositeState => mGoBottomCompositeState;

            public GameObject GoCompositelState => mGoCompositelState;

            public ChildGroupController ChildGroupComposeSlots => mChildGroupComposeSlots;

            public ItemUnitView ComposeResultItem => mComposeResultItem;

            public GARBEZOText GetInTitleText => mGetInTitleText;

            public UIAnimation UIAnimationCompositeRoot => mUIAnimationCompositeRoot;

            public GameObject BtnUIBtnGetIn => mBtnUIBtnGetIn;

            public GameObject BtnUIBtnCompose => mBtnUIBtnCompose;

            public GameObject ComposeClose => mComposeClose;

            public GameObject BtnComposeTips => mBtnComposeTips;

            private void OnAutoLoad()
            {
                mGoUICompositelSlotUnit = mGo.FindByFullPath("CompositelState/CompositelSlots/UICompositelSlotUnit");
                mGoBottomCompositeState = mGo.FindByFullPath("BottomCompositeState ");
                mGoCompositelState = mGo.FindByFullPath("CompositelState");
                mChildGroupComposeSlots = mGo.GetComponent<ChildGroupController>("CompositelState/CompositelSlots");
                mComposeResultItem = mGo.GetComponent<ItemUnitView>("CompositelState/UIItemTemplate");
                mGetInTitleText = mGo.GetComponent<GARBEZOText>("BottomCompositeState /Btn/UIBtnGetIn/title");
                mUIAnimationCompositeRoot = mGo.GetComponent<UIAnimation>("");
                mBtnUIBtnGetIn = mGo.FindByFullPath("BottomCompositeState /Btn/UIBtnGetIn");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnUIBtnGetIn, OnBtnUIBtnGetInTrigger, false);
                mBtnUIBtnCompose = mGo.FindByFullPath("BottomCompositeState /Btn/UIBtnCompose");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnUIBtnCompose, OnBtnUIBtnComposeTrigger, false);
                mComposeClose = mGo.FindByFullPath("BottomCompositeState /Btn/UIBtnComposeClose");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mComposeClose, OnComposeCloseTrigger, false);
                mBtnComposeTips = mGo.FindByFullPath("CompositelState/ComposeTips");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnComposeTips, OnBtnComposeTipsTrigger, false);
            }

            public UIShipEquipMainComposite(GameObject go, UIEquipWarehouse uiEquipWarehouse, UIShipEquipMain main)
            {
                GameObject = go;
                mUIEquipWarehouse = uiEquipWarehouse;
                mMain = main;
            }

            /// <summary>
            /// Slot redraws and result item clicks are bound once when the panel loads.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();

                mChildGroupComposeSlots.AddRefreshBarEvent<UICompositelSlotUnit>(OnRefreshCompose);
                mComposeResultItem.onClick = OnClickResultItem;
            }

            /// <summary>
            /// Shows the panel, switches the warehouse tab and selects selectId, then tries to put
            /// that equip straight into a slot.
            /// </summary>
            public void ShowBySelect(int tabIndex, long selectId)
            {
                this.Show();
                mUIEquipWarehouse.ChangeTab(tabIndex);
                mUIEquipWarehouse.SetSelectEquip(selectId);

                var equip = G.Player.GetMeta<ShipMeta>().GetShipEquip(selectId);
                // Only an unequipped, unlocked equip goes in; any other case, including no equip
                // found for selectId, pops ErrCodeShipEquipDecomposeEquipped.
                if (equip != null && equip.equipedShipId <= 0 && !equip.locked)
                {
                    // Slot index -1 asks Add for the first empty slot, whose range depends on the
                    // quality last given to UpdateEquipQuality.
                    mComposeData.Add(equip.equipId, -1);
                    mUIEquipWarehouse.RefreshCurShipEquip();
                }
                else
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeShipEquipDecomposeEquipped);
                }

                RefreshComposeRoot();
            }

            /// <summary>
            /// Compose works inside one quality tab, so the all tab, worn equips and items are
            /// hidden from the warehouse.
            /// </summary>
            protected override void OnShow()
            {
                base.OnShow();
                mUIEquipWarehouse.ShowAllTab = false;
                mUIEquipWarehouse.ShowWearEquip = false;
                mUIEquipWarehouse.ShowItem = false;
            }

            /// <summary>
            /// Slots are dropped on every hide, whether through SwitchTab or the window closing.
            /// </summary>
            protected override void OnHide()
            {
                base.OnHide();
                mComposeData.Clear();
            }

            /// <summary>
            /// After the server confirms a compose, slots and equip type are cleared and the cursor
            /// returns to the first empty slot, slot 0 whenever NeedCount is above 0.
            /// </summary>
            private void OnComposeSuccess(ShipEquipData equip)
            {
                mComposeData.Clear();
                mSelectComposeIndex = mComposeData.GetEmptySlot();
            }

            /// <summary>
            /// Warehouse delegates added here are removed in UnregisterEvent; the window keeps its
            /// own selectEvent and onTabChange handlers from OnLoad, so both sets run.
            /// </summary>
            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                mUIEquipWarehouse.refreshEquipEvent += RefreshShipEquip;
                mUIEquipWarehouse.selectEvent += OnSelectEquipChange;
                mUIEquipWarehouse.onTabChange += OnClickTabChange;

                EventMgr.I.RegisterEvent<ShipEquipData>(TEventType.ComposeSuccess, OnComposeSuccess, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                mUIEquipWarehouse.refreshEquipEvent -= RefreshShipEquip;
                mUIEquipWarehouse.selectEvent -= OnSelectEquipChange;
                mUIEquipWarehouse.onTabChange -= OnClickTabChange;

                EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// A new quality tab empties the slots and records the quality, so NeedCount now comes
            /// from the new CShipEquipQuality row; the cursor then goes to slot 0, or -1 when
            /// NeedCount is 0.
            /// </summary>
            private void OnClickTabChange(int quality)
            {
                mComposeData.Clear();
                mComposeData.UpdateEquipQuality(quality);
                mSelectComposeIndex = mComposeData.GetEmptySlot();
                RefreshComposeRoot();
            }

            /// <summary>
            /// The cursor follows TrySelectSlot: the slot holding the equip, else the first empty
            /// slot when the cursor slot holds another equip, else it stays.
            /// </summary>
            private void OnSelectEquipChange(long equipId)
            {
                mSelectComposeIndex = mComposeData.TrySelectSlot(equipId, mSelectComposeIndex);
                RefreshComposeRoot();
            }

            /// <summary>
            /// Called for each warehouse row: the mask shows slot index plus one, so 0 means not
            /// slotted and slot 2 shows 3. Rows whose type differs from the first slotted equip
            /// turn gray; nothing is gray while SelectEquipType is 0.
            /// </summary>
            private void RefreshShipEquip(UIWarehouseEquipItem unit, IIDVal idVal)
            {
                if (idVal is ShipEquipData equip)
                {
                    var equipType = CShipEquip.I(equip.cfgId)?.EquipType ?? 0;
                    var index = mComposeData?.IndexOf(equip.equipId) ?? -1;
                    unit.SetMaskIndex(index + 1);
                    unit.SetGray(mComposeData != null && mComposeData.SelectEquipType > 0 &&
                                 mComposeData.SelectEquipType != equipType);
                }
            }

            /// <summary>
            /// Lets the window block lock changes on slotted equips.
            /// </summary>
            public bool IsInCompose(long id)
            {
                return mComposeData.Contains(id);
            }

            #region 合成 

            /// <summary>
            /// Slot state that lasts across redraws; it is cleared on hide, tab change, compose
            /// success and the close button.
            /// </summary>
            private ShipEquipComposeData mComposeData = new ShipEquipComposeData();

            /// <summary>
            /// Slot that the next add fills; -1 when GetEmptySlot found none, which Add treats as
            /// the first empty slot.
            /// </summary>
            private int mSelectComposeIndex;

            /// <summary>
            /// Slot callback from the ChildGroupController: a slot counts as filled when its id is
            /// above 0, the cursor slot is highlighted, and the click handler is rebound on each
            /// redraw.
            /// </summary>
            private void OnRefreshCompose(int index, UICompositelSlotUnit unit)
            {
                var equipId = mComposeData.Get(index);
                unit.RefreshIndex(index, equipId > 0);
                unit.SetSelected(index == mSelectComposeIndex);
                unit.onClick = OnClickComposeSlot;
            }

            /// <summary>
            /// With a quality tab above 0 the slot count becomes NeedCount and the result preview
            /// uses the compose config for that quality and EquipType. EquipType is 1 while no type
            /// is chosen, so a preview id always exists, but its icon stays hidden until
            /// SelectEquipType is set.
            /// </summary>
            private void RefreshComposeRoot()
            {
                var shipEquip = mUIEquipWarehouse.SelectData;
                var quality = mUIEquipWarehouse.GetEquipQualityTab();
                var id = ShipUtils.GetShipEquipComposeCfgId(quality, mComposeData.EquipType);
                if (quality > 0)
                {
                    var upCfg = CShipEquipQuality.I(quality);
                    mChildGroupComposeSlots.RefreshChildCount(upCfg.NeedCount);
                    mComposeResultItem.RefreshByTypIDVal((int)ItemType.ShipEquip, id, 0, 0);
                    mComposeResultItem.iconImage.gameObject.SetActive(mComposeData.SelectEquipType > 0);

                    RefreshComposeBtn(upCfg.NeedCount);
                }

                // The add and compose buttons appear only while the warehouse has a selection.
                mBtnUIBtnGetIn.SetActive(shipEquip != null);
                mBtnUIBtnCompose.SetActive(shipEquip != null);
            }

            /// <summary>
            /// Labels the add button with filled and needed counts, for example 2/3, using the
            /// remove text when the selected equip is already slotted and the add text otherwise;
            /// nothing changes when no ShipEquipData is selected.
            /// </summary>
            private void RefreshComposeBtn(int totalCount)
            {
                var equip = mUIEquipWarehouse.SelectShipEquip;
                if (equip == null)
                {
                    return;
                }

                var added = mComposeData.PutEquipCount();
                if (mComposeData.Contains(equip.equipId))
                {
                    mGetInTitleText.text = LocalizationMgr.Format("Text_ShipEquipComposite_GetOffBtn",
                        $"{added}/{totalCount}");
                }
                else
                {
                    mGetInTitleText.text =
                        LocalizationMgr.Format("Text_ShipEquipComposite_AddBtn", $"{added}/{totalCount}");
                }
            }

            /// <summary>
            /// Toggles the selected equip in or out of the slots. Removing has no checks; adding
            /// rejects an equipped equip, a locked one, full slots and a type mismatch, in that
            /// order.
            /// </summary>
            private void OnBtnUIBtnGetInTrigger(GameObject go, PointerEventData data)
            {
                var equip = mUIEquipWarehouse.SelectShipEquip;
                if (equip == null)
                {
                    return;
                }

                if (mComposeData.Contains(equip.equipId))
                {
                    mComposeData.Remove(equip.equipId);
                }
                else
                {
                    if (equip.equipedShipId > 0)
                    {
                        UIHelper.PopErrCodeTips(ErrCode.ErrCodeShipEquipDecomposeEquipped);
                        return;
                    }

                    if (equip.locked)
                    {
                        UIHelper.PopErrCodeTips(ErrCode.ErrCodeShipEquipIsLocked);
                        return;
                    }

                    var added = mComposeData.PutEquipCount();
                    var upCfg = CShipEquipQuality.I(mUIEquipWarehouse.GetEquipQualityTab());
                    var totalCount = upCfg.NeedCount;
                    // Full means the filled count has reached NeedCount. Example: with NeedCount 3
                    // and three slots filled the count error pops and nothing changes.
                    if (added >= totalCount)
                    {
                        UIHelper.PopErrCodeTips(ErrCode.ErrCodeShipEquipComposeCountNotMatch);
                        return;
                    }

                    // A type mismatch only pops the tip; the flow still goes on to the next-row
                    // step and the redraw.
                    if (mComposeData.CanAddType(equip))
                    {
                        // Goes into the cursor slot, or the first empty slot when the cursor is
                        // -1; a cursor slot that already holds an equip is overwritten, which
                        // leaves the filled count unchanged.
                        mComposeData.Add(equip.equipId, mSelectComposeIndex);
                    }
                    else
                    {
                        UIHelper.PopErrCodeTips(ErrCode.ErrCodeShipEquipTypeNotMatch);
                    }

                    // While slots remain, the warehouse moves to the next row that is unlocked,
                    // not slotted and of the compose type, so repeated presses fill the slots one
                    // after another.
                    if (mComposeData.PutEquipCount() < totalCount)
                    {
                        mUIEquipWarehouse.MoveNext(p =>
                            !p.locked && !mComposeData.Contains(p.equipId) &&
                            CShipEquip.I((int)p.CfgID).EquipType == mComposeData.EquipType);
                    }
                }

                // Slots and button text are redrawn first, then the warehouse rows for their mask
                // and gray state.
                RefreshComposeRoot();
                mUIEquipWarehouse.RefreshCurShipEquip();
            }

            /// <summary>
            /// Compose runs only when the filled count equals NeedCount exactly; the request
            /// carries the slotted ids, the quality and EquipType, and the slots are cleared later
            /// by the ComposeSuccess event.
            /// </summary>
            private void OnBtnUIBtnComposeTrigger(GameObject go, PointerEventData data)
            {
                var added = mComposeData.PutEquipCount();
                var quality = mUIEquipWarehouse.GetEquipQualityTab();

                var upCfg = CShipEquipQuality.I(quality);
                var totalCount = upCfg.NeedCount;

                if (added != totalCount)
                {
                    // 消耗数量不对
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeShipEquipComposeCountNotMatch);
                    return;
                }

                var ids = mComposeData.GetEquipIds();
                // With NeedCount 0 a count of 0 passes the check above, but this guard sends no
                // request for an empty id list.
                if (ids.Count > 0)
                {
                    var errCode = G.Player.GetMeta<ShipMeta>().ReqComposeShipEquip(ids, quality, mComposeData.EquipType);
                    UIHelper.CheckErrorCode(errCode);
                }
            }

            /// <summary>
            /// Drops the slots and returns to Normal on the same warehouse tab, keeping the
            /// selected equip.
            /// </summary>
            private void OnComposeCloseTrigger(GameObject go, PointerEventData data)
            {
                mComposeData.Clear();
                var selectEquip = mUIEquipWarehouse.SelectShipEquip;
                mMain.SwitchTab(UIShipEquipMainTab.Normal, mUIEquipWarehouse.CurTab, selectEquip?.equipId ?? 0);
            }

            private void OnBtnComposeTipsTrigger(GameObject go, PointerEventData data)
            {
                UIHelper.ShowRuleTips(6667);
            }
            #endregion

            /// <summary>
            /// Bubble tip over the result icon giving the needed count, the quality tab and the
            /// result's EquipQuality as Roman numerals, so quality 2 shows as II; nothing appears
            /// when the quality tab is 0 or below.
            /// </summary>
            private void OnClickResultItem(ItemUnitView itemUnitView)
            {
                var quality = mUIEquipWarehouse.GetEquipQualityTab();
                var id = ShipUtils.GetShipEquipComposeCfgId(quality, mComposeData.EquipType);

                if (quality > 0)
                {
                    var upCfg = CShipEquipQuality.I(quality);
                    var ship = CShipEquip.I(id);
                    string desc =
                        LocalizationMgr.Format("Text_ShipEquipComposite_CompositeWaysTips", upCfg.NeedCount,
                            UIHelper.ConvertToRoman(quality), UIHelper.ConvertToRoman(ship.EquipQuality));

                    WndMgr.Show<UIBubbleTip>(new BubbleTipData
                    {
                        arrowDir = ArrowDir.Down,
                        rectTransform = itemUnitView.iconImage.transform as RectTransform,
                        desc = desc
                    });
                }
            }

            /// <summary>
            /// Only filled slots react: the cursor moves there and the warehouse selects that
            /// equip. Empty slots ignore clicks, so the cursor reaches an empty slot only through
            /// TrySelectSlot or GetEmptySlot.
            /// </summary>
            private void OnClickComposeSlot(UICompositelSlotUnit unit)
            {
                var equipID = mComposeData.Get(unit.SlotIndex);
                if (equipID > 0)
                {
                    mSelectComposeIndex = unit.SlotIndex;
                    mUIEquipWarehouse.SetSelectEquip(equipID);
                    RefreshComposeRoot();
                }
            }
        }

        /// <summary>
        /// Decompose panel: warehouse rows get checkboxes, the checked ids build up in
        /// mSelectEquipIds, and the decompose button hands them to UIShipEquipInto.
        /// </summary>
        [UINodeDescribe(typeof(UIShipEquipMain), "Root/Area/DecomposeRoot")]
        private class UIShipEquipMainDecomposeRoot : UIWidget
        {
            private GameObject mBtnUIBtnDecomposeClose;
            private GameObject mBtnBtnChooseAll;
            private GameObject mBtnBtnDecompose;

            private UIEquipWarehouse mUIEquipWarehouse;

            private UIShipEquipMain mMain;

            public UIShipEquipMainDecomposeRoot()
            {
            }

            public UIShipEquipMainDecomposeRoot(GameObject go)
            {
                GameObject = go;
            }

            public GameObject BtnUIBtnDecomposeClose => mBtnUIBtnDecomposeClose;

            public GameObject BtnBtnChooseAll => mBtnBtnChooseAll;

            public GameObject BtnBtnDecompose => mBtnBtnDecompose;

            private void OnAutoLoad()
            {
                mBtnUIBtnDecomposeClose = mGo.FindByFullPath("BottomNormalState/UIBtnDecomposeClose");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnUIBtnDecomposeClose, OnBtnUIBtnDecomposeCloseTrigger, false);
                mBtnBtnChooseAll = mGo.FindByFullPath("BottomNormalState/BtnChooseAll");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnBtnChooseAll, OnBtnBtnChooseAllTrigger, false);
                mBtnBtnDecompose = mGo.FindByFullPath("BottomNormalState/BtnDecompose");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnBtnDecompose, OnBtnBtnDecomposeTrigger, false);
            }

            public UIShipEquipMainDecomposeRoot(GameObject go, UIEquipWarehouse uiEquipWarehouse, UIShipEquipMain main)
            {
                GameObject = go;
                mUIEquipWarehouse = uiEquipWarehouse;
                mMain = main;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// The checked list restarts with just the preselected equip when its id is above 0;
            /// the Normal panel's Into button has already rejected locked, limited and equipped
            /// equips.
            /// </summary>
            public void ShowBySelect(int tabIndex, long selectId)
            {
                this.Show();
                mSelectEquipIds.Clear();
                if (selectId > 0)
                {
                    mSelectEquipIds.Add(selectId);
                }

                mUIEquipWarehouse.ChangeTab(tabIndex);
                mUIEquipWarehouse.SetSelectEquip(selectId);
            }

            /// <summary>
            /// All quality tabs are shown but worn equips and items are hidden, so only stored
            /// equips can be checked.
            /// </summary>
            protected override void OnShow()
            {
                base.OnShow();
                mUIEquipWarehouse.ShowAllTab = true;
                mUIEquipWarehouse.ShowWearEquip = false;
                mUIEquipWarehouse.ShowItem = false;
            }

            #region 分解

            /// <summary>
            /// Ids checked for decompose; ShowBySelect and the choose-all confirm both clear it, so
            /// each visit starts fresh.
            /// </summary>
            private List<long> mSelectEquipIds = new List<long>();

            /// <summary>
            /// Called for each row: durability is hidden and the checkbox shows whether the row's
            /// id is in the list.
            /// </summary>
            private void RefreshShipEquip(UIWarehouseEquipItem unit, IIDVal idval)
            {
                unit.SetDurableVisible(false);
                unit.SetCheckVisible(true, mSelectEquipIds.Contains(idval.ID));
                unit.onCheck = OnClickCheck;
            }

            /// <summary>
            /// Reads the current equip from ShipMeta rather than the row, rejects locked then
            /// equipped equips, toggles the id and redraws only that row.
            /// </summary>
            private void OnClickCheck(UIWarehouseEquipItem item)
            {
                var equip = G.Player.GetMeta<ShipMeta>().GetShipEquip(item.mIDVal.ID);
                if (equip == null)
                {
                    return;
                }

                if (equip.locked)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeShipEquipIsLocked);
                    return;
                }

                if (equip.equipedShipId > 0)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeShipEquipDecomposeEquipped);
                    return;
                }

                if (mSelectEquipIds.Contains(item.mIDVal.ID))
                {
                    mSelectEquipIds.Remove(item.mIDVal.ID);
                }
                else
                {
                    mSelectEquipIds.Add(item.mIDVal.ID);
                }

                mUIEquipWarehouse.RefreshItem(item.mIDVal.ID);
            }

            /// <summary>
            /// Decomposed ids leave the list so they cannot be sent again, then the visible rows
            /// are redrawn.
            /// </summary>
            private void ShipEquipDecomposeSuccess(List<long> ids)
            {
                foreach (var id in ids)
                {
                    mSelectEquipIds.Remove(id);
                }

                mUIEquipWarehouse.RefreshCurShipEquip();
            }
            #endregion

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                mUIEquipWarehouse.refreshEquipEvent += RefreshShipEquip;

                EventMgr.I.RegisterEvent<List<long>>(TEventType.ShipEquipDecomposeSuccess, ShipEquipDecomposeSuccess, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                mUIEquipWarehouse.refreshEquipEvent -= RefreshShipEquip;
                EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Back to Normal with the same tab and selection; the checked list stays until the
            /// next ShowBySelect.
            /// </summary>
            private void OnBtnUIBtnDecomposeCloseTrigger(GameObject arg0, PointerEventData arg1)
            {
                var selectEquip = mUIEquipWarehouse.SelectShipEquip;
                mMain.SwitchTab(UIShipEquipMainTab.Normal, mUIEquipWarehouse.CurTab, selectEquip?.equipId ?? 0);
            }

            #region 一键选择和分解

            /// <summary>
            /// Opens the filter popup; OnSureChooseAll runs only when the player confirms it.
            /// </summary>
            private void OnBtnBtnChooseAllTrigger(GameObject arg0, PointerEventData arg1)
            {
                var data = new UIShipEquipIntoSizerPopData();
                data.sureEvent = OnSureChooseAll;
                WndMgr.Show<UIShipEquipIntoSizerPop>(data);
            }

            /// <summary>
            /// An empty list only shows a tip. Otherwise the popup data gets this same list
            /// instance, not a copy, so later edits to mSelectEquipIds change what the popup holds.
            /// </summary>
            private void OnBtnBtnDecomposeTrigger(GameObject arg0, PointerEventData arg1)
            {
                if (mSelectEquipIds.Count == 0)
                {
                    UIHelper.PopTips("Text_ShipEquipMain_MultDis_NoChoiceTips");
                    return;
                }

                var data = new UIShipEquipIntoData();
                data.equipIds = mSelectEquipIds;
                WndMgr.Show<UIShipEquipInto>(data);
            }

            /// <summary>
            /// Rebuilds the checked list from every equip the player owns, skipping null data,
            /// locked or equipped equips, tiers not in the list, equips whose TermHighestColor is
            /// above selectTerm, and configs with DecomposeLimit. Example: tiers [1, 2] and
            /// selectTerm 3 keep a tier 2 equip whose highest term color is 3 and skip one whose
            /// color is 4.
            /// </summary>
            private void OnSureChooseAll(List<int> selectTierList, int selectTerm)
            {
                mSelectEquipIds.Clear();

                foreach (var equip in G.Player.GetMeta<ShipMeta>().Equips)
                {
                    var equipData = equip.Value;
                    if (equipData == null)
                    {
                        continue;
                    }

                    if (equipData.locked || equipData.equipedShipId > 0)
                    {
                        continue;
                    }

                    int tier = equipData.EquipQuality;
                    if (!selectTierList.Contains(tier) ||
                        equipData.TermHighestColor > selectTerm)
                    {
                        continue;
                    }

                    if (CShipEquip.I(equipData.cfgId).DecomposeLimit)
                    {
                        continue;
                    }

                    // The dictionary key is the equip id, matching the ids the rows check against.
                    mSelectEquipIds.Add(equip.Key);
                }

                if (mSelectEquipIds.Count == 0)
                {
                    UIHelper.PopTips("Text_ShipEquipMain_ChooseDIsTips");
                }

                // After a tip for an empty result, the warehouse goes to tab 0 and redraws so
                // every checkbox shows the new list.
                mUIEquipWarehouse.ChangeTab(0);
                mUIEquipWarehouse.RefreshCurShipEquip();
            }
            #endregion
        }

        /// <summary>
        /// Normal panel: actions for the selected equip (upgrade, repair, decompose, compose, put
        /// on) or use buttons when an equipment item is selected.
        /// </summary>
        [UINodeDescribe(typeof(UIShipEquipMain), "Root/Area/NormalRoot")]
        private class UIShipEquipMainNormal : UIWidget
        {
            private GameObject mGoNormalState;
            private GameObject mGoBottomNormalState;
            private GameObject mGoItemRoot;
            private GARBEZOText mGARBEZOTextUseAllTitle;
            private GameObject mBtnComposite;
            private GameObject mBtnUpgrade;
            private GameObject mBtnFix;
            private GameObject mBtnInto;
            private GameObject mBtnUIBtnPutOn;
            private GameObject mBtnBtnUse;
            private GameObject mBtnBtnUseAll;

            private UIEquipWarehouse mUIEquipWarehouse;

            private UIShipEquipMain mMain;

            public UIShipEquipMainNormal()
            {
            }

            public UIShipEquipMainNormal(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoNormalState => mGoNormalState;

            public GameObject GoBottomNormalState => mGoBottomNormalState;

            public GameObject GoItemRoot => mGoItemRoot;

            public GARBEZOText GARBEZOTextUseAllTitle => mGARBEZOTextUseAllTitle;

            public GameObject BtnComposite => mBtnComposite;

            public GameObject BtnUpgrade => mBtnUpgrade;

            public GameObject BtnFix => mBtnFix;

            public GameObject BtnInto => mBtnInto;

            public GameObject BtnUIBtnPutOn => mBtnUIBtnPutOn;

            public GameObject BtnBtnUse => mBtnBtnUse;

            public GameObject BtnBtnUseAll => mBtnBtnUseAll;

            private void OnAutoLoad()
            {
                mGoNormalState = mGo.FindByFullPath("NormalState");
                mGoBottomNormalState = mGo.FindByFullPath("BottomNormalState");
                mGoItemRoot = mGo.FindByFullPath("ItemRoot");
                mGARBEZOTextUseAllTitle = mGo.GetComponent<GARBEZOText>("ItemRoot/BottomNormalState/BtnUseAll/title");
                mBtnComposite = mGo.FindByFullPath("BottomNormalState/BtnSlot/btn_composite");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnComposite, OnBtnCompositeTrigger, false);
                mBtnUpgrade = mGo.FindByFullPath("NormalState/BtnUpgrade");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnUpgrade, OnBtnUpgradeTrigger, false);
                mBtnFix = mGo.FindByFullPath("NormalState/BtnFix");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnFix, OnBtnFixTrigger, false);
                mBtnInto = mGo.FindByFullPath("BottomNormalState/BtnSlot/BtnInto");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnInto, OnBtnIntoTrigger, false);
                mBtnUIBtnPutOn = mGo.FindByFullPath("BottomNormalState/BtnSlot/UIBtnPutOn");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnUIBtnPutOn, OnBtnUIBtnPutOnTrigger, false);
                mBtnBtnUse = mGo.FindByFullPath("ItemRoot/BottomNormalState/BtnUse");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnBtnUse, OnBtnBtnUseTrigger, false);
                mBtnBtnUseAll = mGo.FindByFullPath("ItemRoot/BottomNormalState/BtnUseAll");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnBtnUseAll, OnBtnBtnUseAllTrigger, false);
            }

            public UIShipEquipMainNormal(GameObject go, UIEquipWarehouse uiEquipWarehouse, UIShipEquipMain main)
            {
                GameObject = go;
                mUIEquipWarehouse = uiEquipWarehouse;
                mMain = main;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            
            /// <summary>
            /// Shows the panel, switches the warehouse tab and selects selectId; this panel keeps
            /// no state of its own.
            /// </summary>
            public void ShowBySelect(int tabIndex, long selectId)
            {
                this.Show();
                mUIEquipWarehouse.ChangeTab(tabIndex);
                mUIEquipWarehouse.SetSelectEquip(selectId);
            }

            /// <summary>
            /// Everything is listed here, worn equips and items included, and the buttons are
            /// redrawn for the current selection.
            /// </summary>
            protected override void OnShow()
            {
                base.OnShow();
                mUIEquipWarehouse.ShowAllTab = true;
                mUIEquipWarehouse.ShowWearEquip = true;
                mUIEquipWarehouse.ShowItem = true;
                RefreshNormalRoot();
            }
            
            #region Note

            /// <summary>
            /// A new selection, a lock change and a count change all redraw the button states.
            /// </summary>
            private void OnSelectEquipChange(long id)
            {
                RefreshNormalRoot();
            }
            private void OnShipEquipUnlockChange(long arg)
            {
                RefreshNormalRoot();
            }

            private void OnShipEquipNumChanged()
            {
                RefreshNormalRoot();
            }
            #endregion

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                mUIEquipWarehouse.selectEvent += OnSelectEquipChange;
                
                EventMgr.I.RegisterEvent<long>(TEventType.ShipEquipUnlockChanged, OnShipEquipUnlockChange, this);
                EventMgr.I.RegisterEvent(TEventType.ShipEquipNumChanged, OnShipEquipNumChanged, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                mUIEquipWarehouse.selectEvent -= OnSelectEquipChange;
          
                EventMgr.I.UnregisterEvent(this);
            }


            /// <summary>
            /// Three layouts follow the selection type: equip actions, item use buttons, or
            /// nothing. Gray buttons still take clicks; each handler repeats its check and pops a
            /// tip.
            /// </summary>
            private void RefreshNormalRoot()
            {
                var selectData = mUIEquipWarehouse.SelectData;

                if (selectData is ShipEquipData shipEquip)
                {
                    #region 装备状态

                    mGoNormalState.SetActive(true);
                    mGoBottomNormalState.SetActive(true);
                    mGoItemRoot.SetActive(false);
                    // Put on appears only when the window was opened for a real ship part, both
                    // ids above 0.
                    mBtnUIBtnPutOn.SetActive(mMain.ShipId > 0 && mMain.ShipPartId > 0);

                    var equipCfg = CShipEquip.I(shipEquip.cfgId);

                    // A quality missing from GroupMaxLevels gives max level 0, so its upgrade
                    // button is always gray and the upgrade handler refuses it.
                    var maxLevel = CShipEquipUp.Instance.GroupMaxLevels.GetValueOrDefault(equipCfg.EquipQuality);
                    mBtnUpgrade.SetGray(shipEquip.level >= maxLevel);
                    mBtnFix.SetGray(shipEquip.durability >= shipEquip.maxDurability);
                    // Decompose is gray under the same three conditions that OnBtnIntoTrigger
                    // rejects.
                    mBtnInto.SetGray(shipEquip.locked || shipEquip.equipedShipId > 0 || equipCfg.DecomposeLimit);
                    mBtnComposite.SetGray(!ShipUtils.CanCompose(equipCfg.EquipQuality));

                    #endregion
                }
                else if (selectData is ItemData itemData)
                {
                    #region 装备材料

                    mGoItemRoot.SetActive(true);
                    mGoNormalState.SetActive(false);
                    mGoBottomNormalState.SetActive(true);
                    // The use-all label comes from the helper for this item id.
                    UIHelper.RefreshUseAllText(mGARBEZOTextUseAllTitle, (int)itemData.ID);
                    #endregion
                }
                else
                {
                    #region 未选中状态

                    mGoNormalState.SetActive(false);
                    mGoBottomNormalState.SetActive(false);
                    mGoItemRoot.SetActive(false);

                    #endregion
                }
            }

            /// <summary>
            /// Equipped equips cannot be put on again. When the target slot already holds an equip,
            /// a replace popup takes over and hides this window once confirmed; otherwise the
            /// request goes straight out and the window hides when CheckErrorCode returns true.
            /// </summary>
            private void OnBtnUIBtnPutOnTrigger(GameObject go, PointerEventData data)
            {
                var selectInfo = mUIEquipWarehouse.SelectShipEquip;
                if (selectInfo == null)
                {
                    return;
                }
                if (selectInfo.equipedShipId > 0)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeShipEquipDecomposeEquipped);
                    return;
                }
                var equipMeta = G.Player.GetMeta<ShipMeta>();
                var oldEquip = equipMeta.GetShipPartEquipData(mMain.ShipId, mMain.ShipPartId);

                if (oldEquip != null && oldEquip.equipId > 0)
                {
                    // 如果插槽已经有装备 弹替换提示
                    var installPopData = new UIShipSlotInstallEquipPopData();
                    installPopData.shipId = mMain.ShipId;
                    installPopData.shipPartId = mMain.ShipPartId;
                    installPopData.putOnEquipId = selectInfo.equipId;
                    installPopData.sureAction = () => { WndMgr.Hide<UIShipEquipMain>(false); };
                    WndMgr.Show<UIShipSlotInstallEquipPop>(installPopData);
                }
                else
                {
                    if (UIHelper.CheckErrorCode(equipMeta.ReqPutOnShipEquip(selectInfo.equipId, mMain.ShipId,
                            mMain.ShipPartId)))
                    {
                        WndMgr.Hide<UIShipEquipMain>(false);
                    }
                }
            }

            /// <summary>
            /// With an equip selected, installed or locked equips are refused with tips. The
            /// quality falls back to 1 when nothing is selected or the config is missing, and
            /// ShipUtils.CanCompose decides whether compose is allowed for it.
            /// </summary>
            private void OnBtnCompositeTrigger(GameObject go, PointerEventData data)
            {
                var selectInfo = mUIEquipWarehouse.SelectShipEquip;

                if (selectInfo != null)
                {
                    if (selectInfo.equipedShipId > 0)
                    {
                        UIHelper.PopTips("Text_ShipEquip_RefuseComposite_Installed");
                        return;
                    }

                    if (selectInfo.locked)
                    {
                        UIHelper.PopTips("Text_ShipEquip_RefuseComposite_Locked");
                        return;
                    }
                }

                var equipQuality = CShipEquip.I(selectInfo?.cfgId ?? 0)?.EquipQuality ?? 1;
                if (!ShipUtils.CanCompose(equipQuality))
                {
                    UIHelper.CheckErrorCode(ErrCode.ErrCodeShipEquipComposeLimit);
                    return;
                }

                // On warehouse tab 0 the equip's own quality becomes the compose tab; otherwise
                // the current tab stays. Example: a quality 2 equip picked on tab 0 opens compose
                // on tab 2.
                var currTab = mUIEquipWarehouse.GetEquipQualityTab();
                if (mUIEquipWarehouse.GetEquipQualityTab() == 0)
                {
                    mMain.SwitchTab(UIShipEquipMainTab.Composite, equipQuality, selectInfo?.equipId ?? 0);
                }
                else
                {
                    mMain.SwitchTab(UIShipEquipMainTab.Composite, currTab, selectInfo?.equipId ?? 0);
                }
            }

            /// <summary>
            /// Needs a selected equip with a positive id and refuses one already at its quality's
            /// max level, using the same GroupMaxLevels rule as the gray state; the upgrade window
            /// opens as a sub window of this one.
            /// </summary>
            private void OnBtnUpgradeTrigger(GameObject go, PointerEventData data)
            {
                var selectInfo = mUIEquipWarehouse.SelectShipEquip;
                if (selectInfo == null || selectInfo.equipId <= 0)
                {
                    return;
                }

                var equipCfg = CShipEquip.I(selectInfo.cfgId);
                var maxLevel = CShipEquipUp.Instance.GroupMaxLevels.GetValueOrDefault(equipCfg.EquipQuality);
                if (selectInfo.level >= maxLevel)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeShipEquipLevelIsMaxLimit);
                    return;
                }

                var equipData = new UIShipEquipData();
                equipData.equipId = selectInfo.equipId;
                WndMgr.ShowAsSub<UIShipEquipMain, UIShipEquipUpgrade>(equipData);
            }

            /// <summary>
            /// Refuses an equip whose durability is already at max; otherwise opens the repair
            /// window for that equip id.
            /// </summary>
            private void OnBtnFixTrigger(GameObject go, PointerEventData data)
            {
                var selectInfo = mUIEquipWarehouse.SelectShipEquip;
                if (selectInfo == null || selectInfo.equipId <= 0)
                {
                    return;
                }

                if (selectInfo.durability >= selectInfo.maxDurability)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeShipEquipDurabilityIsFull);
                    return;
                }

                var equipData = new UIShipEquipData();
                equipData.equipId = selectInfo.equipId;
                WndMgr.Show<UIShipEquipFix>(equipData);
            }

            /// <summary>
            /// The check order decides which tip appears when several apply: locked first, then
            /// DecomposeLimit, then installed; a passing equip opens the Decompose panel on the
            /// current tab with itself checked.
            /// </summary>
            private void OnBtnIntoTrigger(GameObject go, PointerEventData data)
            {
                var selectInfo = mUIEquipWarehouse.SelectShipEquip;
                if (selectInfo == null)
                {
                    return;
                }

                if (selectInfo.locked)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeShipEquipIsLocked);
                    return;
                }

                if (CShipEquip.I(selectInfo.cfgId).DecomposeLimit)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeShipEquipDecomposeLimit);
                    return;
                }

                if (selectInfo.equipedShipId > 0)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeShipEquipDecomposeEquipped);
                    return;
                }

                mMain.SwitchTab(UIShipEquipMainTab.Decompose, mUIEquipWarehouse.CurTab,
                    mUIEquipWarehouse.SelectShipEquip.equipId);
            }

            #region 使用材料 

            /// <summary>
            /// Uses one of the selected item only when storage still holds at least one, and pops
            /// the error code on failure.
            /// </summary>
            private void OnBtnBtnUseTrigger(GameObject go, PointerEventData data)
            {
                var selectInfo = mUIEquipWarehouse.SelectItemData;
                if (selectInfo == null)
                {
                    return;
                }

                var num = G.Player.GetMeta<StorageMeta>().GetItemNum(selectInfo.cfgID);
                if (num <= 0)
                {
                    return;
                }

                ErrorCode useMoneyChestErr = G.Player.GetMeta<StorageMeta>()
                    .ReqUseItem(UseItemTargetType.All, 0, selectInfo.ID, 1);
                if (useMoneyChestErr != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(useMoneyChestErr);
                    return;
                }

                // On success the item id is kept in UIShipEquipReceive.CurrentUseItemId.
                UIShipEquipReceive.CurrentUseItemId = (int)selectInfo.ID;
            }

            /// <summary>
            /// Using every copy is handed to the helper with the item id.
            /// </summary>
            private void OnBtnBtnUseAllTrigger(GameObject arg0, PointerEventData arg1)
            {
                var selectInfo = mUIEquipWarehouse.SelectItemData;
                if (selectInfo == null)
                {
                    return;
                }

                UIHelper.OnKeyUseShipEquipItem((int)selectInfo.ID);
            }
            #endregion
        }

        /// <summary>
        /// Compose slot state: mPutEquipDic maps slot index to equip id with 0 as empty,
        /// mEquipQuality picks the CShipEquipQuality row whose NeedCount sets the slot count, and
        /// mEquipType follows the first slotted equip. Example: NeedCount 3 and slots {0: 101, 1:
        /// 0, 2: 205} give two filled slots and empty slot 1.
        /// </summary>
        public class ShipEquipComposeData
        {
            private int mEquipType;

            private int mEquipQuality;

            /// <summary>
            /// EquipType is 1 while no type is set, for config lookups that need a valid type;
            /// SelectEquipType gives the raw value, where 0 means no type chosen yet.
            /// </summary>
            public int EquipType => mEquipType > 0 ? mEquipType : 1;

            public int SelectEquipType => mEquipType;

            /// <summary>
            /// The type comes from the first nonzero id in dictionary order and is reset to 0 once
            /// every slot is empty.
            /// </summary>
            private void CheckEquipType()
            {
                var equipID = mPutEquipDic.Values.FirstOrDefault(e => e > 0);
                if (equipID > 0)
                {
                    var equip = G.Player.GetMeta<ShipMeta>().GetShipEquip(equipID);
                    var equipCfg = CShipEquip.I(equip.cfgId);
                    mEquipType = equipCfg.EquipType;
                }
                else
                {
                    mEquipType = 0;
                }
            }

            /// <summary>
            /// Must be set before Add or GetEmptySlot, since both read NeedCount from this quality;
            /// in the panel it is set only on a tab change.
            /// </summary>
            public void UpdateEquipQuality(int equipQuality)
            {
                mEquipQuality = equipQuality;
            }

            /// <summary>
            /// Empties the slots and the type but keeps the quality, so NeedCount still matches the
            /// current tab.
            /// </summary>
            public void Clear()
            {
                mPutEquipDic.Clear();
                mEquipType = 0;
            }

            public bool Contains(long equipId)
            {
                return mPutEquipDic.Values.Contains(equipId);
            }

            /// <summary>
            /// The slot is set to 0 rather than deleted, so other slots keep their positions;
            /// callers check Contains first, then the type is recomputed.
            /// </summary>
            public void Remove(long equipId)
            {
                var slotIndex = mPutEquipDic.FirstOrDefault(e => e.Value == equipId).Key;
                mPutEquipDic[slotIndex] = 0;
                CheckEquipType();
            }

            /// <summary>
            /// Counts slots that hold an id; emptied slots stay in the dictionary as 0 and are not
            /// counted.
            /// </summary>
            public int PutEquipCount()
            {
                return mPutEquipDic.Count(e => e.Value > 0);
            }

            /// <summary>
            /// A negative slotIndex fills the first empty slot below NeedCount and adds nothing if
            /// all are full; a slotIndex at or above NeedCount is ignored. Example: NeedCount 3
            /// with slot 0 filled puts an Add(id, -1) into slot 1, and Add(id, 5) changes nothing.
            /// </summary>
            public void Add(long equipId, int slotIndex)
            {
                var totalCount = CShipEquipQuality.I(mEquipQuality).NeedCount;
                if (slotIndex < 0)
                {
                    //  空位置
                    for (int i = 0; i < totalCount; i++)
                    {
                        if (!mPutEquipDic.TryGetValue(i, out var eqId) || eqId == 0)
                        {
                            mPutEquipDic[i] = equipId;
                            break;
                        }
                    }
                }
                else
                {
                    if (slotIndex >= totalCount)
                    {
                        // 超出 相当于没点击 
                        return;
                    }

                    mPutEquipDic[slotIndex] = equipId;
                }

                CheckEquipType();
            }

            /// <summary>
            /// First slot below NeedCount that is missing or 0, else -1. Example: {0: 101, 1: 0}
            /// with NeedCount 3 returns 1.
            /// </summary>
            public int GetEmptySlot()
            {
                var totalCount = CShipEquipQuality.I(mEquipQuality).NeedCount;
                for (int i = 0; i < totalCount; i++)
                {
                    if (!mPutEquipDic.TryGetValue(i, out var eqId) || eqId == 0)
                    {
                        return i;
                    }
                }

                return -1;
            }

            /// <summary>
            /// A missing key returns 0, the same value an empty slot holds.
            /// </summary>
            public long Get(int index)
            {
                mPutEquipDic.TryGetValue(index, out var id);
                return id;
            }

            /// <summary>
            /// Example: with slots {0: 101, 1: 0} and cursor 0, selecting 101 returns 0, selecting
            /// 300 returns 1, the first empty slot, and with cursor 1 selecting 300 stays at 1.
            /// </summary>
            public int TrySelectSlot(long equipId, int index)
            {
                if (Contains(equipId))
                {
                    return IndexOf(equipId);
                }

                var selectId = Get(index);
                if (selectId > 0 && selectId != equipId)
                {
                    return GetEmptySlot();
                }

                return index;
            }
            
            /// <summary>
            /// Returns the shared equipIds list refilled in dictionary order; the next call
            /// replaces its contents, so callers must use it before calling again.
            /// </summary>
            public IReadOnlyList<long> GetEquipIds()
            {
                equipIds.Clear();
                foreach (var kv in mPutEquipDic)
                {
                    if (kv.Value > 0)
                    {
                        equipIds.Add(kv.Value);
                    }
                }

                return equipIds;
            }

            /// <summary>
            /// Slot holding the id, or -1 when it is not slotted or the dictionary is empty.
            /// </summary>
            public int IndexOf(long equipId)
            {
                int idx = -1;
                if (mPutEquipDic?.Values is { Count: > 0 })
                {
                    foreach (var eid in mPutEquipDic.Where(kv => kv.Value == equipId))
                    {
                        idx = eid.Key;
                        break;
                    }
                }

                return idx;
            }

            /// <summary>
            /// False when the equip has no config, true while no type is set, otherwise true only
            /// for the same type as the first slotted equip.
            /// </summary>
            public bool CanAddType(ShipEquipData equip)
            {
                var equipCfg = CShipEquip.I(equip.cfgId);
                if (equipCfg == null)
                {
                    return false;
                }

                var et = equipCfg.EquipType;
                if (mEquipType <= 0)
                {
                    return true;
                }

                return et == mEquipType;
            }

            /// <summary>
            /// Key is the slot index and value the equip id, with 0 as empty; Add only writes keys
            /// below NeedCount.
            /// </summary>
            private Dictionary<int, long> mPutEquipDic = new();

            /// <summary>
            /// Buffer reused by GetEquipIds, so no new list is made on each compose.
            /// </summary>
            private List<long> equipIds = new List<long>();

            public ShipEquipComposeData()
            {
            }
        }
    }
}
