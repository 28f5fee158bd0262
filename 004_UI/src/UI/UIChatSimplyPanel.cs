/*
 * Shows recent chat from one room at a time in a compact strip, using an embedded
 * UIChatSimplyUnit. Tab icons mark the current room, a horizontal drag steps between rooms, and a
 * click opens the full chat panel. Data.chatRoomType is the shared state: every switch path (drag,
 * full-panel close, new message, room update, union exit) writes it and then calls
 * RefreshShowRoom. That call pushes the room to the unit and redraws the tab markers.
 * showChatRoomType is the ordered room list, rebuilt in OnShown, and both the tab indices and the
 * drag stepping index into it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using GARBEZO.UI;
using GARBEZO;
using Framework;
using GameEvent;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Red;
using GameCommon.Const;
using TMPro;
using Logic;



namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Chat/UIChatSimplyPanel.prefab")]
    public class UIChatSimplyPanel : UIPart<UIChatSimplyPanelData>
    {
        protected override void OnLoad()
        {
            OnAutoLoad();

            // The message unit is created once here and reused across show and hide. It is
            // destroyed only in OnDestroyed.
            mSimplyPanel = new UIChatSimplyUnit(mGoScrollRect);
            // Passing false sets the unit's mShowTime, so formatted messages in this strip are
            // built without time display.
            mSimplyPanel.SetInfo(false);

            //Red/TargetUI记得在common-redpoint-detail表填写
            mGoRoot.AddRedPoint(RedPointType.Chat, RedPointMode.Point, true);

            //tab刷新
            mChildGroupControllerBg.AddRefreshBarEvent<UIChatSimplyTabUnit>(OnRefreshTabBar);
            //按住聊天内容拖动
            UIHelper.AddListener(GARBEZO.EventTriggerType.BeginDrag, mBtnChatContent, OnBtnChatContentBenginDrag, false);
            // The same object that OnAutoLoad made clickable also gets begin and end drag
            // listeners, so OnAutoLoad must run before these calls.
            UIHelper.AddListener(GARBEZO.EventTriggerType.EndDrag, mBtnChatContent, OnBtnChatContentEndDrag, false);
        }

        /// <summary>
        /// Screen x of the pointer when a drag starts, compared with the x at drag end.
        /// </summary>
        private float mousePositionX;
        private UIChatSimplyUnit mSimplyPanel;

        /// <summary>
        /// Room types are kept as strings, compared against ChatRoomType.ToString() and cast back.
        /// Their order sets both tab order and drag order. OnShown replaces this initial content.
        /// </summary>
        private List<string> showChatRoomType = new List<string>
        {
            ChatRoomType.CrossServerRoom, ChatRoomType.ServerRoom, ChatRoomType.UnionRoom, ChatRoomType.CustomRoom
        };

        private void OnRefreshTabBar(int index, UIChatSimplyTabUnit unit)
        {
            // A tab is drawn lit when the room at its index equals the current room, and gray
            // otherwise.
            unit.Refresh((ChatRoomType)showChatRoomType[index] == Data.chatRoomType);
        }

        protected override bool ShowCheck(UIChatSimplyPanelData data)
        {
            // The panel refuses to show when there is no player or chat is still locked.
            FunctionUnlockMeta m = G.Player?.GetMeta<FunctionUnlockMeta>();
            if (m == null)
                return false;
            return m.IsUnlock(FunctionType.Chat);
        }

        protected override void OnShown()
        {
            base.OnShown();

            showChatRoomType.Clear();
            // The cross-server room is offered only when at least one cross-server room name
            // exists. Without it the list has three entries and every tab index shifts down by
            // one.
            if (ChatRoomName.SelfCrossServer.Count > 0)
                showChatRoomType.Add(ChatRoomType.CrossServerRoom);
            showChatRoomType.Add(ChatRoomType.ServerRoom);
            showChatRoomType.Add(ChatRoomType.UnionRoom);
            showChatRoomType.Add(ChatRoomType.CustomRoom);
            // Fallback order: keep the room the caller set, else the last saved tab, else the
            // server room.
            if (!Data.chatRoomType.IsValid())
            {
                Data.chatRoomType = (ChatRoomType) PanelTabRecord.TabIndex.ChatType;
                if (!Data.chatRoomType.IsValid())
                    Data.chatRoomType = ChatRoomType.ServerRoom;
            }

            mSimplyPanel.Show();
            RefreshShowRoom();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mSimplyPanel.Hide();
        }

        protected override void OnDestroyed()
        {
            base.OnDestroyed();
            mSimplyPanel?.Destroy();
        }

        private void RefreshTabList()
        {
            // Tab count follows the list length, so the cross-server tab exists only when that
            // room is listed.
            mChildGroupControllerBg.RefreshChildCount(showChatRoomType.Count);
        }

        private void RefreshShowRoom()
        {
            mSimplyPanel.ResetChatData(Data.chatRoomType);
            UpdateRoomTypeTips();
        }

        private void UpdateRoomTypeTips()
        {
            // Each tip object follows its own predicate on the current room. RefreshTabList then
            // redraws the tab icons through OnRefreshTabBar.
            mGoTabGuild.SetActive(Data.chatRoomType.IsUnionRoom());
            mGoTabWorld.SetActive(Data.chatRoomType.IsServerRoom());
            mGoTabPrivate.SetActive(Data.chatRoomType.IsPrivateChat());
            mGoTabCrossServer.SetActive(Data.chatRoomType.IsCrossServerRoom());
            RefreshTabList();
        }

        private void ShowPreRoom()
        {
            // IndexOf returns -1 when the current room is not in the list.
            int currIndex = showChatRoomType.IndexOf(Data.chatRoomType.ToString());
            // There is no wrap-around at the first entry. With [CrossServer, Server, Union,
            // Custom] and Server current (index 1), the strip moves to CrossServer and saves it as
            // the remembered tab.
            if (currIndex <= 0)
                return;
            Data.chatRoomType = (ChatRoomType) showChatRoomType[currIndex - 1];
            PanelTabRecord.TabIndex.ChatType = Data.chatRoomType;
            RefreshShowRoom();
        }

        private void ShowNextRoom()
        {
            int currIndex = showChatRoomType.IndexOf(Data.chatRoomType.ToString());
            // This stops at the last entry. With four rooms and Custom at index 3, 3 >= 4 - 1, so
            // nothing changes.
            if (currIndex < 0 || currIndex >= showChatRoomType.Count - 1)
                return;
            Data.chatRoomType = (ChatRoomType) showChatRoomType[currIndex + 1];
            PanelTabRecord.TabIndex.ChatType = Data.chatRoomType;
            RefreshShowRoom();
        }

        #region UI触发回调函数

        void OnBtnChatContentTrigger(GameObject go, PointerEventData data)
        {
            // Opens the full chat panel on the current room's function type. When that panel
            // closes, OnCloseChatPanel receives the function type it ended on.
            WndMgr.Show<UIChatPanel>(new UIChatData
            {
                currChatTab = mSimplyPanel.ShowRoomType.GetFunctionType(),
                closeEvent = OnCloseChatPanel
            });
        }

        void OnBtnChatContentBenginDrag(GameObject go, PointerEventData data)
        {
            mousePositionX = Input.mousePosition.x;
        }

        void OnBtnChatContentEndDrag(GameObject go, PointerEventData data)
        {
            float CurrentX = Input.mousePosition.x;
            // Drag distance is measured over 2 pixels either way. For example, a drag from x 100
            // to x 150 gives +50 and ShowPreRoom, while -50 gives ShowNextRoom. Any movement
            // within ±2 changes nothing.
            if (CurrentX - mousePositionX > 2)
            {
                ShowPreRoom();
            }
            else if (CurrentX - mousePositionX < -2)
            {
                ShowNextRoom();
            }
        }

        void OnCloseChatPanel(FunctionType functionType)
        {
            // The strip follows the full panel's final tab, and saves it, only when showSwitch is
            // set.
            if (Data.showSwitch)
            {
                Data.chatRoomType = functionType.GetRoomIDByFunctionType();
                PanelTabRecord.TabIndex.ChatType = Data.chatRoomType;
                RefreshShowRoom();
            }
        }

        #endregion

        #region 事件

        private void OnReceiveMessage(string channelID, ChatMessagePackage message)
        {
            if (Data.showSwitch)
            {
                // With showSwitch set, a message arriving in any valid room makes the strip jump
                // there. Unlike a drag, this jump is not saved to PanelTabRecord.
                ChatRoomType room = ((ChatRoomName) channelID).GetRoomType();
                if (room.IsValid())
                {
                    Data.chatRoomType = room;
                    RefreshShowRoom();
                }
            }
        }

        void OnChatRoomUpdate(List<ChatRoomName> rooms)
        {
            if (rooms != null && rooms.Count > 0)
            {
                // Only the first updated room is checked: if it is a private chat, the strip
                // switches to CustomRoom. The refresh runs either way.
                if (ChatRoomNameHelper.IsPrivateChat(rooms[0]))
                    Data.chatRoomType = ChatRoomType.CustomRoom;
            }

            RefreshShowRoom();
        }

        void OnReceiveChatHistoryMsg(string channelID)
        {
            RefreshShowRoom();
        }

        void OnAllianceExitSuccess()
        {
            // Ignored while the panel is inactive, so the stored room stays as it was.
            if (!IsActive)
                return;

            // Leaving the union while its room is shown falls back to the server room, but only
            // when showSwitch is set.
            if (Data.chatRoomType == ChatRoomType.UnionRoom && Data.showSwitch)
            {
                Data.chatRoomType = ChatRoomType.ServerRoom;
            }

            RefreshShowRoom();
        }

        protected override void RegisterEvent()
        {
            // Each handler is registered with this panel as owner, so the single
            // UnregisterEvent(this) removes all four.
            EventMgr.I.RegisterEvent<List<ChatRoomName>>(TEventType.OnChatRoomUpdate, OnChatRoomUpdate, this);
            EventMgr.I.RegisterEvent<string, ChatMessagePackage>(TEventType.OnChatReceiveNewMsg, OnReceiveMessage,
                this);
            EventMgr.I.RegisterEvent<string>(TEventType.OnChatReceiveHistoryMsg, OnReceiveChatHistoryMsg, this);
            EventMgr.I.RegisterEvent(TEventType.OnExitUnion, OnAllianceExitSuccess, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        #region UI创建自动生成

        protected GameObject mGoScrollRect;
        protected GameObject mGoRoot;
        protected GameObject mGoTabWorld;
        protected GameObject mGoTabGuild;
        protected GameObject mGoTabPrivate;
        protected GameObject mGoTabCrossServer;
        protected GameObject mUIChatSimplyTabUnit;
        protected ChildGroupController mChildGroupControllerBg;
        protected GameObject mBtnChatContent;

        private void OnAutoLoad()
        {
            mGoScrollRect = GameObject.FindByFullPath("Root/BG/UIChatSimplyUnit");
            mGoRoot = GameObject.FindByFullPath("Root");
            mGoTabWorld = GameObject.FindByFullPath("Root/Tab/TabWorld");
            mGoTabGuild = GameObject.FindByFullPath("Root/Tab/TabGuild");
            mGoTabPrivate = GameObject.FindByFullPath("Root/Tab/TabPrivate");
            mGoTabCrossServer = GameObject.FindByFullPath("Root/Tab/TabCrossServer");
            mUIChatSimplyTabUnit = GameObject.FindByFullPath("Root/Tab/bg/1");
            mChildGroupControllerBg = GameObject.GetComponent<ChildGroupController>("Root/Tab/bg");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/BG", OnBtnChatContentTrigger,
                     out mBtnChatContent);
        }

        [UINodeDescribe(typeof(UIChatSimplyPanel), "Root/Tab/bg/1")]
        class UIChatSimplyTabUnit : UIWidget
        {
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public UIChatSimplyTabUnit()
            {
            }

            public UIChatSimplyTabUnit(GameObject go)
            {
                GameObject = go;
            }

            /// <summary>
            /// Exactly one of the gray and lit icons is active for a tab.
            /// </summary>
            public void Refresh(bool selected)
            {
                mGoIconGray.SetActive(!selected);
                mGoIconOn.SetActive(selected);
            }

            private GameObject mGoIconGray;
            public GameObject GoIconGray { get { return mGoIconGray; } }

            private GameObject mGoIconOn;
            public GameObject GoIconOn { get { return mGoIconOn; } }

            private void OnAutoLoad()
            {
                mGoIconGray = mGo.FindByFullPath("icon_gray");
                mGoIconOn = mGo.FindByFullPath("Icon_on");
            }
        }

        #endregion
    }
}
