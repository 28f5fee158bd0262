/*
 * A single action button inside the alliance member popup. The popup calls Refresh with an
 * operation code, the target member and a callback, and a click on the button dispatches on that
 * code to one handler. Rank changes, dismissal, transfer, kick and impeachment send requests
 * through UnionMeta, and transfer, kick and impeachment first ask for confirmation in a message
 * box. A false ErrorCode is shown as an error tip. In the request handlers other than impeachment,
 * the callback then runs only on success. Refresh must run before a click, since every handler
 * reads the member and code it stores.
 */
namespace UI
{
    using System;
    using UnityEngine;
    using GARBEZO.UI;
    using UnityEngine.UI;
    using GameCommon;
    using alteria;
    using Logic;
    using Cysharp.Threading.Tasks;
    using GARBEZO;
    using GARBEZO.Localization;
    using ClientText;
    using GameCommon.Cfg;
    using GameCommon.Const;
    
    /// <summary>
    /// Binds this widget to the button template node at this path in the popup's prefab, the same
    /// node the popup stores as mGoContBtn.
    /// </summary>
    [UINodeDescribe(typeof(UIAllianceOptTips), "Animation/Cont/Root/Grid/ContBtn")]
    public class UIAllianceOptBtn : UIWidget
    {
        private GARBEZOText mTextBtn;
        private GameObject mBtnOpt;
        /// <summary>
        /// An AllianceMemberOptType value stored as int; Refresh sets it and the click handler
        /// switches on it.
        /// </summary>
        private int mOpt;
        private UnionPlayer mUnionPlayer;
        /// <summary>
        /// Optional. The popup passes its CloseSelf here, so an operation that completes closes the
        /// popup.
        /// </summary>
        private Action mOnCallback;
        
        // Automatic code generation tag. 
        // Do not modify this method manually!===AutoAgent==
        protected override void OnLoad()
        {
            this.OnAutoLoad();
        }

        /// <summary>
        /// Rows are reused, so each call overwrites all three fields and the label. The label text
        /// is looked up by operation type in the client text map.
        /// </summary>
        public void Refresh(int opt, UnionPlayer unionPlayer, Action onCallback = null)
        {
            this.mOpt = opt;
            this.mUnionPlayer = unionPlayer;
            this.mOnCallback = onCallback;
            this.mTextBtn.text = ClientTextConst.MemberOptTypeDisplayKey[(AllianceMemberOptType)opt];
        }
        
        private void OnBtnOptTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Any value without a case returns without doing anything.
            switch ((AllianceMemberOptType)this.mOpt)
            {
                default:
                    return;
                case AllianceMemberOptType.MEMBER_INFO:
                    this.OpMemberInfo();
                    return;
                case AllianceMemberOptType.SEND_MESSAGE:
                    this.OpSendMessage();
                    return;
                case AllianceMemberOptType.Down:
                    this.OpDown();
                    return;
                case AllianceMemberOptType.UP:
                    this.OpUp();
                    return;
                case AllianceMemberOptType.DISMISS:
                    this.OpDismiss();
                    return;
                case AllianceMemberOptType.TRANSFER:
                    this.OpTransfer().Forget();
                    return;
                case AllianceMemberOptType.KICK:
                    this.OpKick();
                    return;
                case AllianceMemberOptType.Impeach:
                    this.OpImpeach();
                    return;
                case AllianceMemberOptType.Visit:
                    this.OpVisit();
                    return;
            }
        }

        private void OpMemberInfo()
        {
            // The callback runs before the player info opens, so with the popup's CloseSelf the
            // popup is closed first.
            this.mOnCallback?.Invoke();
            UIHelper.ShowPlayerInfo(this.mUnionPlayer.playerID);
        }
        
        private void OpSendMessage()
        {
        }

        // 降级
        private void OpDown()
        {
            // Requests the class one below the target's current class, e.g. class 3 becomes 2. The
            // popup lists this option only when the class is not 1.
            ErrorCode errorCode = G.Player.GetMeta<UnionMeta>().UnionMemberClassAdjustReq(mUnionPlayer.playerID, mUnionPlayer.classCfgID - 1);
            if (!errorCode)
            {
                UIHelper.PopErrCodeTips(errorCode);
                return;
            }

            mOnCallback?.Invoke();
        }

