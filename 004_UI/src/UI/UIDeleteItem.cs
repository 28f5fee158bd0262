
/*
 * A dialog that deletes some quantity of a stored item. Each time it is shown, it reads the item
 * config and the owned count, sets the stepper from 1 to that count, and fills the title, the tip
 * text and the icon with the item's localized name. Confirm sends ReqDeleteItem with the chosen
 * count. On failure it shows the error and stays open. On success it closes, and it first invokes
 * Data.OnClose when the whole stack was deleted.
 */
namespace UI
{
    using Framework;
    using GARBEZO;
    using GARBEZO.UI;
    using GameCommon.Cfg;
    using GameCommon;
    using UnityEngine;

    /* Auto Generate By Script
     * WindowType : Window
     * Name : UIDeleteItem
     * Path : Assets/Res/UI/Prefab/Warehouse/UIDeleteItem.prefab
    */
    [Identifier(339581702)]
    [UIDescribe("Assets/Res/UI/Prefab/Warehouse/UIDeleteItem.prefab", "Window", UILabel.DeleteItem)]
    public class UIDeleteItem : UIBase<UIDeleteItemData>
    {
        protected GameObject mGoUititle;
        protected GameObject mGoUICommonUseCount;
        protected GARBEZO.UI.GARBEZOImage mImageItemIcon;
        protected GARBEZO.UI.GARBEZOText mTextTip;
        protected GameObject mBtnCancel;
        protected GameObject mBtnConfirm;


        private void OnAutoLoad()
        {
            mGoUititle = GameObject.FindByFullPath("Root/UITitle");
            mGoUICommonUseCount = GameObject.FindByFullPath("Root/UICommonUseCount");
            mImageItemIcon = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/ItemIcon/Item");
            mTextTip = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Tips/txt");

            // Each AddListener call also returns the found button object through its out
            // parameter.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/blow_btn/No", OnBtnCancelTrigger,out mBtnCancel);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/blow_btn/Yes", OnBtnConfirmTrigger,out mBtnConfirm);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The title and stepper wrappers are built after OnAutoLoad, because they wrap the
            // objects it found.
            mUITitle = new UITitle(mGoUititle);
            mCommonUseCount = new UICommonUseCount(mGoUICommonUseCount);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Refreshes on every show, so the maximum always reflects the storage at that moment.
            RefreshView();
        }

        #region Refresh View

        private UITitle mUITitle;
        /// <summary>
        /// The owned count from the last refresh. Confirm compares against it to tell whether the
        /// whole stack is being deleted.
        /// </summary>
        private int mMaxNum;
        private UICommonUseCount mCommonUseCount;
        #endregion

        protected override void OnDestroyed()
        {
            mUITitle.Destroy();
            mUITitle = null;

            base.OnDestroyed();
        }

        private void RefreshView()
        {
            CItemCfg itemInfo = UIHelper.GetItemCfgByID(this.Data.ItemCfgID);
            // For an unknown config the view is left unchanged, and mMaxNum keeps its earlier
            // value.
            if (itemInfo == null)
                return;

            Logic.StorageMeta storageMeta = Logic.G.Player.GetMeta<Logic.StorageMeta>();
            mMaxNum = (int)storageMeta.GetItemNumByID(Data.ItemID);
            // The stepper allows 1 up to the owned count and starts at 1, so a delete can never
            // ask for zero items.
            mCommonUseCount.SetMinMaxWithCur(1, mMaxNum, 1, 1);

            string itemName = GARBEZO.Localization.LocalizationMgr.Get(itemInfo.Name);
            // The title's close action is CloseSelf, the same as Cancel.
            mUITitle.SetData(new UITitleData
            {
                title = GARBEZO.Localization.LocalizationMgr.Format("Text_Delete_Item_Title", itemName),
            }, CloseSelf);

            mTextTip.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Delete_Item_Tips", itemName);

            UIHelper.SetItemBasicInfo(Data.ItemID, mImageItemIcon, null, mImageItemIcon, "");
        }

        private void OnBtnCancelTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnConfirmTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            int count = mCommonUseCount.Cur;

            Logic.StorageMeta storageMeta = Logic.G.Player.GetMeta<Logic.StorageMeta>();
            // The request returns an error code at once. On failure the dialog stays open so the
            // user can change the count.
            ErrorCode code = storageMeta.ReqDeleteItem(Data.ItemID, count);
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(code);
                return;
            }

            // With 10 owned, deleting 10 invokes OnClose and deleting 3 does not. Using >= also
            // covers a count above a stale maximum.
            if (count >= mMaxNum)
            {
                Data.OnClose?.Invoke();
            }

            CloseSelf();
        }
    }
}
