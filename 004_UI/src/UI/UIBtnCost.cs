/*
 * A button that lists item costs and runs a callback only when the player holds enough of them.
 * Show takes a map from item ID to amount plus the callback, and Refresh sizes a child group with
 * one CostItem per entry. Each CostItem is colored by whether that single cost is met. The button
 * listens for resource and storage changes and redraws when a changed ID is one of its cost IDs.
 * The pointer-down handler checks the whole map before invoking the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Button/UIBtnCost.prefab")]
    public class UIBtnCost : UIWidget
    {
        /// <summary>
        /// One cost entry: the amount text, white when storage holds enough of the item and red
        /// otherwise, plus the item's icon when its config exists.
        /// </summary>
        [UINodeDescribe(typeof(UIBtnCost), "Cost/CostNum/Num")]
        private class CostItem : UIWidget
        {
            private GARBEZOImage mImageCostIcon;
            private GARBEZOText mTextCostNum;

            public CostItem()
            {
            }

            public CostItem(GameObject go)
            {
                this.GameObject = go;
            }

            public GARBEZOImage ImageCostIcon => mImageCostIcon;
            public GARBEZOText TextCostNum => mTextCostNum;

            private void OnAutoLoad()
            {
                mImageCostIcon = mGo.GetComponent<GARBEZOImage>("Icon");
                mTextCostNum = mGo.GetComponent<GARBEZOText>("Num");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void BindData(int costID, int costNum)
            {
                UIHelper.SetIntText(mTextCostNum, costNum);
                var errorCode = G.Player.GetMeta<StorageMeta>().CheckItemEnough(costID, costNum, null, false, default);
                mTextCostNum.color = errorCode ? Color.white : Color.red;
                var itemCfg = GameCommon.Cfg.CItem.I(costID);
                if (itemCfg is not null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageCostIcon, itemCfg.DKIcon);
                }
            }
        }

        private GameObject mGoCost;
        private GameObject mGoNum;
        private GARBEZOText mTextTitle;
        private GARBEZOText mTextTitle1;
        private ChildGroupController mChildGroupCost;
        public Action onClickEvent;

        /// <summary>
        /// Maps item ID to required amount. Show replaces it with the caller's own dictionary, so
        /// later edits by the caller appear at the next Refresh.
        /// </summary>
        private Dictionary<int, int> mCosts = new();
        /// <summary>
        /// The keys of mCosts, rebuilt on each Show and used only to filter change events.
        /// </summary>
        private HashSet<int> mItemIDs = new();

        public UIBtnCost()
        {
        }

        public UIBtnCost(GameObject go)
        {
            this.GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoCost = mGo.FindByFullPath("Cost");
            mGoNum = mGo.FindByFullPath("Cost/CostNum/Num");
            mTextTitle = mGo.GetComponent<GARBEZOText>("Txt");
            mTextTitle1 = mGo.GetComponent<GARBEZOText>("Cost/Txt");
            mChildGroupCost = mGo.GetComponent<ChildGroupController>("Cost/CostNum");
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mGo, OnClickTrigger);
            mChildGroupCost.AddRefreshBarEvent<CostItem>(ProvideCostData);
        }
        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnResChanged(int resID, long count, string reason)
        {
            if (mItemIDs.Contains(resID))
            {
                Refresh();
            }
        }

        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            // Redraws when any updated item ID is among the costs.
            if (mItemIDs.Overlaps(updateItemCfgIDs))
            {
                Refresh();
            }
        }
        
        public void Show(Dictionary<int, int> costs, Action onClick = null)
        {
            // Makes the widget visible first if it was hidden.
            if (!IsActive)
            {
                Show();
            }
            mCosts = costs;
            onClickEvent = onClick;
            mItemIDs = new HashSet<int>(mCosts.Keys);
            Refresh();
        }

        private void Refresh()
        {
            // With at least one cost, the Cost/Txt title and the cost list show and the Txt title
            // hides. With no costs, only Txt shows and the list has zero children.
            var isEmptyCost = mCosts.Count > 0;
            mTextTitle.gameObject.SetActive(!isEmptyCost);
            mTextTitle1.gameObject.SetActive(isEmptyCost);
            mChildGroupCost.RefreshChildCount(mCosts.Count);
        }

        private void ProvideCostData(int index, CostItem model)
        {
            // ElementAt walks the dictionary's enumeration order, so child i gets the i-th entry,
            // and each call walks i entries to reach it.
            var pair = mCosts.ElementAt(index);
            model.BindData(pair.Key, pair.Value);
        }
        
        private void OnClickTrigger(UnityEngine.GameObject go, PointerEventData data)
        {
            // The storage check runs over the whole map with its flag set to true, and the
            // callback runs only when the check returns true.
            var errorCode = G.Player.GetMeta<StorageMeta>().CheckItemEnoughForDict(mCosts, null, true, default);
            if (!errorCode)
            {
                return;
            }
            onClickEvent?.Invoke();
        }
    }
}
