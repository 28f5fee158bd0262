using System.Collections.Generic;
using GameEvent;
using GARBEZO;
using Logic;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Message list of one chat room, as the group and private chat panels show it: one
    /// UIChatMessageUnit row per message of the room, oldest first, redrawn when the room gets
    /// messages. A tap on a row selects it (its reply buttons), the reply button hands the message
    /// to the input panel, a long press opens the copy/report pop-up. Written from its callers and
    /// the chat classes beside it.
    /// </summary>
    public class UIChatMessageChannel : UIWidget
    {
        #region AUTO_LOAD
        private GameObject mGoNoMessage;
        private GameObject mGoUIChatMessageOperateUnit;
        private ScrollRect mScrollRect;
        private ChildGroupController mControllerContent;
        #endregion

        private UIChatInputPanel mInputPanel;
        private UIChatMessageOperateUnit mOperateUnit;
        private ChatRoomDataPackage mChatRoom;
        private List<ChatMessagePackage> mMessages = new List<ChatMessagePackage>();
        private UIChatMessageUnit mSelectedUnit;

        protected override void OnLoad()
        {
            OnAutoLoad();
            mControllerContent.AddRefreshBarEvent<UIChatMessageUnit>(OnItemByIndex);
            mOperateUnit = new UIChatMessageOperateUnit(mGoUIChatMessageOperateUnit);
        }

        public void SetInputComp(UIChatInputPanel inputPanel)
        {
            mInputPanel = inputPanel;
        }

        /// <summary>
        /// Shows the messages of chatRoom; null clears the list. A reply picked in the previous
        /// room is dropped.
        /// </summary>
        public void ResetData(ChatRoomDataPackage chatRoom)
        {
            mChatRoom = chatRoom;
            mInputPanel?.SetReplyContent(null);
            if (chatRoom != null && !IsActive)
            {
                Show();
            }
            RefreshMessages(true);
        }

        protected override void OnHide()
        {
            mOperateUnit.Hide();
            SelectUnit(null);
        }

        /// <summary>
        /// The shown room's messages count as read: its unread count (the room's red point) is
        /// cleared.
        /// </summary>
        private void RefreshMessages(bool scrollToLast)
        {
            SelectUnit(null);
            mOperateUnit.Hide();
            mMessages.Clear();
            if (mChatRoom != null)
            {
                mChatRoom.GetRecord(ref mMessages);
                if (mChatRoom.UnreadCount > 0)
                {
                    mChatRoom.UnreadCount = 0;
                    EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.PrivateChat);
                }
            }

            mGoNoMessage.SetActive(mMessages.Count == 0);
            mControllerContent.RefreshChildCount(mMessages.Count);
            if (scrollToLast)
            {
                mScrollRect.verticalNormalizedPosition = 0;
            }
        }

        private void OnItemByIndex(int index, UIChatMessageUnit unit)
        {
            if (index < 0 || index >= mMessages.Count)
            {
                return;
            }

            unit.loopIndex = index;
            unit.onClickUnit = OnClickUnit;
            unit.onClickReplayBtnEvent = OnClickReplyBtn;
            unit.onLongPressContentEvent = OnLongPressContent;
            unit.Refresh(mMessages[index]);
            unit.SetSelected(unit == mSelectedUnit);
        }

        private void SelectUnit(UIChatMessageUnit unit)
        {
            mSelectedUnit?.SetSelected(false);
            mSelectedUnit = unit;
            mSelectedUnit?.SetSelected(true);
        }

        /// <summary>
        /// A tap the row's content did not handle toggles the row's selection.
        /// </summary>
        private void OnClickUnit(UIChatMessageUnit unit, bool handled)
        {
            if (handled)
            {
                return;
            }
            SelectUnit(unit == mSelectedUnit ? null : unit);
        }

        private void OnClickReplyBtn(UIChatMessageUnit unit)
        {
            mInputPanel?.SetReplyContent(unit.message);
            SelectUnit(null);
        }

        private void OnLongPressContent(UIChatMessageUnit unit)
        {
            mOperateUnit.Show();
            mOperateUnit.Refresh(unit);
        }

        private bool IsShownRoom(string roomName)
        {
            return mChatRoom != null && mChatRoom.RoomName == roomName;
        }

        private void OnReceiveMessage(string roomName, ChatMessagePackage message)
        {
            if (IsShownRoom(roomName))
            {
                RefreshMessages(true);
            }
        }

        private void OnReceiveChatHistoryMsg(string roomName)
        {
            if (IsShownRoom(roomName))
            {
                RefreshMessages(false);
            }
        }

        private void OnChatRoomUpdate(List<ChatRoomName> rooms)
        {
            if (mChatRoom != null && rooms != null && rooms.Contains(mChatRoom.RoomName))
            {
                RefreshMessages(false);
            }
        }

        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<List<ChatRoomName>>(TEventType.OnChatRoomUpdate, OnChatRoomUpdate, this);
            EventMgr.I.RegisterEvent<string, ChatMessagePackage>(TEventType.OnChatReceiveNewMsg, OnReceiveMessage, this);
            EventMgr.I.RegisterEvent<string>(TEventType.OnChatReceiveHistoryMsg, OnReceiveChatHistoryMsg, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        #region UI_UTILITY
        public UIChatMessageChannel()
        {
        }

        public UIChatMessageChannel(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoNoMessage = mGo.FindByFullPath("NoMessage");
            mGoUIChatMessageOperateUnit = mGo.FindByFullPath("UIChatMessageOperateUnit");
            mScrollRect = mGo.GetComponent<ScrollRect>();
            mControllerContent = mGo.GetComponent<ChildGroupController>("viewport/content");
        }
        #endregion
    }
}
