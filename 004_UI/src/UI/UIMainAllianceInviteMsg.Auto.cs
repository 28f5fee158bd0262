/*
 * Popup window that walks through the rally invites held in
 * InviteDataManager.Instance.RallyInviteDatas, a list shared with other code. On being shown,
 * ShowNextData pops the head into mCurRallyData and fills the inviter's name and avatar from the
 * player cache. It also starts a countdown on the cancel button that calls ShowNextData again when
 * it runs out, so unanswered invites advance on their own; an empty list closes the window.
 * Confirming a rally with an ID first requests union war data and finishes in OnSecondConfirm once
 * the GetUnionWarAck event arrives. Confirming a target without a rally ID opens a reinforce or
 * garrison detail window.
 */
namespace UI
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using GARBEZO;
    using GameCommon;
    using GARBEZO.UI;
    using GARBEZO.Localization;
    using Logic;
    using Const = GameCommon.Const;
    using Cfg = GameCommon.Cfg;

    /*AutoGen*/
    [IdentifierAttribute(582789116)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIMainAllianceInviteMsg.prefab", UILabel.Overlying)]
    public class UIMainAllianceInviteMsg : UIBase
    {
        protected GameObject mGoUIPlayerAvatar;
        protected GameObject mGoToggle;
        protected GARBEZOText mGARBEZOTextText;
        protected GARBEZOToggle mGARBEZOToggleCheckBox;
        protected GARBEZOText mGARBEZOTextCancelText;
        protected GameObject mBtnSureBtn;
        protected GameObject mBtnCancelBtn;
        
        /// <summary>
        /// Already removed from the shared list when shown, so a dismissed invite does not come
        /// back.
        /// </summary>
        private InviteDataManager.RallyInviteData mCurRallyData;
        private UIPlayerAvatar mUIPlayerAvatar;
        /// <summary>
        /// One-shot continuation run by OnGetUnionWar on the next GetUnionWarAck; set in
        /// OnBtnSureBtnTrigger.
        /// </summary>
        private System.Action onReceiveMsg;

        private void OnAutoLoad()
        { 
            mGoUIPlayerAvatar = base.GameObject.FindByFullPath("Root/Msg/Content/Top/Head/Bg/UIPlayerAvatar");
            mGoToggle = base.GameObject.FindByFullPath("Root/Msg/Content/Toggle");
            mGARBEZOTextText = base.GameObject.GetComponent<GARBEZOText>("Root/Msg/Content/Top/Text");
            mGARBEZOToggleCheckBox = base.GameObject.GetComponent<GARBEZOToggle>("Root/Msg/Content/Toggle/ToggleText/CheckBox");
            mGARBEZOTextCancelText = base.GameObject.GetComponent<GARBEZOText>("Root/Msg/Content/Btn/CancelBtn/CancelText");
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Msg/Content/Btn/SureBtn", OnBtnSureBtnTrigger, out mBtnSureBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Msg/Content/Btn/CancelBtn", OnBtnCancelBtnTrigger, out mBtnCancelBtn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The avatar and toggle hooks need the objects found in OnAutoLoad, so that runs
            // first.
            mUIPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            mGARBEZOToggleCheckBox.onValueChanged.AddListener(OnToggleValueChange);
        }

        protected override void OnShown()
        {
            base.OnShown();
            
            ShowNextData();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            
            // Stops the countdown started in ShowNextData so it cannot advance the queue while the
            // window is hidden.
            UIHelper.StopTiming(mGARBEZOTextCancelText);
        }
        
        /// <summary>
        /// 退联盟的时候 要清除小队邀请
        /// </summary>
        private void OnExitUnion()
        {
            // Clears the shared list before closing, so those invites are also gone the next time
            // the window opens.
            InviteDataManager.Instance.RallyInviteDatas.Clear();
            CloseSelf();
        }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<alteria.GetUnionWarAck>(GameEvent.TEventType.OnGetUnionWar, OnGetUnionWar, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnExitUnion, OnExitUnion, this);
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        
        private void OnGetUnionWar(alteria.GetUnionWarAck ack)
        {
            // Cleared after the call so a later ack from another request does not repeat the
            // action.
            onReceiveMsg?.Invoke();
            onReceiveMsg = null;
        }

        /// <summary>
        /// 刷新当前界面的数据ok
        /// </summary>
        private void ShowNextData()
        {
            if (InviteDataManager.Instance.RallyInviteDatas.Count > 0)
            {
                // Unlike the alliance join popup, the invite is removed the moment it is shown.
                mCurRallyData = InviteDataManager.Instance.RallyInviteDatas[0];
                InviteDataManager.Instance.RallyInviteDatas.RemoveAt(0);
                RefreshRally();
                
                // The countdown ends at now plus RallyAutoJoinPopCloseTime. When it ends,
                // ShowNextData runs, so an unanswered invite is skipped like a cancel but without
                // recording lastRefuseTime. The formatter puts the remaining time into the cancel
                // button's text.
                UIHelper.StartTiming(mGARBEZOTextCancelText, GameTime.Time + Cfg.CConstCfg.Instance.RallyAutoJoinPopCloseTime
                    , null, null, true, ShowNextData
                    , (param) => { return LocalizationMgr.Format("Text_Rally_AutoJoin_Close_Btn", UIHelper.FormatTimeStr(param)); });
            }
            else
            {
                mCurRallyData = null;
                // An empty list closes the whole window.
                CloseSelf();
            }
        }

        /// <summary>
        /// 刷新集结活动界面 
        /// </summary>
        private void RefreshRally()
        {
            // 要获取他人的名字
            if (mCurRallyData.isAutoRally) //是自动集结的
            {
                // Only auto rallies show the toggle. Its state is loaded from the second-confirm
                // setting saved under index 5, the same index OnToggleValueChange writes.
                mGoToggle.SetActive(true);
                mGARBEZOToggleCheckBox.isOn = PanelTabRecord.GetSecondConfirm(5);
            }
            else
            {
                mGoToggle.SetActive(false);
            }

            // The name arrives asynchronously in RefreshRallyUI.
            UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(mCurRallyData.playerID, mGARBEZOTextText, mUIPlayerAvatar, null, null, "", true, RefreshRallyUI);
        }

        private void RefreshRallyUI(alteria.PlayerCacheInfoNew cacheInfoNew)
        {
            // Drops a cache reply that arrives after the window has moved to an invite from a
            // different player.
            if (mCurRallyData == null || mCurRallyData.playerID != cacheInfoNew.playerID)
            {
                return;
            }
            if (mCurRallyData.target!=null)
            {
                // Auto rallies name the target from its unit config and skip the per-type keys
                // below.
                if (mCurRallyData.isAutoRally)
                {
                    var targetCfgBase = UIHelper.GetUnitCfg(mCurRallyData.target.unitType, mCurRallyData.target.typeID);
                    mGARBEZOTextText.text = LocalizationMgr.Format("Text_Rally_AutoJoin_Tips", cacheInfoNew.playerName, LocalizationMgr.Get(targetCfgBase.Name));
                    return;
                }
                switch (mCurRallyData.target.unitType)
                {
                    case 2:
                        // For unit type 2, the _02 key is used when the target's owner is the
                        // inviting player; otherwise the generic key is used.
                        mGARBEZOTextText.text = LocalizationMgr.Format( mCurRallyData.target.ownerID==mCurRallyData.playerID? "Text_Rally_Invite_Pop_Tips_02":"Text_Rally_Invite_Pop_Tips", cacheInfoNew.playerName);
                        break;
                    case 5:
                        mGARBEZOTextText.text = LocalizationMgr.Format("Text_Rally_Invite_Pop_Tips_01", cacheInfoNew.playerName);
                        break;
                    case 16:
                        mGARBEZOTextText.text = LocalizationMgr.Format("Text_Rally_Invite_Pop_Tips_03", cacheInfoNew.playerName);
                        break;
                    case 12:
                        mGARBEZOTextText.text = LocalizationMgr.Format("Text_Rally_Invite_Pop_Tips_04", cacheInfoNew.playerName);
                        break;
                    default:
                        // Unlisted unit types, and invites without a target, fall back to the
                        // generic tip.
                        mGARBEZOTextText.text = LocalizationMgr.Format("Text_Rally_Invite_Pop_Tips", cacheInfoNew.playerName);
                        break;
                }
            }
            else
            {
                mGARBEZOTextText.text = LocalizationMgr.Format("Text_Rally_Invite_Pop_Tips", cacheInfoNew.playerName);
            }
        }

        private void OnSecondConfirm()
        {
            // Reads the rally from UnionMeta after the union war data has been requested and
            // acknowledged.
            var mRallyData = Logic.G.Player.GetMeta<Logic.UnionMeta>().GetRallyInfo(mCurRallyData.rallyID);
            if (mRallyData == null)
            {
                // With no rally found, an end time already passed shows Text_Rally_Troop_Move and
                // a later one shows Text_Rally_Troop_Dissolution, then the next invite is shown.
                // With no end time set, the window stays on this invite.
                if (mCurRallyData.rallyEndTime > 0)
                {
                    if (mCurRallyData.rallyEndTime < GameTime.Time)
                    {
                        UIHelper.PopTips("Text_Rally_Troop_Move");
                    }
                    else
                    {
                        UIHelper.PopTips("Text_Rally_Troop_Dissolution");
                    }
                    ShowNextData();
                }
                return;
            }
            // A found rally opens its detail window and closes this one, leaving any remaining
            // invites in the shared list.
            WndMgr.Show<UIAllianceRallyDetailed>(new UIAllianceRallyDetailedData { rallyId = mCurRallyData.rallyID , rallyData = mRallyData});
            CloseSelf();
        }

        private void OnBtnSureBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            if (mCurRallyData == null)
            {
                return;
            }

            if (mCurRallyData.rallyID > 0)
            {
                // Disbanded and expired rallies are reported and skipped here without any request
                // being sent.
                if (mCurRallyData.isDisband)
                {
                    UIHelper.PopTips("Text_Rally_Troop_Dissolution");
                    ShowNextData();
                }
                else if (mCurRallyData.rallyEndTime > 0 && mCurRallyData.rallyEndTime < GameTime.Time)
                {
                    UIHelper.PopTips("Text_Rally_Troop_Move");
                    ShowNextData();
                }
                else
                {
                    Logic.G.Player.GetMeta<Logic.UnionMeta>().GetRallyInfo(mCurRallyData.rallyID);
                    // Assigned before the request is sent so the ack handler finds it.
                    onReceiveMsg = OnSecondConfirm;
                    Logic.G.Player.GetMeta<Logic.UnionMeta>().ReqGetUnionWar();
                }
            }
            else
            {
                // Without a rally ID, the target picks a reinforce or garrison window; this window
                // closes afterwards whatever the target.
                if (mCurRallyData.target != null)
                {
                    switch (mCurRallyData.target.unitType)
                    {
                        case 2:
                            WndMgr.Show<UIAllianceReinforceDetailed>(new UIAllianceReinforceDetailedData
                            {
                                cityUnitID = mCurRallyData.target.unitID,
                                mailbox = mCurRallyData.target.mailbox
                            });
                            break;
                        case 5:
                        case 16:
                            WndMgr.Show<UIAllianceGarrisonDetailed>(new UIAllianceGarrisonDetailedData
                            {
                                unitID = mCurRallyData.target.unitID,
                                unitType =  mCurRallyData.target.unitType,
                                mailBox = mCurRallyData.target.mailbox
                            });
                            break;
                        default:
                            // Other building troop types also open the garrison window; any other
                            // type only logs an error.
                            if (Const.CUnitType.BuildingTroopTypes.Contains(mCurRallyData.target.unitType))
                            {
                                WndMgr.Show<UIAllianceGarrisonDetailed>(new UIAllianceGarrisonDetailedData
                                {
                                    unitID = mCurRallyData.target.unitID,
                                    unitType =  mCurRallyData.target.unitType,
                                    mailBox = mCurRallyData.target.mailbox
                                });
                            }
                            else
                            {
                                GARBEZO.D.I?.Error(
                                    $"UIMainAllianceInviteMsg OnBtnSureBtnTrigger not support unitType:{mCurRallyData.target.unitType}");
                            }
                            
                            break;
                    }
                }
                
                CloseSelf();
            }
        }

        private void OnBtnCancelBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            if (mCurRallyData!=null &&  mCurRallyData.isAutoRally)
            {
                // Refusing an auto rally records the refusal time in InviteDataManager; refusing a
                // manual invite only advances.
                InviteDataManager.Instance.lastRefuseTime = GameTime.Time;
            }
            ShowNextData();
        }

        private void OnToggleValueChange(bool isOn)
        {
            // Saves the setting when the current invite is an auto rally or when none is shown;
            // changes while a manual invite is shown are ignored.
            if (mCurRallyData != null && !mCurRallyData.isAutoRally)
            {
                return;
            }

            PanelTabRecord.SetSecondConfirm(5, isOn);
        }
    }
}
