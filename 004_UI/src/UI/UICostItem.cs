/*
 * A confirmation window that steps through Data.costItems one entry at a time, showing each item's
 * icon, name, quality and tip text. Each Confirm removes the entry on screen and shows the next
 * one. After the last entry it calls Data.onConfirm and closes. Cancel and Return close the window
 * without calling onConfirm, leaving the remaining entries in place.
 */
using Logic;
using GARBEZO;
using GARBEZO.UI;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using GameCommon;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Manufacture/UICostItem.prefab", "Window", UILabel.Window)]
    [Identifier(-1239563934)]
    public class UICostItem : UIBase<UICostItemData>
    {
        protected GARBEZOImage mImageItemIcon;
        protected GARBEZOText mTextName;
        protected GARBEZOText mTextQuality;
        protected GARBEZOText mTextTips;
        protected GARBEZOText mTextTitle;
        protected GameObject mBtnCancel;
        protected GameObject mBtnConfirm;
        protected GameObject mBtnReturn;
        private UIHelper.TipsItemType mTipsItemType;
        private long mItemID;

        private void OnAutoLoad()
        {
            mImageItemIcon = GameObject.GetComponent<GARBEZOImage>("Root/Item/ItemIcon");
            mTextName = GameObject.GetComponent<GARBEZOText>("Root/Name");
            mTextQuality = GameObject.GetComponent<GARBEZOText>("Root/Rank");
            mTextTips = GameObject.GetComponent<GARBEZOText>("Root/Tips/txt");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/UITitle/Title");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/blow_btn/Cancel", OnBtnCancelTrigger, out mBtnCancel);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/blow_btn/Confirm", OnBtnConfirmTrigger, out mBtnConfirm);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        private void RefreshView()
        {
            // 一个一个来弹提示
            var item = Data.costItems.FirstOrDefault();
            // The shown key is kept so Confirm removes exactly the entry the user saw.
            mItemID = item.Key;
            mTipsItemType = item.Value;

            // 基本内容设置
            var itemQualityType = ItemUtils.GetItemQualityType(mItemID);
            UIHelper.SetItemBasicInfo(mItemID, mImageItemIcon, mTextName);
            UIHelper.SetItemQuality(mImageItemIcon, itemQualityType, mTextQuality);
            UIHelper.SetTipsText(mTipsItemType, mTextTitle, mTextTips);
        }

        private void OnBtnConfirmTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            Data.costItems.Remove(mItemID);
            // Example: with two entries, the first Confirm leaves one and redraws; the second
            // leaves none, so it runs the callback and closes.
            if (Data.costItems.Count > 0)
            {
                RefreshView();
            }
            else
            {
                Data.onConfirm?.Invoke();
                CloseSelf();
            }
        }

        private void OnBtnCancelTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnReturnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }
    }
}
