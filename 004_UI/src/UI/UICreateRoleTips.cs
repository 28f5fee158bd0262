/*
 * Confirm dialog for a chosen server. Close and cancel only close it. Confirm hides the role
 * switch and server list windows and asks LoginModule to switch to Data.ServerId.
 */
using alteria;
using GameCommon;
using Logic;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    [Identifier(-1455143004)]
    [UIDescribe("Assets/Res/UI/Prefab/UILogin/UICreateRoleTips.prefab", "Window", UILabel.Login)]
    public class UICreateRoleTips : UIBase<UICreateRoleServerData>
    {
        #region refers

        ///关闭按钮
        protected GameObject mBtnBtnClose = null;
        ///取消按钮
        protected GameObject mBtnBtnCancel = null;
        ///确认按钮
        protected GameObject mBtnBtnConfirm = null;
        #endregion

        #region Event

        private void OnAutoLoad()
        {
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Top/btn_close", this.OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/btn_cancel", this.OnBtnBtnCancelTrigger, out mBtnBtnCancel);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/btn_confirm", this.OnBtnBtnConfirmTrigger, out mBtnBtnConfirm);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnBtnCancelTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            // Forget starts the async login without awaiting it, so the click handler returns at
            // once.
            LoginAsync().Forget();
        }
        #endregion

        /// <summary>
        /// The two windows are hidden before the await. This dialog closes only when
        /// SwitchServerAsync returns true; on false it stays open and the hidden windows stay
        /// hidden.
        /// </summary>
        async Cysharp.Threading.Tasks.UniTaskVoid LoginAsync()
        {
            WndMgr.Hide<UIRoleSwitch>();
            WndMgr.Hide<UICreateRole>();
            var bRes = await GameApp.I.GetModule<LoginModule>().SwitchServerAsync(Data.ServerId, 0);
            if (bRes)
            {
                CloseSelf();
            }
        }
    }
}
