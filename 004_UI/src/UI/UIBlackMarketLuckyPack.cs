/*
 * Shows one black market lucky pack gift and keeps the page in step with the player's gift data.
 * OnLoad binds the prefab views, the purchase widget and the reward scroll. RefreshView then runs
 * on show, after a successful purchase of this gift, and on a pack update that matches this gift
 * or carries id 0. Each refresh first closes the page if the gift is gone, and otherwise fills the
 * title, description, discount and limit, the main item and the reward list. The reward scroll
 * pulls its items from mEndowItemDatas through ProvideData.
 */
using System.Collections.Generic;
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Black market lucky pack page (GiftConst.PACK_TABLE_UI_TYPE_BLACK_MARKET_LUCKY): the pack's
    /// title, description, discount and purchase limit, its main item and rewards, and the purchase
    /// button. Written from its callers and its sibling pack pages (UIPackFirst, UIPackEmotion).
    /// </summary>
    [Identifier(1736495938)]
    [UIDescribe(PrefabFullPath = "Assets/Res/UI/Prefab/Package/UIBlackMarketLuckyPack.prefab", BundlePath = "UI", Label = UILabel.Window)]
    public class UIBlackMarketLuckyPack : UIBase<UIPackCommonData>
    {
        #region 组件声明

        /// <summary>
        /// Found by OnAutoLoad at the paths named in the trailing comments.
        /// </summary>
        protected GameObject mGoUIItemTemplate;  //UIItemTemplate
        protected GameObject mGoDiscount;  //Discount
        protected GameObject mGoUIBtnPurchase;  //UIBtnPurchase
        protected GARBEZOText mGARBEZOTextTitle;  //Root/Top/Title
        protected GARBEZOText mGARBEZOTextDesc;  //Root/Top/Desc
        protected GARBEZOText mGARBEZOTextLimit;  //Root/Middle/Limit/Txt
        protected ItemUnitView mItemUnitViewMainItem;  //Root/Middle/Content/MainItem/UIItemTemplate
        protected LoopHorizontalScrollRect mLoopScrollReward;  //Root/Middle/Content/Loop Horizontal Scroll Rect
        protected GameObject mBtnReturn;  //Root/Return

        #endregion

        /// <summary>
        /// Refreshed with the gift id on every RefreshView and hidden when the page hides.
        /// </summary>
        private UIBtnPurchase mUIBtnPurchase;
        /// <summary>
        /// Backs the reward scroll; the cell at index i shows element i, so the list must be filled
        /// before the count is set.
        /// </summary>
        private List<alteria.EndowItemData> mEndowItemDatas = new List<alteria.EndowItemData>();

        private void OnAutoLoad()
        {
            // The reward template is the child under the scroll's viewport that LoopScrollFactory
            // clones for each cell.
            mGoUIItemTemplate = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Middle/Content/Loop Horizontal Scroll Rect/Viewport/UIItemTemplate");
            mGoDiscount = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Middle/Discount");
            mGoUIBtnPurchase = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Btn/UIBtnPurchase");
            mGARBEZOTextTitle = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Root/Top/Title");
            mGARBEZOTextDesc = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Root/Top/Desc");
            mGARBEZOTextLimit = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(this.GameObject, "Root/Middle/Limit/Txt");
            mItemUnitViewMainItem = GARBEZO.GameObjectExtensions.GetComponent<ItemUnitView>(this.GameObject, "Root/Middle/Content/MainItem/UIItemTemplate");
            mLoopScrollReward = GARBEZO.GameObjectExtensions.GetComponent<LoopHorizontalScrollRect>(this.GameObject, "Root/Middle/Content/Loop Horizontal Scroll Rect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Return", OnBtnReturnTrigger, out mBtnReturn);
        }

        protected override void OnLoad()
        {
            // This must run first, because the purchase widget and the scroll factory use the
            // objects it finds.
            OnAutoLoad();
            mUIBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollReward, mGoUIItemTemplate, ProvideData);
        }

        /// <summary>
        /// The page opens only for a gift the player still has in GiftMeta.
        /// </summary>
        protected override bool ShowCheck(UIPackCommonData data)
        {
            return G.Player.GetMeta<GiftMeta>().GetGiftInfoByID(data.CurGiftID) != null;
        }

        protected override void OnShown()
        {
            base.OnShown();
            // A page opened with HideCloseUI loses its return button, and OnBtnReturnTrigger
            // ignores clicks as well.
            mBtnReturn.SetActive(!Data.HideCloseUI);
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnPurchase.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Both events only trigger RefreshView when they concern this page's gift.
            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.BuyGiftSuccess, OnBuyGiftSuccess, this);
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.UpdatePackGift, OnUpdatePackGift, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnBuyGiftSuccess(long giftId, int giftCfgId)
        {
            // Only the gift instance id is matched; the config id passed with the event is not
            // compared.
            if (Data.CurGiftID == giftId)
            {
                RefreshView();
            }
        }

        private void OnUpdatePackGift(long packID)
        {
            // A packID of 0 refreshes every open pack page.
            if (packID == 0 || Data.CurGiftID == packID)
            {
                RefreshView();
            }
        }

        /// <summary>
        /// A gift that is gone closes the page and has the recharge tabs rebuilt.
        /// </summary>
        private void RefreshView()
        {
            // This check runs before any config is read, so a bought-out or expired gift never
            // fills the views.
            if (G.Player.GetMeta<GiftMeta>().GetGiftInfoByID(Data.CurGiftID) == null)
            {
                CloseSelf();
                // Other recharge tabs may depend on the same gift list, so they are told to
                // rebuild.
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRechargeTab);
                return;
            }

            mUIBtnPurchase.Show(Data.CurGiftID);
            // Fills title, description, discount object and limit text from the config id; the
            // other arguments are passed as 0 or null.
            UIHelper.SetPackBasicInfo(Data.CurCfgID, 0, mGARBEZOTextTitle, mGARBEZOTextDesc, null, null, mGoDiscount, null, null, mGARBEZOTextLimit);

            // The list is cleared first so a repeated refresh does not pile up rewards from
            // earlier calls.
            mEndowItemDatas.Clear();
            UIHelper.GetPackFirstAndEndowItems(Data.CurCfgID, out var first, out var endows);
            mEndowItemDatas.AddRange(endows);
            // The main item slot is hidden when the pack has no first item.
            mItemUnitViewMainItem.gameObject.SetActive(first != null);
            if (first != null)
            {
                mItemUnitViewMainItem.Refresh(first);
            }
            // The count comes from the freshly filled list, so ProvideData only receives indexes
            // below mEndowItemDatas.Count.
            mLoopScrollReward.totalCount = mEndowItemDatas.Count;
            mLoopScrollReward.RefreshCells();
        }

        private void ProvideData(UIItemTemplate model, int index)
        {
            model.ItemUnitView.Refresh(mEndowItemDatas[index]);
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            // The return button is hidden in this case, but the click is still checked here.
            if (Data.HideCloseUI)
            {
                return;
            }
            CloseSelf();
        }
    }
}
