/*
 * Lets the player enter an alliance nick and name, with per-character input limits and async
 * validation through UIHelper, then hands both values back to the caller. UIAllianceNameInputData
 * carries the default texts applied on each show and the callbacks invoked on a successful
 * confirm. ConfirmAsync checks the nick, then the name, and only after both pass does it invoke
 * the callbacks and close. mIsDoingConfirm blocks repeat clicks while a check is pending.
 */
#pragma warning disable 0108
using Cysharp.Threading.Tasks;
using GARBEZO;

namespace UI
{
    /// <summary>
    /// Data for the window Assets/Res/UI/Prefab/Alliance/UIAllianceNameInput.prefab
    /// </summary>
    public class UIAllianceNameInputData : UIData
    {
        /// <summary>昵称修改后回调</summary>
        public System.Action<string>            TagEditEndCallBack;
        /// <summary>名称修改后回调</summary>
        public System.Action<string>            TagEditEndCallBack2;
        /// <summary>点击确认回调</summary>
        public System.Action<string, string>     ConfirmCallBack;
        /// <summary>默认昵称</summary>
        [UnityEngine.Serialization.FormerlySerializedAs("defalutAllianceNick")]
        public string defaultAllianceNick;
        /// <summary>默认名称</summary>
        [UnityEngine.Serialization.FormerlySerializedAs("defalutAllianceName")]
        public string defaultAllianceName;
    }

    /// <summary>
    /// Driven by UIAllianceNameInputData; it also closes itself when OnExitUnion fires.
    /// </summary>
    [GameCommon.Identifier(553359260)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceNameInput.prefab", "Window", UILabel.Window)]
    public class UIAllianceNameInput : UIBase<UIAllianceNameInputData>
    {
        /// <summary>
        /// Set while ConfirmAsync awaits its checks. It is cleared on each failure, on success, and
        /// on every show, because the cancellation path leaves it set.
        /// </summary>
        private bool mIsDoingConfirm = false;

        protected GARBEZO.UI.GARBEZOInputField       mInputFieldNickName;
        protected GARBEZO.UI.GARBEZOInputField       mInputFieldName;
        protected GARBEZO.UI.GARBEZOText             mTextLimitTipsNick;
        protected GARBEZO.UI.GARBEZOText             mTextLimitTipsName;
        protected UnityEngine.GameObject     mBtnClose;
        protected UnityEngine.GameObject     mBtnConfirm;

        #region Lifecycle

        protected override void OnLoad()
        {
            OnAutoLoad();

            // 输入限制
            mInputFieldNickName.SetOnValidateInput(TagInputLimitNick);
            // Each field gets its own limit value, passed to UIHelper.InputLimit together with the
            // current text and the added character.
            mInputFieldName.SetOnValidateInput(TagInputLimitName);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Cleared here so that a confirm cut short by cancellation cannot block the next
            // opening.
            mIsDoingConfirm = false;
            RefreshView();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnExitUnion, CloseSelf, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        #region 数据刷新

        private void RefreshView()
        {
            // Each show resets both fields to the caller's defaults, discarding text typed during
            // an earlier opening.
            mInputFieldNickName.text = Data.defaultAllianceNick;
            mInputFieldName.text = Data.defaultAllianceName;
        }

        /// <summary>
        /// Validates both fields in turn and writes each check's message into the matching tip
        /// label; an empty field clears its tip without a check. It reads the fields directly
        /// rather than its value argument.
        /// </summary>
        private async Cysharp.Threading.Tasks.UniTaskVoid CheckNickName(string value)
        {
            if (!string.IsNullOrEmpty(mInputFieldNickName.text))
            {
                var (_, msg) = await UIHelper.CheckAllianceNick(mInputFieldNickName.text);
                mTextLimitTipsNick.text = msg;
            }
            else
            {
                mTextLimitTipsNick.text = string.Empty;
            }

            if (!string.IsNullOrEmpty(mInputFieldName.text))
            {
                var (_, msg) = await UIHelper.CheckAllianceName(mInputFieldName.text);
                mTextLimitTipsName.text = msg;
            }
            else
            {
                mTextLimitTipsName.text = string.Empty;
            }
        }

        #endregion

        #region 输入过滤

        private string TagInputLimitNick(string str, int index, string addChar)
        {
            return UIHelper.InputLimit(str, addChar, 4);
        }

        private string TagInputLimitName(string str, int index, string addChar)
        {
            return UIHelper.InputLimit(str, addChar, 15);
        }

        #endregion

        #region 按钮事件处理

        private void OnBtnCloseTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnConfirmTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Ignores clicks while a confirm is in flight or while the window is inactive.
            if (mIsDoingConfirm || !IsActive) return;
            ConfirmAsync(GetCancellationTokenOnHide()).Forget();
        }

        private async Cysharp.Threading.Tasks.UniTaskVoid ConfirmAsync(System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                mIsDoingConfirm = true;

                // Each value is read just before its own check, so the name is read only after the
                // nick check returns and includes any edit made in the meantime.
                var nickVal = mInputFieldNickName.text;
                // AttachExternalCancellation makes this await throw OperationCanceledException
                // when the token is cancelled, and the catch below absorbs it.
                var (nickErr, _) = await UIHelper.CheckAllianceNick(nickVal).AttachExternalCancellation(cancellationToken);
                // The error code is used as a boolean: false shows the tip and leaves the window
                // open for correction.
                if (!nickErr)
                {
                    mIsDoingConfirm = false;
                    UIHelper.PopErrCodeTips(nickErr);
                    return;
                }

                var nameVal = mInputFieldName.text;
                var (nameErr, _) = await UIHelper.CheckAllianceName(nameVal).AttachExternalCancellation(cancellationToken);
                if (!nameErr)
                {
                    mIsDoingConfirm = false;
                    UIHelper.PopErrCodeTips(nameErr);
                    return;
                }

                // Callbacks run in the order nick, name, then both together, each only if set,
                // before the window closes.
                Data.TagEditEndCallBack?.Invoke(nickVal);
                Data.TagEditEndCallBack2?.Invoke(nameVal);
                Data.ConfirmCallBack?.Invoke(nickVal, nameVal);
                mIsDoingConfirm = false;
                CloseSelf();
            }
            catch (System.OperationCanceledException)
            {
                // Cancellation only logs; mIsDoingConfirm stays set until OnShown clears it.
                GARBEZO.D.I?.Debug("ConfirmAsync cancelled");
            }
        }

        #endregion

        #region AutoLoad

        private void OnAutoLoad()
        {
            mInputFieldNickName = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOInputField>("CentreOther/Animation/Input/NickName");
            mInputFieldName = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOInputField>("CentreOther/Animation/Input2/Name");
            mTextLimitTipsNick = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("CentreOther/Animation/Input/Tip");
            mTextLimitTipsName = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("CentreOther/Animation/Input2/Tip");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject,
                "CentreOther/Animation/Title/BtnClose", this.OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject,
                "CentreOther/Animation/BtnConfirm", this.OnBtnConfirmTrigger, out mBtnConfirm);
        }

        #endregion
    }
}
