/*
 * Shows one saved map mark as a row in UIMapMark's collect list. OnLoad binds the child widgets
 * and click listeners once. The owner then calls Refresh with a MapMarkData and SetSelected with
 * the row's state. Delete, share, location and toggle clicks hand the current mData to handlers
 * the owner assigns, while edit opens UIMapMarkModifyPopup itself.
 */
using alteria;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using Const = GameCommon.Const;

namespace UI
{
    [UINodeDescribe(typeof(UIMapMark), "Root/Animation/CollectList/Viewport/Content/UIMapMarkCollectTemplate")]
    public class UIMapMarkCollectTemplate : UIWidget
    {
        private UnityEngine.GameObject mGoIconCheck0;
        private GARBEZO.UI.GARBEZOImage mGARBEZOImageIcon;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxtName;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTime;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxtLocation;
        private GARBEZO.UI.GARBEZOImage mGARBEZOImageBgIcon;
        private UnityEngine.GameObject mBtnToggle;
        private UnityEngine.GameObject mBtnDelete;
        private UnityEngine.GameObject mBtnEdit;
        private UnityEngine.GameObject mBtnShare;
        private UnityEngine.GameObject mBtnLocation;
        
        /// <summary>
        /// Handlers assigned by the owner. Each click passes the current mData, and a click does
        /// nothing while its handler is null; the toggle handler also gets the flipped selection
        /// flag.
        /// </summary>
        public System.Action<MapMarkData, bool> toggleCallback;
        public System.Action<MapMarkData> clickDeleteCallback;
        public System.Action<MapMarkData> clickShareCallback;
        public System.Action<MapMarkData> clickLocationCallback;
        
        private MapMarkData mData;
        private bool mSelect;
        
        public UIMapMarkCollectTemplate()
        {
        }

        public UIMapMarkCollectTemplate(GameObject go)
        {
            GameObject = go;
        }
        
        /// <summary>
        /// Resolves children by path relative to the row root and hooks the click listeners. It
        /// runs once from OnLoad, so every field stays null until the widget is loaded.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoIconCheck0 = mGo.FindByFullPath("Toggle/Background/Icon_Check");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("Icon");
            mGARBEZOTextTxtName = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_name");
            mGARBEZOTextTxtTime = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("txt_time");
            mGARBEZOTextTxtLocation = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Location/txt_location");
            mGARBEZOImageBgIcon = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("bg_icon");
            mBtnToggle = mGo.FindByFullPath("Toggle");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnToggle, OnBtnToggleTrigger);
            mBtnDelete = mGo.FindByFullPath("btnDelete");
            UIHelper.AddListener(EventTriggerType.PointerClick , mBtnDelete, OnBtnDeleteTrigger);
            mBtnEdit = mGo.FindByFullPath("btnEdit");
            UIHelper.AddListener(EventTriggerType.PointerClick , mBtnEdit, OnBtnEditTrigger);
            mBtnShare = mGo.FindByFullPath("btnShare");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnShare, OnBtnShareTrigger);
            mBtnLocation = mGo.FindByFullPath("Location");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnLocation, OnBtnLocationTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(MapMarkData data)
        {
            mData = data;
            // With cfgId 0 only mData is stored, and every text, icon and button keeps the state
            // it had before.
            if (data.cfgId == 0)
            {
                return;
            }

            // Stays true when the config is missing or its MarkType is not 2, so those rows show
            // all gated buttons.
            bool havePermission = true;
            var cfg = CMapMark.I(data.cfgId);
            if (cfg != null)
            {
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, cfg.MarkIcon);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageBgIcon, cfg.Background);
                // For MarkType 2 the buttons need both a union and the MapMark alliance
                // permission. For example, a union member without that permission sees no delete,
                // edit, share or toggle button.
                if (cfg.MarkType == 2)
                {
                    var unionMeta = G.Player.GetMeta<UnionMeta>();
                    havePermission = unionMeta.HaveUnion && unionMeta.CheckHavePermission(Const.AlliancePermissionEnum.MapMark);
                }
            }

            mGARBEZOTextTxtName.text = data.name;
            mGARBEZOTextTxtLocation.text = UIHelper.GetUnitShowPosition(data.sceneId, data.coord?.Pos3 ?? Vector3.zero);
            mBtnDelete.SetActive(havePermission);
            mBtnEdit.SetActive(havePermission);
            mBtnShare.SetActive(havePermission);
            // The Location button is not gated, so location clicks still work without permission.
            mBtnToggle.SetActive(havePermission);
            mGARBEZOTextTxtTime.text = UIHelper.GetTimeShortText(data.changeTs);
            mGARBEZOTextTxtName.text = mData.name;
        }

        public void SetSelected(bool selected)
        {
            mSelect = selected;
            mGoIconCheck0.SetActive(selected);
        }

        private void OnBtnDeleteTrigger(GameObject go, PointerEventData data)
        {
            clickDeleteCallback?.Invoke(mData);
        }

        /// <summary>
        /// Opens the popup directly instead of using a callback, and passes the mark's scene and
        /// server so the popup can count union marks in that place.
        /// </summary>
        private void OnBtnEditTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIMapMarkModifyPopup>(new UIMapMarkModifyPopupData
            {
                markData = mData,
                sceneId = mData.sceneId,
                serverId = mData.serverId,
            });
        }

        private void OnBtnShareTrigger(GameObject go, PointerEventData data)
        {
            clickShareCallback?.Invoke(mData);
        }

        private void OnBtnLocationTrigger(GameObject arg0, PointerEventData arg1)
        {
            clickLocationCallback?.Invoke(mData);
        }

        private void OnBtnToggleTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Flips only the local flag, and the check icon changes only when the owner calls
            // SetSelected. For example, after SetSelected(true), one click sends (mData, false).
            mSelect = !mSelect;
            toggleCallback?.Invoke(mData, mSelect);
        }
    }
}
