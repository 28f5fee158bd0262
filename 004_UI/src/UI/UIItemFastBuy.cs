/*
 * Shows one required item with its amount, plus a fast-buy button that opens the item's obtain
 * view. Callers first wrap an existing object through the GameObject constructor, and OnLoad binds
 * the child views. Refresh then decides whether the button is shown.
 */
using UI;
using alteria;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;

#pragma warning disable CS0109
namespace UI
{
    public class UIItemFastBuy : UIWidget
    {
        ItemUnitView mItemUnitViewUIItemTemplate;
        GameObject mBtnFastBuy;

        public UIItemFastBuy()
        {
        }

        public UIItemFastBuy(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad ()
        {
            OnAutoLoad ();
        }

        /// <summary>
        /// The button shows only when the caller allows it, the item config lists obtain sources,
        /// and the player holds fewer white-quality items than needed; e.g. needing 5 while holding
        /// 3 shows it.
        /// </summary>
        public void Refresh(int itemId, int itemVal, bool isShowFastBuy)
        {
            mItemUnitViewUIItemTemplate.Refresh(itemId, itemVal, 0);
            var itemCfg = CItem.I(itemId);
            
            var itemNum = G.Player.GetMeta<StorageMeta>().GetItemNum(itemId, ItemQualityType.White);
            isShowFastBuy = isShowFastBuy && itemCfg.ObtainID is {Count: > 0} && itemNum < itemVal;
            mBtnFastBuy.SetActive(isShowFastBuy);
        }
        
        void OnBtnFastBuyTrigger(GameObject go, PointerEventData data)
        {
            // Passes the id and amount held by the item cell, so it reflects the last Refresh.
            UIHelper.ShowItemObtain(IDValView.CfgID, IDValView.Val);
        }

        public IDValView IDValView => mItemUnitViewUIItemTemplate.tempIDValView;

        void OnAutoLoad()
        {
            mItemUnitViewUIItemTemplate = GameObjectExtensions.GetComponent<ItemUnitView>(mGo, "UIItemTemplate");
            mBtnFastBuy = GameObjectExtensions.FindByFullPath(mGo, "FastBuy");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnFastBuy, OnBtnFastBuyTrigger, false);
        }
    }
}
