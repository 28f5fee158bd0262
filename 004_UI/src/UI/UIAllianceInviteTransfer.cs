// -----------------------------------------------------------------------------
// 创建日期:           2023/06/01  11:29:50
// 模块名:             UIAllianceInviteTransfer
// 文件功能描述:       联盟邀请转让弹窗
// -----------------------------------------------------------------------------

using GameCommon.Cfg;
using alteria;
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Input for the transfer popup: the ID of the player the popup is about. A playerId of 0 stops
    /// the popup from showing.
    /// </summary>
    public class UIAllianceInviteTransferData : UIData
    {
        public long playerId; // 转让给的玩家ID
    }

    /// <summary>
    /// A popup that writes a player's cached basic info into a localized tip. Its Go button closes
    /// the popup and teleports the city with the configured guild teleport item. The refuse and
    /// close buttons only close it.
    /// </summary>
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceInviteTransfer.prefab", UILabel.Window)]
    [Identifier(41230487)]
    public class UIAllianceInviteTransfer : UIBase<UIAllianceInviteTransferData>
    {
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected GameObject mBtnRefuseBtn;
        protected GameObject mBtnGoBtn;
        protected GameObject mBtnBtnClose;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        #region 事件处理

        protected override bool ShowCheck(UIAllianceInviteTransferData data)
        {
            // Returns false when no player ID was given, so data with playerId 0 fails the show
            // check.
            return data.playerId != 0;
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Looks up the player's cached basic info and writes it into the description text
            // using the given localization key. The null arguments leave the helper's other target
            // slots unused.
            UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(Data.playerId, mGARBEZOTextTxtDesc, null,
                null, null, "Text_InviteTransfer_Popup_Tips");
        }

        #endregion

        #region 界面操作

        private void OnBtnRefuseBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnGoBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // The popup closes before the teleport helper is called with CConstCfg's
            // GuildTeleportItemID.
            CloseSelf();
            UIHelper.TeleportCityByItem(GameCommon.Cfg.CConstCfg.Instance.GuildTeleportItemID);
        }

        private void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        #endregion

        void OnAutoLoad()
        {
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/txt_desc");
            // Each button is found by its path under Root and bound to its click handler. The
            // button object is returned through the out field.
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/RefuseBtn",
                OnBtnRefuseBtnTrigger, out mBtnRefuseBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/GoBtn",
                OnBtnGoBtnTrigger, out mBtnGoBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Title/BtnClose",
                OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }
    }
}
