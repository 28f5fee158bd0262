/*
 * Lets the player choose one stored item as a discount item. On show, it gathers the player's
 * stored items for each config id in the window data and sorts them by the first use parameter of
 * each item's config. It then feeds them to a looping vertical list of UIItemSelectUnit cells. The
 * selection travels through the UpdateSelectDiscountItem event: a cell click fires it, the window
 * keeps its own copy of the chosen id, and each cell turns its check icon on or off. Confirm fires
 * DiscountItemUpdate with the window's copy and closes; an empty list shows the empty text in
 * place of the scroll view.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameEvent;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Logic;
using UI;
using Cfg = GameCommon.Cfg;

namespace UI
{
/// <summary>
/// 生命礼包系列选择道具界面
/// </summary>
[GameCommon.Identifier(-940106299)]
[UIDescribe("Assets/Res/UI/Prefab/Shop/UILifeTimeItemSelect.prefab", "Window")]
public class UILifeTimeItemSelect : UIBase<UILifeTimeItemSelectData> {

    /// <summary>
    /// One list cell. The scroll factory builds these from the template node, and each BindData
    /// call replaces the item the cell shows, along with its name, check state and countdown text.
    /// </summary>
    [UINodeDescribe(typeof(UILifeTimeItemSelect), "Root/Animation/Content/ItemList/ScrollRect/Viewport/Content/UIItemSelectUnit")]
    private class UIItemSelectUnit : UIWidget 
    {
        private GameObject mGoIconCheck;
        public GameObject GoIconCheck
        {
            get { return mGoIconCheck; }
        }
        
        private ItemUnitView mItemUnitViewUIItemTemplate;
        public ItemUnitView ItemUnitViewUIItemTemplate
        {
            get { return mItemUnitViewUIItemTemplate; }
        }
        
        private GARBEZOText mGARBEZOTextTxtName;
        public GARBEZOText GARBEZOTextTxtName
        {
            get { return mGARBEZOTextTxtName; }
        }
        
        private GARBEZOText mGARBEZOTextTxtDesc;
        public GARBEZOText GARBEZOTextTxtDesc
        {
            get { return mGARBEZOTextTxtDesc; }
        }
        
        private GameObject mBtnToggle;
        public GameObject BtnToggle
        {
            get { return mBtnToggle; }
        }

        public UIItemSelectUnit(){
        }

        public UIItemSelectUnit(GameObject go){
            GameObject = go;
        }

        private void OnAutoLoad() {
            mGoIconCheck = mGo.FindByFullPath("Toggle/Background/Icon_Check");
            mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
            mGARBEZOTextTxtName = mGo.GetComponent<GARBEZOText>("TxtName");
            mGARBEZOTextTxtDesc = mGo.GetComponent<GARBEZOText>("TxtDesc");
            mBtnToggle = mGo.FindByFullPath("Toggle");
            // The click handler only fires an event; the check icon changes later, when that event
            // comes back into OnUpdateSelectDiscountItem.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnToggle, OnBtnToggleTrigger, false);
        }

        protected override void OnLoad() {
            OnAutoLoad();
        }

        protected override void RegisterEvent() {
            base.RegisterEvent();
            // Every cell listens to the same selection event, so one click updates all bound cells
            // at once: the newly chosen item shows its check and the previous one hides it.
            EventMgr.I.RegisterEvent<long>(TEventType.UpdateSelectDiscountItem,OnUpdateSelectDiscountItem,this);
        }

        protected override void UnregisterEvent() {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
            // The description countdown is started in BindData; stopping it here keeps it from
            // writing to this text after the cell's events are removed.
            UIHelper.StopTiming(mGARBEZOTextTxtDesc);
        }

        /// <summary>
        /// mItemId is the item instance id shown here; mSelectDiscountItemId is this cell's copy of
        /// the current selection, where 0 means nothing is chosen.
        /// </summary>
        private long mItemId;
        private long mSelectDiscountItemId;

        private void OnUpdateSelectDiscountItem(long discountItemId)
        {
            mSelectDiscountItemId = discountItemId;
            mGoIconCheck.SetActive(mItemId == mSelectDiscountItemId);
        }

        public void BindData(ItemData itemData, long discountItemId)
        {
            mItemId = itemData.ID;
            mSelectDiscountItemId = discountItemId;
            mItemUnitViewUIItemTemplate.Refresh(itemData);
            // Falls back to an empty name when no item config is found for the id.
            mGARBEZOTextTxtName.text = UIHelper.GetItemCfgByID(itemData.ID)?.Name??"";
            mGoIconCheck.SetActive(mItemId == mSelectDiscountItemId);
            // Shows the item's remaining lifetime from expireTime using the given text key;
            // UnregisterEvent stops it.
            UIHelper.StartTiming(mGARBEZOTextTxtDesc, itemData.expireTime, "Text_Item_Lifetime_desc3");
        }
        
        private void OnBtnToggleTrigger(GameObject go,PointerEventData data)
        {
            // Clicking the item that is already selected sends 0, which clears the selection, and
            // clicking any other item selects it. Example: with 42 selected, a click on item 42
            // fires 0 and a click on item 7 fires 7.
            EventMgr.I.FireEvent(TEventType.UpdateSelectDiscountItem,mSelectDiscountItemId == mItemId?0:mItemId);
        }
    }

    /// <summary>
    /// Items gathered in OnShown; cell index i shows element i.
    /// </summary>
    private List<alteria.ItemData> mDiscountItemDatas = new List<alteria.ItemData>();
    protected GameObject mGoScrollRect;
    protected GameObject mGoUIItemSelectUnit;
    protected GameObject mGoTxtEmpty;
    protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectScrollRect;
    protected GameObject mBtnBtnClose;
    protected GameObject mBtnBtnConfirm;
    private void OnAutoLoad() {
        mGoScrollRect = mGameObject.FindByFullPath("Root/Animation/Content/ItemList/ScrollRect");
        mGoUIItemSelectUnit = mGameObject.FindByFullPath("Root/Animation/Content/ItemList/ScrollRect/Viewport/Content/UIItemSelectUnit");
        mGoTxtEmpty = mGameObject.FindByFullPath("Root/Animation/Content/ItemList/TxtEmpty");
        mLoopVerticalScrollRectScrollRect = mGameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Animation/Content/ItemList/ScrollRect");
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGameObject, "Root/Animation/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGameObject, "Root/Animation/Btns/BtnConfirm", OnBtnBtnConfirmTrigger, out mBtnBtnConfirm);
    }
    protected override void OnLoad() {
        OnAutoLoad();
        // Cells are created from the template node and filled through OnRefreshItemUnit.
        LoopScrollFactory.Create<UIItemSelectUnit>(mLoopVerticalScrollRectScrollRect, mGoUIItemSelectUnit, OnRefreshItemUnit, null);
    }

    protected override void OnShown() {
        base.OnShown();
        // Rebuilt from storage on every show, so a reopened window reflects the current inventory.
        mDiscountItemDatas.Clear();
        foreach (int discountItemConfigId in Data.discountItemConfigIds)
        {
            // A config id with no stored items returns null and adds nothing.
            var result = G.Player.GetMeta<StorageMeta>().GetItemDatasByConfigID(discountItemConfigId);
            if (result != null)
            {
                mDiscountItemDatas.AddRange(result);
            }
        }
        mGoTxtEmpty.SetActive(mDiscountItemDatas.Count<=0);
        mGoScrollRect.SetActive(mDiscountItemDatas.Count>0);
        // Copied before the early return, so the id passed in by the caller is kept even when the
        // list is empty.
        mSelectDiscountItemId = Data.selectDiscountItemId;
        if (mDiscountItemDatas.Count <= 0)
        {
            return;
        }
        // Ascending by UseParameter[0] of each item's config, so parameters 30, 10, 20 end up as
        // 10, 20, 30. Every item's config must have at least one use parameter.
        mDiscountItemDatas.Sort((a, b) =>
        {
            return Cfg.CItem.I(a.cfgID).UseParameter[0].CompareTo(Cfg.CItem.I(b.cfgID).UseParameter[0]);
        });
        // Gives the scroll rect the cell count; it then asks OnRefreshItemUnit to fill the visible
        // indexes.
        mLoopVerticalScrollRectScrollRect.RefreshCellsCount(mDiscountItemDatas.Count);
    }

    protected override void OnHidden() {
        base.OnHidden();
    }
    
    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        // Keeps the window's copy of the selection in step with cell clicks, since Confirm reads
        // this copy.
        EventMgr.I.RegisterEvent<long>(TEventType.UpdateSelectDiscountItem,OnUpdateSelectDiscountItem,this);
    }

    protected override void UnregisterEvent()
    {
        base.UnregisterEvent();
        EventMgr.I.UnregisterEvent(this);
    }

    private void OnUpdateSelectDiscountItem(long discountItemId)
    {
        mSelectDiscountItemId = discountItemId;
    }
    
    private long mSelectDiscountItemId;
    private void OnRefreshItemUnit(UIItemSelectUnit unit, int index)
    {
        // Ignores indexes outside the current list, for example when a request arrives for a cell
        // beyond the count.
        if (index < 0 || index >= mDiscountItemDatas.Count)
        {
            return;
        }
        // Passes the current selection so that a reused cell shows the right check state
        // immediately.
        unit.BindData(mDiscountItemDatas[index], mSelectDiscountItemId);
    }
    
    private void OnBtnBtnCloseTrigger(GameObject go,PointerEventData data)
    {
        CloseSelf();
    }
    private void OnBtnBtnConfirmTrigger(GameObject go,PointerEventData data)
    {
        // Shows a tip when nothing is chosen; the event and close below still run in either case.
        if (mSelectDiscountItemId <= 0)
        {
            UIHelper.PopTips("Text_Actv_EquipSell_Not_Choose");
        }
        // Listeners receive the chosen item id, or a value of 0 or less when none is chosen.
        EventMgr.I.FireEvent(TEventType.DiscountItemUpdate,mSelectDiscountItemId);
        CloseSelf();
    }
}
}
