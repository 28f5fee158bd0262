/*
 * Previews a quality upgrade of one item. Data.UpItemID is the item to upgrade, and
 * Data.CostItemID is the material, whose quality-update config gives the target quality.
 * RefreshView combines the item's config ID with that quality into the upgraded item's ID. It then
 * shows both quality icons, current and upgraded price and favour, the heroes that could take the
 * upgraded item as a gift, and the material stock against a need of one. The upgrade button closes
 * the window when storage reports success and shows the error tip otherwise; storage changes
 * redraw the view.
 */
using System;
using System.Collections.Generic;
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
    [Identifier(196424850)]
    //UI描述(导引ID)
    [UIDescribe("Assets/Res/UI/Prefab/Warehouse/UIGoodsQualityUpdate.prefab", "Window", UILabel.LblWindow)]
    public class UIGoodsQualityUpdate : UIBase<UIGoodsQualityUpdateData>
    {
        /// <summary>
        /// Price and favour rows, each holding the current value and the upgraded value.
        /// DealAttrData rebuilds it before RefreshChildCount reads its count.
        /// </summary>
        private List<UIAttrDiffUnitData> mAttrDiffUnitDatas = new List<UIAttrDiffUnitData>(); 
        /// <summary>
        /// Heroes that can take the upgraded item as a gift, not the current one.
        /// </summary>
        private List<int> mHeroCfgIDs = new List<int>();
        protected GameObject mGoRootTier;
        protected GameObject mGoHeroItem;
        
        protected GARBEZOImage mImageGoods;
        protected GARBEZOImage mImageItemType;
        protected GARBEZOText mTextItemName;
        protected GARBEZOText mTextItemType;
        protected GARBEZOText mTextDesc;
        protected ChildGroupController mChildGroupControllerAttr;
        protected GARBEZOText mTextTier;
        protected GARBEZOImage mImageQualityIconFrom;
        protected GARBEZOImage mImageQualityIconTo;
        protected GARBEZOText mTextQualityFrom;
        protected GARBEZOText mTextQualityTo;
        protected GARBEZOImage mImageCostIcon;
        protected GARBEZOText mTextCostNum;
        protected LoopHorizontalScrollRect mLoopScrollHero;

        protected GameObject mBtnClose;
        protected GameObject mBtnUpgrade;
       
        private void OnAutoLoad()
        {
            mGoRootTier = GameObject.FindByFullPath("Root/Animation/Title/Tier");
            mGoHeroItem = GameObject.FindByFullPath("Root/Animation/Detail/GiftSend/List/View/Content/HeroItem");

            mImageGoods =  GameObject.GetComponent<GARBEZOImage>("Root/Animation/ImageGoods");
            mImageItemType =  GameObject.GetComponent<GARBEZOImage>("Root/Animation/Title/Info/Img_type");
            mTextItemName =  GameObject.GetComponent<GARBEZOText>("Root/Animation/Title/Info/text_name");
            mTextItemType =  GameObject.GetComponent<GARBEZOText>("Root/Animation/Title/Info/text_type");
            mTextDesc =  GameObject.GetComponent<GARBEZOText>("Root/Animation/Detail/Text_desc");
            mChildGroupControllerAttr =  GameObject.GetComponent<ChildGroupController>("Root/Animation/Detail/Attr");
            mTextTier =  GameObject.GetComponent<GARBEZOText>("Root/Animation/Title/Tier/txt");
            mImageQualityIconFrom =  GameObject.GetComponent<GARBEZOImage>("Root/Animation/Detail/Content/Quality/Icon");
            mImageQualityIconTo =  GameObject.GetComponent<GARBEZOImage>("Root/Animation/Detail/Content/AfterQuality/Icon");
            mTextQualityFrom =  GameObject.GetComponent<GARBEZOText>("Root/Animation/Detail/Content/Quality/text");
            mTextQualityTo =  GameObject.GetComponent<GARBEZOText>("Root/Animation/Detail/Content/AfterQuality/text");
            mImageCostIcon =  GameObject.GetComponent<GARBEZOImage>("Root/Animation/Detail/BottomBar/Btn_Upgrade/PowerIncrease/NeedItem/0/Img");
            mTextCostNum =  GameObject.GetComponent<GARBEZOText>("Root/Animation/Detail/BottomBar/Btn_Upgrade/PowerIncrease/NeedItem/0/Text");
            mLoopScrollHero =  GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Animation/Detail/GiftSend/List");
            
            // 自动生成的加载UI操作
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            mBtnUpgrade = GameObject.FindByFullPath("Root/Animation/Detail/BottomBar/Btn_Upgrade");
        }


        //UI加载， 成功调用Show, 失败调用Hide, 异步操作Load后也会调用
        protected override void OnLoad()
        {
            // 自动生成的加载UI操作
            OnAutoLoad();
            mChildGroupControllerAttr.AddRefreshBarEvent<UIAttrDiffUnit>(BindUnitData);
            LoopScrollFactory.Create<HeroItem>(mLoopScrollHero, mGoHeroItem, BindHeroItemData, WidgetContainer);
            // The upgrade button is only looked up by OnAutoLoad. Its click registration goes
            // through the double-confirm listener.
            UIHelper.AddDoubleConfirmListener(GARBEZO.EventTriggerType.PointerClick, mBtnUpgrade, OnBtnUpgradeTrigger);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Only storage changes are handled. They are registered with this window as owner, so
            // UnregisterEvent can remove them in one call.
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
        } //end func

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            // Any storage change redraws the view, since the material count and both prices are
            // read from storage.
            RefreshView();
        }

        /// <summary>
        /// Row data is rebuilt first, so the attribute group binds the new rows. The upgraded
        /// item's ID comes from the upgrade item's config ID combined with the material's
        /// ItemQuality. That ID feeds the hero list and the target quality icon, while the current
        /// item feeds everything else.
        /// </summary>
        private void RefreshView()
        {
            DealAttrData();
            mChildGroupControllerAttr.RefreshChildCount(mAttrDiffUnitDatas.Count);

            CQualityUpdateItemCfg costItemCfg = CQualityUpdateItem.I(ItemUtils.GetItemCfgID(Data.CostItemID));
            long totalItemID = Data.UpItemID; 
            int itemCfgID = ItemUtils.GetItemCfgID(totalItemID);
            int quality = costItemCfg.ItemQuality;
            var newItemID = ItemUtils.NewItemID(itemCfgID, quality);
            
            mHeroCfgIDs.Clear();
            var canGiveHeroIDs = Logic.G.Player.GetMeta<Logic.HeroMeta>().GetAllCanGiveGiftHeroCfgIDs(newItemID);
            mHeroCfgIDs.AddRange(canGiveHeroIDs);
            mLoopScrollHero.totalCount = mHeroCfgIDs.Count;
            mLoopScrollHero.RefreshCells();
            
            // Passes an empty stock string and no stock label, so the title shows no count here.
            UIHelper.SetItemBasicInfo(totalItemID, mImageGoods, mTextItemName, mImageGoods,
                string.Empty, null, true, mTextDesc);

            UIHelper.SetTierLevel(totalItemID, mGoRootTier, mTextTier);

            UIHelper.SetBlueprintsTypeIcon(mImageItemType, totalItemID);
            UIHelper.SetItemTypeName(mTextItemType, totalItemID);
            UIHelper.SetItemQualityIconName(mImageQualityIconFrom, mTextQualityFrom, totalItemID);
            UIHelper.SetItemQualityIconName(mImageQualityIconTo, mTextQualityTo, newItemID);

            CItemCfg costItemCfg2 = CItem.I(ItemUtils.GetItemCfgID(Data.CostItemID));
            UIHelper.SetImageWithDisplayKey(mImageCostIcon, costItemCfg2.DKIcon);
            var num = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemNumByID(Data.CostItemID);
            // Shows the stored material count against a fixed need of one, so holding three reads
            // 3/1.
            mTextCostNum.text = $"{num}/1";
            
        }
        
        /// <summary>
        /// Builds exactly two rows, price and favour, each pairing the current item's value with
        /// the upgraded item's value. Unlike the info window, the favour row is added whatever the
        /// item's quality.
        /// </summary>
        private void DealAttrData()
        {
            mAttrDiffUnitDatas.Clear();
            UIAttrDiffUnitData priceUnitData = new UIAttrDiffUnitData();
            priceUnitData.Name = "Text_Value";
            priceUnitData.Icon = "DK_icon_global_gold";
            string oldValueStr; string diffValue;
            var price = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemPriceByID(Data.UpItemID); 
            oldValueStr = ItemUnitHelper.FormatAmountText(price, AmountShowType.None, 1001, 0);
            priceUnitData.Value = oldValueStr;
            CQualityUpdateItemCfg costItemCfg = CQualityUpdateItem.I(ItemUtils.GetItemCfgID(Data.CostItemID));
            var itemCfgID = ItemUtils.GetItemCfgID(Data.UpItemID);
            // The same upgraded-item ID that RefreshView derives, computed again here from the
            // same two configs.
            var upgradeItemId = ItemUtils.NewItemID(itemCfgID, costItemCfg.ItemQuality);
            var newPrice = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemPriceByID(upgradeItemId);
            diffValue = ItemUnitHelper.FormatAmountText(newPrice, AmountShowType.None, 1001, 0);
            priceUnitData.DiffValue = diffValue;
            mAttrDiffUnitDatas.Add(priceUnitData);

            //赠送
            UIAttrDiffUnitData giftUnitData = new UIAttrDiffUnitData();
            giftUnitData.Name = "Text_Hero_Like_Degree";
            giftUnitData.Icon = "DK_icon_global_health";
            var exp = ItemUtils.GetItemGiftExp(Data.UpItemID);
            var expDiff = ItemUtils.GetItemGiftExp(upgradeItemId);
            giftUnitData.Value = $"{exp}";
            giftUnitData.DiffValue = $"{expDiff}";
            mAttrDiffUnitDatas.Add(giftUnitData);
        }

        private void BindUnitData(int index, UIAttrDiffUnit model)
        {
            model.Refresh(mAttrDiffUnitDatas[index]);
        }
        
        private void BindHeroItemData(HeroItem model, int index)
        {
            model.ShowHero(mHeroCfgIDs[index]);
        }

        #region ClickEvent

        private void OnBtnUpgradeTrigger(GameObject go, PointerEventData data)
        {
            // The returned error code is used as a condition. True closes the window; otherwise
            // the code's tip is shown and the window stays open.
            var errorCode = Logic.G.Player.GetMeta<Logic.StorageMeta>().UpgradeItemQuality(Data.UpItemID, Data.CostItemID);
            if (errorCode)
            {
                CloseSelf();
            }
            else
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion
        #region Hero
        /// <summary>
        /// Cell of the hero list that only shows a head icon. Unlike the info window's cell, it has
        /// no click handler.
        /// </summary>
        [UINodeDescribeAttribute(typeof(UIGoodsQualityUpdate), "Root/Animation/Detail/GiftSend/List/View/Content/HeroItem")]
        class HeroItem : UIWidget
        {
            private GARBEZO.UI.GARBEZOImage mImageHeadIcon;
            public GARBEZO.UI.GARBEZOImage ImageHeadIcon {get => mImageHeadIcon;}
            
            public HeroItem() { }
            public HeroItem(GameObject go)
            {
                GameObject = go;
            }

            private void OnAutoLoad()
            {
                mImageHeadIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>( "Icon");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            } //end func
            
            /// <summary>
            /// Shows the cell if it is hidden and sets the head icon only when the hero config
            /// exists; otherwise the previous icon stays.
            /// </summary>
            public void ShowHero(int heroCfgID)
            {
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
        }
        #endregion
    } //end class
}
