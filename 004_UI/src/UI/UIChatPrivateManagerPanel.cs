/*
 * Hosts the private-chat area as two child panels that replace each other: a list of custom chat
 * rooms and a dialogue panel for a single room. OnLoad resolves both child GameObjects through
 * OnAutoLoad before wrapping them, and wires the list's click callback to SwitchToPrivateRoom.
 * Show opens the given room, or falls back to the list when passed null. Each switch reports the
 * current room, or null, to the caller's onSwitchChatRoom callback. A mute event closes the open
 * dialogue when the muted player is a member of its room.
 */
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using GameEvent;
using GARBEZO;

namespace UI
{
    public class UIChatPrivateManagerPanel : UIWidget
    {
        /* Fields begin */
        private UIChatPrivatePlayerGroupPanel mPrivatePlayerGroupPanel;
        private UIChatPrivateDialoguePanel mPrivateDialoguePanel;
        
        /// <summary>
        /// Replaced on every Show call; receives the opened room, or null when the view returns to
        /// the list.
        /// </summary>
        public System.Action<ChatRoomDataPackage> onSwitchChatRoom;
        
        private GameObject mGoUIChatPrivatePlayerGroupPanel;
        private GameObject mGoUIChatPrivateDialoguePanel;
        /* Fields end */
        
        /* Methods begin */
        public bool InPrivateRoomPanel { get; private set; } = false;

        public UIChatPrivateManagerPanel(){}

        public UIChatPrivateManagerPanel(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mPrivatePlayerGroupPanel = new UIChatPrivatePlayerGroupPanel(mGoUIChatPrivatePlayerGroupPanel);
            mPrivatePlayerGroupPanel.onClickUnit = SwitchToPrivateRoom;
            mPrivateDialoguePanel = new UIChatPrivateDialoguePanel(mGoUIChatPrivateDialoguePanel);
        }        

        /// <summary>
        /// Forwards the shared input panel to the dialogue, so it needs OnLoad to have created that
        /// panel first.
        /// </summary>
        public void SetInputComp(UIChatInputPanel inputPanel)
        {
            mPrivateDialoguePanel.SetInputComp(inputPanel);
        }

        public void Show(ChatRoomDataPackage chatRoom, System.Action<ChatRoomDataPackage> switchChatRoom)
        {
            base.Show();
            // Stored before switching, so the switch below already reports to the new callback.
            onSwitchChatRoom = switchChatRoom;
            if (chatRoom == null)
            {
                SwitchToGroupPanel();
                return;
            }
            SwitchToPrivateRoom(chatRoom);
        }
        
        protected override void OnHide()
        {
            // 私聊列表
            mPrivatePlayerGroupPanel.Hide();
            // 私聊聊天框
            mPrivateDialoguePanel.Hide();
        }

        void SwitchToPrivateRoom(ChatRoomDataPackage room)
        {
            // The callback fires before the panels swap and before the flag changes.
            onSwitchChatRoom?.Invoke(room);
            mPrivatePlayerGroupPanel.Hide();
            mPrivateDialoguePanel.Show();
            mPrivateDialoguePanel.Refresh(room);
            InPrivateRoomPanel = true;
        }

        public void SwitchToGroupPanel()
        {
            onSwitchChatRoom?.Invoke(null);
            InPrivateRoomPanel = false;
            mPrivateDialoguePanel.Hide();
            mPrivatePlayerGroupPanel.Show();
        }

        void OnMutePlayer(long playerId, bool isMute)
        {
            if (!InPrivateRoomPanel)
            {
                return;
            }
            
            // 被屏蔽的玩家是否在该私聊框中
            if (mPrivateDialoguePanel.ChatRoom.ChatRoomData.members.Contains(playerId))
            {
                SwitchToGroupPanel();
            }
        }


        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Mute events are handled only between RegisterEvent and UnregisterEvent;
            // UnregisterEvent removes every handler registered with this owner at once.
            GameEvent.EventMgr.I.RegisterEvent<long, bool>(TEventType.OnMutePlayer, OnMutePlayer, this);
        }

        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnAutoLoad()
        {
            mGoUIChatPrivatePlayerGroupPanel = mGo.FindByFullPath("UIChatPrivatePlayerGroupPanel");
            mGoUIChatPrivateDialoguePanel = mGo.FindByFullPath("UIChatPrivateDialoguePanel");
        }

        /* Methods end */
    }
}
