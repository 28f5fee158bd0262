/*
 * Drives a cost button that pays with one resource ID. That ID is 1002 unless another is passed to
 * Show. Show or ShowGem stores the cost, callbacks and resource, picks which of the free, discount
 * or plain-cost panels is visible, and rebuilds the pointer-down listener. It then calls the
 * parameterless Refresh, which redraws the cost text against current storage. Resource, storage
 * and union-resource events for the stored ID trigger that same redraw. A press runs the optional
 * check callback, then a storage sufficiency check, and only then the click action.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace UI
{
    public class UIBtnGemUnlock : UIWidget
    {
        /// <summary>
        /// These child objects and components are looked up by fixed paths in OnAutoLoad. Refresh
        /// calls them without null checks except for the title, so the prefab must keep those
        /// paths.
        /// </summary>
        private GameObject mGoDiscount;
        private GameObject mGoFree;
        private GameObject mGoCost;
        private GARBEZOText mTextCostNum;
        private GARBEZOText mTextDiscountCost;
        private GARBEZOText mTextOriginalCost;
        private GARBEZOText mTextTitle;
        private GARBEZOImage mImageCostIcon;
        private GARBEZOImage mImageBtnBg;
        private GARBEZOText mTextConfirm;
        
        /// <summary>
        /// Optional gate run before the storage check; returning false blocks the press. Every
        /// Refresh call replaces it, including with null.
        /// </summary>
        public Func<bool> onClickCheckEvent;
        public Action onClickEvent;
        
        /// <summary>
        /// mNum is the amount checked on display and on press: the discount cost when the discount
        /// panel shows, otherwise the base cost. mDiscountNum and mOriginalNum only feed the two
        /// discount-panel labels.
        /// </summary>
        private int mResID;
        private long mNum;
        private long mDiscountNum;
        private long mOriginalNum;
        private bool mShowTotal;
        /// <summary>
        /// Selects the double-confirm or plain listener in RegisterEvent. Refresh recomputes it
        /// from mUseDoubleResIDs, so the initial true only matters for listeners registered before
        /// the first Refresh.
        /// </summary>
        private bool mUseDoubleConfirm = true;
        /// <summary>
        /// Resource IDs that use double confirm, kept per instance. The set only grows:
        /// addDoubleRes adds to it and nothing removes from it.
        /// </summary>
        private HashSet<int> mUseDoubleResIDs = new() { 1002 };

        public UIBtnGemUnlock()
        {
        }

        public UIBtnGemUnlock(GameObject go)
        {
            GameObject = go;
        }
        
        private void OnAutoLoad()
        {
            mGoDiscount = mGo.FindByFullPath("CostBg/Discount");
            mGoFree = mGo.FindByFullPath("CostBg/Free");
            mGoCost = mGo.FindByFullPath("CostBg/cost");
            
            mTextCostNum = mGo.GetComponent<GARBEZOText>("CostBg/cost/title");
            mTextDiscountCost = mGo.GetComponent<GARBEZOText>("CostBg/Discount/DiscountCost");
            mTextOriginalCost = mGo.GetComponent<GARBEZOText>("CostBg/Discount/OriginalCost");
            mTextTitle = mGo.GetComponent<GARBEZOText>("title");
            mImageCostIcon = mGo.GetComponent<GARBEZOImage>("CostBg/cost/icon");
            mImageBtnBg = mGo.GetComponent<GARBEZOImage>("BtnBg");
            mTextConfirm = mGo.GetComponent<GARBEZOText>("txt_confirm");
        }
        
        /// <summary>
        /// Passed only to the press-time check in OnClickCheck, not to the display check in
        /// Refresh.
        /// </summary>
        public Logic.ItemObtainIgnoreData ItemObtainIgnoreData { get; set; }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void RegisterEvent()
        {
            // The double-confirm listener is given OnClickCheck as its check, plus the background
            // image, title and confirm text. The plain listener calls OnClickTrigger directly.
            if (mUseDoubleConfirm)
            {
                UIHelper.AddDoubleConfirmListener(GARBEZO.EventTriggerType.PointerDown, mGo, OnClickTrigger, OnClickCheck, true, mImageBtnBg, mTextTitle, mTextConfirm);
            }
            else
            {
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mGo, OnClickTrigger);
            }
            
            GameEvent.EventMgr.I.RegisterEvent<int, long, string>(GameEvent.TEventType.ResChanged, OnResChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<HashSet<int>>(GameEvent.TEventType.OnStorageChanged, OnStorageChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.UpdateUnionRes, OnUpdateUnionRes, this);
        }

        /// <summary>
        /// Removes the pointer listener and every event-manager subscription owned by this widget.
        /// That is why Refresh can call it before RegisterEvent without stacking handlers.
        /// </summary>
        protected override void UnregisterEvent()
        {
            UIHelper.RemoveListener(GARBEZO.EventTriggerType.PointerDown, mGo);
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        
        protected override void OnHide()
        {
            Reset();
        }

        /// <summary>
        /// Redraws only for the resource this button charges. The count and reason are ignored
        /// because Refresh reads the amount from storage itself.
        /// </summary>
        private void OnResChanged(int resID, long count, string reason)
        {
            if (resID == mResID)
            {
                Refresh();
            }
        }
        
        private void OnUpdateUnionRes(int resID)
        {
            if (resID == mResID)
            {
                Refresh();
            }
        }

        /// <summary>
        /// The set must not be null, since Contains is called on it directly.
        /// </summary>
        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            if (updateItemCfgIDs.Contains(mResID))
            {
                Refresh();
            }
        }
        
        /// <summary>
        /// Same as Show with the resource ID fixed at 1002.
        /// </summary>
        public void ShowGem(long gemCost, Action callBack, Func<bool> onCheck = null, 
            bool resetClickState = true, string title = null, long discountCost = 0, bool showFreeAtNoCost = true, bool addDoubleRes = false, bool showTotal = false)
        {
            Show(1002, gemCost, callBack, onCheck, resetClickState, title, discountCost, showFreeAtNoCost, addDoubleRes, showTotal);
        }
        
        public void Show(int resID, long gemCost, Action callBack, Func<bool> onCheck = null, bool resetClickState = true, string title = null, 
            long discountCost = 0, bool showFreeAtNoCost = true, bool addDoubleRes = false, bool showTotal = false)
        {
            if (!IsActive)
            {
                Show();
            }
            
            Refresh(resID, gemCost, callBack, onCheck, resetClickState, title, discountCost, showFreeAtNoCost, addDoubleRes, showTotal);
        }

        private void Refresh(long gemCost, Action callBack, Func<bool> onCheck = null, bool resetClickState = true, 
            string title = null, long discountCost = 0, bool showFreeAtNoCost = true, bool addDoubleRes = false, bool showTotal = false)
        {
            Refresh(1002, gemCost, callBack, onCheck, resetClickState, title, discountCost, showFreeAtNoCost, addDoubleRes, showTotal);
        }
        
        private void Refresh(int resID, long gemCost, Action callBack, Func<bool> onCheck = null, bool resetClickState = true, 
            string title = null, long discountCost = 0, bool showFreeAtNoCost = true, bool addDoubleRes = false, bool showTotal = false)
        {
            mResID = resID;
            mShowTotal = showTotal;

            // Example: Show(2001, ..., addDoubleRes: true) adds 2001, so this call and every later
            // one for 2001 on this instance use double confirm. An ID never added gets the plain
            // listener.
            if (addDoubleRes)
                mUseDoubleResIDs.Add(resID);
            
            mUseDoubleConfirm = mUseDoubleResIDs.Contains(mResID);
            // Re-registering rebuilds the pointer listener to match the new mUseDoubleConfirm and
            // re-subscribes the game events.
            UnregisterEvent();
            RegisterEvent();
            
            // Pass resetClickState false to keep the button's current double-confirm state across
            // this refresh.
            if (resetClickState)
                Reset();
            
            // Example: gemCost 0 shows Free even if discountCost is 300. If showFreeAtNoCost is
            // false and there is no discount, the plain panel shows 0. gemCost 500 with
            // discountCost 300 shows the discount panel.
            bool showFree = gemCost <= 0 && showFreeAtNoCost;
            bool showDiscount = !showFree && discountCost > 0;
            bool showOriginalCost = !showFree && !showDiscount;
            
            mGoFree.SetActive(showFree);
            mGoDiscount.SetActive(showDiscount);
            mGoCost.SetActive(showOriginalCost);
            
            if (!string.IsNullOrEmpty(title) && mTextTitle != null)
            {
                mTextTitle.text = title;
            }

            // Example: gemCost 500 and discountCost 300 give mNum 300, with labels 300 and 500. In
            // free mode mNum stays gemCost, so the press still checks that amount.
            mNum = showDiscount ? discountCost : gemCost;
            mDiscountNum = discountCost;
            mOriginalNum = gemCost;
            onClickEvent = callBack;
            onClickCheckEvent = onCheck;
            
            if (!string.IsNullOrEmpty(title) && mTextTitle != null)
            {
                mTextTitle.text = title;
            }
            
            // A missing item config passes a null display key to the helper.
            UIHelper.SetImageWithDisplayKey(mImageCostIcon, GameCommon.Cfg.CItem.I(mResID)?.DKIcon);
            
            Refresh();
        }
        
        /// <summary>
        /// Reads only stored fields, so the event handlers can redraw without the original Show
        /// arguments.
        /// </summary>
        private void Refresh()
        {
            mTextDiscountCost.text = UIHelper.ThreeDigitsCommaSeparated(mDiscountNum);
            mTextOriginalCost.text = UIHelper.ThreeDigitsCommaSeparated(mOriginalNum);
            var storageMeta = Logic.G.Player.GetMeta<Logic.StorageMeta>();
            // Display check passes false as the fourth argument. OnClickCheck passes true together
            // with ItemObtainIgnoreData.
            var result = storageMeta.CheckItemEnough(mResID, mNum, null, false, default);
            
            // Total mode formats the held amount and the cost into a localization key, using the
            // red key when storage is short. Otherwise it shows only the cost, tinted white or
            // red.
            if (mShowTotal)
            {
                long totalNum = storageMeta.GetItemNum(mResID);
                string totalText = result ? "Text_x/y" : "Text_x/y_red";
                mTextCostNum.text = GARBEZO.Localization.LocalizationMgr.Format(totalText, UIHelper.ThreeDigitsCommaSeparated(totalNum), UIHelper.ThreeDigitsCommaSeparated(mNum));
            }
            else
            {
                mTextCostNum.text = UIHelper.ThreeDigitsCommaSeparated(mNum);
                if (result)
                {
                    UIHelper.SetColorToWhite(mTextCostNum);
                }
                else
                {
                    UIHelper.SetColorToRed(mTextCostNum);
                }
            }
        }
        
        /// <summary>
        /// disable only toggles the ButtonScale component, which must exist on the root; the
        /// pointer listener stays registered.
        /// </summary>
        public void SetGrey(bool grey, bool disable)
        {
            // get all image, set grey
            GARBEZOImage[] images = mGo.GetComponentsInChildren<GARBEZOImage>();
            
            foreach (var image in images)
            {
                if (grey)
                {
                    GARBEZOImage.SetSpriteGrey(image);
                }
                else
                {
                    GARBEZOImage.SetSpriteNormal(image);
                }
            }

            mGo.GetComponent<ButtonScale>().enabled = !disable;
        }

        private void OnClickTrigger(GameObject go, PointerEventData data)
        {
            if (!OnClickCheck())
                return;
            
            onClickEvent?.Invoke();
        }
        
        private bool OnClickCheck()
        {
            // The caller's gate runs first. If it passes, the result is the storage check for
            // mNum.
            if (onClickCheckEvent != null && !onClickCheckEvent())
            {
                return false;
            }
            
            return Logic.G.Player.GetMeta<Logic.StorageMeta>().CheckItemEnough(mResID, mNum, null, true, ItemObtainIgnoreData);
        }

        /// <summary>
        /// Also run from OnHide, so a hidden button comes back with its double-confirm state reset.
        /// </summary>
        public void Reset()
        {
            UIHelper.ResetDoubleConfirm(mGo);
        }
    }
}
