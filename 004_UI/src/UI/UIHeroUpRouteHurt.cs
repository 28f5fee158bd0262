/*
 * Shows a window for one required item: its icon and an owned/needed count, plus buttons to close
 * and to use the item. OnShown draws the icon and the count. An OnStorageChanged handler redraws
 * the count only when that item's stock changes. The Go button checks stock, then uses the item on
 * the target given in Data; it closes the window on success and shows an error tip otherwise.
 */
using System.Collections.Generic;
using GameCommon;
using GARBEZO;

namespace UI
{
    /// <summary>
    /// Open data; every field apart from num's display role is forwarded to ReqUseItem.
    /// </summary>
    public class UIHeroUpRouteHurtData : UIData
    {
        public int itemCfgID;
        public alteria.UseItemTargetType targetType;
        public long targetID;
        public int num;
        public alteria.UseItemExtraInfo extraInfo;
    }

    /// <summary>
    /// 类型: full
    /// </summary>
    [GameCommon.Identifier(-1160582908)]
    [UIDescribeAttribute("Assets/Res/UI/Prefab/Activity/UIHeroUpRouteHurt.prefab", "Window", UILabel.UIHeroUpRouteHurt)]
    public class UIHeroUpRouteHurt : UIBase<UIHeroUpRouteHurtData>
    {
        #region BIND_MEMBER

        protected GARBEZO.UI.GARBEZOText mGARBEZOTextDesc;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageIcon;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextText;
        protected UnityEngine.GameObject mBtnBtnClose;
        protected UnityEngine.GameObject mBtnBtnGet;
        protected UnityEngine.GameObject mBtnBtnGo;

        private void OnAutoLoad()
        {
            mGARBEZOTextDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Pages/Desc");
            mGARBEZOImageIcon = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Pages/NeedItem/icon");
            mGARBEZOTextText = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Pages/NeedItem/Text");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, GameObject, "Root/Pages/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, GameObject, "Root/Pages/BtnGet", OnBtnBtnGetTrigger, out mBtnBtnGet);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, GameObject, "Root/Pages/BtnGo", OnBtnBtnGoTrigger, out mBtnBtnGo);
        }

        #endregion BIND_MEMBER

        #region 生命周期

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Sets only the icon from the item config; the other display slots are left empty.
            UIHelper.SetItemBasicInfo(Data.itemCfgID, mGARBEZOImageIcon,null,null,"");
            ShowItemNumInfo();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<HashSet<int>>(GameEvent.TEventType.OnStorageChanged,
                OnStorageChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        #region 界面事件

        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            // Ignores storage changes that do not include this window's item.
            if (updateItemCfgIDs.Contains(Data.itemCfgID))
                ShowItemNumInfo();
        }

        private void ShowItemNumInfo()
        {
            long itemNum = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemNum(Data.itemCfgID);
            // Picks the red variant of the text when stock is short. For example, owning 5 with
            // num 10 gives "Text_x/y_red", and owning 10 gives the normal key. Both numbers get
            // thousands separators, so 1200 shows as 1,200.
            string txtKey = itemNum >= Data.num ? "Text_x/y" : "Text_x/y_red";
            mGARBEZOTextText.text = GARBEZO.Localization.LocalizationMgr.Format(txtKey, UIHelper.ThreeDigitsCommaSeparated(itemNum),
                UIHelper.ThreeDigitsCommaSeparated(Data.num));
        }

        private void OnBtnBtnCloseTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnBtnGetTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
        }

        private void OnBtnBtnGoTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var storageMeta = Logic.G.Player.GetMeta<Logic.StorageMeta>();
            // Returns without any message when stock is short; the red count already shows the
            // shortfall.
            if (!storageMeta.CheckItemEnough(Data.itemCfgID, Data.num))
                return;

            // extraInfo from the data is passed along with the request.
            GameCommon.ErrorCode errorCode = storageMeta.ReqUseItem(Data.targetType, Data.targetID, Data.itemCfgID,
                Data.num, Data.extraInfo);
            // On failure the window stays open and an error tip appears, so the player can try
            // again.
            if (errorCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errorCode);
                return;
            }

            CloseSelf();
        }

        #endregion
    }
}
