/*
 * Shows the player's custom chat rooms in a recycling scroll list and reports a clicked room
 * through onClickUnit. OnShow and each registered chat event (room update, room deletion, new
 * message, mute) call RefreshList. RefreshList reloads CustomRooms and resets the scroll count,
 * and the scroll component then pulls rows through ProviderData by index. mMaxCount holds the row
 * count from the last reload, and a placeholder is shown when it is zero. A delete-all handler
 * asks for confirmation and then sends a delete request for each listed room.
 */
using System.Collections.Generic;
using GameCommon;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GameEvent;

namespace UI
{
    public partial class UIChatPrivatePlayerGroupPanel : UIWidget
    {
        /* Fields begin */
        private int mMaxCount = 0;
        
        public System.Action<ChatRoomDataPackage> onClickUnit;
        
        private GameObject mGoNoList;
        private GameObject mGoItem;
        private LoopScrollRect mLoopScrollRect;
        /* Fields end */

        #region ----- Function -----
        protected override void OnLoad()
        {
            OnAutoLoad();

            // 初始化无限滚动组件
            mLoopScrollRect.Create<UIChatPrivateListCanvasItem>(mGoItem, ProviderData, WidgetContainer);
        }

        protected override void OnShow()
        {
            RefreshList();
        }

        // 滚动组件数据初始化
        private void ProviderData(UIChatPrivateListCanvasItem unit, int index)
        {
            // Checks both the cached count and the live list, because CustomRooms may have changed
            // since totalCount was set; e.g. with mMaxCount 5 and a list now holding 3, indices 3
            // and 4 leave the row untouched.
            if (index < 0 || index >= mMaxCount || CustomRooms.Count <= index)
            {
                return;
            }

            var data = CustomRooms[index];
            // The click callback is reassigned on every bind because the scroll component reuses
            // rows for different indices.
            unit.onClickUnit = OnClickPlayerRoomUnit;
            unit.InitData(data);
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        private void RefreshList()
        {
            // 获取聊天列表
            ChatRoomTypeHelper.GetRoomList(ChatRoomType.CustomRoom, ref CustomRooms);
            // The count is read after the ref call, which may refill or replace the list.
            mMaxCount = CustomRooms.Count;

            D.I?.Info($"当前获取列表有{mMaxCount}");

            // 初始化数据
            mLoopScrollRect.totalCount = mMaxCount;
            mLoopScrollRect.RefreshCells();

            // The placeholder is visible only when the list is empty.
            mGoNoList.SetActive(mMaxCount == 0);
        }

        void OnBtnDeleteAllBtnTrigger(GameObject go, PointerEventData data)
        {
            if (CustomRooms != null)
            {
                UIHelper.ShowMsgBoxOptions("Buying_Confirm_Tips_Title", "Chat_Delete_text", () =>
                {
                    // Iterates a copy, so a RefreshList that refills CustomRooms while the
                    // requests are sent does not change the set being walked.
                    List<ChatRoomDataPackage> tmpCustomRooms = new List<ChatRoomDataPackage>(CustomRooms);
                    foreach (var room in tmpCustomRooms)
                    {
                        G.Player.GetMeta<SocialMeta>().TryDeleteChatRoomReq(room.RoomName);
                    }
                }, new OpenSecondData(OpenSecondEnum.PrivateChatDel, OpenSecondVerifyType.CHECKED_INVOKE_BTN2_RETURN));
            }
        }

        /// <summary>
        /// 点击某个房间
        /// </summary>
        void OnClickPlayerRoomUnit(UIChatPrivateListCanvasItem unit)
        {
            if (unit == null || unit.roomData == null)
            {
                return;
            }
            // Passes the row's room upward; the manager panel wires this to open the dialogue for
            // that room.
            onClickUnit?.Invoke(unit.roomData);
        }

        /// <summary>
        /// 房间销毁
        /// </summary>
        void OnChatRoomDelete(ChatRoomDataPackage room)
        {
            // 刷新
            RefreshList();
        }

        // 房间被刷新
        void OnChatRoomNtf(List<ChatRoomName> ntf)
        {
            RefreshList();
        }

        // 房间来新消息
        void OnReceiveMessage(string arg1, ChatMessagePackage arg2)
        {
            RefreshList();
        }

        // 被禁言了
        void OnMutePlayer(long arg1, bool arg2)
        {
            RefreshList();
        }

        /// <summary>
        /// 注册事件
        /// </summary>
        protected override void RegisterEvent()
        {
            // All four events lead to RefreshList; UnregisterEvent removes them together by owner.
            EventMgr.I.RegisterEvent<List<ChatRoomName>>(TEventType.OnChatRoomUpdate, OnChatRoomNtf, this);
            EventMgr.I.RegisterEvent<ChatRoomDataPackage>(TEventType.OnChatDeleteRoom, OnChatRoomDelete, this);
            EventMgr.I.RegisterEvent<string, ChatMessagePackage>(TEventType.OnChatReceiveNewMsg, OnReceiveMessage, this);
            EventMgr.I.RegisterEvent<long, bool>(TEventType.OnMutePlayer, OnMutePlayer, this);
        }


        /// <summary>
        /// 注销事件
        /// </summary>
        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        /* Methods end */
    }
}