        // 升级
        private void OpUp()
        {
            // Requests the class one above the current class, e.g. class 3 becomes 4. No upper
            // limit is checked here, so the request's result decides.
            ErrorCode errorCode = G.Player.GetMeta<UnionMeta>().UnionMemberClassAdjustReq(mUnionPlayer.playerID, mUnionPlayer.classCfgID + 1);
            if (!errorCode)
            {
                UIHelper.PopErrCodeTips(errorCode);
                return;
            }

            mOnCallback?.Invoke();
        }

        // 解散
        private void OpDismiss()
        {
            // Requests class 1 for the target whatever its current class is. The popup offers this
            // only when the viewer is leader and the target has class 4.
            ErrorCode errorCode = G.Player.GetMeta<UnionMeta>().UnionMemberClassAdjustReq(mUnionPlayer.playerID, 1);
            if (!errorCode)
            {
                UIHelper.PopErrCodeTips(errorCode);
                return;
            }

            mOnCallback?.Invoke();
        }

        // 转让
        private async UniTaskVoid OpTransfer()
        {
            // The roster name is the fallback; if cached player info arrives, its name replaces it
            // in the prompt.
            var targetName = mUnionPlayer.name;
            var playerCache = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(mUnionPlayer.playerID);
            if (playerCache != null)
            {
                targetName = playerCache.BasicInfo.playerName;
            }
            string strText = GARBEZO.Localization.LocalizationMgr.Format("Text_union_are_you_sure_want_to_transfer_the_ally", targetName);
            var leftBtn = MsgBoxColorBtnParam.CreateCancel(null, ButtonColorEnum.Red);
            // Only the Sure button sends the transfer request; Cancel is given no action.
            var rightBtn = MsgBoxColorBtnParam.CreateSure(() =>
            {
                ErrorCode errorCode = G.Player.GetMeta<UnionMeta>().UnionLeaderTransferReq(mUnionPlayer.playerID);
                if (!errorCode)
                {
                    UIHelper.PopErrCodeTips(errorCode);
                    return;
                }
                mOnCallback?.Invoke();

            }, ButtonColorEnum.Green);
            UIHelper.ShowMsgBoxOptions("Text_System_Promot_title", strText, leftBtn, rightBtn);
        }

        // 踢出
        private void OpKick()
        {
            // The kick request is sent only from the confirm action of the message box.
            UIHelper.ShowMsgBoxOptions(null, "Text_Union_Member_Remove_tip", () =>
            {
                ErrorCode errorCode = G.Player.GetMeta<UnionMeta>().RemoveUnionMemberReq(mUnionPlayer.playerID);
                if (!errorCode)
                {
                    UIHelper.PopErrCodeTips(errorCode);
                    return;
                }
                mOnCallback?.Invoke();
            });
        }

        // 弹劾
        private void OpImpeach()
        {
            UIHelper.ShowMsgBoxOptions(null, "Text_Guild_impeach_poprp_tip", () =>
            {
                ErrorCode errorCode = G.Player.GetMeta<UnionMeta>().ImpeachApply();
                if (!errorCode)
                {
                    // The impeachment time limit gets its own tip text; every other failure uses
                    // the generic error tip.
                    if (errorCode == ErrCode.ErrCodeUnionImpeachTimeLimit)
                    {
                        UIHelper.PopTips("Text_Guild_impeach_failed_tip");
                    }
                    else
                    {
                        UIHelper.PopErrCodeTips(errorCode);
                    }
                }

                // Unlike the other requests, the callback here runs after a failure too, so the
                // popup is closed either way.
                mOnCallback?.Invoke();
            });
        }

        private void OpVisit()
        {
            // The visit is started without awaiting it and without invoking the callback, so this
            // handler leaves the popup open.
            UIHelper.GoToVisitPlayerAsync(mUnionPlayer.playerID).Forget();
        }
        
        // Automatic code generation tag. 
        // Do not modify this method manually!===AutoAgent==
        public UIAllianceOptBtn()
        {
        }
        
        public UIAllianceOptBtn(UnityEngine.GameObject go)
        {
            this.GameObject = go;
        }
        
        private void OnAutoLoad()
        {
            // Finds the label and the button under this widget's root object and routes clicks on
            // the button to OnBtnOptTrigger.
            this.mTextBtn = GARBEZO.GameObjectExtensions.GetComponent<GARBEZOText>(this.mGo, "BtnOpt/Text");
            this.mBtnOpt = GARBEZO.GameObjectExtensions.FindByFullPath(this.mGo, "BtnOpt");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.mBtnOpt, this.OnBtnOptTrigger, false);
        }
        // ===AutoAgent==Automatic code generation tag. End!
    }
}
