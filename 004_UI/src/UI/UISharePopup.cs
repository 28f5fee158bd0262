/*
 * Window that lets the player choose where to share something. Each show rebuilds roomList in
 * order: the world room, then the union room plus a guild-list entry when a union exists, then
 * cross-server rooms, then every custom room. The child controller then creates one unit per entry
 * and binds each through OnRefreshUnit. Picking a room passes its name to the caller's onClick and
 * closes the window. The guild entry instead opens a member picker, whose confirmation shares to a
 * private chat with each selected member.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    [GameCommon.Identifier(-2141869560)]
    [UIDescribe("Assets/Res/UI/Prefab/Chat/UISharePopup.prefab", "Window", UILabel.Chat_UISharePopup)]
    public partial class UISharePopup : UIBase<UISharePopupData>
    {
        /// <summary>
        /// Marker entry in roomList for the guild-member option; OnRefreshUnit compares against it
        /// instead of resolving it as a room.
        /// </summary>
        private const string UNION_SPECIAL_ROOM_NAME = "UnionSpecial";
        
        /* Fields begin */
        protected GameObject mGoUISelectShareUnit;
        protected ChildGroupController mChildGroupControllerContent;
        protected GameObject mBtnReturn;
        /* Fields end */

        /* Methods begin */
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Must follow OnAutoLoad, which assigns the controller.
            mChildGroupControllerContent.AddRefreshBarEvent<UISelectShareUnit>(OnRefreshUnit);
        }

        private readonly List<ChatRoomName> roomList = new List<ChatRoomName>();

        private void InitChatRoom()
        {
            // The reused list is cleared so repeated shows do not pile up entries; e.g. with a
            // union, two cross-server rooms and one custom room it ends with 1 + 2 + 2 + 1 = 6
            // entries.
            roomList.Clear();
            var list = roomList;
            list.Add(ChatRoomName.SelfWorld);
            if (ChatRoomNameHelper.IsExist(ChatRoomName.SelfUnion))
            {
                list.Add(ChatRoomName.SelfUnion);
                list.Add(UNION_SPECIAL_ROOM_NAME);
            }
            if (ChatRoomName.SelfCrossServer.Count > 0)
            {
                list.AddRange(ChatRoomName.SelfCrossServer);
            }

            // Temporary list taken from the pool and handed back when the method ends, through the
            // using declaration.
            using var _ = ListPool<ChatRoomDataPackage>.Get(out var rooms);
            ChatRoomTypeHelper.GetRoomList(ChatRoomType.CustomRoom, ref rooms);
            foreach (var room in rooms)
            {
                list.Add(room.RoomName);
            }
        }

        protected override void OnShown()
        {
            base.OnShown();
            InitChatRoom();
            // 刷新房间列表
            mChildGroupControllerContent.RefreshChildCount(roomList.Count);
        }

        void OnRefreshUnit(int index, UISelectShareUnit unit)
        {
            var roomName = roomList[index];
            if (roomName == UNION_SPECIAL_ROOM_NAME)
            {
                unit.RefreshWithGuildList();
                unit.onClick = OnClickOpenGuildList;
            }
            else
            {
                var room = ChatRoomNameHelper.DetailDataGet(roomName);
                unit.Refresh(room);
                unit.onClick = OnClickUnit;
            }
        }
        
        void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        void OnClickUnit(UISelectShareUnit unit)
        {
            // A unit without room data ignores the click, and the popup stays open.
            if (unit.mRoomData != null)
            {
                Data.onClick?.Invoke(unit.mRoomData.RoomName);
                UIHelper.PopTips("Text_Map_Unit_Share_success");
                CloseSelf();
            }
        }

        void OnConfirmSelect(List<long> playerIds)
        {
            foreach (var playerId in playerIds)
            {
                // Skips the player themself and muted players; every other id gets a private chat
                // created and shared, so onClick may fire several times or not at all, yet the
                // success tip still shows.
                if (playerId != G.PlayerID && !G.Player.GetMeta<SocialMeta>().IsMutePlayer(playerId, true))
                {
                    var privateRoom = UIChatHelper.CreatePrivateChat(playerId);
                    Data.onClick?.Invoke(privateRoom);
                }
            }
            UIHelper.PopTips("Text_Map_Unit_Share_success");
            CloseSelf();
        }
            
        void OnClickOpenGuildList(UISelectShareUnit unit)
        {
            WndMgr.Show<UIAllianceMemberSelect>(new UIAllianceMemberSelectData{ConfirmAction = OnConfirmSelect});
        }
        
        /* Methods end */
    }
}
