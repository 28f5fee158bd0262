/*
 * Shows one stored item in a popup: its icon, name, count, description and an optional expiry
 * countdown, with buttons turned on or off by the item's config. OnLoad binds the prefab widgets
 * by path, adds the click handlers and builds the count slider. OnShown resolves the config ID and
 * expire time from Data.ItemID before RefreshView runs, and the storage and unlock events re-run
 * the refresh for this item only. The Use button picks the first matching case by UseEffect, Type
 * or config ID and either opens another window or sends a use request, with the slider count when
 * UseType is 3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GARBEZO;
using Logic;
using GARBEZO.UI;
using alteria;
using GameCommon;
using GameEvent;
using GARBEZO.Localization;
using TMPro;
using UnityEngine.Events;
using Application = UnityEngine.Application;
using Random = UnityEngine.Random;
using Time = UnityEngine.Time;
using GameCommon.Cfg;
using GameCommon.Const;

namespace UI
{
    // @Describe 道具弹窗
    [Identifier(119975937)]
    [UIDescribe("Assets/Res/UI/Prefab/Warehouse/UIItemInfo.prefab", "Window", UILabel.Main)]
    public class UIItemInfo : UIBase<UIItemInfoData>
    {
        protected GameObject mGoUIBtnDelete;
        protected GameObject mGoUIBtnUse;
        protected GameObject mGoCount;
        protected GameObject mGoTxtLife;
        protected GameObject mGoLockOn;
        protected GameObject mGoLockOff;
        protected GARBEZOImage mImageItemIcon;
        protected GARBEZOText mTextItemName;
        protected GARBEZOText mTextItemDesc;
        protected GARBEZOText mTextCount;
        protected GARBEZOText mGARBEZOTextTxtLife;
        protected GameObject mBtnClose;
        protected GameObject mBtnDonate;
        protected GameObject mBtnUIBtnGoTo;
        protected GameObject mBtnBtnShare;
        protected GameObject mBtnLock;

        // @Describe 道具模板配置ID

        int mItemCfgID;
        // @Describe 拖动条
        UIClassSliderCount mUIClassSliderCount;
        // @Describe 消耗道具信息
        ItemObtainSourceData mSourceData;
        /// <summary>
        /// Read once in OnShown and 0 when the item has no data; storage refreshes reuse this value
        /// and do not re-read it.
        /// </summary>
        long mExpireTime;

        /// <summary>
        /// Every path is rooted at Root/Animation, so renaming or moving a node in the prefab
        /// breaks the lookup; the out parameters give the button objects whose visibility
        /// RefreshView and RefreshLockState toggle.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIBtnDelete = GameObject.FindByFullPath("Root/Animation/blow_btn/UIBtnDelete");
            mGoUIBtnUse = GameObject.FindByFullPath("Root/Animation/blow_btn/UIBtnUse");
            mGoCount = GameObject.FindByFullPath("Root/Animation/Count");
            mGoTxtLife = GameObject.FindByFullPath("Root/Animation/top/Txt_Life");
            mGoLockOn = GameObject.FindByFullPath("Root/Animation/blow_btn/btn_lock/on");
            mGoLockOff = GameObject.FindByFullPath("Root/Animation/blow_btn/btn_lock/off");
            mImageItemIcon = GameObject.GetComponent<GARBEZOImage>("Root/Animation/top/Img_item");
            mTextItemName = GameObject.GetComponent<GARBEZOText>("Root/Animation/top/BG_Name/text_name");
            mTextItemDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/top/text_desc");
            mTextCount = GameObject.GetComponent<GARBEZOText>("Root/Animation/top/Counts/text");
            mGARBEZOTextTxtLife = GameObject.GetComponent<GARBEZOText>("Root/Animation/top/Txt_Life");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/top/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/blow_btn/UIBtnDonate", OnBtnDonateTrigger, out mBtnDonate);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/blow_btn/UIBtnGoTo", OnBtnUIBtnGoToTrigger, out mBtnUIBtnGoTo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/blow_btn/BtnShare", OnBtnBtnShareTrigger, out mBtnBtnShare);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/blow_btn/btn_lock", OnBtnLockTrigger, out mBtnLock);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Runs after OnAutoLoad because these two listeners need the Delete and Use objects it
            // found.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGoUIBtnDelete, OnBtnDeleteTrigger, false);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGoUIBtnUse, OnBtnUseTrigger, false);
            // Built once per load around the Count node; RefreshView shows it only for UseType 3
            // items, OnHidden hides it, and OnBtnUseTrigger reads its Count.
            mUIClassSliderCount = new UIClassSliderCount(mGoCount);
        }

        protected override void OnShown()
        {
            base.OnShown();
            StorageMeta meta = G.Player.GetMeta<StorageMeta>();
            // Must come before RefreshView, which looks up the config by mItemCfgID.
            mItemCfgID = meta.GetItemCfgIDByID(Data.ItemID);
            mExpireTime = meta.GetItemDataByID(Data.ItemID)?.expireTime ?? 0;
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Hides the slider and stops the countdown so the lifetime text is not left timing
            // while the popup is hidden.
            mUIClassSliderCount.Hide();
            UIHelper.StopTiming(mGARBEZOTextTxtLife);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent<long, bool>(TEventType.OnItemUnlockChanged, OnItemUnlockChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            // The event carries config IDs, not item IDs, so the popup refreshes whenever any
            // stack with the same config changes.
            if (Data == null || !updateItemCfgIDs.Contains(mItemCfgID))
            {
                return;
            }
            RefreshView();
        }

        private void OnItemUnlockChanged(long itemID, bool locked)
        {
            if (Data == null || itemID != Data.ItemID) return;
            RefreshLockState();
        }

        /// <summary>
        /// Hides every optional widget first and then turns the needed ones back on, so each
        /// refresh starts from the same base state. The later checks only ever switch Use on, so
        /// they add to the UseType switch. For example, a UseType 3 TaskReroll item shows only
        /// GoTo, but if its Type is HeroLottery the Use button appears as well.
        /// </summary>
        private void RefreshView()
        {
            CItemCfg itemCfg = CItem.I(mItemCfgID);
            if (itemCfg == null)
            {
                // With no config, the early return leaves every widget and the lock button as the
                // last refresh set them.
                return;
            }
            ItemData itemData = G.Player.GetMeta<StorageMeta>().GetItemDataByID(Data.ItemID);
            // A missing item, for example one just used up, shows a count of 0.
            int totalCount = itemData?.itemNum ?? 0;
            UIHelper.SetItemBasicInfo(Data.ItemID, mImageItemIcon, mTextItemName, null, totalCount.ToString(), mTextCount, false, mTextItemDesc);
            mGoUIBtnDelete.SetActive(itemCfg.IsDelete == 1);
            mGoUIBtnUse.SetActive(false);
            mGoCount.SetActive(false);
            mBtnDonate.SetActive(false);
            mBtnUIBtnGoTo.SetActive(false);
            mGoTxtLife.SetActive(false);
            // Stops any running countdown before the expiry check below decides whether to start
            // it again from mExpireTime.
            UIHelper.StopTiming(mGARBEZOTextTxtLife);
            // UseType 1 and 2 show only Use. UseType 3 shows GoTo for TaskReroll items and
            // otherwise the count slider with Use. Other values leave Use off unless a later check
            // turns it on.
            switch (itemCfg.UseType)
            {
                case 2:
                case 1:
                    mGoUIBtnUse.SetActive(true);
                    break;
                case 3:
                    if (itemCfg.UseEffect == ItemUseEffect.TaskReroll)
                    {
                        mBtnUIBtnGoTo.SetActive(true);
                    }
                    else
                    {
                        mGoCount.SetActive(true);
                        mGoUIBtnUse.SetActive(true);
                        mUIClassSliderCount.Show(Data);
                    }
                    break;
            }

            // The countdown appears only for a set expiry still in the future by GameTime.Time;
            // zero or past values keep the text hidden.
            if (mExpireTime > 0 && mExpireTime > GameTime.Time)
            {
                mGoTxtLife.SetActive(true);
                UIHelper.StartTiming(mGARBEZOTextTxtLife, mExpireTime, "Text_Item_Lifetime_desc3");
            }

            if (itemCfg.Type == (int)ItemConfigTypeDefine.HeroLottery)
            {
                mGoUIBtnUse.SetActive(true);
            }
            if (itemCfg.Type == (int)ItemConfigTypeDefine.SelectGiftPack)
            {
                mGoUIBtnUse.SetActive(true);
            }
            if (itemCfg.ID == 14000)
            {
                mGoUIBtnUse.SetActive(true);
            }
            UnionMeta unionMeta = G.Player.GetMeta<UnionMeta>();
            // Donate needs both a union and this config ID in the union's donate list.
            if (unionMeta.HaveUnion && unionMeta.UnionDonateItemIDs.Contains(mItemCfgID))
            {
                mBtnDonate.SetActive(true);
            }
            RefreshLockState();
        }

        /// <summary>
        /// The lock button shows only when the popup was opened from the warehouse, the item's
        /// config type is Equip and its data exists. The on and off children then mirror
        /// itemData.locked. The config is looked up here by Data.ItemID through UIHelper, not by
        /// mItemCfgID.
        /// </summary>
        private void RefreshLockState()
        {
            mBtnLock.SetActive(false);
            if (Data.From != ItemInfoFrom.Warehouse) return;
            CItemCfg itemCfg = UIHelper.GetItemCfgByID(Data.ItemID);
            if (itemCfg == null || itemCfg.Type != (int)ItemConfigTypeDefine.Equip) return;
            ItemData itemData = G.Player.GetMeta<StorageMeta>().GetItemDataByID(Data.ItemID);
            if (itemData == null) return;
            mBtnLock.SetActive(true);
            mGoLockOff.SetActive(!itemData.locked);
            mGoLockOn.SetActive(itemData.locked);
        }

        private void OnBtnDeleteTrigger(GameObject go, PointerEventData data)
        {
            // Passing CloseSelf as OnClose lets the delete window close this popup as well.
            WndMgr.Show<UIDeleteItem>(new UIDeleteItemData() { ItemID = Data.ItemID, ItemCfgID = mItemCfgID, OnClose = CloseSelf });
        }

        /// <summary>
        /// The checks run in order and the first match returns, so an item matching several cases
        /// takes the earliest one. Only the fallthrough path sends a use request to storage.
        /// </summary>
        private void OnBtnUseTrigger(GameObject go, PointerEventData data)
        {
            CItemCfg itemCfg = CItem.I(mItemCfgID);
            //  10014 UseEffect=23配置的道具为跳转类道具，参数为需要跳转的地方，跳转表ItemObtainSource
            if (itemCfg.UseEffect == ItemUseEffect.EffectTypeJump)
            {
                UIHelper.ItemObtainJump(ref mSourceData, itemCfg.UseParameter[0]);
                base.CloseSelf();
                return;
            }

            //  10004 品质升级道具，点击直接弹出升级界面
            if (itemCfg.Type == (int)ItemConfigTypeDefine.QualityUpgradeItem)
            {
                EventMgr.I.FireEvent(TEventType.OnShowViewQualityUp, Data.ItemID);
                base.CloseSelf();
                return;
            }

            //  10005 抽卡劵，弹出到梦境窗口
            if (itemCfg.Type == (int)ItemConfigTypeDefine.HeroLottery)
            {
                WndMgr.Show<UIHeroLottery>(new UIHeroLotteryData());
                CloseSelf();
                return;
            }

            //  10006 跳转类，如返回地图的道具
            if (itemCfg.Type == (int)ItemConfigTypeDefine.TeleportCity)
            {
                CloseSelf();
                // Hides the warehouse before teleporting, with this popup already closed.
                WndMgr.Hide<UIWarehouse>(false);
                UIHelper.TeleportCityByItem(mItemCfgID);
                return;
            }
            
            //  10007 跳转联盟船的道具
            if (itemCfg.Type == (int)ItemConfigTypeDefine.TeleportUnionShip)
            {
                CloseSelf();
                WndMgr.Hide<UIWarehouse>(false);
                UIHelper.TeleportUnionShip();
                return;
            }
            //礼包选择界面
            if (itemCfg.Type == (int)ItemConfigTypeDefine.SelectGiftPack)
            {
                CloseSelf();
                // The selection window receives the slider's current Count as selectNum.
                WndMgr.Show<UIItemSelect>(new UIItemSelectData(){itemId = itemCfg.ID,selectNum = mUIClassSliderCount.Count});
                return;
            }
            //打开黄金黑市
            if (itemCfg.ID == 14000)
            {
                CloseSelf();
                WndMgr.Hide<UIWarehouse>(false);
                WndMgr.Show<UIBlackMarket>();
                return;
            }
            
            // Items use one unit per request unless UseType is 3, where the slider's Count is
            // used.
            int count = 1;
            if (itemCfg.UseType == 3)
            {
                count = mUIClassSliderCount.Count;
            }

            //记录当前道具
            if (itemCfg.Type == 17)
            {
                // Stores the config ID in a static on UIShipEquipReceive before the request, for
                // Type 17 items only.
                UIShipEquipReceive.CurrentUseItemId = mItemCfgID;
            }
            // On an error code the popup stays open and shows the tip; only success closes it.
            ErrorCode errorCode = G.Player.GetMeta<StorageMeta>().ReqUseItem(UseItemTargetType.All, 0, Data.ItemID, count);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errorCode);
                return;
            }
            base.CloseSelf();
        }

        private void OnBtnDonateTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIAllianceWarehouse>(new UIAllianceWarehouseData(){openDonate = true, selectItemID = mItemCfgID});
        }

        private void OnBtnUIBtnGoToTrigger(GameObject arg0, PointerEventData arg1)
        {
            base.CloseSelf();
            // Closes first, then opens the ship equip window with fixed ship and part IDs of 1 and
            // this config selected.
            WndMgr.Show<UIShipEquipMain>(new UIShipEquipMainData(){shipId = 1, shipPartId = 1 , selectId = mItemCfgID});
        }
        
        private void OnBtnBtnShareTrigger(GameObject arg0, PointerEventData arg1)
        {
            ItemData itemData = G.Player.GetMeta<StorageMeta>().GetItemDataByID(Data.ItemID);
            if (itemData == null)
            {
                return;
            }
            CItemCfg itemCfg = CItem.I(itemData.cfgID);
            UIHelper.ShareItemInfoToChat(new EndowItemData()
            {
                itemID = itemCfg.IsExpireItem ? itemData.cfgID : (int)Data.ItemID,
                itemType = (int)EndowType.Item,
                num = itemData.itemNum
            });
        }

        private void OnBtnLockTrigger(GameObject go, PointerEventData data)
        {
            ItemData itemData = G.Player.GetMeta<StorageMeta>().GetItemDataByID(Data.ItemID);
            if (itemData == null) return;
            // Flips the stored lock flag. The on/off icons are not changed here; they update when
            // OnItemUnlockChanged arrives for this item ID.
            G.Player.GetMeta<StorageMeta>().SetItemUnlock(Data.ItemID, !itemData.locked);
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
