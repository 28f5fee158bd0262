/*
 * Drives the warehouse window, which has two views on one panel: a tabbed list of stored items and
 * a picker for quality-up candidates. OnAutoLoad binds the prefab objects, OnLoad wires the tabs
 * and two loop scrolls, and OnShown opens the warehouse view on the requested or current tab. Both
 * scrolls render from the shared mItemDatas list, which RefreshContent or RefreshQualityUpView
 * rebuilds from StorageMeta. Storage, chest, resource and lock events then rebuild whichever view
 * is active. mView records the active view, and the sort order, pending selection and quality-up
 * source item are kept in fields between refreshes.
 */
using System;
using System.Collections.Generic;
using alteria;
using DG.Tweening;
using GameCommon;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UI;
using GameCommon.Const;
using GameCommon.Cfg;

namespace UI
{
    [Identifier(-411643613)]
    [UIDescribe("Assets/Res/UI/Prefab/Warehouse/UIWarehouse.prefab", "Window", UILabel.Window)]
    public class UIWarehouse : UIBase<UIWarehouseData>
    {
        #region 组件获取
        protected GameObject mGoCap;
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoFloatDesc;
        protected GameObject mGoWarehouse;
        protected GameObject mGoQualityUp;
        protected GameObject mGoUIItemTemplateQualityUp;
        protected GameObject mGoBtnOverall;

        protected GARBEZOText mGARBEZOTextCap;
        protected TabGroupController mgroupControllerTabs;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectPages;
        protected LoopVerticalScrollRect mLoopScrollQualityUp;
        protected GARBEZOText mOrderText;

