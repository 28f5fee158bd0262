/*
 * Runs the normal chat view for one chat room name. It drives a message channel built on its
 * canvas, plus an input panel handed in from outside. Show stores the room and refreshes. If the
 * room does not exist, the input is hidden and the channel is cleared; otherwise the input is
 * shown, locked while the player is reported, and the channel is loaded with the room's data. Text
 * sends and GIF shares both check, in order, that the room exists, that the player is not muted
 * and that the room's send cooldown is over.
 */
using System.Diagnostics.CodeAnalysis;
using GameEvent;
using Cysharp.Threading.Tasks;
using GameCommon;
using GARBEZO;
using Logic;
using TGS.Chat;
using UnityEngine;
using UnityEngine.UI;
using Convert = System.Convert;
using TType = GameEvent.TEventType;


namespace UI
{
    public class UIChatNormalManagerPanel : UIWidget
    {
        #region AUTO_LOAD
        
        private GameObject mGoNormalChatCanvas;
        #endregion
        
        private string tempCrossChat;
        private UIChatMessageChannel mMessageChannel;
        private UIChatInputPanel mInputPanel;
        private ChatRoomName mChatRoomName;


        protected override void OnLoad()
        {
            OnAutoLoad();
            // The channel is built on the normalChatCanvas child found by OnAutoLoad, so
            // OnAutoLoad must run first.
            mMessageChannel = new UIChatMessageChannel(mGoNormalChatCanvas);
        }

        public void SetInputComp(UIChatInputPanel inputPanel)
        {
            mInputPanel = inputPanel;
            // The channel gets the same input panel. Refresh and OnHide use mInputPanel without a
            // null check, so this must be called before Show.
            mMessageChannel.SetInputComp(inputPanel);
        }

        public void Show(ChatRoomName chatRoomName)
        {
            // The base Show runs before the room is stored and refreshed.
            base.Show();
            mChatRoomName = chatRoomName;
            Refresh();
        }

        protected override void OnHide()
        {
            mInputPanel.Hide();
            mMessageChannel.Hide();
        }

        private void Refresh()
        {
            if (!ChatRoomNameHelper.IsExist(mChatRoomName))
            {
                mInputPanel.Hide();
                // Passing null clears the channel when the room is gone.
                mMessageChannel.ResetData(null);
                return;
            }
            
            mInputPanel.Show();
            // Typing is disabled while SocialMeta reports ImIReported.
            mInputPanel.SetInputable(!G.Player.GetMeta<SocialMeta>().ImIReported);
            // The world button is always hidden in this view.
            mInputPanel.SetWorldButtonVisible(false);
            mMessageChannel.ResetData(ChatRoomNameHelper.DetailDataGet(mChatRoomName));
        }

        private void OnBtnSendClick(string str, ChatMessage? referMsg)
        {
            if (!ChatRoomNameHelper.IsExist(mChatRoomName))
            {
                return;
            }
            // CheckInMute(true) returning true stops the send.
            if (G.Player.GetMeta<SocialMeta>().CheckInMute(true))
            {
                return;
            }
            if (string.IsNullOrEmpty(str))
            {
                UIHelper.PopTips("Text_Chat_no_content");
                return;
            }
            
            // The text is passed through TryGetPosInput, and its result is what gets sent.
            str = UIHelper.TryGetPosInput(str);
            var debugPackage = ChatRoomNameHelper.DetailDataGet(mChatRoomName);
            if (debugPackage == null)
            {
                return;
            }
            // A send made before the room's cooldown is over is dropped.
            if (!debugPackage.IsSendCDOver(true))
            {
                return;
            }
            if (!ChatRoomNameHelper.SendTextMessage(mChatRoomName, str, referMsg))
            {
                return;
            }
            // The input is cleared and the emoji list tween closed only after SendTextMessage
            // succeeds, so a failed send keeps the typed text.
            mInputPanel.ClearInputContent();
            mInputPanel.PlayEmojiListTween(false);
        }

        private void OnClickGifEvent(int cfgID)
        {
            if (!ChatRoomNameHelper.IsExist(mChatRoomName))
            {
                return;
            }
            if (G.Player.GetMeta<SocialMeta>().CheckInMute(true))
            {
                return;
            }
            var debugPackage = ChatRoomNameHelper.DetailDataGet(mChatRoomName);
            if (debugPackage == null)
            {
                return;
            }
            if (!debugPackage.IsSendCDOver(true))
            {
                return;
            }
            // The share runs without being awaited. All the checks happen synchronously before it
            // starts.
            ShareGifToChat(cfgID).Forget();
        }

        private async UniTask ShareGifToChat(int cfgID)
        {
            // The emoji list closes only when CheckErrorCode accepts the share result.
            if (UIHelper.CheckErrorCode(await UIHelper.ShareGifToChat(mChatRoomName, cfgID, true)))
            {
                mInputPanel.PlayEmojiListTween(false);
            }
        }

        private void OnEmojiListPanelVisibleChange(bool show)
        {
        }

        private void OnInputFocusChange(bool isFocus)
        {

        }

        protected override void RegisterEvent()
        {
            // Callbacks are wired only if the input panel is already set when RegisterEvent runs.
            if (mInputPanel != null)
            {
                mInputPanel.onClickSendEvent = OnBtnSendClick;
                mInputPanel.onEmojiVisibleChange = OnEmojiListPanelVisibleChange;
                mInputPanel.onInputFocusChange = OnInputFocusChange;
                mInputPanel.onClickGifEvent = OnClickGifEvent;
            }
        }

        protected override void UnregisterEvent()
        {
            if (mInputPanel != null)
            {
                mInputPanel.onClickSendEvent = null;
                mInputPanel.onEmojiVisibleChange = null;
                mInputPanel.onInputFocusChange = null;
                mInputPanel.onClickGifEvent = null;
            }

            // This also removes any GameEvent handlers registered with this panel as their owner.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #region UI_UTILITY
        public UIChatNormalManagerPanel()
        {
        }

        public UIChatNormalManagerPanel(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoNormalChatCanvas = mGo.FindByFullPath("normalChatCanvas");
        }
        #endregion
    }
}
