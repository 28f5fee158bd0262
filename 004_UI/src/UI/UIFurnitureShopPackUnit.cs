/*
 * Holds a scrolling list of furniture shop gifts, filled with either decoration configs or skin
 * configs. The loop scroll rect reuses cells built from the UIFurnitureShopGiftUnit template and
 * calls RefreshPack to fill each visible index. Each BindData call replaces the content and
 * empties the other list, so only one kind is shown at a time. After a purchase, the Check methods
 * drop an entry once its buy limit is reached.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(path: "Assets/Res/UI/Prefab/Furniture/UIFurnitureShopPackUnit.prefab")]
    public class UIFurnitureShopPackUnit : UIWidget
    {
        #region 成员变量

        private GameObject mGoUIFurnitureShopGiftUnit;

        private LoopVerticalScrollRect mLoopVerticalScrollRectLoopVerticalScrolGift;

        #endregion

        public UIFurnitureShopPackUnit()
        {
        }

        public UIFurnitureShopPackUnit(GameObject go)
        {
            GameObject = go;
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The factory ties the scroll rect to the gift-unit template and to RefreshPack. After
            // that, setting totalCount and calling RefreshCells is enough to redraw the list.
            LoopScrollFactory.Create<UIFurnitureShopGiftUnit>(mLoopVerticalScrollRectLoopVerticalScrolGift, mGoUIFurnitureShopGiftUnit, RefreshPack);
        }

        List<CFurnitureDecorateCfg> mGiftShowList = new List<CFurnitureDecorateCfg>();
        List<CFurnitureSkinCfg> mGiftSkinList = new List<CFurnitureSkinCfg>();
        public void BindData(List<CFurnitureDecorateCfg> showList)
        {
            Show();
            // Both lists are cleared so that RefreshPack, which reads the decoration list first,
            // cannot mix stale entries of the other kind. A null list leaves a count of 0.
            mGiftShowList.Clear();
            mGiftSkinList.Clear();
            if (showList != null)
            {
                mGiftShowList.AddRange(showList);
            }
            mLoopVerticalScrollRectLoopVerticalScrolGift.totalCount = mGiftShowList.Count;
            mLoopVerticalScrollRectLoopVerticalScrolGift.RefreshCells();
        }
        public void BindData(List<CFurnitureSkinCfg> showList)
        {
            Show();
            mGiftShowList.Clear();
            mGiftSkinList.Clear();
            if (showList != null)
            {
                mGiftSkinList.AddRange(showList);
            }
            mLoopVerticalScrollRectLoopVerticalScrolGift.totalCount = mGiftSkinList.Count;
            mLoopVerticalScrollRectLoopVerticalScrolGift.RefreshCells();
        }

        void RefreshPack(UIFurnitureShopGiftUnit unit, int index)
        {
            // Only one list is non-empty after BindData, so the index falls into that list. An
            // index beyond both lists leaves the cell unchanged.
            if (mGiftShowList != null && index < mGiftShowList.Count)
            {
                CFurnitureDecorateCfg cfg = mGiftShowList[index];
                unit.Refresh(cfg);
            }else if (mGiftSkinList != null && index < mGiftSkinList.Count)
            {
                CFurnitureSkinCfg cfg = mGiftSkinList[index];
                unit.Refresh(cfg);
            }
        }

        public void CheckSkinGiftCfg(long giftId, int cfgId)
        {
            Logic.GiftMeta giftMeta = Logic.G.Player.GetMeta<Logic.GiftMeta>();
            // Entries are matched by comparing their Pack with cfgId. If no entry matches, nothing
            // changes.
            int index = mGiftSkinList.FindIndex(cfg=>cfg.Pack==cfgId);
            if (index>=0)
            {
                var gift = giftMeta.GetGiftInfoByID(giftId);
                // An entry is removed only when the gift is known and its purchases have reached
                // the limit. For example, a limit of 1 and a purchaseNum of 1 removes it, while a
                // purchaseNum of 0 keeps it.
                if (gift!=null && gift.GetLimitBuyCount() <= gift.purchaseNum)
                {
                    mGiftSkinList.RemoveAt(index);
                    // The count is reset before the redraw so the scroll rect does not ask for the
                    // removed index.
                    mLoopVerticalScrollRectLoopVerticalScrolGift.totalCount = mGiftSkinList.Count;
                    mLoopVerticalScrollRectLoopVerticalScrolGift.RefreshCells();
                }
            }
        }
        
        
        public void CheckDecorateGiftCfg(long giftId, int cfgId)
        {
            Logic.GiftMeta giftMeta = Logic.G.Player.GetMeta<Logic.GiftMeta>();
            int index = mGiftShowList.FindIndex(cfg=>cfg.Pack==cfgId);
            if (index>=0)
            {
                var gift = giftMeta.GetGiftInfoByID(giftId);
                if (gift!=null && gift.GetLimitBuyCount() <= gift.purchaseNum)
                {
                    mGiftShowList.RemoveAt(index);
                    mLoopVerticalScrollRectLoopVerticalScrolGift.totalCount = mGiftShowList.Count;
                    mLoopVerticalScrollRectLoopVerticalScrolGift.RefreshCells();
                }
            }
        }

        #region 布局转换

        private void OnAutoLoad()
        {
            mGoUIFurnitureShopGiftUnit = mGo.FindByFullPath("LoopVerticalScrolGift/Viewport/Content/UIFurnitureShopGiftUnit");
            mLoopVerticalScrollRectLoopVerticalScrolGift = mGo.GetComponent<LoopVerticalScrollRect>("LoopVerticalScrolGift");
        }
        #endregion
    }
}
