/*
 * Shows the details of one stored item chosen by Data.ItemID. It draws the picture, name, type,
 * tier, quality and stock, a price row and, for gift-quality items, a hero-favour row, plus a
 * scrolling list of heroes that can receive the item as a gift. OnLoad finds the prefab nodes and
 * binds the attribute group and hero list to mUIAttrUnitDatas and mHeroCfgIDs. RefreshView
 * rebuilds those two lists before redrawing, so the bind callbacks always index into current data.
 * RefreshView runs on show, on storage and unlock events, after a successful gift of this item,
 * and after the left/right buttons move Data to another item.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    //UI标志符ID, 自动生成, 可转移到txt做显示名对应
    [Identifier(-1314755708)]
    //UI描述(导引ID)
    [UIDescribe("Assets/Res/UI/Prefab/Warehouse/UIGoodsInfo.prefab", "Window", UILabel.LblWindow)]
    public class UIGoodsInfo : UIBase<UIGoodsInfoData>
    {
        /// <summary>
        /// Rows for the attribute group. DealAttrData rebuilds it and BindUnitData reads it by
        /// index, so its count must match the count passed to RefreshChildCount.
        /// </summary>
        private List<UIAttrUnitData> mUIAttrUnitDatas = new List<UIAttrUnitData>(); 
        
        /// <summary>
        /// Hero config IDs shown in the gift list. The scroll rect's totalCount is set from its
        /// count, and BindHeroItemData reads it by cell index.
        /// </summary>
        private List<int> mHeroCfgIDs = new List<int>();
        protected GameObject mGoRootTier;
        protected GameObject mGoBpLocked;
        protected GameObject mGoBpUnlocked;
        protected GameObject mGoLockOff;
        protected GameObject mGoLockOn;
        protected GameObject mGoHeroItem;
        
        protected GARBEZOText mTextQuality;
        protected GARBEZOImage mImageQualityIcon;
        protected GARBEZOText mTextItemNum;
        protected GARBEZOText mTextDesc;
        protected GARBEZOText mTextTier;
        protected GARBEZOImage mImageItemType;
        protected GARBEZOText mTextItemName;
        protected GARBEZOText mTextItemType;
        protected GARBEZOImage mImageImageGoods;
        protected ChildGroupController mChildGroupControllerAttr;
        protected LoopHorizontalScrollRect mLoopScrollHero;

        protected GameObject mBtnRight;
        protected GameObject mBtnLeft;
        protected GameObject mBtnClose;
        protected GameObject mBtnDelete;
        protected GameObject mBtnLock;
        protected GameObject mBtnBlueprint;
        protected GameObject mBtnBtnShare;
       
        /// <summary>
        /// Caches nodes by their full paths under the window root and wires click handlers for the
        /// seven buttons. Each AddListener also hands back the button object through its out
        /// parameter, which RefreshView later shows or hides.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoRootTier = GameObject.FindByFullPath("Root/Animation/Title/Tier");
            mGoBpLocked = GameObject.FindByFullPath("Root/Animation/Detail/BottomBar/BtnBlueprint/Locked");
            mGoBpUnlocked = GameObject.FindByFullPath("Root/Animation/Detail/BottomBar/BtnBlueprint/Unlocked");
            mGoLockOff = GameObject.FindByFullPath("Root/Animation/Detail/BottomBar/Lock/LockOff");
            mGoLockOn = GameObject.FindByFullPath("Root/Animation/Detail/BottomBar/Lock/LockOn");
            mGoHeroItem = GameObject.FindByFullPath("Root/Animation/Detail/GiftSend/List/View/Content/HeroItem");

            mTextQuality =  GameObject.GetComponent<GARBEZOText>("Root/Animation/Detail/Content/Quality/text");
            mImageQualityIcon =  GameObject.GetComponent<GARBEZOImage>("Root/Animation/Detail/Content/Quality/Icon");
            mTextItemNum =  GameObject.GetComponent<GARBEZOText>("Root/Animation/Title/Store/Stock/Num");
            mTextDesc =  GameObject.GetComponent<GARBEZOText>("Root/Animation/Detail/Text_desc");
            mTextTier =  GameObject.GetComponent<GARBEZOText>("Root/Animation/Title/Tier/txt");
            mImageItemType =  GameObject.GetComponent<GARBEZOImage>("Root/Animation/Title/Info/Img_type");
            mTextItemName =  GameObject.GetComponent<GARBEZOText>("Root/Animation/Title/Info/text_name");
            mTextItemType =  GameObject.GetComponent<GARBEZOText>("Root/Animation/Title/Info/text_type");
            mImageImageGoods =  GameObject.GetComponent<GARBEZOImage>("Root/Animation/ImageGoods");
            mChildGroupControllerAttr =  GameObject.GetComponent<ChildGroupController>("Root/Animation/Detail/Attr");
            mLoopScrollHero =  GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Animation/Detail/GiftSend/List");

           
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnRight", OnBtnRightTrigger, out mBtnRight);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnLeft", OnBtnLeftTrigger, out mBtnLeft);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Detail/BottomBar/Delete", OnBtnDeleteTrigger, out mBtnDelete);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Detail/BottomBar/Lock", OnBtnLockTrigger, out mBtnLock);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Detail/BottomBar/BtnBlueprint", OnBtnBlueprintTrigger, out mBtnBlueprint);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Detail/BottomBar/BtnShare", OnBtnBtnShareTrigger, out mBtnBtnShare);
        }


        //UI加载， 成功调用Show, 失败调用Hide, 异步操作Load后也会调用
        protected override void OnLoad()
        {
            // 自动生成的加载UI操作
            OnAutoLoad();
            // Attribute rows are bound by index when the group refreshes, so mUIAttrUnitDatas must
            // already be rebuilt when RefreshChildCount runs.
            mChildGroupControllerAttr.AddRefreshBarEvent<UIAttrUnit>(BindUnitData);
            // The HeroItem node in the prefab serves as the cell template for the hero list.
            LoopScrollFactory.Create<HeroItem>(mLoopScrollHero, mGoHeroItem, BindHeroItemData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Every handler here ends in RefreshView. Registering with this window as owner lets
            // UnregisterEvent remove all of them with one call.
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent<long, bool>(TEventType.OnItemUnlockChanged, OnItemUnlockChanged, this);
            EventMgr.I.RegisterEvent<ErrorCode, long, long>(TEventType.HeroGiftGive, OnHeroGiftGive, this);
        } //end func

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler registered with this window as owner.
            EventMgr.I.UnregisterEvent(this);
        }

        //UI关闭时调用
        protected override void OnDestroyed()
        {
            
        }

        /// <summary>
        /// Rebuilds the attribute rows and the hero list for the current item. The price row is
        /// always added, and the favour row only when the item's quality is in
        /// HeroConst.HeroGiftQualityTypes. The hero list is then refilled with the heroes that can
        /// take this item as a gift.
        /// </summary>
        private void DealAttrData()
        {
            mUIAttrUnitDatas.Clear();
            UIAttrUnitData priceUnitData = new UIAttrUnitData();
            priceUnitData.Name = "Text_Value";
            var price = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemPriceByID(Data.ItemID); 
            var valueStr = ItemUnitHelper.FormatAmountText(price, AmountShowType.None, 1001, 0);
            priceUnitData.Value = valueStr;
            priceUnitData.Icon = "DK_icon_global_gold";
            mUIAttrUnitDatas.Add(priceUnitData);

            var quality = ItemUtils.GetItemQualityType(Data.ItemID);
            if (HeroConst.HeroGiftQualityTypes.Contains(quality))
            {
                UIAttrUnitData giftUnitData = new UIAttrUnitData();
                giftUnitData.Name = "Text_Hero_Like_Degree";
                var exp = ItemUtils.GetItemGiftExp(Data.ItemID);
                giftUnitData.Value = $"{exp}";
                giftUnitData.Icon = "DK_icon_global_health";
                mUIAttrUnitDatas.Add(giftUnitData);
            }
            
            mHeroCfgIDs.Clear();
            var canGiveHeroIDs = Logic.G.Player.GetMeta<Logic.HeroMeta>().GetAllCanGiveGiftHeroCfgIDs(Data.ItemID);
            mHeroCfgIDs.AddRange(canGiveHeroIDs);
            // totalCount is set before RefreshCells so the list redraws with the new number of
            // cells; an empty hero list leaves no cells.
            mLoopScrollHero.totalCount = mHeroCfgIDs.Count;
            mLoopScrollHero.RefreshCells(true);
        }

        /// <summary>
        /// Rebuilds the row data first, so RefreshChildCount and the bind callbacks see the current
        /// item's rows. It then fills the title, stock, tier, type, quality and button states from
        /// storage and config.
        /// </summary>
        private void RefreshView()
        {
            DealAttrData();
            mChildGroupControllerAttr.RefreshChildCount(mUIAttrUnitDatas.Count);
            
            var storage = Logic.G.Player.GetMeta<Logic.StorageMeta>();
            var num = storage.GetItemNumByID(Data.ItemID);
            var cfgId = storage.GetItemCfgIDByID(Data.ItemID);
            UIHelper.SetItemBasicInfo(Data.ItemID, mImageImageGoods, mTextItemName, mImageImageGoods, num.ToString(), mTextItemNum, true, mTextDesc);

            UIHelper.SetTierLevel(Data.ItemID, mGoRootTier, mTextTier);

            UIHelper.SetBlueprintsTypeIcon(mImageItemType, Data.ItemID);
            UIHelper.SetItemTypeName(mTextItemType, Data.ItemID);

            UIHelper.SetItemQualityIconName(mImageQualityIcon, mTextQuality, Data.ItemID);

            // The blueprint button, and its locked/unlocked markers, follow whether the player
            // owns the blueprint for this item.
            var haveBp = G.Player.GetMeta<ManufactureMeta>().IsHaveBlueprintByItemID(Data.ItemID);
            mBtnBlueprint.SetActive(haveBp);
            mGoBpLocked.SetActive(!haveBp);
            mGoBpUnlocked.SetActive(haveBp);

            // Left and right paging appear only when Data.ItemIDs holds more than one item; a null
            // list or a single item hides both.
            var showOtherBtn = Data.ItemIDs is { Count: > 1 };
            mBtnLeft.SetActive(showOtherBtn);
            mBtnRight.SetActive(showOtherBtn);
            // Delete and share appear only while at least one of the item is in stock.
            mBtnDelete.SetActive(num > 0);
            mBtnBtnShare.SetActive(num > 0);
            
            //Lock
            SetLockState();
        }

        /// <summary>
        /// Hides the lock button first, so it stays hidden unless the item's config exists with
        /// Type 10 and storage has data for the item. When shown, the two markers reflect the
        /// stored locked flag.
        /// </summary>
        private void SetLockState()
        {
            mBtnLock.SetActive(false);
            var cfg = UIHelper.GetItemCfgByID(Data.ItemID);
            if (cfg == null || cfg.Type != 10)
            {
                return; 
            }
            
            var itemData = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemDataByID(Data.ItemID);
            if (itemData == null)
            {
                return;
            }
            mBtnLock.SetActive(true);
            mGoLockOff.SetActive(!itemData.locked);
            mGoLockOn.SetActive(itemData.locked);
        }

        private void BindUnitData(int index, UIAttrUnit unit)
        {
            unit.SetData(mUIAttrUnitDatas[index]);
        }

        private void BindHeroItemData(HeroItem model, int index)
        {
            model.ShowHero(mHeroCfgIDs[index]);
        }
        
        /// <summary>
        /// The changed config IDs are not checked, so any storage change redraws the view. The null
        /// check skips events that arrive before data is set.
        /// </summary>
        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            if (Data == null)
            {
                return;
            }
            RefreshView();
        }

        //修改了品质解锁状态
        private void OnItemUnlockChanged(long arg1, bool arg2)
        {
            // Both arguments are ignored, so any unlock change redraws the view once data is set.
            if (Data == null)
            {
                return;
            }
            RefreshView();
        }
        
        private void OnHeroGiftGive(ErrorCode errorCode, long heroID, long itemID)
        {
            // Redraws only when the gift event's error code converts to true and the given item is
            // the one shown.
            if (errorCode && itemID == Data.ItemID)
            {
                RefreshView();
            }
        }

        #region ClickEvent

        private void OnBtnRightTrigger(GameObject go, PointerEventData data)
        {
            // Data moves to the next item in its list, and RefreshView then draws that item.
            Data.ChangeNextCfgID();
            RefreshView();
        }

        private void OnBtnLeftTrigger(GameObject go, PointerEventData data)
        {
            // Data moves to the previous item in its list before the redraw.
            Data.ChangePreCfgID();
            RefreshView();
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnDeleteTrigger(GameObject go, PointerEventData data)
        {
            // Opens the delete dialog only for an item that storage still holds. Passing CloseSelf
            // as OnClose also closes this window when that dialog closes.
            var itemData = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemDataByID(Data.ItemID);
            if (itemData == null)
            {
                return; 
            }
        
            WndMgr.Show<UIDeleteItem>(new UIDeleteItemData()
            {
                ItemID = Data.ItemID,
                ItemCfgID = itemData.cfgID,
                OnClose = CloseSelf
            });
        }

        private void OnBtnLockTrigger(GameObject go, PointerEventData data)
        {
            var itemData = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemDataByID(Data.ItemID);
            if (itemData == null)
            {
                return; 
            }
            // Flips the stored locked flag. This handler does not redraw, so the markers update
            // when an unlock or storage event arrives.
            Logic.G.Player.GetMeta<Logic.StorageMeta>().SetItemUnlock(Data.ItemID, !itemData.locked);
        }
        
        private void OnBtnBlueprintTrigger(GameObject go, PointerEventData data)
        {
            if (Data == null)
            {
                return;
            }

            // Blueprint ownership is checked again at click time, so a click does nothing while
            // the player lacks the blueprint.
            var haveBp = G.Player.GetMeta<ManufactureMeta>().IsHaveBlueprintByItemID(Data.ItemID);
            if (haveBp)
            {
                UIHelper.ShowBlueprintsDetailInfoByItemID(Data.ItemID);
            }
        }
        
        private void OnBtnBtnShareTrigger(GameObject arg0, PointerEventData arg1)
        {
            var itemData = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemDataByID(Data.ItemID);
            if (itemData == null)
            {
                return;
            }

            // Expiring items, as marked in their config, are shared by config ID; other items by
            // their own ID cast to int. The stored count is sent with either.
            var cfg = CItem.I(itemData.cfgID);
            UIHelper.ShareItemInfoToChat(new EndowItemData()
            {
                itemID = cfg.IsExpireItem ? itemData.cfgID : (int)Data.ItemID , 
                itemType = 1,
                num = itemData.itemNum
            });
        }
        #endregion
        
        #region Hero
        /// <summary>
        /// Cell of the hero list. It shows a hero's head icon and, on click, opens the gift-giving
        /// window for that hero.
        /// </summary>
        [UINodeDescribeAttribute(typeof(UIGoodsInfo), "Root/Animation/Detail/GiftSend/List/View/Content/HeroItem")]
        class HeroItem : UIWidget
        {
            private GARBEZO.UI.GARBEZOImage mImageHeadIcon;
            public GARBEZO.UI.GARBEZOImage ImageHeadIcon {get => mImageHeadIcon;}
            
            /// <summary>
            /// Set by ShowHero and read by the click handler, so a reused cell opens the hero it
            /// currently shows.
            /// </summary>
            private int mHeroCfgID;
            
            public HeroItem() { }
            public HeroItem(GameObject go)
            {
                GameObject = go;
            }

            private void OnAutoLoad()
            {
                mImageHeadIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>( "Icon");
                // 自动生成的加载UI操作
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnHeroTrigger); 
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            } //end func
            
            /// <summary>
            /// Stores the ID before drawing, shows the cell if it is hidden, and sets the head icon
            /// only when the hero config exists. With a missing config, the previous icon stays.
            /// </summary>
            public void ShowHero(int heroCfgID)
            {
                mHeroCfgID = heroCfgID;
                if (!IsActive)
                {
                    Show();
                }
                
                var cfg = CHero.I(heroCfgID);
                if (cfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageHeadIcon, cfg.DKHeadIcon);
                }
            }
            
            private void OnBtnHeroTrigger(GameObject go, PointerEventData data)
            {
                WndMgr.Show<UIHeroGiftGive>(new UIHeroGiftGiveData()
                {
                    HeroCfgID = mHeroCfgID,
                });
            }
        }
        #endregion
    } //end class
}
