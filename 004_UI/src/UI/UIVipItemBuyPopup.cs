/*
 * Popup that lists items to buy and use, built either from CConstCfg.VipExpItem or from
 * VipActivateItem, chosen by the data's buyExp flag on show. The header shows the VIP level plus
 * either an exp bar or a remaining-time line that a repeating timer rewrites. The list is a
 * LoopVerticalScrollRect whose recycled UIVipBuyItem cells OnBindItem fills from mItemTypeIDs.
 * Storage changes refresh the list, VIP info changes refresh the header, and exp gains play a
 * resource fly toward the exp text. The timer is removed on every header refresh and when the
 * popup is hidden.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-1982301200), UIDescribe("Assets/Res/UI/Prefab/Vip/UIVipItemBuyPopup.prefab", "Window", UILabel.Global)]
    public class UIVipItemBuyPopup : UIBase<UIVipItemBuyPopupData>
    {
        /// <summary>
        /// One list cell: an item icon with the owned count, plus a buy-and-use button for that
        /// item type.
        /// </summary>
        private class UIVipBuyItem : UIWidget
        {
            private GameObject mGoUIShopBuyAndUseBtn;
            private GARBEZOText mTextName;
            private GARBEZOText mTextDesc;
            private ItemUnitView mItemUnit;

            private UIShopBuyAndUseBtn mBtnBuyAndUse;

            public UIVipBuyItem() { }

            public UIVipBuyItem(GameObject go)
            {
                this.GameObject = go;
            }

            public GameObject GoUIShopBuyAndUseBtn { get => mGoUIShopBuyAndUseBtn; }
            public GARBEZOText TextName { get => mTextName; }
            public GARBEZOText TextDesc { get => mTextDesc; }
            public ItemUnitView ItemUnit { get => mItemUnit; }

            private void OnAutoLoad()
            {
                this.mGoUIShopBuyAndUseBtn = this.mGo.FindByFullPath("UIShopBuyAndUseBtn");
                this.mTextName = this.mGo.GetComponent<GARBEZOText>("TextName");
                this.mTextDesc = this.mGo.GetComponent<GARBEZOText>("TextDesc");
                this.mItemUnit = this.mGo.GetComponent<ItemUnitView>("UIItemTemplate");
            }

            protected override void OnLoad()
            {
                this.OnAutoLoad();
            }

            protected override void OnHide()
            {
                // The button is only created in Refresh, so it is still null if this cell was
                // never bound.
                this.mBtnBuyAndUse?.Hide();
            }

            public void Refresh(int itemTypeID)
            {
                // Created on the first Refresh and reused when the recycled cell is rebound to
                // another item type.
                if (this.mBtnBuyAndUse == null)
                    mBtnBuyAndUse = new UIShopBuyAndUseBtn(mGoUIShopBuyAndUseBtn);

                // Only White-quality stock is counted for the displayed amount.
                long have = G.Player.GetMeta<StorageMeta>().GetItemNum(itemTypeID, ItemQualityType.White);
                this.mItemUnit.Refresh(itemTypeID, have);
                // The button is given target id 0 with UseItemTargetType.All, the same target the
                // use request below sends.
                this.mBtnBuyAndUse.Refresh(itemTypeID, new ShopItemUseInfo() { targetID = 0, useTarget = UseItemTargetType.All });
            }

            private void OnBtnUseTrigger(int itemTypeID)
            {
                StorageMeta storageMeta = G.Player.GetMeta<StorageMeta>();
                ItemData data = storageMeta.GetItemDataByConfigID(itemTypeID);
                // Requests using one unit of the stored item that matches this config id;
                // ErrorCode converts to bool, and a false result pops the error tip.
                ErrorCode code = storageMeta.ReqUseItem(UseItemTargetType.All, 0, data.ID, 1);
                if (!code)
                {
                    UIHelper.PopErrCodeTips(code);
                }
            }
        }

        protected GameObject mGoContentTime;
        protected GameObject mGoUIItemUseUnit;
        protected GameObject mGoContentExp;
        protected GARBEZOText mTextLevel;
        protected Slider mSliderExp;
        protected GARBEZOText mTextExp;
        protected GARBEZOText mTextVipDesc;
        protected LoopVerticalScrollRect mLoopScroll;
        protected GameObject mBtnReturn;

        /// <summary>
        /// Set from Data.buyExp on each show: true selects the exp header and VipExpItem list,
        /// false the time header and VipActivateItem list.
        /// </summary>
        private bool mBuyExp;
        private IReadOnlyList<int> mItemTypeIDs;

        /// <summary>
        /// Id of the repeating left-time timer; 0 means no timer is registered, which
        /// ClearRepeatTimer checks.
        /// </summary>
        private long mRepeatRefreshTimer;

        private void OnAutoLoad()
        {
            this.mGoContentTime = this.mGo.FindByFullPath("Root/Animation/Top/ContentTime");
            this.mGoUIItemUseUnit = this.mGo.FindByFullPath("Root/Animation/List/Viewport/UIItemUseUnit");
            this.mGoContentExp = this.mGo.FindByFullPath("Root/Animation/Top/ContentExp");
            this.mTextLevel = this.mGo.GetComponent<GARBEZOText>("Root/Animation/Top/Level/TextLevel");
            this.mSliderExp = this.mGo.GetComponent<Slider>("Root/Animation/Top/ContentExp/ExpSlider");
            this.mTextExp = this.mGo.GetComponent<GARBEZOText>("Root/Animation/Top/ContentExp/ExpSlider/TextExp");
            this.mTextVipDesc = this.mGo.GetComponent<GARBEZOText>("Root/Animation/Top/ContentTime/TextVipDesc");
            this.mLoopScroll = this.mGo.GetComponent<LoopVerticalScrollRect>("Root/Animation/List");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.mGo, "Root/Animation/Return", this.OnBtnReturnTrigger, out this.mBtnReturn);
        }

        protected override void OnLoad()
        {
            this.OnAutoLoad();
            // Cells are cloned from the UIItemUseUnit template, and each index is filled through
            // OnBindItem.
            LoopScrollFactory.Create<UIVipBuyItem>(this.mLoopScroll, this.mGoUIItemUseUnit, this.OnBindItem, this.WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Read before RefreshUI, because both the header layout and the item list depend on
            // it.
            mBuyExp = this.Data.buyExp;
            this.RefreshUI();
        }

        protected override void OnHidden()
        {
            // Stops the left-time timer so it does not keep rewriting the text while the popup is
            // hidden.
            ClearRepeatTimer();
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, this.OnStorageChanged, this);
            EventMgr.I.RegisterEvent(TEventType.VipInfoChanged, this.OnVipInfoChanged, this);
            EventMgr.I.RegisterEvent<long>(TEventType.VipExpGot, this.OnVipExpGot, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // A single call drops all three listeners registered with this popup as owner.
            EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshUI()
        {
            this.RefreshBasicInfo();
            this.RefreshItemList();
        }

        private void RefreshBasicInfo()
        {
            // Clearing first keeps at most one left-time timer alive when VipInfoChanged runs this
            // method again.
            ClearRepeatTimer();
            VipMeta vipMeta = G.Player.GetMeta<VipMeta>();
            CVipCfg cfg = vipMeta.GetConfig(vipMeta.Level);
            this.mTextLevel.text = vipMeta.Level.ToString();
            if (mBuyExp)
            {
                this.mGoContentExp.SetActive(true);
                this.mGoContentTime.SetActive(false);
                // Below max level the bar shows the exp ratio; at max level the bar is drawn full
                // and the number text is hidden.
                if (vipMeta.Level < vipMeta.MaxLevel)
                {
                    this.mTextExp.gameObject.SetActive(true);
                    // The denominator is the Exp of the current level's config. For example, Exp
                    // 1500 against a cfg.Exp of 3000 half-fills the bar.
                    this.mTextExp.text = $"{vipMeta.Exp.ThreeDigitsCommaSeparated()}/{cfg.Exp.ThreeDigitsCommaSeparated()}";
                    this.mSliderExp.value = (float)vipMeta.Exp / cfg.Exp;
                }
                else
                {
                    this.mSliderExp.value = 1;
                    this.mTextExp.gameObject.SetActive(false);
                }
            }
            else
            {
                this.mGoContentExp.SetActive(false);
                this.mGoContentTime.SetActive(true);
                // Called with 0 and 300, it repeats until ClearRepeatTimer deletes it, rewriting
                // the remaining-time text on each tick.
                mRepeatRefreshTimer = G.Timer.AddRepeatForeverTimer(0,300, (f) =>
                {
                    RefreshVipLeftTime();
                });
            }
        }

        private void RefreshVipLeftTime()
        {
            VipMeta vipMeta = G.Player.GetMeta<VipMeta>();
            // When VIP is not activated, the label is set to the Text_Vip_buff_list_title_1 key
            // instead of a countdown.
            if (vipMeta.Activated)
            {
                this.mTextVipDesc.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Speedup_left_time", UIHelper.GetFormatTime(vipMeta.VipLeftTime));
            }
            else
            {
                this.mTextVipDesc.text = "Text_Vip_buff_list_title_1";
            }
        }

        private void RefreshItemList()
        {
            // The source list is read from the constants config on every refresh, so the count and
            // ids follow mBuyExp.
            this.mItemTypeIDs = this.mBuyExp ? CConstCfg.Instance.VipExpItem : CConstCfg.Instance.VipActivateItem;
            this.mLoopScroll.totalCount = this.mItemTypeIDs.Count;
            // RefreshCells re-binds the visible cells through OnBindItem, which re-reads the owned
            // counts and refreshes the buttons.
            this.mLoopScroll.RefreshCells();
        }

        private void OnBindItem(UIVipBuyItem item, int idx)
        {
            // Indices outside the current list are skipped. For example, with 3 ids, idx 3 or -1
            // leaves the cell untouched.
            if (idx < 0 || idx >= this.mItemTypeIDs.Count)
                return;
            item.Refresh(this.mItemTypeIDs[idx]);
        }

        private void OnVipInfoChanged()
        {
            this.RefreshBasicInfo();
        }

        private void OnVipExpGot(long expGot)
        {
            // For example, expGot 250 flies 10 icons, while expGot 4 flies 4.
            long showGetExp = Math.Min(expGot, 10); //飘字最多只展示10个,防止数量太多时把cap压到
            // The fly ends at mTextExp's world position, the exp label in the header.
            UIResourceFly.Fly(1013, showGetExp, endPos: new UIResourceFly.FlyPositionData
            {
                pos = this.mTextExp.transform.position,
            });
        }

        //服务器每次用完物品会发变化，但是可能是多种物品同时变化，这里只要有一个相关的物品变化了就刷新界面
        private void OnStorageChanged(HashSet<int> obj)
        {
            // Only the item list is refreshed on a match; the header waits for VipInfoChanged. The
            // scan stops at the first item that appears in the changed set.
            bool match = false;
            foreach (var e in this.mItemTypeIDs)
            {
                if (obj.Contains(e))
                {
                    match = true;
                    break;
                }
            }

            if(match)
                this.RefreshItemList();
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {

            this.CloseSelf();
        }

        private void ClearRepeatTimer()
        {
            // A positive id means a timer is live; it is deleted and the id reset to 0, so calling
            // this again does nothing.
            if (mRepeatRefreshTimer > 0)
            {
                G.Timer.DelTimer(mRepeatRefreshTimer);
                mRepeatRefreshTimer = 0;
            }
        }
    }
}
