/*
 * Runs a one-to-one chat view: the other player's name, a message channel for the current
 * ChatRoomDataPackage, and an input panel handed in from outside. Refresh(chatRoom) swaps the room
 * and rebuilds the channel; the parameterless Refresh only redraws the name. Text sending goes
 * through a one-slot cache. OnBtnSendClick stores the processed text, creates the private room
 * through SocialMeta if it does not exist yet, then OnConfirmSendMessage sends the text and
 * empties the cache. Room-update events swap in the latest package from the social manager when
 * the list names this room.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GameEvent;
using Cysharp.Threading.Tasks;
using GameCommon;
using GARBEZO;
using Logic;
using TGS.Chat;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Chat/UIChatPrivateDialoguePanel.prefab")]
    public class UIChatPrivateDialoguePanel : UIWidget
    {
        #region AUTO_LOAD
        private GameObject mGoUIChatMessageChannel;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextName;
        #endregion
        private UIChatMessageChannel MessageChannel;
        private UIChatInputPanel mInputPanel;
        /// <summary>
        /// Holds text waiting to be sent. While it is non-empty, new sends are ignored until
        /// OnConfirmSendMessage clears it.
        /// </summary>
        private string mCacheSendInput;
        private ChatRoomDataPackage mChatRoom;

        public ChatRoomDataPackage ChatRoom => mChatRoom;


        protected override void OnLoad()
        {
            OnAutoLoad();
            MessageChannel = new UIChatMessageChannel(mGoUIChatMessageChannel);
        }

        public void SetInputComp(UIChatInputPanel inputPanel)
        {
            mInputPanel = inputPanel;
            MessageChannel.SetInputComp(inputPanel);
        }

        protected override void OnShow()
        {
            MessageChannel.Show();

            // Show and OnHide use mInputPanel directly, so SetInputComp must come first.
            mInputPanel.Show();
        }

        protected override void OnHide()
        {
            MessageChannel.Hide();
            mInputPanel.Hide();
        }

        public void Refresh(ChatRoomDataPackage chatRoom)
        {
            mChatRoom = chatRoom;
            // The channel is rebuilt for the new room before the name is redrawn.
            MessageChannel.ResetData(chatRoom);
            mInputPanel.SetWorldButtonVisible(false);
            Refresh();
        }

        public void Refresh()
        {
            // With no room, or a target id of zero or less, the name text is left unchanged.
            if (mChatRoom == null)
            {
                return;
            }
            
            long targetId = mChatRoom.ChatRoomData.GetTarget();
            if (targetId <= 0)
            {
                return;
            }
            // The callback replaces the name text with the formatted player name once the cached
            // info is available.
            UIHelper.ShowPlayerBasicCacheInfo(targetId, mGARBEZOTextName, null,null, null,"",true,p =>
            {
                mGARBEZOTextName.text = UIChatHelper.FormatPlayerNameInSocialByUnifyInfo(p);
            });
        }

        private void OnBtnSendClick(string str, ChatMessage? refMsg)
        {
            SocialMeta meta = G.Player.GetMeta<SocialMeta>();
            if (meta.CheckInMute(true))
            {
                return;
            }
            if (string.IsNullOrEmpty(str))
            {
                UIHelper.PopTips("Text_Chat_no_content");
                return;
            }
            // A send is already pending, so this one is dropped.
            if (!string.IsNullOrEmpty(mCacheSendInput))
            {
                return;
            }

            mCacheSendInput = UIHelper.TryGetPosInput(str);
            // Example: for the first message to a player with no room yet, AddPrivateChatRoom
            // builds a room from the current room data, Refresh(dp) switches to it, and then
            // OnConfirmSendMessage sends to the new room's name.
            if (!ChatRoomNameHelper.IsExist(mChatRoom.RoomName))
            {
                var dp = meta.AddPrivateChatRoom(mChatRoom.ChatRoomData, true);
                Refresh(dp);
            }
            OnConfirmSendMessage(refMsg);
        }

        private async UniTask ShareGifToChat(int cfgID)
        {
            if (UIHelper.CheckErrorCode(await UIHelper.ShareGifToChat(this.mChatRoom.RoomName, cfgID, true)))
            {
                mInputPanel.PlayEmojiListTween(false);
            }
        }
        private void OnClickEmojiEvent(int cfgId)
        {
            SocialMeta meta = G.Player.GetMeta<SocialMeta>();
            if (meta.CheckInMute(true))
            {
                return;
            }
            // GIF shares create the room in the same way but do not use the text cache.
            if (!ChatRoomNameHelper.IsExist(mChatRoom.RoomName))
            {
                var dp = meta.AddPrivateChatRoom(mChatRoom.ChatRoomData, true);
                Refresh(dp);
            }

            ShareGifToChat(cfgId).Forget();
        }

        private void OnCreateChatRoomAck(string name)
        {
            // Only this room's name triggers a send, and only if text is still cached.
            if (name == mChatRoom.RoomName)
            {
                OnConfirmSendMessage();
            }
        }

        private void OnChatRoomConnectSuccess(string rooName)
        {
            if (rooName == mChatRoom.RoomName)
            {
                OnConfirmSendMessage();
            }
        }

        private void OnConfirmSendMessage(ChatMessage? refMsg = null)
        {
            if (string.IsNullOrEmpty(mCacheSendInput))
            {
                return;
            }

            // The cache is emptied whether or not the send succeeds, but the input text is cleared
            // only on success.
            if (!ChatRoomNameHelper.SendTextMessage(mChatRoom.RoomName, mCacheSendInput, refMsg))
            {
                this.mCacheSendInput = null;
                return;
            }
            this.mCacheSendInput = null;
            mInputPanel.ClearInputContent();
            mInputPanel.PlayEmojiListTween(false);
        }

        private void OnMutePlayer(long playerId, bool isMute)
        {
            
        }

        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<List<ChatRoomName>>(TEventType.OnChatRoomUpdate, OnOnChatRoomUpdate, this);
            EventMgr.I.RegisterEvent<long, bool>(TEventType.OnMutePlayer, OnMutePlayer, this);
            if (mInputPanel != null)
            {
                mInputPanel.onClickSendEvent = OnBtnSendClick;
                mInputPanel.onClickGifEvent = OnClickEmojiEvent;
            }
        }

        private void OnOnChatRoomUpdate(List<ChatRoomName> list)
        {
            // mChatRoom must be set here. Its name is cast so it can be matched against the
            // updated list.
            var chatRoom = (ChatRoomName)mChatRoom.RoomName;
            if (!list.Contains(chatRoom))
            {
                return;
            }        
            // The package is fetched again from the social manager, and the channel and name are
            // rebuilt from it.
            mChatRoom = G.Player.GetMeta<SocialMeta>().Mgr.GetChatRoomUnit(chatRoom);
            Refresh(mChatRoom);                
        }

        protected override void UnregisterEvent()
        {
            // This drops both event subscriptions before the input callbacks are unwired.
            GameEvent.EventMgr.I.UnregisterEvent(this);
            if (mInputPanel != null)
            {
                mInputPanel.onClickSendEvent = null;
                mInputPanel.onClickGifEvent = null;
            }
        }

        #region UI_UTILITY
        public UIChatPrivateDialoguePanel()
        {
        }

        public UIChatPrivateDialoguePanel(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUIChatMessageChannel = mGo.FindByFullPath("UIChatMessageChannel/UIChatMessageChannel");
            mGARBEZOTextName = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Top/Name");
        }
        #endregion
    }
}
