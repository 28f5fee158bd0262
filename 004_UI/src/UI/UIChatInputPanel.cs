/*
 * A chat input widget: a text field, normal and world send buttons, an emoji panel, a reply
 * preview and a mute countdown. Owners subscribe to its Action fields: send (the text plus the
 * replied-to raw message or null), emoji visibility, focus change, reply-preview click and GIF
 * click. OnLoad wires the listeners, creates the emoji and reply child widgets, and sets up the
 * field for the device. OnShow and OnHide set and reset state, so each show starts with an empty
 * field and no reply. Focus has no event here, so it is polled every late update and reported only
 * when it changes.
 */
using alteria;
using DG.Tweening;
using GameCommon;
using GameEvent;
using Logic;
using TGS.Chat;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Chat/UIChatInputPanel.prefab")]
    public class UIChatInputPanel: UIWidget
    {
        /// <summary>
        /// The second argument is the RawMessage of the message being replied to, or null when no
        /// reply is set.
        /// </summary>
        public System.Action<string, TGS.Chat.ChatMessage?> onClickSendEvent;        
        public System.Action<bool> onEmojiVisibleChange;
        public System.Action<bool> onInputFocusChange;
        /// <summary>
        /// Receives the DbId that was bound into the reply preview.
        /// </summary>
        public System.Action<long> onClickReplayEvent;
        public System.Action<int> onClickGifEvent;
        /// <summary>
        /// True while the emoji tween is played forward. The smiley button toggles it.
        /// </summary>
        private bool          mIsShowEmoji;
        private UIChatEmojiPanel mEmojiPanel;
        /// <summary>
        /// The last focus state that was reported, so onInputFocusChange fires only on a change.
        /// </summary>
        private bool          mFocus;
        private UIContentTextReply mReply;
        /// <summary>
        /// The message being replied to. Null hides the preview. It is cleared after a send, by the
        /// close button, and on hide.
        /// </summary>
        private ChatMessagePackage mReplyMessage;

        private GameObject mGoInputRoot;
        private GameObject mGoInputFieldRoot;
        private GameObject mGoEmojiTextInput;
        private GameObject mGoEmojiListPopup;
        private GameObject mGoUIContentTextReply;
        private GameObject mGoUIContentReplyRoot;
        private GARBEZOInputField mGARBEZOInputFieldInputDescribe;
        private GARBEZOText mGARBEZOTextInputDescribe;
        private GARBEZOText mGARBEZOTextUnInputeableObj;
        private GARBEZORichText mRichTextInCeilPhoneLab;
        private GARBEZOText mBtnSendText;
        private GameObject mBtnBtnWorldSend;
        private GameObject mBtnBtnSend;
        private GameObject mBtnBtnSmiley;
        private GameObject mBtnBtnVoice;
        private GameObject mBtnBtnClose;

        public UIChatInputPanel()
        {
        }

        public UIChatInputPanel(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoInputRoot = mGo.FindByFullPath("InputRoot");
            mGoInputFieldRoot = mGo.FindByFullPath("InputRoot/InputFieldRoot");
            mGoEmojiTextInput = mGo.FindByFullPath("InputRoot/InputFieldRoot/row/InputDescribe/emojiText_Input");
            mGoEmojiListPopup = mGo.FindByFullPath("UIChatEmojiPanel");
            mGoUIContentTextReply = mGo.FindByFullPath("InputRoot/UIContentReplyRoot/UIContentTextReply");
            mGoUIContentReplyRoot = mGo.FindByFullPath("InputRoot/UIContentReplyRoot");
            mGARBEZOInputFieldInputDescribe = mGo.GetComponent<GARBEZOInputField>("InputRoot/InputFieldRoot/row/InputDescribe");
            mGARBEZOTextInputDescribe = mGo.GetComponent<GARBEZOText>("InputRoot/InputFieldRoot/row/InputDescribe");
            mGARBEZOTextUnInputeableObj = mGo.GetComponent<GARBEZOText>("InputRoot/InputFieldRoot/row/UnInputeableObj");
            mRichTextInCeilPhoneLab = mGo.GetComponent<GARBEZORichText>("InputRoot/InputFieldRoot/row/InputDescribe/emojiText_Input/cont_text/lab");
            mBtnSendText = mGo.GetComponent<GARBEZOText>("InputRoot/BtnSend/Text");
            mBtnBtnWorldSend = mGo.FindByFullPath("InputRoot/BtnWorldSend");
            UIHelper.AddListener(EventTriggerType.Click, mBtnBtnWorldSend, OnBtnBtnWorldSendTrigger);
            mBtnBtnSend = mGo.FindByFullPath("InputRoot/BtnSend");
            UIHelper.AddListener(EventTriggerType.Click, mBtnBtnSend, OnBtnBtnSendTrigger);
            mBtnBtnSmiley = mGo.FindByFullPath("InputRoot/BtnSmiley");
            UIHelper.AddListener(EventTriggerType.Click, mBtnBtnSmiley, OnBtnBtnSmileyTrigger);
            mBtnBtnVoice = mGo.FindByFullPath("InputRoot/BtnVoice");
            UIHelper.AddListener(EventTriggerType.Click, mBtnBtnVoice, OnBtnBtnVoiceTrigger);
            mBtnBtnClose = mGo.FindByFullPath("InputRoot/UIContentReplyRoot/btn_close");
            UIHelper.AddListener(EventTriggerType.Click, mBtnBtnClose, OnBtnBtnCloseTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Two limits are hooked here. OnValidateInput checks each typed character against a
            // UTF-8 byte limit, and OnInputFieldValueChanged trims the whole text to a
            // display-length limit.
            mGARBEZOInputFieldInputDescribe.onValidateInput += OnValidateInput;
            mGARBEZOInputFieldInputDescribe.onValueChanged.AddListener(OnInputFieldValueChanged);
            // The field is cleared after the listeners are attached.
            ClearInputContent();
            UIHelper.AddListener(EventTriggerType.PointerDown, mBtnBtnVoice, OnBtnVoiceDown);
            UIHelper.AddListener(EventTriggerType.PointerUp,   mBtnBtnVoice, OnBtnVoiceUp);
            // The panel's curve tween is put back to its start state, the same as on hide.
            Tween.TweenCurveMethod.ResetToBegin(mGo, true);
            mEmojiPanel = WidgetContainer.AddSingle<UIChatEmojiPanel>(mGoEmojiListPopup);
            mEmojiPanel.onClickEmojiUnit = OnInputCustomizedMEmoji;
            
            mEmojiPanel.onClickGifUnit = OnClickGifUnit;
            mReply                              = WidgetContainer.AddSingle<UIContentTextReply>(mGoUIContentTextReply).Widget;
            mReply.mOnClickCallback             = OnClickReplyContent;
            // This runs last, because it reads the input field and the emoji mirror node found
            // above.
            InitInputFieldByDeviceType();
        }

        protected override void OnShow()
        {
            SetInputUIActive(true);
            RefreshReplayContent();
        }

        /// <summary>
        /// Stops the mute countdown and clears the text, the reply and the focus flag, so the next
        /// show starts fresh.
        /// </summary>
        protected override void OnHide()
        {
            UIHelper.StopTiming(mGARBEZOTextUnInputeableObj);
            SetInputUIActive(false);
            ClearInputContent();
            mFocus = false;
            mReplyMessage = null;
            mEmojiPanel.Hide();
            Tween.TweenCurveMethod.ResetToBegin(mGo, true);
        }

        void SetInputUIActive(bool active)
        {
            mGoInputFieldRoot.gameObject.SetActive(active);
            mBtnBtnVoice.gameObject.SetActive(active);
            mBtnBtnSmiley.gameObject.SetActive(active);
        }

        /// <summary>
        /// Exactly one of the two send buttons is active. Both send the same way.
        /// </summary>
        public void SetWorldButtonVisible(bool visible)
        {
            mBtnBtnSend.SetActive(!visible);
            mBtnBtnWorldSend.SetActive(visible);
        }

        void InitInputFieldByDeviceType()
        {
            // On mobile, the field's own text is made fully transparent (alpha 0), and a rich-text
            // label mirrors it so emoji markup renders. Elsewhere the mirror is hidden.
            if (Application.isMobilePlatform)
            {
                if (!mGoEmojiTextInput.activeSelf)
                {
                    mGoEmojiTextInput.SetActive(true);
                }
                SetInputTextInCeilPhone(mGARBEZOInputFieldInputDescribe.text);
                var graphic = mGARBEZOInputFieldInputDescribe.textComponent;
                var tempColor = graphic.color;
                tempColor.a = 0f;
                graphic.color = tempColor;
            }
            else
            {
                if (mGoEmojiTextInput.activeSelf)
                {
                    mGoEmojiTextInput.SetActive(false);
                }
            }
        }
        
        /// <summary>
        /// 设置是否可输入
        /// </summary>
        /// <param name="active"></param>
        public void SetInputable(bool active)
        {
            // The field and the mute notice are mutually exclusive.
            mGARBEZOInputFieldInputDescribe.gameObject.SetActive(active);
            mGARBEZOTextUnInputeableObj.gameObject.SetActive(!active);
            mBtnSendText.text = "Text_union_member_send_message";
            UIHelper.SetEventEnabled(mBtnBtnSend, active);
            // Any running countdown is stopped before a new one may start, so two timers never
            // drive the notice at once.
            UIHelper.StopTiming(mGARBEZOTextUnInputeableObj);

            if (!active)
            {
                // MuteTime is the remaining time the countdown starts from. It ticks every 1
                // second, and when it finishes it calls SetInputable(true), which restores the
                // field and the send button.
                var limitLeft = G.Player.GetMeta<SocialMeta>().MuteTime;
                UIHelper.StartTiming(mGARBEZOTextUnInputeableObj, limitLeft, "Text_Chat_Banned", null, true, () => { SetInputable(true); },  perInterval : 1f);
                mBtnSendText.text = "Text_Chat_Mute_Btn_Txt";
            }
        }

        void OnInputFieldValueChanged(string text)
        {
            CheckAndLimitInputField();
            if (Application.isMobilePlatform)
            {
                SetInputTextInCeilPhone(mGARBEZOInputFieldInputDescribe.text);
            }
        }

        void SetInputTextInCeilPhone(string text)
        {
            if (mRichTextInCeilPhoneLab == null)
            {
                return;
            }
            // Null or empty text becomes "". Newlines and tabs are removed so the mirror label
            // stays on one line.
            var str = UIHelper.ConvertToDisplayText(string.IsNullOrEmpty(text) ? "" : text);
            mRichTextInCeilPhoneLab.text =
                str.Replace("\n", "").Replace("\t", "");
        }

        //处理大于280的时候输入限制
        void CheckAndLimitInputField()
        {
            // The helper returns true only when it cut the text. SetTextWithoutNotify writes the
            // cut text back without raising onValueChanged again, so this handler doesn't run
            // again from its own change.
            if (UIHelper.LimitStringWithDisplayLength(mGARBEZOInputFieldInputDescribe.text, 280,
                    out string result))
            {
                mGARBEZOInputFieldInputDescribe.SetTextWithoutNotify(result);
            }
        }

        public void ClearInputContent()
        {
            mGARBEZOInputFieldInputDescribe.text = string.Empty;
        }

        public void PlayEmojiListTween(bool forward)
        {
            // The emoji panel is shown only when going from hidden to visible. Hiding just plays
            // the tween backward. For example, false→true calls Show, and true→false only reverses
            // the tween.
            if (mIsShowEmoji != forward && forward)
            {
                mEmojiPanel.Show();
            }
            mIsShowEmoji = forward;
            Tween.TweenCurveMethod.Play( mGo, mIsShowEmoji , true);
            // Listeners get the new visibility every time this runs, even if it did not change.
            onEmojiVisibleChange?.Invoke(mIsShowEmoji);
        }
        
        /// <summary>
        /// Passing null removes the reply preview.
        /// </summary>
        public void SetReplyContent(ChatMessagePackage chatMessage)
        {
            mReplyMessage = chatMessage;
            RefreshReplayContent();
        }

        void RefreshReplayContent()
        {
            if (mReplyMessage == null)
            {
                mGoUIContentReplyRoot.SetActive(false);
                return;
            }
            mGoUIContentReplyRoot.SetActive(true);
            // The DbId bound here is what OnClickReplyContent later reports.
            mReply.BindReplyData(mReplyMessage.payloadPackage, mReplyMessage.DBId);
        }

        /// <summary>
        /// The frame-time argument is not used. The field's isFocused is compared with the last
        /// reported value each late update.
        /// </summary>
        void CheckInputFocusChange(float times)
        {
            if (mGARBEZOInputFieldInputDescribe != null && mFocus != mGARBEZOInputFieldInputDescribe.isFocused)
            {
                mFocus = mGARBEZOInputFieldInputDescribe.isFocused;
                onInputFocusChange?.Invoke(mFocus);
            }
        }

        protected override void RegisterEvent()
        {
            // Paired with UnregisterLateUpdate in UnregisterEvent.
            FrameUpdateRegistry.RegisterLateUpdate(this, CheckInputFocusChange);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
            FrameUpdateRegistry.UnregisterLateUpdate(this);
        }
        
        // 世界发送按钮
        private void OnBtnBtnWorldSendTrigger(GameObject go, PointerEventData data)
        {
            // Empty or whitespace-only text shows a tip and sends nothing. The text is not cleared
            // here.
            if (string.IsNullOrWhiteSpace(mGARBEZOInputFieldInputDescribe.text))
            {
                UIHelper.PopTips("Text_Chat_no_content");
                return;
            }

            //发出消息
            onClickSendEvent?.Invoke(mGARBEZOInputFieldInputDescribe.text, mReplyMessage?.RawMessage);
            // A reply applies to one send only. It is dropped and the preview hidden right after
            // sending.
            mReplyMessage = null;
            RefreshReplayContent();
        }
        
        //发送按钮
        private void OnBtnBtnSendTrigger(GameObject go, PointerEventData data) 
        {
            if (string.IsNullOrWhiteSpace(mGARBEZOInputFieldInputDescribe.text))
            {
                UIHelper.PopTips("Text_Chat_no_content");
                return;
            }

            //发出消息
            onClickSendEvent?.Invoke(mGARBEZOInputFieldInputDescribe.text, mReplyMessage?.RawMessage);
            mReplyMessage = null;
            RefreshReplayContent();
        }
        
        private void OnBtnBtnVoiceTrigger(GameObject go, PointerEventData data)
        {
        }

        private void OnBtnVoiceDown(GameObject arg0, PointerEventData arg1)
        {

        }
        
        private void OnBtnVoiceUp(GameObject arg0, PointerEventData arg1)
        {

        }

        private void OnBtnBtnSmileyTrigger(GameObject go, PointerEventData data)
        {
            // While CheckInMute(true) returns true, the emoji panel cannot be opened.
            if (G.Player.GetMeta<SocialMeta>().CheckInMute(true))
            {
                return;
            }
            PlayEmojiListTween(!mIsShowEmoji);
        }
        
        private void OnInputCustomizedMEmoji(EmojiLoadHelper.EmojiBindData bindData)
        {
            if (bindData == null || bindData.sprite == null)
            {
                D.I?.Assert(false);
                return;
            }
 
            using (StringBuilderCache.Acquire(out var builder))
            {
                // Builds the token "[packID#spriteName]". For example, pack 3 with sprite "smile"
                // gives "[3#smile]".
                builder.Append('[').Append(bindData.packID).Append('#').Append(bindData.sprite.name).Append(']');
                var inputText = mGARBEZOInputFieldInputDescribe.text;
                // This limit counts characters. For example, 275 existing characters plus the
                // 9-character "[3#smile]" makes 284, which is over 280, so the emoji is ignored.
                if (inputText.Length + builder.Length > 280)
                {
                    return;
                }

                var emojiContent = builder.ToString();
                // An empty field takes the token alone. Otherwise the token is appended to the
                // end, not inserted at the caret.
                mGARBEZOInputFieldInputDescribe.text = inputText.Length == 0 ? emojiContent : inputText + emojiContent;
            }
        }
        
        private void OnClickGifUnit(int giftCfgId)
        {
            onClickGifEvent?.Invoke(giftCfgId);
        }

        char OnValidateInput(string text, int charIndex, char addedChar)
        {
            // The new character is checked together with the existing text. If the helper reports
            // that the UTF-8 byte count is over 280, the method returns '\0', which the input
            // field treats as rejecting the character. For example, 93 three-byte characters are
            // 279 bytes, and a 94th would make 282.
            var allText = text + addedChar;
            if (UIHelper.ExceedByteLimitWithUTF8Encoding(allText, 
                    280))
            {
                return '\0';
            }
            return addedChar;
        }

        
        //关闭按钮
        private void OnBtnBtnCloseTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Dropping the reply and refreshing hides the preview without affecting the typed
            // text.
            mReplyMessage = null;
            RefreshReplayContent();
        }
        
        void OnClickReplyContent(UIContentTextReply unit)
        {
            // Forwards the DbId of the message shown in the reply preview.
            onClickReplayEvent?.Invoke(unit.DbId);
        }
    }
}
