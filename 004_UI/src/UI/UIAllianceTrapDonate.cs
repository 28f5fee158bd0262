/*
 * Shows a donation window for one item, with its icon, name, description and stock, and a count
 * picker whose chosen value goes to a callback the caller supplies. Callers set it up through
 * UIAllianceTrapDonateData. OnLoad binds the prefab objects. RefreshView runs when the window is
 * shown and on storage changes for the item, and clamps the picker range to the current stock. The
 * donate button passes the count to onDonate and closes the window when that succeeds.
 */
using System;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public class UIAllianceTrapDonateData : UIData
    {
        /// <summary>
        /// Config id of the donated item; storage changes for any other id are ignored.
        /// </summary>
        public int itemId;
        public int min;
        /// <summary>
        /// Upper bound of the count picker. Zero or below makes the picker span the whole stock
        /// starting from 1; otherwise both bounds are clamped to the stock.
        /// </summary>
        public int max;
        public bool showGuildReward = true;
        /// <summary>
        /// Receives the item id and the chosen count. Returning true closes the window and false
        /// keeps it open; a null callback closes it without donating anything.
        /// </summary>
        public Func<int, int, bool> onDonate;
    }

    [Identifier(-275350529)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceTrapDonate.prefab", "Window")]
    public class UIAllianceTrapDonate : UIBase<UIAllianceTrapDonateData>
    {
        private UICommonUseCount mCommonUseCount;

        protected GameObject mGoUseCount;
        protected GameObject mGoGuildReward;
        protected ItemUnitView mItemUnitView;

        protected GARBEZOText mTextItemName;
        protected GARBEZOText mTextItemDesc;
        protected GARBEZOText mTextItemAmount;
        protected GameObject mBtnReturn;
        protected GameObject mBtnDonate;

        #region 生命周期函数
        #region override
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The counter wraps mGoUseCount, so it must be built after OnAutoLoad, which assigns
            // that field.
            mCommonUseCount = new UICommonUseCount(mGoUseCount);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<System.Collections.Generic.HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
        }

        private void OnStorageChanged(System.Collections.Generic.HashSet<int> ids)
        {
            if (ids.Contains(Data.itemId))
            {
                RefreshView();
            }
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        #endregion
        #endregion

        private void RefreshView()
        {
            mGoGuildReward.SetActive(Data.showGuildReward);
            mItemUnitView.Refresh(Data.itemId, 1, 0);

            CItemCfg itemCfg = CItem.I(Data.itemId);
            if (itemCfg != null)
            {
                mTextItemName.text = itemCfg.Name;
                mTextItemDesc.text = itemCfg.Desc;
            }
            var totalCount = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemNum(Data.itemId, ItemQualityType.White);
            // For example, max 0 with 5 in stock gives 1..5; max 10 and min 3 with 2 in stock
            // gives 2..2; no stock gives 0..0. The results are written back into Data. A later
            // refresh then clamps the already clamped values, so the range can shrink after a
            // storage change but not grow.
            if (Data.max <= 0)
            {
                Data.min = totalCount > 0 ? 1 : 0;
                Data.max = (int)totalCount;
            }
            else
            {
                Data.min = Data.min > totalCount ? (int)totalCount : Data.min;
                Data.max = Data.max > totalCount ? (int)totalCount : Data.max;
            }
            mTextItemAmount.text = "x" + UIHelper.ThreeDigitsCommaSeparated(totalCount);
            
            mCommonUseCount.SetMinMax(Data.min, Data.max, 1, false);
            // The picker restarts at the lower bound on every refresh, which drops any earlier
            // choice.
            mCommonUseCount.Cur = Data.min;
            // The button is grayed when nothing is in stock; OnBtnDonateTrigger checks the stock
            // again on its own.
            UIHelper.SetGray(mBtnDonate, totalCount <= 0);
        }

        private void OnBtnDonateTrigger(GameObject go, PointerEventData data)
        {
            // Stock is read again at click time instead of relying on the last refresh. With none
            // left, the item's obtain path is shown instead.
            var totalCount = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemNum(Data.itemId, ItemQualityType.White);
            if (totalCount <= 0)
            {
                UIHelper.ShowItemObtain(Data.itemId);
                return;
            }
            
            int count = mCommonUseCount.Cur;

            // A zero count, as when the range was 0..0, does nothing.
            if (count <= 0)
            {
                return;
            }

            if (Data.onDonate is null || Data.onDonate.Invoke(Data.itemId, count))
            {
                CloseSelf();
            }
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            mGoUseCount = GameObject.FindByFullPath("Root/Animation/UseCount");
            mGoGuildReward = GameObject.FindByFullPath("Root/Animation/Item/txt_title");
            mItemUnitView = GameObject.GetComponent<ItemUnitView>("Root/Animation/Item/UIItemTemplate");
            mTextItemName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Item/Name");
            mTextItemDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Item/Desc");
            mTextItemAmount = GameObject.GetComponent<GARBEZOText>("Root/Animation/Item/Amount");
            UIHelper.AddListener(
                GARBEZO.EventTriggerType.PointerClick,
                GameObject,
                "Root/Animation/ReturnBtn",
                OnBtnReturnTrigger,
                out mBtnReturn
            );
            UIHelper.AddListener(
                GARBEZO.EventTriggerType.PointerClick,
                GameObject,
                "Root/Animation/BtnDonate",
                OnBtnDonateTrigger,
                out mBtnDonate
            );
        }
    }
}
