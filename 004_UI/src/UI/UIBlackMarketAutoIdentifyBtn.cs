/*
 * Shows the black market auto-identify control: a start button, a stop button, and the currently
 * stored decision text, all driven by BlackMarketMeta. OnLoad binds the child objects and click
 * handlers. RefreshView runs on show and on the StartAutoIdentify and StopAutoIdentify events, and
 * it sets which button is visible from IsAutoIdentify. Stopping clears the flag directly. Starting
 * first checks a privilege, then either offers a recharge prompt or opens the decision window,
 * whose confirm turns auto-identify on.
 */
using UnityEngine;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameEvent;
using GameCommon;
using Const = GameCommon.Const;
using Logic;
using Play;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/BlackMarket/UIBlackMarketAutoIdentifyBtn.prefab"),]
    public class UIBlackMarketAutoIdentifyBtn : UIPart
    {
        /// <summary>
        /// This text sits under the stop button, so Unity hides it along with that button whenever
        /// auto-identify is off.
        /// </summary>
        protected EmojiText mTextCurrentDecision;
        protected GameObject mBtnStopAutoIdentify;
        protected GameObject mBtnStartAutoIdentify;

        //UIPart
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();

        }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Both events go to the same refresh, so the buttons follow the flag whenever either
            // event is raised.
            GameEvent.EventMgr.I.RegisterEvent(TEventType.StartAutoIdentify, RefreshView, this);
            GameEvent.EventMgr.I.RegisterEvent(TEventType.StopAutoIdentify, RefreshView, this);
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // A single call drops every registration owned by this part, which covers both events
            // registered above.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshView()
        {
            BlackMarketMeta meta = G.Player.GetMeta<BlackMarketMeta>();
            // The two buttons take opposite states, so exactly one of them is active at a time.
            mBtnStartAutoIdentify.SetActive(!meta.IsAutoIdentify);
            mBtnStopAutoIdentify.SetActive(meta.IsAutoIdentify);
            mTextCurrentDecision.text = Const.BlackMarketConst.GetDecisionTypeDesc(meta.DecisionType);
        }

        private void OnBtnStopAutoIdentifyTrigger(GameObject go, PointerEventData data)
        {
            BlackMarketMeta meta = G.Player.GetMeta<BlackMarketMeta>();
            meta.SetAutoIdentify(false);
            // Refreshes right away rather than waiting for a StopAutoIdentify event.
            RefreshView();
        }

        private void OnBtnStartAutoIdentifyTrigger(GameObject go, PointerEventData data)
        {
            PrivilegeMeta privilegeMeta = G.Player.GetMeta<PrivilegeMeta>();
            bool checkPrivilege = privilegeMeta.CheckPrivilege(Const.PrivilegeConst.PRIVILEGE_TYPE_BLACKMARKET_AUTO_IDENTIFY);
            // Without the privilege, a message box appears whose green button opens the recharge
            // window on the privilege mall with a fixed pack config. The other choice does
            // nothing.
            if (!checkPrivilege)
            {
                MsgBoxColorBtnParam btnParam = MsgBoxColorBtnParam.CreateGreen("Text_BlackMarketAutoIdentifyTips_NoMonthCardBtn", () =>
                {
                    WndMgr.Show<UIRecharge>(new UIRechargeData()
                    {
                        mallType = (int)RechargeMallType.Privilege,
                        packCfgID = 30001,
                    });
                });
                UIHelper.ShowMsgBoxEither("", "Text_BlackMarketAutoIdentifyTips_NoMonthCard", () => { }, btnParam);
            }
            else
            {
                // Auto-identify is not turned on here. The decision window does that on confirm.
                WndMgr.Show<UIBlackMarketAutoIdentifyDecision>();
            }
        }
        private void OnAutoLoad()
        {
            mTextCurrentDecision = base.GameObject.GetComponent<EmojiText>("StopAutoIdentifyBtn/CurrentDecisionText");

            // The out parameter returns the button's GameObject, which RefreshView later toggles.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "StopAutoIdentifyBtn", OnBtnStopAutoIdentifyTrigger, out mBtnStopAutoIdentify);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "StartAutoIdentifyBtn", OnBtnStartAutoIdentifyTrigger, out mBtnStartAutoIdentify);
        }
    }
}
