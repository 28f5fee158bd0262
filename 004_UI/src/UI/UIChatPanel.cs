/*
 * Runs the chat window. A left tab strip is rebuilt from the player's cross-server rooms plus the
 * world, alliance and private tabs. The middle area holds a normal-room panel, a private-chat
 * panel and one input panel that both of them receive. OnLoad wires the tab callbacks and builds
 * the sub-panels. OnShown rebuilds TypeList and switches to the requested tab, and the click
 * handler then picks the room and shows the matching panel. TypeList maps each tab index to a
 * function type, so every index-based callback needs it to match the controller's child count.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.UI;
using TGS;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// UIChatData carries the tab to open, an optional chat room package and a close callback,
    /// which is invoked with the last clicked tab. IReshowWithCopyData lets the window system
    /// reopen the window with a copy of that state.
    /// </summary>
    [UIDescribe("Assets/Res/UI/Prefab/Chat/UIChatPanel.prefab", "Window", UILabel.UIChatPanel)]
    public class UIChatPanel : UIBase<UIChatData>, IReshowWithCopyData
    {
        /// <summary>
        /// Function type for each tab index. RefreshTab fills it with one CrossServerChat entry per
        /// cross-server room, then Chat, AllianceChat and PrivateChat. For example, two
        /// cross-server rooms give [Cross, Cross, Chat, AllianceChat, PrivateChat], and tab index 1
        /// maps to SelfCrossServer[1].
        /// </summary>
        private readonly List<FunctionType> TypeList = new List<FunctionType>();

        /// <summary>
        /// One input panel, handed to both manager panels through SetInputComp in OnLoad.
        /// </summary>
        private UIChatInputPanel mInputPanel;

        private UIChatNormalManagerPanel mNormalManagerPanel;

        private UIChatPrivateManagerPanel mPrivateManagerPanel;

        /// <summary>
        /// Kept apart from CurrentType so that OnChatRoomUpdate can restore this tab after the list
        /// is rebuilt, and so that close callbacks can report it.
        /// </summary>
        private FunctionType mLastClickType = FunctionType.None;

        protected GameObject mGoUIChatInputPanel;
        protected GameObject mGoUIChatNormalManagerPanel;
        protected GameObject mGoUIChatPrivateManagerPanel;
        protected GameObject mGoClose;
        protected GameObject mGoUIChatPanelTab;
        protected GARBEZOText mGARBEZOTextTitle;
        protected TabGroupController mTabGroupControllerTabs;
        protected GameObject mBtnJoinAllicenBtn;
        protected GameObject mBtnMessageTips;
        protected GameObject mBtnBtnClose;
        protected GameObject mOnClickHideEmojiPaenl;
        protected GameObject mBtnSetting;
        protected GameObject mBtnBtnInviteVisit;

        #region ReShow with copy data

        /// <summary>
        /// Copies only the tab and the chat room into a new UIChatData, so the close callback is
        /// not carried over. With no bound data the output is null and the result is false.
        /// </summary>
        bool IReshowWithCopyData.TryGetReshowData(out UIData copyData)
        {
            if (Data == null)
            {
                copyData = null;
                return false;
            }

            copyData = new UIChatData()
            {
                currChatTab = Data.currChatTab,
                chatRoom = Data.chatRoom,
            };
            return true;
        }

        #endregion

        /// <summary>
        /// Maps the controller's active index through TypeList. Returns None when the controller is
        /// not loaded or when no tab is active (index -1).
        /// </summary>
        private FunctionType CurrentType
        {
            get
            {
                if (mTabGroupControllerTabs == null)
                {
                    return FunctionType.None;
                }
                int activeIndex = mTabGroupControllerTabs.ActivaIndexGet();
                if (activeIndex == -1)
                {
                    return FunctionType.None;
                }
                return TypeList[activeIndex];
            }
        }
        
        public override bool IsInputDataRequired { get; } = false;

        private ChatRoomDataPackage mChatRoom = null; // 再次show时，初始化页面

        /// <summary>
        /// Room the invite-visit button targets. It is reset to Empty on hide and set by the tab
        /// handlers or by the private panel callback.
        /// </summary>
        private ChatRoomName mCurrentChatRoom;

        /// <summary>
        /// Widget bound to each tab button. Its three texts sit under the two icon states and the
        /// grey state.
        /// </summary>
        [UINodeDescribe(typeof(UIChatPanel), path: "animation/left/garbezo_tab_group/tabs/UIChatPanelTab")]
        private class UIChatPanelTab : UIWidget
        {
            private GameObject mGoRed;
            private GARBEZOText mGARBEZOTextText2;
            private GARBEZOText mGARBEZOTextText1;
            private GARBEZOText mGARBEZOTextText3;

            public UIChatPanelTab()
            {
            }

            public UIChatPanelTab(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoRed => mGoRed;

            public GARBEZOText GARBEZOTextText2 => mGARBEZOTextText2;

            public GARBEZOText GARBEZOTextText1 => mGARBEZOTextText1;

            public GARBEZOText GARBEZOTextText3 => mGARBEZOTextText3;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            
            /// <summary>
            /// Writes the same string into all three texts, so the label matches whichever state is
            /// visible.
            /// </summary>
            public void RefreshTabName(string name)
            {
                mGARBEZOTextText1.text = name;
                mGARBEZOTextText2.text = name;
                mGARBEZOTextText3.text = name;
            }

            /// <summary>
            /// The red point goes on the Red child found in OnAutoLoad.
            /// </summary>
            public void AddRedPoint(RedPointType redPointType)
            {
                RedPointComponentHelper.AddRedPoint(mGoRed, redPointType);
            }

            private void OnAutoLoad()
            {
                mGoRed = mGo.FindByFullPath("Red");
                mGARBEZOTextText2 = mGo.GetComponent<GARBEZOText>("sp_icon2/Text");
                mGARBEZOTextText1 = mGo.GetComponent<GARBEZOText>("sp_icon1/Text");
                mGARBEZOTextText3 = mGo.GetComponent<GARBEZOText>("Grey/Text");
            }
        }

        /// <summary>
        /// OnAutoLoad must run first so that the controller and GameObjects exist. Both manager
        /// panels get the input panel before any tab can be shown. The two check callbacks decide
        /// the Hide and Gray styles per tab index, and the input panel starts hidden.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mTabGroupControllerTabs.SetTempTabIndex(0);
            mTabGroupControllerTabs.AddRefreshBarEvent<UIChatPanelTab>(OnRefreshTab);
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
            mTabGroupControllerTabs.AddStyleEvent(ButtonStyle.Hide, OnCheckTabCrossServer, false);
            mTabGroupControllerTabs.AddStyleEvent(ButtonStyle.Gray, OnCheckTab, false);
            mTabGroupControllerTabs.AddAnyButtonCancelEvent(OnCancelTab);
            mInputPanel = new UIChatInputPanel(mGoUIChatInputPanel);
            mGoUIChatInputPanel.SetActive(false);
            mPrivateManagerPanel = new UIChatPrivateManagerPanel(mGoUIChatPrivateManagerPanel);
            mPrivateManagerPanel.SetInputComp(mInputPanel);
            mNormalManagerPanel = new UIChatNormalManagerPanel(mGoUIChatNormalManagerPanel);
            mNormalManagerPanel.SetInputComp(mInputPanel);
        }

        private void OnAutoLoad()
        {
            mGoUIChatInputPanel = GameObject.FindByFullPath("animation/middle/UIChatInputPanel");
            mGoUIChatNormalManagerPanel = GameObject.FindByFullPath("animation/middle/UIChatNormalManagerPanel");
            mGoUIChatPrivateManagerPanel = GameObject.FindByFullPath("animation/middle/UIChatPrivateManagerPanel");
            mGoClose = GameObject.FindByFullPath("animation/Top/MessageTips/Close");
            mGoUIChatPanelTab = GameObject.FindByFullPath("animation/left/garbezo_tab_group/tabs/UIChatPanelTab");
            mGARBEZOTextTitle = GameObject.GetComponent<GARBEZOText>("animation/Top/Title");
            mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("animation/left/garbezo_tab_group/tabs");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "animation/middle/JoinAllicenBtn", OnBtnJoinAllicenBtnTrigger, out mBtnJoinAllicenBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "animation/Top/MessageTips", OnBtnMessageTipsTrigger, out mBtnMessageTips);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "animation/di/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "animation/middle/bg3", OnOnClickHideEmojiPaenlTrigger, out mOnClickHideEmojiPaenl);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "animation/Bg/Top/btn_Setting", OnBtnSettingTrigger, out mBtnSetting);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "animation/di/Btn_InviteVisit", OnBtnBtnInviteVisitTrigger, out mBtnBtnInviteVisit);
        }

        
        /// <summary>
        /// Ignores indices outside TypeList. Picks a text key by function type, with "Error" for
        /// any other type. The private tab gets the private-chat red point and every other tab gets
        /// the chat red point.
        /// </summary>
        private void OnRefreshTab(int index, UIChatPanelTab unit)
        {
            if (index < 0 || index >= TypeList.Count)
            {
                return;
            }
            FunctionType type = TypeList[index];
            string txtname;
            switch (type)
            {
                case FunctionType.CrossServerChat:
                    txtname = "Text_Chat_channel_world";
                    break;
                case FunctionType.Chat:
                    txtname = "Text_Chat_channel_ocean";
                    break;
                case FunctionType.AllianceChat:
                    txtname = "Text_union_alliance_name";
                    break;
                case FunctionType.PrivateChat:
                    txtname = "Text_Chat_channel_private";
                    break;
                default:
                    txtname = "Error";
                    break;
            }
            
            unit.RefreshTabName(txtname);
            unit.AddRedPoint(type == FunctionType.PrivateChat ? RedPointType.PrivateChat : RedPointType.Chat);
        }

        /// <summary>
        /// Tabs are rebuilt before the switch because TrySwitchTab looks up the requested type in
        /// TypeList; a type not in the list leaves the tab unchanged. Afterwards the rename window
        /// opens with a tip when renaming is free and the rename tip flag is not set.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            FunctionType currChatTab = Data.currChatTab;
            RefreshTab();
            TrySwitchTab(currChatTab, Data.chatRoom);
            if (!PanelTabRecord.TabIndex.RenameTip && G.Player.GetMeta<BasicMeta>().ChangeNameIsFree())
            {
                WndMgr.Show<UIPlayerChangeName>(new UIPlayerChangeNameData() { showTips = true });
            }
        }

        /// <summary>
        /// Forgets the selected room and hides both manager panels. mChatRoom is not touched here.
        /// </summary>
        protected override void OnHidden()
        {
            ClearChatRoom();
            mPrivateManagerPanel.Hide();
            mNormalManagerPanel.Hide();
        }

        #region Refresh Panel

        /// <summary>
        /// Ends with Chat, AllianceChat and PrivateChat after zero or more CrossServerChat entries.
        /// It then resizes the controller to the new count and reapplies button visibility.
        /// </summary>
        private void RefreshTab()
        {
            TypeList.Clear();
            if (ChatRoomName.SelfCrossServer.Count > 0)
            {
                for (int i = 0; i < ChatRoomName.SelfCrossServer.Count; i++)
                {
                    TypeList.Add(FunctionType.CrossServerChat);
                }
            }

            TypeList.Add(FunctionType.Chat);
            TypeList.Add(FunctionType.AllianceChat);
            TypeList.Add(FunctionType.PrivateChat);
            
            mTabGroupControllerTabs.RefreshChildCount(TypeList.Count);
            mTabGroupControllerTabs.RefreshButtonVisible();
        }

        private void ClearChatRoom()
        {
            mCurrentChatRoom = ChatRoomName.Empty;
        }

        /// <summary>
        /// Callback passed to the private panel. A null package clears the room. The invite button
        /// shows only when Like is unlocked and a room is selected.
        /// </summary>
        private void SelectPrivateChatRoom(ChatRoomDataPackage chatRoomDataPackage)
        {
            mCurrentChatRoom = chatRoomDataPackage?.RoomName ?? ChatRoomName.Empty;
            mBtnBtnInviteVisit.SetActive(UIHelper.IsUnlock(FunctionType.Like) && mCurrentChatRoom != ChatRoomName.Empty);
        }
        private void SelectChatRoom(ChatRoomName chatRoom)
        {
            mCurrentChatRoom = chatRoom;
        }

        private void ShowJoinAllianceBtn(bool isShow)
        {
            mBtnJoinAllicenBtn.SetActive(isShow);
        }

        /// <summary>
        /// Hides the invite button when Like is locked, on the private tab, or on the alliance tab
        /// without an alliance. Otherwise it shows the button, including on the world and
        /// cross-server tabs.
        /// </summary>
        private void CheckShowInviteVisitBtn()
        {
            if (!UIHelper.IsUnlock(FunctionType.Like))
            {
                mBtnBtnInviteVisit.SetActive(false);
                return;
            }

            if (Data.currChatTab == FunctionType.PrivateChat)
            {
                mBtnBtnInviteVisit.SetActive(false);
                return;
            }

            if (Data.currChatTab == FunctionType.AllianceChat && !G.Player.GetMeta<UnionMeta>().HaveUnion)
            {
                mBtnBtnInviteVisit.SetActive(false);
                return;
            }

            mBtnBtnInviteVisit.SetActive(true);
        }

        private void ShowInviteVisitBtn()
        {
            mBtnBtnInviteVisit.SetActive(true);
        }

        #endregion

        #region Events

        /// <summary>
        /// Translates the index through TypeList and also passes it on. Cross-server tabs use it as
        /// SelfCrossServer[index], which works because those entries come first in TypeList.
        /// </summary>
        private void OnClickTab(int index)
        {
            OnClickTab(TypeList[index], index);
        }

        /// <summary>
        /// Sets Data.currChatTab before CheckShowInviteVisitBtn because that method reads it.
        /// mChatRoom is handed to the private panel here and cleared at the end, so a room passed
        /// to TrySwitchTab applies to one click only.
        /// </summary>
        private void OnClickTab(FunctionType typ, int index)
        {
            mLastClickType = typ;
            Data.currChatTab = typ;
            CheckShowInviteVisitBtn();
            switch (typ)
            {
                case FunctionType.PrivateChat:
                    mPrivateManagerPanel.Show(mChatRoom, SelectPrivateChatRoom);
                    break;
                case FunctionType.Chat:
                    SelectChatRoom(ChatRoomName.SelfWorld);
                    mNormalManagerPanel.Show(ChatRoomName.SelfWorld);
                    break;
                case FunctionType.AllianceChat:
                    if (G.Player.GetMeta<UnionMeta>().HaveUnion)
                    {
                        ShowJoinAllianceBtn(false);
                        SelectChatRoom(ChatRoomName.SelfUnion);
                        mNormalManagerPanel.Show(ChatRoomName.SelfUnion);
                    }
                    else
                    {
                        // Clearing the room makes the invite handler return early. The join button
                        // takes the place of the message panel.
                        SelectChatRoom(ChatRoomName.Empty);
                        ShowJoinAllianceBtn(true);
                        mNormalManagerPanel.Hide();
                    }

                    break;
                case FunctionType.CrossServerChat:
                    // Relies on cross-server tabs occupying the first SelfCrossServer.Count
                    // positions of TypeList.
                    SelectChatRoom(ChatRoomName.SelfCrossServer[index]);
                    mNormalManagerPanel.Show(ChatRoomName.SelfCrossServer[index]);
                    break;
            }
            
            RefreshMessageTips();
            mChatRoom = null;
        }

        /// <summary>
        /// True for every tab that is not cross-server. Cross-server tabs pass only while at least
        /// one cross-server room exists.
        /// </summary>
        private bool OnCheckTabCrossServer(int index, bool tips)
        {
            return TypeList[index] != FunctionType.CrossServerChat || ChatRoomName.SelfCrossServer.Count > 0;
        }

        /// <summary>
        /// Only the alliance tab is checked against the unlock meta, and the tips flag is forwarded
        /// to that check.
        /// </summary>
        private bool OnCheckTab(int index, bool tips)
        {
            return TypeList[index] != FunctionType.AllianceChat ||
                   G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.AllianceChat, tips);
        }

        /// <summary>
        /// Deselecting a tab hides the join button, the input panel and both manager panels.
        /// </summary>
        private void OnCancelTab(int index)
        {
            ShowJoinAllianceBtn(false);
            mInputPanel.Hide();
            mNormalManagerPanel.Hide();
            mPrivateManagerPanel.Hide();
        }


        /// <summary>
        /// Sets the title from the unlock config of the current type when one exists. The
        /// message-tips button and its close object are shown only when the type maps to a valid
        /// room type whose room is found. Otherwise the button is hidden.
        /// </summary>
        private void RefreshMessageTips()
        {
            ChatRoomType roomType = ChatRoomTypeHelper.GetRoomIDByFunctionType(CurrentType);
            CFunctionUnlockCfg cFunctionUnlockCfg = CFunctionUnlock.I((int)CurrentType);
            if (cFunctionUnlockCfg != null)
            {
                mGARBEZOTextTitle.text = cFunctionUnlockCfg.ShowName;
            }
            if (!roomType.IsValid())
            {
                mBtnMessageTips.SetActive(false);
                return;
            }
            if (ChatRoomTypeHelper.GetRoom(roomType) == null)
            {
                mBtnMessageTips.SetActive(false);
                return;
            }
            mBtnMessageTips.SetActive(true);
            mGoClose.SetActive(true);
        }

        #endregion
        
        
        /// <summary>
        /// The package is stored before the switch because OnClickTab reads mChatRoom when it shows
        /// the private panel and then clears it.
        /// </summary>
        private void TrySwitchTab(FunctionType functionType,ChatRoomDataPackage room = null)
        {
            mChatRoom = room;
            int index = TypeList.IndexOf(functionType);
            if (index >= 0)
            {
                mTabGroupControllerTabs.SwitchTab(index, true);
            }
        }

        /// <summary>
        /// Reports the last clicked tab through the close callback, closes this window, then opens
        /// the alliance list.
        /// </summary>
        private void OnBtnJoinAllicenBtnTrigger(GameObject go, PointerEventData data)
        {
            Data.closeEvent?.Invoke(mLastClickType);
            CloseSelf();
            WndMgr.Show<UIAllianceList>();
        }

        private void OnOnClickHideEmojiPaenlTrigger(GameObject go, PointerEventData data)
        {
            mInputPanel.PlayEmojiListTween(false);
        }

        private void OnBtnMessageTipsTrigger(GameObject go, PointerEventData data)
        {
        }

        /// <summary>
        /// On the private tab, while the private panel is inside a room, this button steps back to
        /// the group list instead of closing the window.
        /// </summary>
        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            if (CurrentType == FunctionType.PrivateChat && mPrivateManagerPanel.InPrivateRoomPanel)
            {
                mPrivateManagerPanel.SwitchToGroupPanel();
                return;
            }
            Data.closeEvent?.Invoke(mLastClickType);
            CloseSelf();
        }

        private void OnBtnSettingTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UISettingChat>();
        }

        /// <summary>
        /// Returns without a prompt when no room is selected, or on the alliance tab without an
        /// alliance. The room and player ID are copied into locals, so the confirm callback uses
        /// the values from click time rather than the fields at confirm time.
        /// </summary>
        private void OnBtnBtnInviteVisitTrigger(GameObject arg0, PointerEventData arg1)
        {
            if ((Data.currChatTab == FunctionType.AllianceChat && !G.Player.GetMeta<UnionMeta>().HaveUnion) || mCurrentChatRoom == ChatRoomName.Empty)
            {
                return;
            }
            ChatRoomName chatRoomName = mCurrentChatRoom;
            long playerId = G.PlayerID;
            UIHelper.ShowMsgBoxOptions("Text_System_Promot_title", "Text_Invite_visit_tip1", () =>
            {
                UIHelper.ShareVisitToChat(chatRoomName, playerId).Forget();
            });
        }

        #region RegisterEvent

        /// <summary>
        /// Input is disabled while the social meta's ImIReported flag is set.
        /// </summary>
        private void OnImMuted()
        {
            SocialMeta socialMeta = G.Player.GetMeta<SocialMeta>();
            mInputPanel.SetInputable(!socialMeta.ImIReported);
        }

        /// <summary>
        /// Ignores empty updates and updates whose first room is private. Otherwise it rebuilds the
        /// tabs, restores the last clicked tab if the active index now points elsewhere, and reruns
        /// the alliance click so its HaveUnion branch is evaluated again.
        /// </summary>
        private void OnChatRoomUpdate(List<ChatRoomName> roomNames)
        {
            if (roomNames == null || roomNames.Count == 0)
            {
                return;
            }
            if (roomNames[0].IsPrivateChat())
            {
                return;
            }

            RefreshTab();
            if (CurrentType != mLastClickType)
            {
                TrySwitchTab(mLastClickType);
            }

            if (CurrentType == FunctionType.AllianceChat)
            {
                OnClickTab(FunctionType.AllianceChat, 0);
            }
        }

        /// <summary>
        /// Only the Like function affects this window, and only through the invite button.
        /// </summary>
        private void OnFunctionStateChange(int functionID, bool isUnlock)
        {
            if(functionID != (int)FunctionType.Like)
                return;
        
            CheckShowInviteVisitBtn();
        }

        /// <summary>
        /// Each handler is registered with this window as owner, and UnregisterEvent passes that
        /// same owner.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.OnImMutedUpdate, OnImMuted, this);
            EventMgr.I.RegisterEvent<List<ChatRoomName>>(TEventType.OnChatRoomUpdate, OnChatRoomUpdate, this);
            EventMgr.I.RegisterEvent<int, bool>(TEventType.FunctionStateChange, OnFunctionStateChange, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        #endregion
    }
}
