/*
 * A popup that lists the player's stored hero equipment, shows details for one selected item, and
 * offers install, decompose, enchant, lock and share actions. It lists either every stored item,
 * or the candidates for one hero slot when Data carries a positive heroId and partId. OnLoad binds
 * the prefab nodes, and OnShown rebuilds the paired mEquipList and mEquipDic, picks an initial
 * selection and calls RefreshAll. Buttons send requests through HeroMeta, and the outcomes come
 * back as events that reload the data and redraw. RefreshWarehouseData must run before any
 * refresh, because list cells are read by index and details are read by id.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UI
{
    /// <summary>
    /// Every node path that OnAutoLoad resolves is relative to the prefab named in GOPath, so
    /// renaming or moving nodes in that prefab breaks those lookups.
    /// </summary>
    [UIDescribe(GOPath = "Assets/Res/UI/Prefab/Role/UIHeroEquipWareHousePop.prefab", Layer = nameof(UILayer.Window))]
    [Identifier(-1980241476)]
    public class UIHeroEquipWareHousePop : UIBase<UIHeroEquipWareHousePopData>
    {
        /// <summary>
        /// The mGo and text/image fields are bound once in OnAutoLoad; each mBtn field receives,
        /// through the out parameter of UIHelper.AddListener, the object whose pointer-down event
        /// it wires.
        /// </summary>
        protected GameObject mGoEquip;
        protected GameObject mGoMaxLevelPreviewBtn;
        protected GameObject mGoUIHeroEquipAttribute;
        protected GameObject mGoWarehouseTitle;
        protected GameObject mGoInstallModal;
        protected GameObject mGoDecomposeModal;
        protected GameObject mGoBaseInfo;
        protected GameObject mGoInformation;
        protected GameObject mGoHeroEquipTemplate;
        protected GameObject mGoLockBtn;
        protected GameObject mGoInfoArea;
        protected GameObject mGoEmptyTXT;
        protected GameObject mGoEnchantment;
        protected GameObject mGoSeasonReupRoot;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextName;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextLevel;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextInstalledDesc;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageHeroIcon;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextReputation;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectLoop;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextWarehouseTitleType;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageWarehouseTitlePartType;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextCapacityTxt;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageEnchantmentIcon;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextEnchantmentDesc;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextEnchantmentLv;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextSeasonReputation;
        protected GameObject mBtnTips;
        protected GameObject mBtnReturn;
        protected GameObject mBtnUIInstallBtn;
        protected GameObject mBtnUIGetOff;
        protected GameObject mBtnUIFastChoose;
        protected GameObject mBtnUIDecompose;
        protected GameObject mBtnUIGet;
        protected GameObject mBtnCapacityTips;
        protected GameObject mBtnBtnShare;
        protected GameObject mBtnEnchantment;
        protected GameObject mBtnBtnInfo;
        
        /// <summary>
        /// Resolves each node by its full path under the window root and registers the button
        /// handlers. The handlers fire on pointer down, not on click release.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoEquip = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/InfoArea/Information/BaseInfo/Equip");
            mGoMaxLevelPreviewBtn = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/InfoArea/Information/BaseInfo/MaxLevelPreviewBtn");
            mGoUIHeroEquipAttribute = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/InfoArea/Information/UIHeroEquipAttribute");
            mGoWarehouseTitle = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/WareHouse/WarehouseTitle");
            mGoInstallModal = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/WareHouse/Buttons/SlotOperation/Root/InstallModal");
            mGoDecomposeModal = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/WareHouse/Buttons/SlotOperation/DecomposeModal");
            mGoBaseInfo = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/InfoArea/Information/BaseInfo");
            mGoInformation = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/InfoArea/Information");
            mGoHeroEquipTemplate = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/WareHouse/Loop/View/Content/HeroEquipTemplate");
            mGoLockBtn = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/InfoArea/Information/BaseInfo/LockBtn");
            mGoInfoArea = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/InfoArea");
            mGoEmptyTXT = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/WareHouse/EmptyTXT");
            mGoEnchantment = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/InfoArea/Information/BaseInfo/Enchantment");
            mGoSeasonReupRoot = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/InfoArea/Information/BaseInfo/Reputation/SeasonReupRoot");
            mGARBEZOTextName = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/InfoArea/Information/BaseInfo/Name/Name");
            mGARBEZOTextLevel = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/InfoArea/Information/BaseInfo/Level/Level");
            mGARBEZOTextInstalledDesc = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/InfoArea/Information/BaseInfo/InstallState/State/InstalledDesc");
            mGARBEZOImageHeroIcon = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(base.GameObject, "Root/InfoArea/Information/BaseInfo/InstallState/State/HeroIcon");
            mGARBEZOTextReputation = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/InfoArea/Information/BaseInfo/Reputation/Reputation");
            mLoopVerticalScrollRectLoop = GARBEZO.GameObjectExtensions.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>(base.GameObject, "Root/WareHouse/Loop");
            mGARBEZOTextWarehouseTitleType = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/WareHouse/WarehouseTitle/WarehouseTitleType");
            mGARBEZOImageWarehouseTitlePartType = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(base.GameObject, "Root/WareHouse/WarehouseTitle/WarehouseTitlePartType");
            mGARBEZOTextCapacityTxt = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/WareHouse/Capacity/CapacityTxt");
            mGARBEZOImageEnchantmentIcon = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(base.GameObject, "Root/InfoArea/Information/BaseInfo/Enchantment/State/EnchantmentIcon");
            mGARBEZOTextEnchantmentDesc = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/InfoArea/Information/BaseInfo/Enchantment/State/EnchantmentDesc");
            mGARBEZOTextEnchantmentLv = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/InfoArea/Information/BaseInfo/Enchantment/State/EnchantmentLv");
            mGARBEZOTextSeasonReputation = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/InfoArea/Information/BaseInfo/Reputation/SeasonReupRoot/SeasonReputation");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Down, base.GameObject, "Root/InfoArea/Top/Tips", new UnityAction<GameObject, PointerEventData>(OnBtnTipsTrigger), out mBtnTips);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Down, base.GameObject, "Root/WareHouse/UITitle/Return", new UnityAction<GameObject, PointerEventData>(OnBtnReturnTrigger), out mBtnReturn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Down, base.GameObject, "Root/WareHouse/Buttons/SlotOperation/Root/InstallModal/UIInstallBtn ", new UnityAction<GameObject, PointerEventData>(OnBtnUIInstallBtnTrigger), out mBtnUIInstallBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Down, base.GameObject, "Root/WareHouse/Buttons/SlotOperation/Root/InstallModal/UIGetOff", new UnityAction<GameObject, PointerEventData>(OnBtnUIGetOffTrigger), out mBtnUIGetOff);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Down, base.GameObject, "Root/WareHouse/Buttons/SlotOperation/DecomposeModal/UIFastChoose", new UnityAction<GameObject, PointerEventData>(OnBtnUIFastChooseTrigger), out mBtnUIFastChoose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Down, base.GameObject, "Root/WareHouse/Buttons/SlotOperation/DecomposeModal/UIDecompose", new UnityAction<GameObject, PointerEventData>(OnBtnUIDecomposeTrigger), out mBtnUIDecompose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Down, base.GameObject, "Root/WareHouse/Buttons/SlotOperation/UIGet", new UnityAction<GameObject, PointerEventData>(OnBtnUIGetTrigger), out mBtnUIGet);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Down, base.GameObject, "Root/WareHouse/Capacity/CapacityTips", new UnityAction<GameObject, PointerEventData>(OnBtnCapacityTipsTrigger), out mBtnCapacityTips);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Down, base.GameObject, "Root/InfoArea/Information/BaseInfo/BtnShare", new UnityAction<GameObject, PointerEventData>(OnBtnBtnShareTrigger), out mBtnBtnShare);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Down, base.GameObject, "Root/WareHouse/Buttons/SlotOperation/Root/Enchantment", new UnityAction<GameObject, PointerEventData>(OnBtnEnchantmentTrigger), out mBtnEnchantment);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Down, base.GameObject, "Root/BtnInfo", new UnityAction<GameObject, PointerEventData>(OnBtnBtnInfoTrigger), out mBtnBtnInfo);
        }

        /// <summary>
        /// Data is optional; a null Data makes IsShowAllEquip true, so the window then lists all
        /// stored equipment.
        /// </summary>
        public override bool IsInputDataRequired => false;
        
        protected override void OnLoad()
        {
            // Must run first, because the wrappers built below take the GameObjects it resolves.
            OnAutoLoad();
            
            mEquipTemplate = new HeroEquipTemplate(mGoEquip);
            mUIHeroEquipAttribute = new UIHeroEquipAttribute(mGoUIHeroEquipAttribute);
            mMaxLevelPreviewBtn = new MaxLevelPreviewBtn(mGoMaxLevelPreviewBtn);
            mMaxLevelPreviewBtn.onSwitchPreview = OnSwitchPreview;
            // The same toggle widget type as the max-level preview is reused as the lock switch,
            // with NeedUISwitch turned off and its toggle routed to OnSwitchLockPreview.
            mLockBtn = new MaxLevelPreviewBtn(mGoLockBtn);
            mLockBtn.NeedUISwitch = false;
            mLockBtn.onSwitchPreview = OnSwitchLockPreview;
            
            // The loop scroll creates one HeroEquipTemplate per visible cell and calls
            // OnRefreshEquipItem with the cell's index into mEquipList.
            mHelper = LoopScrollFactory.Create<HeroEquipTemplate>(mLoopVerticalScrollRectLoop, mGoHeroEquipTemplate,
                OnRefreshEquipItem);
        }

        /// <summary>
        /// The initial selection is the item equipped on Data's hero and slot if there is one,
        /// otherwise the first item in sorted order, otherwise 0 for no selection; RefreshAll(true)
        /// then refills the list.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            
            // Passes false to the preview toggle, so each opening starts with the normal attribute
            // view rather than the max-level preview.
            mMaxLevelPreviewBtn.Refresh(false);
            // 刷新背包数据
            RefreshWarehouseData();

            // With no Data, the equipped-item lookup is skipped and selection falls through to the
            // list.
            HeroEquipData selectedEquipData = Data == null ? null : G.Player.GetMeta<HeroMeta>()
                .GetEquipDataByHeroPart(Data.heroId, Data.partId);
            if (selectedEquipData != null)
            {
                // 定位到已装备的装备
                mCurSelectEquipId = selectedEquipData.equipId;
            }
            else if (mEquipList.Count > 0)
            {
                // 定位到列表第一个装备
                mCurSelectEquipId = mEquipList[0].equipId;
            }
            else
            {
                // Zero means no selection; RefreshSelectInfo hides the info area whenever the
                // selected id has no entry in mEquipDic.
                mCurSelectEquipId = 0;
            }

            // Paired with the Clear and Hide in OnHidden, so the attribute widget is rebuilt on
            // each show.
            mUIHeroEquipAttribute.Show();
            RefreshAll(true);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mUIHeroEquipAttribute.Clear();
            mUIHeroEquipAttribute.Hide();
        }

        /// <summary>
        /// Only closes the pop when the item just put on is the selected one; the hero and slot
        /// arguments are not checked.
        /// </summary>
        private void OnHeroEquipPutOn(long equipId, long heroId, int partId)
        {
            if (equipId == mCurSelectEquipId)
            {
                CloseSelf();
            }
        }

        /// <summary>
        /// Repaints only when the changed item is the selected one: the lock toggle, plus that
        /// item's cell at its current index in mEquipList.
        /// </summary>
        private void HeroEquipLockUpdate(long equipId, bool isLock)
        {
            if (equipId == mCurSelectEquipId)
            {
                mLockBtn.Refresh(isLock);
                int selectedIndex = mEquipList.FindIndex(e => e.equipId == equipId);
                mHelper.Refresh(selectedIndex);
            }
        }

        /// <summary>
        /// Reloads the data after a decompose; if the selected item is gone from mEquipDic,
        /// selection falls back to the new first item, or to 0 when the list is empty.
        /// </summary>
        private void OnHeroEquipDecompose(List<long> obj)
        {
            RefreshWarehouseData();
            if (!mEquipDic.ContainsKey(mCurSelectEquipId))
            {
                mCurSelectEquipId = mEquipList.Count > 0 ? mEquipList[0].equipId : 0;
            }
            
            // Passes false so the existing cells are refreshed rather than refilled.
            RefreshAll(false);
        }

        /// <summary>
        /// Keeps the selected id but re-sorts, so the selected item can land at a different index;
        /// RefreshAll redraws every cell against the new order.
        /// </summary>
        private void OnHeroEquipEnchantLevelUp(long equipId, int lv)
        {
            // 强化后要排序
            RefreshWarehouseData();
            RefreshAll(false);
        }

        /// <summary>
        /// Each handler is registered with this as owner, which lets UnregisterEvent remove all
        /// four with a single UnregisterEvent(this) call.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, long, int>(TEventType.HeroEquipPutOn, OnHeroEquipPutOn, this);
            EventMgr.I.RegisterEvent<long, bool>(TEventType.HeroEquipLockUpdate, HeroEquipLockUpdate, this);
            EventMgr.I.RegisterEvent<List<long>>(TEventType.HeroEquipDecompose, OnHeroEquipDecompose, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.HeroEquipEnchantLevelUp, OnHeroEquipEnchantLevelUp, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// The order is list, slot title, buttons, then details. Only OnShown passes true to refill
        /// the list; event-driven updates refresh it in place.
        /// </summary>
        private void RefreshAll(bool refill = false)
        {
            RefreshList(refill);
            RefreshWarehousePartInfo();
            RefreshButtonVisible();
            RefreshSelectInfo();
        }

        /// <summary>
        /// 刷新选中装备属性
        /// </summary>
        private void RefreshSelectInfo()
        {
            // GetValueOrDefault yields null when the id is absent, which includes selection 0
            // unless an entry is keyed 0.
            var equipData = mEquipDic.GetValueOrDefault(mCurSelectEquipId);
            if (equipData == null)
            {
                mGoInfoArea.SetActive(false);
                return;
            }

            mLockBtn.Refresh(equipData.locked);
            mGoInfoArea.SetActive(true);
            // The max-level preview flag is passed to both the attribute panel and the base info;
            // OnSwitchPreview calls this method again when it flips.
            mUIHeroEquipAttribute.RefreshSelfEquip(equipData, true, mMaxLevelPreviewBtn.IsPreviewOn);
            UIHelper.RefreshHeroEquipBaseInfo(equipData,
                mGARBEZOTextName,
                mGARBEZOTextLevel,
                mGARBEZOTextReputation,
                mGARBEZOTextInstalledDesc,
                mGARBEZOImageHeroIcon,
                null,
                null,
                mMaxLevelPreviewBtn.IsPreviewOn);
            // Enchantment and season reputation views are driven from the config id and the
            // current enchant level.
            UIHelper.RefreshHeroEquipEnchantmentInfo(equipData.cfgId, equipData.enchantLevel, mGoEnchantment, mGARBEZOTextEnchantmentLv, mGARBEZOImageEnchantmentIcon, mGARBEZOTextEnchantmentDesc, mGoSeasonReupRoot, mGARBEZOTextSeasonReputation);
            mEquipTemplate.Refresh(equipData);
        }

        /// <summary>
        /// The dictionary is the source of truth: it is filled first, and the list is built from
        /// its values and then sorted. The list therefore holds the same items as the dictionary,
        /// with no duplicates, in display order.
        /// </summary>
        private void RefreshWarehouseData()
        {
            mEquipList.Clear();
            mEquipDic.Clear();
            var heroMeta = G.Player.GetMeta<HeroMeta>();

            // The property pattern is true only when Data is non-null with a positive heroId, so
            // together with the partId check this is the exact negation of IsShowAllEquip.
            if (Data is { heroId: > 0 } && Data.partId > 0)
            {
                // In slot mode, HeroMeta fills the dictionary with the candidates for that hero
                // and slot; for example, Data with heroId 12 and partId 3 fills only that slot's
                // candidates.
                heroMeta.FillEquipData(Data.heroId, Data.partId, mEquipDic);
            }
            else
            {
                // In show-all mode every stored pair is copied into this window's own dictionary,
                // so clearing mEquipDic later leaves StorageEquips untouched.
                foreach (KeyValuePair<long, HeroEquipData> pair in G.Player.GetMeta<HeroMeta>().StorageEquips)
                {
                    mEquipDic[pair.Key] = pair.Value;
                }
            }
            
            mEquipList.AddRange(mEquipDic.Values);
            // Enchant-only mode uses the enchant ordering (equipped first, then level); every
            // other mode uses CompareByHeroEquipData (unequipped first, then quality).
            if (Data != null && Data.isOnlyEnchant)
            {
                mEquipList.Sort(CompareByHeroEquipDataEnchant);
            }
            else
            {
                mEquipList.Sort(CompareByHeroEquipData);
            }
        }
        
        /// <summary>
        /// 比较两个装备数据
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static int CompareByHeroEquipData(HeroEquipData left, HeroEquipData right)
        {
            if (left == null || right == null)
                return 0;
            
            // 已穿戴的排在后面
            if (left.heroId <= 0 && right.heroId > 0)
                return -1;
            if (left.heroId > 0 && right.heroId <= 0)
                return 1;

            // 都是未穿戴或都是已穿戴的情况下
            if ((left.heroId <= 0 && right.heroId <= 0) || (left.heroId > 0 && right.heroId > 0))
            {
                CHeroEquipCfg leftCfg = CHeroEquip.I(left.cfgId);
                CHeroEquipCfg rightCfg = CHeroEquip.I(right.cfgId);

                if (leftCfg == null || rightCfg == null) return 0;

                // 先按品质排序
                if (leftCfg.Quality != rightCfg.Quality)
                    return rightCfg.Quality.CompareTo(leftCfg.Quality);

                // 相同品质就按士兵顺序，0排在最后
                if (leftCfg.Soldier != rightCfg.Soldier)
                {
                    if (leftCfg.Soldier == 0) return 1;
                    if (rightCfg.Soldier == 0) return -1;
                    return leftCfg.Soldier.CompareTo(rightCfg.Soldier);
                }

                // 按配置ID排序
                if (left.CfgID != right.CfgID)
                    return right.CfgID.CompareTo(left.CfgID);
                // 等级，等级从大到小
                if (left.normalLevel != right.normalLevel)
                    return right.normalLevel.CompareTo(left.normalLevel);
                // 按id排序
                return left.equipId.CompareTo(right.equipId);
            }

            return left.equipId.CompareTo(right.equipId);
        }

        /// <summary>
        /// The inverse grouping of CompareByHeroEquipData puts equipped items (heroId &gt; 0)
        /// first. Within a group it sorts by higher normalLevel, then higher Quality, then lower
        /// equipId. For example, an unequipped left against an equipped right returns 1.
        /// </summary>
        public static int CompareByHeroEquipDataEnchant(HeroEquipData left, HeroEquipData right)
        {
            if (left == null || right == null)
                return 0;
            
            // 已穿戴的排在前面
            if (left.heroId <= 0 && right.heroId > 0)
                return 1;
            if (left.heroId > 0 && right.heroId <= 0)
                return -1;

            // 都是未穿戴或都是已穿戴的情况下
            if ((left.heroId <= 0 && right.heroId <= 0) || (left.heroId > 0 && right.heroId > 0))
            {
                CHeroEquipCfg leftCfg = CHeroEquip.I(left.cfgId);
                CHeroEquipCfg rightCfg = CHeroEquip.I(right.cfgId);

                // A missing config for either side makes the pair compare equal, even when the
                // levels differ.
                if (leftCfg == null || rightCfg == null) return 0;

                // 先按等级排序
                if (left.normalLevel != right.normalLevel)
                    return right.normalLevel.CompareTo(left.normalLevel);
                
                // 再按品质排序
                if (leftCfg.Quality != rightCfg.Quality)
                    return rightCfg.Quality.CompareTo(leftCfg.Quality);

                // 按id排序
                return left.equipId.CompareTo(right.equipId);
            }

            return left.equipId.CompareTo(right.equipId);
        }
        
        /// <summary>
        /// 刷新备选列表
        /// </summary>
        private void RefreshList(bool refill = false)
        {
            mGoEmptyTXT.SetActive(mEquipList.Count == 0);
            mLoopVerticalScrollRectLoop.totalCount = mEquipList.Count;
            HeroMeta heroMeta = G.Player.GetMeta<HeroMeta>();
            // Both capacity numbers are formatted with thousands separators before being inserted
            // into the localized template.
            mGARBEZOTextCapacityTxt.text = LocalizationMgr.Format("Text_HeroEquipWareHousePop_WarehouseCapacity",
                UIHelper.ThreeDigitsCommaSeparated(heroMeta.Capacity),
                UIHelper.ThreeDigitsCommaSeparated(heroMeta.MaxCapacity));
            // 空列表屏蔽分解按钮
            UIHelper.SetEventEnabled(mBtnUIDecompose, mEquipList.Count != 0);
            mLoopVerticalScrollRectLoop.RefreshCells(refill);
        }

        /// <summary>
        /// 刷新单个列表项
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="index"></param>
        private void OnRefreshEquipItem(HeroEquipTemplate unit, int index)
        {
            // The index comes from the loop scroll and stays within 0 to totalCount minus 1, as
            // set by RefreshList.
            HeroEquipData equipData = mEquipList[index];
            unit.RefreshWarehouse(equipData, true);
            unit.SetSelected(equipData.equipId == mCurSelectEquipId);
            // The click handler is reassigned on every refresh because cells are reused for
            // different items.
            unit.onClick = OnClickEquip;
        }

        /// <summary>
        /// 刷新部位信息
        /// </summary>
        private void RefreshWarehousePartInfo()
        {
            if (IsShowAllEquip)
            {
                mGARBEZOTextWarehouseTitleType.gameObject.SetActive(false);
                mGARBEZOImageWarehouseTitlePartType.gameObject.SetActive(false);
                return;
            }

            mGARBEZOTextWarehouseTitleType.gameObject.SetActive(true);
            mGARBEZOImageWarehouseTitlePartType.gameObject.SetActive(true);
            var cfg = CHeroEquipSlot.I(Data.partId);
            mGARBEZOTextWarehouseTitleType.text = LocalizationMgr.Format("Text_HeroEquipWareHousePop_WarehouseTypeTitle",
                LocalizationMgr.Get(cfg.SlotName));
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageWarehouseTitlePartType,
                UIHelper.GetHeroEquipPartTypeNormalDk(Data.partId));
        }

        /// <summary>
        /// 按钮按需显示
        /// </summary>
        private void RefreshButtonVisible()
        {
            bool isShowAllEquip = IsShowAllEquip;
            mGoDecomposeModal.SetActive(isShowAllEquip && Data?.isOnlyEnchant != true);
            // When isShowAllEquip is true the && short-circuits, so Data, which may then be null,
            // is not dereferenced here or on the next line.
            mGoInstallModal.SetActive(!isShowAllEquip && !Data.isOnlyEnchant);
            if (!isShowAllEquip && !Data.isOnlyEnchant)
            {
                // In slot mode the take-off button is always hidden, and install shows only when
                // something is selected.
                mBtnUIGetOff.SetActive(false);
                mBtnUIInstallBtn.SetActive(mCurSelectEquipId > 0 && !Data.isOnlyEnchant);
            }

            int seasonCfgId = G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID;
            // With a null Data, both conditional accesses compare as false. So with no Data the
            // enchant and info buttons are hidden and only the decompose group shows.
            mBtnEnchantment.SetActive(seasonCfgId > 0 && (Data?.isOnlyEnchant == true || Data?.heroId > 0));
            // The red point is keyed by the selected id, so it follows the selection on each
            // refresh.
            mBtnEnchantment.AddRedPoint(Red.RedPointType.HeroEquipEnchant, mCurSelectEquipId);
            mBtnBtnInfo.SetActive(Data?.isOnlyEnchant == true);
        }

        #region Btn

        /// <summary>
        /// 点击问号按钮
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        private void OnBtnTipsTrigger(GameObject go, PointerEventData data)
        {
        }

        /// <summary>
        /// 点击返回按钮
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// 点击装备按钮
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        private void OnBtnUIInstallBtnTrigger(GameObject go, PointerEventData data)
        {
            // Selection 0 means nothing is selected, so no request is sent.
            if (mCurSelectEquipId <= 0)
            {
                return;   
            }
            
            //传入装备ID
            int Err = G.Player.GetMeta<HeroMeta>().PutOnHeroEquipReq(mCurSelectEquipId, Data.heroId, Data.partId);
            UIHelper.CheckErrorCode(Err);
        }

        /// <summary>
        /// 点击卸载按钮
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        private void OnBtnUIGetOffTrigger(GameObject go, PointerEventData data)
        {
            if (mCurSelectEquipId <= 0)
            {
                return;
            }
            
            //传入装备ID
            int Err = G.Player.GetMeta<HeroMeta>().TakeOffHeroEquipReq(mCurSelectEquipId, Data.heroId, Data.partId);
            UIHelper.CheckErrorCode(Err);
        }

        /// <summary>
        /// 点击快速选择按钮
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        private void OnBtnUIFastChooseTrigger(GameObject go, PointerEventData data)
        {
            // Opens the bulk-selection pop without data; any resulting decompose comes back
            // through HeroEquipDecompose.
            WndMgr.Show<UIHeroEquipDecomposeSizerPop>();
        }

        /// <summary>
        /// 点击分解按钮
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        private void OnBtnUIDecomposeTrigger(GameObject go, PointerEventData data)
        {

            if (mCurSelectEquipId <= 0)
            {
                return;
            }
            // Sends only the selected id for decomposition; the list is updated later by
            // OnHeroEquipDecompose, not here.
            WndMgr.Show<UIHeroEquipDecomposePop>(new UIHeroEquipDecomposePopData
            {
                equipIds = new List<long>
                {
                    mCurSelectEquipId
                }
            });
        }

        /// <summary>
        /// 点击容量问号
        /// </summary>
        /// <param name="arg0"></param>
        /// <param name="arg1"></param>
        private void OnBtnCapacityTipsTrigger(GameObject arg0, PointerEventData arg1)
        {
            // The tip is anchored to the pressed object's RectTransform, with the arrow pointing
            // down.
            WndMgr.Show<UIBubbleTip>(new BubbleTipData
            {
                desc = LocalizationMgr.Get("Text_HeroEquipWareHousePop_WarehouseCapacityTips"),
                arrowDir = ArrowDir.Down,
                rectTransform = arg0.transform as RectTransform
            });
        }

        /// <summary>
        /// 点击切换装备
        /// </summary>
        private void OnClickEquip(HeroEquipTemplate unit)
        {
            // Goes through the CurSelectEquipId setter, not the field, so the old and new cells
            // and the button and detail panels are repainted.
            CurSelectEquipId = unit.mIDVal.ID;
        }

        /// <summary>
        /// 属性预览切换
        /// </summary>
        private void OnSwitchPreview(bool obj)
        {
            // Only the detail panel depends on the preview flag, so the list is not touched.
            RefreshSelectInfo();
        }
        /// <summary>
        /// 解锁设置
        /// </summary>
        /// <param name="unLock"></param>
        private void OnSwitchLockPreview(bool unLock)
        {
            // The target state is taken from the toggle's IsPreviewOn, not from the unLock
            // argument. A request is sent only when that state differs from equipData.locked; the
            // confirmed state returns through HeroEquipLockUpdate.
            if (mCurSelectEquipId <= 0) return;

            var equipData = mEquipDic.GetValueOrDefault(mCurSelectEquipId);
            if (equipData == null)
            {
                return;
            }

            //  符合条件就取反 预览开启说明是开，反之亦然
            var newLockState = !mLockBtn.IsPreviewOn;

            //  锁定状态未变就什么也不用做了
            if (equipData.locked == newLockState)
            {
                return;
            }

            //传入装备ID
            var Err = G.Player.GetMeta<HeroMeta>().SetHeroEquipUnlockReq(mCurSelectEquipId, newLockState);
            UIHelper.CheckErrorCode(Err);
        }

        /// <summary>
        /// 点击获取按钮
        /// </summary>
        /// <param name="arg0"></param>
        /// <param name="arg1"></param>
        private void OnBtnUIGetTrigger(GameObject arg0, PointerEventData arg1)
        {
            UIHelper.ShowItemObtain(165999);
        }

        /// <summary>
        /// 点击分享按钮
        /// </summary>
        /// <param name="go"></param>
        /// <param name="data"></param>
        private void OnBtnBtnShareTrigger(GameObject go, PointerEventData data)
        {
            // Passes whatever GetValueOrDefault returns for the current id.
            UIHelper.ShareHeroEquipInfoToChat(mEquipDic.GetValueOrDefault(mCurSelectEquipId));
        }
        
        /// <summary>
        /// 点击强化按钮
        /// </summary>
        /// <param name="arg0"></param>
        /// <param name="arg1"></param>
        private void OnBtnEnchantmentTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Checks in order: a selection exists, the item is in this window's data, and its
            // config exists. Any failure returns without feedback.
            if (mCurSelectEquipId <= 0)
            {
                return;
            }
            
            var equipData = mEquipDic.GetValueOrDefault(mCurSelectEquipId);
            if (equipData == null)
            {
                return;
            }
            
            var cfg = CHeroEquip.I(equipData.cfgId);
            if (cfg == null)
            {
                return;
            }
            
            // 屏蔽特殊品质装备的强化系统
            if (!HeroUtils.HeroEquipCanEnchantmentUpgrade(cfg.ID))
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeHeroEquipEnchantSpecialQuality);
                return;
            }
            // The upgrade pop receives only the id; level changes come back through
            // HeroEquipEnchantLevelUp, which re-sorts and redraws.
            WndMgr.Show<UIHeroEquipEnchantmentUpgradePop>(new UIHeroEquipEnchantmentUpgradePopData
            {
                equipId = mCurSelectEquipId
            });
        }

        private void OnBtnBtnInfoTrigger(GameObject arg0, PointerEventData arg1)
        {
            UIHelper.ShowRuleTips(30004);
        }

        #endregion

        #region View

        private HeroEquipTemplate mEquipTemplate;
        private UIHeroEquipAttribute mUIHeroEquipAttribute;
        private MaxLevelPreviewBtn mMaxLevelPreviewBtn;
        private MaxLevelPreviewBtn mLockBtn;
        /// <summary>
        /// Kept in step by RefreshWarehouseData: the list gives cell order by index, and the
        /// dictionary gives lookup by id. The same item objects are in both.
        /// </summary>
        private List<HeroEquipData> mEquipList = new List<HeroEquipData>();
        private Dictionary<long, HeroEquipData> mEquipDic = new Dictionary<long, HeroEquipData>();

        #endregion

        /// <summary>
        /// Zero means no selection. OnShown and OnHeroEquipDecompose write this field directly,
        /// bypassing the setter, and rely on their following RefreshAll to repaint.
        /// </summary>
        private long mCurSelectEquipId;

        /// <summary>
        /// 当前选中装备
        /// </summary>
        private long CurSelectEquipId
        {
            get => mCurSelectEquipId;
            set
            {
                if (mCurSelectEquipId != value)
                {
                    long lastId = mCurSelectEquipId;
                    mCurSelectEquipId = value;
                    if (mCurSelectEquipId > 0)
                    {
                        int lastIndex = mEquipList.FindIndex(e => e.equipId == lastId);
                        mHelper.Refresh(lastIndex);
                    }

                    if (value > 0)
                    {
                        int selectedIndex = mEquipList.FindIndex(e => e.equipId == value);
                        mHelper.Refresh(selectedIndex);
                    }
                }

                RefreshButtonVisible();
                RefreshSelectInfo();
            }
        }
        
        /// <summary>
        /// For example, heroId 7 with partId 0 counts as show-all, so every stored item is listed
        /// and the slot title is hidden.
        /// </summary>
        private bool IsShowAllEquip => Data == null || Data.heroId <= 0 || Data.partId <= 0;
        /// <summary>
        /// Created in OnLoad; Refresh(index) redraws the cell for a single list index, which is
        /// used for selection and lock changes.
        /// </summary>
        private LoopScrollHelper mHelper;
    }
}
