/*
 * Lists ship equipment box items from ShipUtils in a looping vertical scroll list, with one item
 * selected at a time. On show, ResetData rebuilds the id list and selects the first id. Each cell
 * is drawn through OnRefreshItemTemplate, which marks the selected id. Clicking a cell changes the
 * selection, or opens the item tip if that cell is already selected. The use and use-all buttons
 * are enabled only while the player holds the selected item, and both record its id in
 * UIShipEquipReceive.CurrentUseItemId. A storage change event redraws the list and buttons.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils;

namespace UI
{
    [Identifier(46989982)]
    [UIDescribe("Assets/Res/UI/Prefab/Ship/ShipEquip/UIShipEquipBox.prefab")]
    public partial class UIShipEquipBox : UIBase
    {
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Binds the scroll list to the template object and the cell callback. The number of
            // cells comes from totalCount, which Refresh sets.
            LoopScrollFactory.Create<UIItemGotoTemplate>(
                mLoopVerticalScrollRectItemList,
                mGoUIItemGotoTemplate,
                OnRefreshItemTemplate);
        }

        private void ResetData()
        {
            mShowIDs.Clear();
            // Starts from 0 and adds each id handed to the callback to mShowIDs. The callback
            // returns false each time.
            ShipUtils.ForeachShipBoxItemIDs(0,
                (int id) =>
                {
                    mShowIDs.Add(id);
                    return false;
                });

            // With no ids, the selection falls back to 0.
            mSelectItemId = mShowIDs.Count > 0 ? mShowIDs[0] : 0;
            Refresh();
        }

        protected override void OnShown()
        {
            base.OnShown();
            ResetData();
            Refresh();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        private void Refresh()
        {
            mLoopVerticalScrollRectItemList.totalCount = mShowIDs.Count;
            mLoopVerticalScrollRectItemList.RefreshCells(true);
            RefreshButton();
        }

        private void RefreshButton()
        {
            long num = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemNum((int)mSelectItemId);
            // Both buttons share the held-count check, so holding 0 of the selected item disables
            // both.
            UIHelper.SetEventEnabled(mBtnUIBtnCommon, num > 0);
            UIHelper.SetEventEnabled(mBtnBtnUseAll, num > 0);
            UIHelper.RefreshUseAllText(mGARBEZOTextUseAllTitle, (int)mSelectItemId);
        }

        private void OnRefreshItemTemplate(UIItemGotoTemplate unit, int index)
        {
            // Ignores cell indices beyond the current id list.
            if (index >= mShowIDs.Count)
            {
                return;
            }

            int itemId = mShowIDs[index];

            unit.RefreshItem(itemId);
            unit.AddRedPoint();

            unit.SetSelected(itemId == mSelectItemId);
            unit.onClick = OnClickItem;
        }

        private void OnClickItem(ItemUnitView itemUnitView)
        {
            // A second click on the selected item opens its tip, with a top arrow at the icon, and
            // leaves the selection as it is.
            if (mSelectItemId == itemUnitView.tempIDValView.ID)
            {
                UIBubbleTip.ShowItemTips(itemUnitView.tempIDValView.CfgID, 0, ArrowDir.Top, itemUnitView.iconImage.transform as RectTransform);
                return;
            }

            mSelectItemId = itemUnitView.tempIDValView.ID;
            // Redraws only the cells and buttons; the id list is unchanged.
            mLoopVerticalScrollRectItemList.RefreshCells();
            RefreshButton();
        }

        private void OnStorageChanged(HashSet<int> list)
        {
            // Storage changes redraw the cells and button state but keep the current id list and
            // selection.
            Refresh();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<HashSet<int>>(GameEvent.TEventType.OnStorageChanged, OnStorageChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnUIBtnCommonTrigger(GameObject arg0, PointerEventData arg1)
        {
            long num = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemNum((int)mSelectItemId);
            // Returns without a request when none of the item are held.
            if (num <= 0) {
                return;
            }

            // The id is recorded before the use request is made.
            UIShipEquipReceive.CurrentUseItemId = (int)mSelectItemId;
            // Uses one item of the selection. A non-success code is shown as a tip.
            var resCode = Logic.G.Player.GetMeta<Logic.StorageMeta>().ReqUseItem(alteria.UseItemTargetType.All, 0, mSelectItemId, 1);
            if (resCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(resCode);
                return;
            }
        }

        private void OnBtnBtnUseAllTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Here the id is recorded after the use-all helper runs, the reverse of the order used
            // for a single use.
            UIHelper.OnKeyUseShipEquipItem((int)mSelectItemId);
            UIShipEquipReceive.CurrentUseItemId = (int)mSelectItemId;
        }

        /// <summary>
        /// Held as a long but cast to int for every item lookup.
        /// </summary>
        private long mSelectItemId;
        private List<int> mShowIDs = new List<int>();
    }
}
