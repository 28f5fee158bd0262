/*
 * Renders the message list of one chat room inside the compact strip. ResetChatData stores the
 * room and rebuilds mChatShowData through UIChatHelper.FormatMessageToShowData. It then resizes
 * the child group, and the group calls OnItemByIndex to fill each row from that same list. New and
 * history messages for the shown room trigger the same rebuild, while room-list updates rebuild it
 * for any room. The no-message placeholder shows whenever the list ends up empty.
 */
using Framework;
using GameEvent;
using Logic;
using System.Collections.Generic;
using System;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using System.Threading;
using UnityEngine.EventSystems;
using TMPro;


namespace UI
{
    [UINodeDescribe(typeof(UIChatSimplyPanel),"Root/BG/UIChatSimplyUnit")]
    public class UIChatSimplyUnit : UIWidget
    {
        public ChatRoomType ShowRoomType { get; set; }

        private List<ChatShowData> mChatShowData = new List<ChatShowData>();
        /// <summary>
        /// Cancelled on hide. Because the field is readonly, it stays cancelled for the rest of
        /// this unit's life.
        /// </summary>
        private readonly CancellationTokenSource Cancel = new CancellationTokenSource();

        bool mShowTime;
        bool mShowRoomName;
        private Func<ChatMessagePackage, bool> mFilterFunc;
        bool scrollingToLastItem;

        GameObject mGoContLeftHead;
        GameObject mGoViewport;
        GameObject mGoNoMessage;
        ChildGroupController mControllerContent;

        public UIChatSimplyUnit()
        {
        }

        public UIChatSimplyUnit(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            //item刷新
            mControllerContent.AddRefreshBarEvent<UIChatSimplyMessageUnit>(OnItemByIndex);
        }

        protected override void OnHide()
        {
            Cancel.Cancel();
        }

        public void ResetChatData(ChatRoomType roomType)
        {
            ShowRoomType = roomType;
            RefreshMessageBoard();
        }

        public void SetInfo(bool showTime)
        {
            mShowTime = showTime;
        }

        private void RefreshMessageBoard()
        {
            if (ShowRoomType.IsValid())
            {
                // The list is passed by ref so the helper can fill or replace it. For an invalid
                // room it is left as it was, and the old rows are shown again.
                UIChatHelper.FormatMessageToShowData(ShowRoomType, ref mChatShowData, mShowTime, mFilterFunc, 2);
            }

            // The same count drives both the placeholder and the number of rows requested from the
            // child group.
            mGoNoMessage.SetActive(mChatShowData.Count == 0);
            int itemCount = mChatShowData.Count;
            mControllerContent.RefreshChildCount(itemCount);
        }

        private void OnItemByIndex(int index, UIChatSimplyMessageUnit unit)
        {
            int realIndex = index;
            if (realIndex == -1)
                return;

            // Guards against stale indices: with five entries, index 5 is ignored.
            if (mChatShowData == null || realIndex > mChatShowData.Count - 1)
                return;

            // The as-cast yields null when an entry's data is not a ChatMessagePackage, and that
            // null is passed on to the row.
            RefreshBarFuncMessage(unit, mChatShowData[realIndex].data as ChatMessagePackage);
        }

        private void RefreshBarFuncMessage(UIChatSimplyMessageUnit unit, ChatMessagePackage message)
        {
            // The row receives this unit's RectTransform together with the message.
            unit.RefreshBarFuncMessage(message, mGo.transform as RectTransform);
        }

        private void OnReceiveMessage(string channelID, ChatMessagePackage message)
        {
            // The channel id is converted to a room type, and events for rooms other than the one
            // shown are ignored.
            ChatRoomType type = ((ChatRoomName) channelID).GetRoomType();
            if (type != ShowRoomType)
            {
                return;
            }

            RefreshMessageBoard();
        }

        void OnChatRoomUpdate(List<ChatRoomName> ntf)
        {
            // Room-list changes rebuild the list regardless of which room changed.
            RefreshMessageBoard();
        }

        void OnReceiveChatHistoryMsg(string channelID)
        {
            ChatRoomType type = ((ChatRoomName) channelID).GetRoomType();
            if (type != ShowRoomType)
            {
                return;
            }
            RefreshMessageBoard();
        }

        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<List<ChatRoomName>>(TEventType.OnChatRoomUpdate, OnChatRoomUpdate, this);
            EventMgr.I.RegisterEvent<string, ChatMessagePackage>(TEventType.OnChatReceiveNewMsg, OnReceiveMessage,
                this);
            EventMgr.I.RegisterEvent<string>(TEventType.OnChatReceiveHistoryMsg, OnReceiveChatHistoryMsg, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }


        #region UI创建自动生成

        private void OnAutoLoad()
        {
           mGoContLeftHead = mGo.FindByFullPath("viewport/content/cont_left_head");
            mGoViewport = mGo.FindByFullPath("viewport");
            mGoNoMessage = mGo.FindByFullPath("NoMessage");
            mControllerContent = mGo.GetComponent<ChildGroupController>("viewport/content");
        }
        

        #endregion
    }
}
