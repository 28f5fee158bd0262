/*
 * Shows a confirmation popup for switching to another role, filled from the UIRoleSwitchData it is
 * opened with. OnLoad resolves the widgets and wires the close, cancel and confirm buttons.
 * OnShown fills in avatar, name, level and server from Data. Confirm starts LoginAsync, which
 * hides the role list, asks LoginModule to switch to the chosen server and player, and closes the
 * popup only when the switch reports success.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(-519477412)]
    [UIDescribe("Assets/Res/UI/Prefab/UILogin/UIRoleSwitchTips.prefab", "Window", UILabel.Popup)]
    public class UIRoleSwitchTips : UIBase<UIRoleSwitchData> 
    {
        #region 模板代码由工具自动生成
        protected GameObject mGoUIPlayerAvatar = null;
        protected GARBEZOText mGARBEZOTextPlayerName = null;
        protected GARBEZOText mGARBEZOTextLevel = null;
        protected GARBEZOText mGARBEZOTextServer = null;
        protected GameObject mBtnBtnClose = null;
        protected GameObject mBtnBtnCancel = null;
        protected GameObject mBtnBtnConfirm = null;
        
        /// <summary>
        /// 在Prefab的制作过程中，部分工作可以交给工具自动完成，比如对各GameObject和Component的引用。
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = GameObject.FindByFullPath("Root/PlayerInfo/UIPlayerAvatar");
            mGARBEZOTextPlayerName = GameObject.GetComponent<GARBEZOText>("Root/PlayerInfo/PlayerName");
            mGARBEZOTextLevel = GameObject.GetComponent<GARBEZOText>("Root/PlayerInfo/Level");
            mGARBEZOTextServer = GameObject.GetComponent<GARBEZOText>("Root/PlayerInfo/Server");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Top/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/btn_cancel", OnBtnBtnCancelTrigger, out mBtnBtnCancel);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/btn_confirm", OnBtnBtnConfirmTrigger, out mBtnBtnConfirm);
        }
        
        /// <summary>
        /// 通过UIWidget构造出UIWidget后会被调用。
        /// </summary>
        protected override void OnLoad()
        { 
            OnAutoLoad();
            // The avatar widget is held by WidgetContainer and filled in each time OnShown runs.
            mAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
        }
        #endregion

        #region 目标代码由工具自动生成 不要手动修改
        private UIPlayerAvatar mAvatar;
        #endregion

        /// <summary>
        /// True while a switch is in flight; LoginAsync checks it and sets it before its first
        /// await.
        /// </summary>
        private bool mSwitching;

        #region 生命周期
        protected override void OnShown()
        {
            base.OnShown();
            
            // Runs on every show rather than in OnLoad, so reopening the popup with another role's
            // data refreshes what is displayed.
            UIHelper.SetLoginPlayerBasicInfo(Data, mAvatar, mGARBEZOTextPlayerName, mGARBEZOTextLevel, mGARBEZOTextServer);
        }
        #endregion
	
        #region 触发事件
        private void OnBtnBtnCloseTrigger(GameObject go,PointerEventData data)
        {
            CloseSelf();
        }
        
        private void OnBtnBtnCancelTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        
        private void OnBtnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            // Forget starts the task without awaiting it, so the click handler returns at once.
            LoginAsync().Forget();
        }

        private async UniTaskVoid LoginAsync()
        {
            if (mSwitching)
            {
                return;
            }
            mSwitching = true;
            try
            {
                // The role list is hidden before the switch starts; if the switch returns false,
                // this popup stays open.
                WndMgr.Hide<UIRoleSwitch>();
                // The switch runs as a fire-and-forget task; confirm clicks while it runs are
                // ignored.
                if (await GameApp.I.GetModule<LoginModule>().SwitchServerAsync(Data.ServerId, Data.PlayerId))
                {
                    CloseSelf();
                }
            }
            finally
            {
                // Reset in finally so that a failed or throwing switch still lets the next confirm
                // click through.
                mSwitching = false;
            }
        }
        #endregion
    }
}
