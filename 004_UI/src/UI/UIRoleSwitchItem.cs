/*
 * Draws one entry of the role-switch list: either a slot for creating a new role, or a card for an
 * existing role with avatar, name, level, server, a mark for the role now logged in, and a ban
 * notice. OnLoad resolves the child objects and wires the clicks. BindData then picks which of the
 * two halves is visible and fills it from a UIRoleSwitchData. The click handlers re-read that same
 * bound data, so the ban rules in BindData and in the template handler must stay in step. BindData
 * starts a countdown on the ban text, and it is stopped on every rebind and in UnregisterEvent.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;
using static UI.UIRoleSwitch;

namespace UI
{
    [UINodeDescribe(typeof(UIRoleSwitch), "Animation/board_full/ViewRect/Content/Item")]
    public class UIRoleSwitchItem : UIWidget
    {
        #region 模板代码由工具自动生成
        private GameObject mGoAccountTemplate = null;
        private GameObject mGoAccountCreate = null;
        private GameObject mGoCheck = null;
        private GameObject mGoUIPlayerAvatar = null;
        private GameObject mGoBanTip = null;
        private GARBEZOImage mGARBEZOImageBgHead = null;
        private GARBEZOText mGARBEZOTextPlayerName = null;
        private GARBEZOText mGARBEZOTextLevel = null;
        private GARBEZOText mGARBEZOTextServer = null;
        private GARBEZOText mGARBEZOTextBanTips = null;
        private GameObject mBtnAccountTemplate = null;
        private GameObject mBtnAccountCreate = null;

        /// <summary>
        /// 在Prefab的制作过程中，部分工作可以交给工具自动完成，比如对各GameObject和Component的引用。
        /// </summary>
        private void OnAutoLoad()
        {
            mGoAccountTemplate = mGo.FindByFullPath("AccountTemplate");
            mGoAccountCreate = mGo.FindByFullPath("AccountCreate");
            mGoCheck = mGo.FindByFullPath("AccountTemplate/Select/Check");
            mGoUIPlayerAvatar = mGo.FindByFullPath("AccountTemplate/UIPlayerAvatar");
            mGoBanTip = mGo.FindByFullPath("AccountTemplate/BanTip");
            mGARBEZOImageBgHead = mGo.GetComponent<GARBEZOImage>("AccountTemplate/BG/bg_head");
            mGARBEZOTextPlayerName = mGo.GetComponent<GARBEZOText>("AccountTemplate/PlayerName");
            mGARBEZOTextLevel = mGo.GetComponent<GARBEZOText>("AccountTemplate/Level");
            mGARBEZOTextServer = mGo.GetComponent<GARBEZOText>("AccountTemplate/Server");
            mGARBEZOTextBanTips = mGo.GetComponent<GARBEZOText>("AccountTemplate/BanTip/Tips");
            // mBtnAccountTemplate is assigned inside the call and is the same object as
            // mGoAccountTemplate, so a click anywhere on the role card reaches
            // OnBtnAccountTemplateTrigger; the create slot on the next line works the same way.
            UIHelper.AddListener(EventTriggerType.PointerClick,mBtnAccountTemplate = mGo.FindByFullPath("AccountTemplate"), OnBtnAccountTemplateTrigger);
            UIHelper.AddListener(EventTriggerType.PointerClick,mBtnAccountCreate = mGo.FindByFullPath("AccountCreate"), OnBtnAccountCreateTrigger);
        }

        /// <summary>
        /// 通过UIWidget构造出UIWidget后会被调用。
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The avatar widget goes into WidgetContainer, and BindData later hands it to
            // SetLoginPlayerBasicInfo.
            mAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
        }

        /// <summary>
        /// 注册事件触发器时，会触发此方法，需要在个方法中添加注册需要的事件。
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }
        
        /// <summary>
        /// 取消事件触发器时，会触发此方法，需要在个方法中取消所有注册的事件。
        /// </summary>
        protected override void UnregisterEvent()
        {
            // Stops the ban countdown so it stops writing into the tip text once this item's
            // events are torn down.
            UIHelper.StopTiming(mGARBEZOTextBanTips);
            base.UnregisterEvent();
        }
        #endregion


        #region 数据变量声明

        private long mPlayerId = 0;
        private int mServerId = 0;
        private UIRoleSwitchData mRoleSwitchData = null;

        private UIPlayerAvatar mAvatar = null;

        #endregion

        #region 构造函数
        public UIRoleSwitchItem()
        { }

        public UIRoleSwitchItem(GameObject go)
        {
            GameObject = go;
        }
        #endregion

        #region 数据处理

        public void BindData(UIRoleSwitchData data)
        {
            // Stops any countdown left from an earlier binding; without this, a reused item could
            // keep ticking another role's ban time into its text.
            UIHelper.StopTiming(mGARBEZOTextBanTips);
            
            this.mRoleSwitchData = data;
            
            // Hidden up front so only the ban branches below can show it; a ForbiddenTime of 0 or
            // one already past leaves no tip.
            mGoBanTip.SetActive(false);
            if (data.ItemType == RoleSwitchItemType.CreateRole)
            {
                mGoAccountCreate.SetActive(true);
                mGoAccountTemplate.SetActive(false);
            }
            else
            {
                mGoAccountCreate.SetActive(false);
                mGoAccountTemplate.SetActive(true);
                
                UIHelper.SetLoginPlayerBasicInfo(data, mAvatar, mGARBEZOTextPlayerName, mGARBEZOTextLevel, mGARBEZOTextServer);
                
                // The check mark appears only when this role's PlayerId equals the player ID that
                // is logged in now.
                mGoCheck.SetActive(Singleton<TgsHelper>.Instance.GetLoginPlayerID() == data.PlayerId);

                // A positive ForbiddenTime still in the future is a timed ban: the tip counts down
                // the remaining time, and the callback hides it when the count runs out.
                if (data.ForbiddenTime > 0 && GameTime.Time < data.ForbiddenTime)
                {
                    mGoBanTip.SetActive(true);
                    
                    UIHelper.StartTiming(mGARBEZOTextBanTips, data.ForbiddenTime,
                        "Text_Player_Account_Sever_List_Ban", null, true, delegate
                    {
                        mGoBanTip.SetActive(false);
                    }, null, false
                     );
                }
                else if (data.ForbiddenTime < 0)
                {
                    // A negative ForbiddenTime marks a permanent ban, which is shown without a
                    // countdown.
                    mGoBanTip.SetActive(true);
                    mGARBEZOTextBanTips.text = "Text_Player_Account_Ban_Forever_Desc";
                }
            }
        }
        #endregion

        #region 触发事件
        private void OnBtnAccountCreateTrigger(GameObject go,PointerEventData data)
        {
            // With no data bound, the null-conditional gives null, which is not CreateRole, so the
            // click is ignored; the role-card handler below guards the same way.
            if (mRoleSwitchData?.ItemType != RoleSwitchItemType.CreateRole) return;

            WndMgr.Show<UICreateRole>();
        }
        
        private void OnBtnAccountTemplateTrigger(GameObject go,PointerEventData data)
        {
            if (mRoleSwitchData?.ItemType != RoleSwitchItemType.RoleItem) return;
            
            // Clicking the role that is already logged in only shows a tip and opens nothing.
            if (mRoleSwitchData.PlayerId == Singleton<TgsHelper>.Instance.GetLoginPlayerID())
            {
                UIHelper.PopTips("Text_Login_AlreadyLogin");
                
                return;
            }
            
            if (mRoleSwitchData.ForbiddenTime > 0 && mRoleSwitchData.ForbiddenTime > GameTime.Time)
            {
                // Uses the same timed-ban rule as BindData: ForbiddenTime 1000 and GameTime.Time
                // 940 give a residualTime of 60, which is formatted into the ban message.
                long residualTime = mRoleSwitchData.ForbiddenTime - GameTime.Time;
                
                UIHelper.PopTips(LocalizationMgr.Format("Text_Player_Account_Sever_List_Ban", UIHelper.GetFormatTime(residualTime, 
                    true,true,true)));
            }
            else if (mRoleSwitchData.ForbiddenTime < 0)
            {
                UIHelper.PopTips("Text_Player_Account_Ban_Forever_Desc");
            }
            else
            {
                // Only a role that is neither the current one nor banned reaches the confirmation
                // popup, which receives this item's data object.
                WndMgr.Show<UIRoleSwitchTips>(mRoleSwitchData);
            }
        }
        #endregion
    }
}
