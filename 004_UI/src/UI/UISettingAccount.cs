/*
 * Account settings window with close, bind-account and switch-account buttons. On show it attaches
 * a dot-style red point of the bind-account type to the bind button. Clicking bind sets a one-time
 * pref flag and fires a red point refresh the first time, then starts account binding and reacts
 * to the callback code. Switching accounts is handed to the login module as a fire-and-forget
 * task.
 */
namespace UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using Cysharp.Threading.Tasks;
    using GameEvent;
    using Red;
    using GARBEZO;
    using GameCommon;
    using Logic;
    using static TGS.Login;
    using static TGS.SDKAuth;
    
    
    [UIDescribe("Assets/Res/UI/Prefab/Setting/UISettingAccount.prefab", "Window", UILabel.Window)]
    [Identifier(-855952665)]
    public class UISettingAccount : UIBase
    {
        /// Root/Content/BtnClose
        protected GameObject mBtnBtnClose;

        /// Root/Content/ListGrid/Binding
        protected GameObject mBtnBinding;

        /// Root/Content/ListGrid/Change
        protected GameObject mBtnChange;

        void OnAutoLoad()
        {
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Content/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Content/ListGrid/Binding", OnBtnBindingTrigger, out mBtnBinding);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Content/ListGrid/Change", OnBtnChangeTrigger, out mBtnChange);

        }

        /// <summary>
        /// 初始化及自动加载
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            
            // Attached on every show; the red point's state is driven by the BindAccount pref and
            // the refresh event fired in the bind handler.
            RedPointComponentHelper.AddRedPoint(mBtnBinding, RedPointType.BindAccount, redPointMode: RedPointMode.Point);
        }


        protected override void OnHidden()
        {
            base.OnHidden();

        }

        /// <summary>
        /// 注册各种事件
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }
        /// <summary>
        /// 取消各种事件的注册
        /// </summary>
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // After the base cleanup, removes this window from the global event manager.
            EventMgr.I.UnregisterEvent(this);
        }

        void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        
        void OnBtnBindingTrigger(GameObject go, PointerEventData data)
        {
            // The flag is written only once, so later clicks neither rewrite it nor fire the red
            // point refresh again.
            if (!global::GamePlayerPrefs.GetBool("BindAccount", false))
            {
                global::GamePlayerPrefs.Set("BindAccount", true);
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.BindAccount);
            }

            // The login user data carries only a fixed login platform value for the bind request.
            var userData = new LoginUserData
            {
                loginPlatform = Platform.TapTap
            };
            Singleton<TgsHelper>.Instance.BindAccount(userData, state =>
            {
                // On success, the bind reward is requested through BasicMeta; the null-conditional
                // calls skip this when there is no player or meta.
                if (state == AuthV3CallbackCode.SUCCESS)
                {
                    G.Player?.GetMeta<BasicMeta>()?.ReceiveBindRewardReq();
                    return;
                }

                // An account that is already bound shows the success-tips text instead of the
                // failure text. Every other code shows the failure tip.
                if (state == AuthV3CallbackCode.FAILED_BINDING_ALREADY_EXISTS)
                {
                    UIHelper.PopTips("Text_Bind_Account_Success_Tips");
                    return;
                }

                UIHelper.PopTips("Text_Bind_Account_Failed");
            });
        }
        
        void OnBtnChangeTrigger(GameObject go, PointerEventData data)
        {
            // Forget starts the async switch without awaiting it, so the handler returns at once.
            GameApp.I.GetModule<LoginModule>().SwitchAccountAsync().Forget();
        }
    }
}