        protected GameObject mBtnbtn_close;
        protected GameObject mBtnBtnInfo;
        protected GameObject mBtnTipDesc;
        protected GameObject mBtnQualityUpClose;
        protected GameObject mBtnOverall;
        protected GameObject mBtnBtnOrder;
        /// <summary>
        /// Finds each widget by its full path under the window root. Each AddListener call also
        /// hands back the object at that path as an out parameter, which is how the button fields
        /// are set.
        /// </summary>
        void OnAutoLoad()
        {
            mGoCap = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Wearhouse/Top/Cap");
            mGoUIItemTemplate = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Wearhouse/Pages/View/Content/UIWarehouseItemTemplate");
            mGoFloatDesc = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Wearhouse/Top/Cap/btninfo/TipDesc/FloatDesc");
            mGoWarehouse = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Wearhouse");
            mGoQualityUp = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/QualityUp");
            mGoUIItemTemplateQualityUp = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/QualityUp/Pages/View/Content/UIWarehouseItemTemplate");
            mGoBtnOverall = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Wearhouse/Top/btn_overall");
            mGARBEZOTextCap = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>( GameObject, "Root/Animation/Wearhouse/Top/Cap");
            mgroupControllerTabs = GARBEZO.GameObjectExtensions.GetComponent<TabGroupController>( GameObject, "Root/Animation/Wearhouse/Tabs");
            mLoopVerticalScrollRectPages = GARBEZO.GameObjectExtensions.GetComponent<LoopVerticalScrollRect>( GameObject, "Root/Animation/Wearhouse/Pages");
            mLoopScrollQualityUp = GARBEZO.GameObjectExtensions.GetComponent<LoopVerticalScrollRect>( GameObject, "Root/Animation/QualityUp/Pages");
            mOrderText = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject, "Root/Animation/Wearhouse/BtnOrder/txt");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Wearhouse/Top/btn_close", OnBtnbtn_closeTrigger, out this.mBtnbtn_close);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Wearhouse/Top/Cap/btninfo", OnBtnBtnInfoTrigger, out this.mBtnBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Wearhouse/Top/Cap/btninfo/TipDesc", OnBtnTipDescTrigger, out this.mBtnTipDesc);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/QualityUp/Top/btn_close", OnBtnQualityUpCloseTrigger, out this.mBtnQualityUpClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Wearhouse/Top/btn_overall", OnBtnOverallTrigger, out this.mBtnOverall);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Wearhouse/BtnOrder", OnBtnBtnOrderTrigger, out this.mBtnBtnOrder);
        }



        #endregion
        public override bool IsInputDataRequired => false;
        /// <summary>
        /// OnAutoLoad must run first, because the tab controller and both scroll rects used below
        /// are only assigned there.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            mgroupControllerTabs.AddInitItemEvent(InitTagBarFunc);
            mgroupControllerTabs.AddAnyButtonClickEvent(OnClickMainTab);

            // Each loop scroll reuses its template object, and the factory calls back with a cell
            // and an index to fill that cell.
            LoopScrollFactory.Create<UIWarehouseItemTemplate>(mLoopVerticalScrollRectPages, mGoUIItemTemplate, RefreshEvent);
            LoopScrollFactory.Create<UIWarehouseItemTemplate>(mLoopScrollQualityUp, mGoUIItemTemplateQualityUp, RefreshEventQualityUp);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mBtnTipDesc.gameObject.SetActive(false);
            // Resetting mView to 0 makes the next ChangeView(1) take effect even if the window was
            // last closed in the warehouse view, because ChangeView returns early when the view is
            // unchanged.
            mView = 0;
            mSelectItemCfgID = Data.selectItemCfgID;
            ChangeView(1);
            // A positive selectType is mapped to its tab position in STORAGE_PAGE_TYPES. If that
            // type is not in the list, no tab is switched here.
            if (Data.selectType > 0)
            {
                var ind = StorageConst.STORAGE_PAGE_TYPES.IndexOf(Data.selectType);
                if (ind >= 0)
                {
                    mgroupControllerTabs.SwitchTab(ind, true);
                }
            }
            else
            {
                mgroupControllerTabs.SwitchTab(mgroupControllerTabs.ActivaIndexGet(), true);
            }
        }

        /// <summary>
        /// EventMgr registrations are keyed by this window, so UnregisterEvent removes them all at
        /// once. The static onClickAny listener has to be removed separately.
        /// </summary>
        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnOpenChest, OnOpenChest, this);
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<long, bool>(TEventType.OnItemUnlockChanged, OnItemUnlockChanged, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnShowViewQualityUp, OnShowViewQualityUp, this);
            EventTriggerListener.onClickAny.AddListener(OnClickAny);
        }
        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
            EventTriggerListener.onClickAny.RemoveListener(OnClickAny);

        }

        /// <summary>
        /// The set of changed config IDs is not used. The active view is rebuilt as a whole,
        /// keeping the scroll position.
        /// </summary>
        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            if(mView == 2)
            {
                RefreshQualityUpView();
            }
            else
            {
                RefreshContent(false);
            }
        }

        /// <summary>
        /// Only the chest page (type 4) is rebuilt, and it is refilled, because its fake entries
        /// depend on which chests have been opened.
        /// </summary>
        private void OnOpenChest(int obj)
        {
            var typeType = StorageConst.STORAGE_PAGE_TYPES[mgroupControllerTabs.ActivaIndexGet()];
            if (typeType == 4)
            {
                RefreshContent(true);
            }
        }

        /// <summary>
        /// Only the chest page is rebuilt, because its entries also depend on how many of each
        /// chest key the player holds. A negative tab index means no tab is active, so nothing is
        /// done.
        /// </summary>
        private void OnResChanged(int arg1, long arg2, string arg3)
        {
            var ind = mgroupControllerTabs.ActivaIndexGet();
            if (ind < 0) { return; }
            var typeType = StorageConst.STORAGE_PAGE_TYPES[ind];
            if (typeType == 4)
            {
                RefreshContent(false);
            }
        }

        private void OnItemUnlockChanged(long itemID, bool locked)
        {
            if(mView == 2)
            {
                OnItemUnlockChangedQualityUp(itemID, locked);
            }
            else
            {
                OnItemUnlockChangedWarehouse(itemID, locked);
            }
        }

        /// <summary>
        /// Refreshes only when the item's storage type, mapped from its config Type, matches the
        /// page type of the active tab. An unknown item ID yields a null config and is ignored.
        /// </summary>
        private void OnItemUnlockChangedWarehouse(long itemID, bool locked)
        {
            var ind = mgroupControllerTabs.ActivaIndexGet();
            if (ind < 0) { return; }
            var item = UIHelper.GetItemCfgByID(itemID);
            if (item == null) { return; }
            if (StorageConst.STORAGE_PAGE_TYPES[ind] == StorageConst.ItemType2StorageType(item.Type))
            {
                RefreshContent(false);
            }

        }
        private void OnItemUnlockChangedQualityUp(long itemID, bool locked)
        {
            RefreshQualityUpView();
        }
        /// <summary>
        /// ID of the item whose quality-up candidates are listed in view 2. It is sent as
        /// CostItemID when a candidate is picked.
        /// </summary>
        private long mSelectItemID;
        private void OnShowViewQualityUp(long itemID)
        {
            mSelectItemID = itemID;
            ChangeView(2);
        }

        /// <summary>
        /// Active view: 0 means none (set on show), 1 is the warehouse list and 2 is the quality-up
        /// picker.
        /// </summary>
        private int mView;
        /// <summary>
        /// Switching views toggles the two panel roots and rebuilds view 2's list with a refill.
        /// Any value other than 1 or 2 is stored but leaves the panels as they are.
        /// </summary>
        private void ChangeView(int view)
        {
            if(mView == view) { return; }

            mView = view;
            switch (view)
            {
                case 1:
                    mGoWarehouse.SetActive(true);
                    mGoQualityUp.SetActive(false);
                    RefreshWarehouseView();
                    break;
                case 2:
                    mGoWarehouse.SetActive(false);
                    mGoQualityUp.SetActive(true);
                    RefreshQualityUpView(true);
                    break;
            }
        }

        private void RefreshWarehouseView()
        {

        }
        /// <summary>
        /// Overwrites the shared mItemDatas with the candidates for the selected item's config ID.
        /// The candidate dictionary's values are copied in the order the dictionary enumerates
        /// them, with no sorting.
        /// </summary>
        private void RefreshQualityUpView(bool refill = false)
        {
            int cfgID = ItemUtils.GetItemCfgID(mSelectItemID);
            Dictionary<long, ItemData> itemDatas = G.Player.GetMeta<StorageMeta>().GetCanQualityUpItems(1, cfgID);
            mItemDatas.Clear();
            mItemDatas.AddRange(itemDatas.Values);
            this.mLoopScrollQualityUp.totalCount = mItemDatas.Count;
            this.mLoopScrollQualityUp.RefreshCells(refill);
        }
        /// <summary>
        /// Attaches a count-mode red point for the tab's storage type to its Normal child. A tab
        /// without that child gets no red point.
        /// </summary>
        private void InitTagBarFunc(int index, GameObject obj)
        {
            var storageType = StorageConst.STORAGE_PAGE_TYPES[index];
            GameObject goNormal = obj.FindByFullPath("Normal");
            if (goNormal == null)
            {
                return;
            }
            goNormal.AddRedPoint(RedPointType.Warehouse, storageType, RedPointMode.Count, true);
        }

        /// <summary>
        /// Shared backing list for both loop scrolls. Cells index into it, so totalCount must be
        /// set to its Count before each RefreshCells.
        /// </summary>
        private List<ItemData> mItemDatas = new List<ItemData>();
        /// <summary>
        /// Config ID to scroll to once it appears in the list. It is cleared only after a match is
        /// found, so an item missing from the current tab is retried on later refreshes.
        /// </summary>
        private int mSelectItemCfgID;
        private void RefreshEvent(UIWarehouseItemTemplate unit,int index)
        {
            unit.ShowList(mItemDatas, index);
        }

        private void RefreshEventQualityUp(UIWarehouseItemTemplate unit, int index)
        {
            unit.ShowList(mItemDatas, index);
            unit.SetClickEvent(OnSelectQualityUpItem);
        }
        /// <summary>
        /// Sort order for the list. Only page type 1 keeps a user-chosen order, and every other
        /// page resets it to OrderTypeCfgOrder on each refresh.
        /// </summary>
        private OrderType mOrderType;
        private void OnSelectQualityUpItem(ItemUnitView itemUnitView)
        {
            // Opens the upgrade window with the source item as the cost and the clicked cell's
            // item as the one to upgrade. It is wrapped in a delegate so that it can run
            // immediately or as the confirm callback.
            Action openUI = () =>
            {
                WndMgr.Show<UIGoodsQualityUpdate>(new UIGoodsQualityUpdateData()
                {
                    CostItemID = this.mSelectItemID,
                    UpItemID = itemUnitView.tempIDValView.ID

                });
            };
            ItemData itemData = G.Player.GetMeta<StorageMeta>().GetItemDataByID(itemUnitView.tempIDValView.ID);
            if (itemData != null && itemData.locked)
            {//锁定的道具先询问能否放入合成
                WndMgr.Show<UICostItem>(new UICostItemData()
                {
                    onConfirm = openUI,
                    costItems = { [itemUnitView.tempIDValView.ID] = UIHelper.TipsItemType.Locked }
                });
            }
            else
            {
                openUI();
            }


        }

        private void OnClickMainTab(int obj)
        {
            RefreshContent(true);
        }
        /// <summary>
        /// Rebuilds the warehouse list for the active tab. It marks that page's red point as read,
        /// shows the capacity line only on page type 1, fills mItemDatas from storage, adds fake
        /// chest entries on type 4, sorts, updates the order label and shows the overall button
        /// only on type 5. bRefill is passed to RefreshCells: true on tab clicks, false for
        /// in-place updates.
        /// </summary>
        private void RefreshContent(bool bRefill = true)
        {
            if(mgroupControllerTabs.ActivaIndexGet() < 0) { return; }
            var typeType = StorageConst.STORAGE_PAGE_TYPES[mgroupControllerTabs.ActivaIndexGet()];
            Singleton<RedPointManager>.Instance.Read(RedPointType.Warehouse, typeType);
            var storageMeta = G.Player.GetMeta<StorageMeta>();
            (int maxNum, int usedNum) = storageMeta.GetStorageCapacityInfo(typeType);
            mGoCap.SetActive(false);
            if (typeType == 1)
            {
                mGoCap.SetActive(true);
                // For example, 12 used out of a maximum of 50 gives "12/50", which is inserted
                // into the localized cap title.
                mGARBEZOTextCap.text = LocalizationMgr.Format("Text_title_cap_limit", string.Format("{0}/{1}", usedNum, maxNum));
            }
            else
            {
                mOrderType = OrderType.OrderTypeCfgOrder;
            }
            Dictionary<long, ItemData> itemDatas = storageMeta.GetStorageItems(typeType);
            mItemDatas.Clear();
            mItemDatas.AddRange(itemDatas.Values);
            switch (typeType)
            {
                case 1:
                    mGoCap.SetActive(true);
                    mGARBEZOTextCap.text = LocalizationMgr.Format("Text_title_cap_limit", string.Format("{0}/{1}", usedNum, maxNum));
                    break;
                case 4:
                    // Must run after storage items are copied in, because it skips chests whose
                    // config ID is already in the list.
                    AddFakeChestItemData();
                    mOrderType = OrderType.OrderTypeCfgOrder;
                    break;
                default:
                    mOrderType = OrderType.OrderTypeCfgOrder;
                    break;
            }
            SortItemData();
            RefreshOrderText();
            mGoBtnOverall.SetActive(typeType == 5);
            int num = mItemDatas.Count;
            this.mLoopVerticalScrollRectPages.totalCount = num;
            // The whole list is refreshed first, then the overload taking an index is called to
            // bring the pending item into view.
            this.mLoopVerticalScrollRectPages.RefreshCells(bRefill);
            if (mSelectItemCfgID > 0)
            {
                var ind  = mItemDatas.FindIndex(item => item.cfgID == mSelectItemCfgID);
                if(ind >= 0)
                {
                    this.mLoopVerticalScrollRectPages.RefreshCells(ind);
                    mSelectItemCfgID = 0;
                }
            }
        }

        /// <summary>
        /// The order must be set before sorting. Any OrderType without its own case falls back to
        /// config order.
        /// </summary>
        private void SortItemData()
        {
            switch (mOrderType)
            {
                case OrderType.OrderTypeCfgOrder:
                    mItemDatas.Sort(UIHelper.CompareByOrder); break;
                case OrderType.OrderTypeQuality:
                    mItemDatas.Sort(UIHelper.CompareByQuality); break;
                case OrderType.OrderTypeValue:
                    mItemDatas.Sort(UIHelper.CompareByValue); break;
                case OrderType.OrderTypeNum:
                    mItemDatas.Sort(UIHelper.CompareByNum); break;
                default:
                    mItemDatas.Sort(UIHelper.CompareByOrder);
                    break;
            }
        }
        /// <summary>
        /// The order button and its label are shown only on page type 1, the only page where the
        /// order can be cycled. The label's title takes the localized name of the current order.
        /// </summary>
        private void RefreshOrderText()
        {
            int typeType = StorageConst.STORAGE_PAGE_TYPES[mgroupControllerTabs.ActivaIndexGet()];
            mBtnBtnOrder.SetActive(typeType == 1);
            if (typeType == 1)
            {
                switch (mOrderType)
                {
                    case OrderType.OrderTypeCfgOrder:
                        mOrderText.text = LocalizationMgr.Format("Text_Warehouse_Order_Title", LocalizationMgr.Get("Text_Warehouse_Order_1"));
                        break;
                    case OrderType.OrderTypeQuality:
                        mOrderText.text = LocalizationMgr.Format("Text_Warehouse_Order_Title", LocalizationMgr.Get("Text_Warehouse_Order_2"));
                        break;
                    case OrderType.OrderTypeValue:
                        mOrderText.text = LocalizationMgr.Format("Text_Warehouse_Order_Title", LocalizationMgr.Get("Text_Warehouse_Order_3"));
                        break;
                    case OrderType.OrderTypeNum:
                        mOrderText.text = LocalizationMgr.Format("Text_Warehouse_Order_Title", LocalizationMgr.Get("Text_Warehouse_Order_4"));
                        break;
                    default:
                        mOrderText.text = LocalizationMgr.Format("Text_Warehouse_Order_Title", LocalizationMgr.Get("Text_Warehouse_Order_1"));
                        break;
                }
            }
        }

        /// <summary>
        /// Adds an entry with itemNum 0 for each configured chest that is not already in storage
        /// but has either been opened or has at least one matching key in storage. The item ID is
        /// built from the chest config ID with 0 as the second argument. This lets such chests
        /// still appear on the chest page.
        /// </summary>
        private void AddFakeChestItemData()
        {
            var chestMeta = G.Player.GetMeta<ChestMeta>();
            var chestIDsOpened = new List<int>();
            chestMeta.GetAllOpenedChestIDs(chestIDsOpened);

            var itemCfgIDs = new List<int>();
            foreach(var item in mItemDatas)
            {
                itemCfgIDs.Add(item.cfgID);
            }
            var storageMeta = G.Player.GetMeta<StorageMeta>();
            foreach (var chestCfgID in CChest.Instance.AllChestIDs)
            {
                if (itemCfgIDs.Contains(chestCfgID)) { continue; }
                if (chestIDsOpened.Contains(chestCfgID) || storageMeta.GetItemNum(CChest.I(chestCfgID).KeyID, ItemQualityType.White, true) > 0)
                {
                    var itemData = new ItemData()
                    {
                        ID = ItemUtils.NewItemID(chestCfgID, 0),
                        cfgID = chestCfgID,
                        itemNum = 0
                    };
                    mItemDatas.Add(itemData);
                }
            }
        }

        protected override void OnHidden()
        {
            base.OnHidden();

        }

        protected override void OnDestroyed()
        {

        }

        /// <summary>
        /// Any click on an object whose name differs from the info button's hides the tip. Clicks
        /// on the info button itself leave the tip to that button's own handler.
        /// </summary>
        private void OnClickAny(GameObject go, PointerEventData data)
        {
            if (this.mBtnBtnInfo.name != go.name)
            {
                this.mBtnTipDesc.gameObject.SetActive(false);
            }
        }

        private void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            this.mBtnTipDesc.gameObject.SetActive(true);
        }

        /// <summary>
        /// Clicking the tip toggles it, so an open tip closes when it is clicked.
        /// </summary>
        private void OnBtnTipDescTrigger(GameObject go, PointerEventData data)
        {
            this.mBtnTipDesc.gameObject.SetActive(!this.mBtnTipDesc.gameObject.activeSelf);
        }

        private void OnBtnbtn_closeTrigger(GameObject go, PointerEventData data)
        {
            this.CloseSelf();
        }

        /// <summary>
        /// Returns to the warehouse view instead of closing the window.
        /// </summary>
        private void OnBtnQualityUpCloseTrigger(GameObject go, PointerEventData data)
        {
            ChangeView(1);
        }

        private void OnBtnOverallTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIItemOverall>();
        }

        /// <summary>
        /// Advances to the next OrderType by adding one to its integer value and wraps from
        /// OrderTypeNum back to OrderTypeCfgOrder. This assumes that the values in between are
        /// consecutive. The list is then rebuilt in place without resetting the scroll.
        /// </summary>
        private void OnBtnBtnOrderTrigger(GameObject arg0, PointerEventData arg1)
        {
            if(mOrderType == OrderType.OrderTypeNum)
            {
                mOrderType = OrderType.OrderTypeCfgOrder;
            }
            else
            {
                mOrderType = (OrderType)((int)mOrderType + 1);
            }
            RefreshContent(false);
        }
    }
}
