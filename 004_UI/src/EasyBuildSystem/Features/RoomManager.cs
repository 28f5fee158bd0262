/*
 * Holds the room list and drives the scene refresh after unlock states change. ResetUnlock runs a
 * fixed sequence across sibling managers: object visibility, valid walls, expansion and guide
 * markers, wall joins and rotations, default floors for unlocked rooms, view range, relief walls
 * and wall decoration. The expansion and guide roots are shared markers that UpdateExpansionRoom
 * hides and then moves onto a room in the Building or Guide state. Room range outlines are hidden
 * outside Expansion mode on startup and on every mode change.
 */
using System.Collections.Generic;
using GameCommon;
using Logic;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class RoomManager : BuildManagerBase
    {
        [System.NonSerialized] List<RoomBehaviour> roomList;

        public GameObject expansionRoot;
        public GameObject guideRoot;

        protected override bool NeedAdd
        {
            get { return true; }
        }

        public List<RoomBehaviour> Rooms => this.GetBehavioursInChild(ref roomList);

        protected override void Awake()
        {
            base.Awake();
            ResetRoomGridLine(CurrentMode);

            if (expansionRoot != null)
            {
                expansionRoot.SetActive(false);
            }
        }

        public override void OnChangeModel(BuildMode last, BuildMode cur)
        {
            ResetRoomGridLine(cur);
        }

        void ResetRoomGridLine(BuildMode cur)
        {
            //操作房间模式
            foreach (var roomBehaviour in Rooms)
            {
                // In Expansion mode outlines are left as they are, not shown.
                if (cur != BuildMode.Expansion)
                    roomBehaviour.SetRangeStrokeVisible(false);
            }
        }
        
        public RoomBehaviour GetRoom(int roomID)
        {
            foreach (var room in Rooms)
            {
                // The first room with a matching ID wins; the result is null when none matches.
                if (room.roomID == roomID)
                    return room;
            }

            return null;
        }
        public void CheckBelong(BelongBindBehaviour belongBindBehaviour)
        {
            var rooms = Rooms;
            var cData = belongBindBehaviour.BelongData;
            
            foreach (var room in rooms)
            {
                // Each room is tested with the object's checkType, so one object can collect
                // several room IDs.
                if (room.BelongRoom(belongBindBehaviour.transform, cData.checkType))
                    belongBindBehaviour.AddRoomID(room.roomID);
            }
        }
        
        public void ResetUnlock(IHomeDataProvider homeDataProvider)
        {
            //隐藏无效区域的物体
            this.GetManager<RoomBelongManager>().SetVisibleByRoomState();
            //隐藏无效区域的墙
            this.GetManager<WallManager>().UpdateValidateWall();
            //设置扩建地面的坐标以及显示隐藏
            UpdateExpansionRoom();
            //更新墙的拼接信息
            this.GetManager<WallManager>().UpdateWallArea();
            //更新墙体的材质信息
            this.GetManager<WallManager>().UpdateWallRotation();

            //如果是可解锁区域则默认贴一个地板
            foreach (var room in Rooms)
            {
                // Default floors are applied only when a data provider is given; with a null
                // provider every other step still runs.
                if (room.mRoomState == RoomState.Room && homeDataProvider != null)
                {
                    this.GetManager<FloorManager>()?.SetRoomUnLock(room.roomID, homeDataProvider.GetFloorDefaultSkinID());
                }
            }

            //更新视野范围
            this.GetManager<PerspectiveManager>().UpdateRoomRange();

            //浮雕墙
            this.GetManager<PillarManager>().CheckReliefVisible();
            BuildManager.CheckWallDecorate(homeDataProvider);
        }

        
        void UpdateExpansionRoom()
        {
            // Both markers are hidden first, so they stay hidden when no room is Building or
            // Guide. With several such rooms, a marker ends up at the last one in list order.
            SetExpansionBuildingVisible(false);
            SetGuideBuildingVisible(false);
            foreach (var room in Rooms)
            {
                if (room.mRoomState == RoomState.Building)
                {
                    var roomID = room.roomID;

                    // Every object tied to a building room is hidden, whatever other rooms it also
                    // belongs to.
                    this.GetManager<RoomBelongManager>().SetVisibleByRoomID(roomID, false);
                    if (expansionRoot != null)
                    {
                        expansionRoot.transform.position = GetRoom(roomID).transform.position;
                        SetExpansionBuildingVisible(true);
                    }
                }
                else if (room.mRoomState == RoomState.Guide)
                {
                    var roomID = room.roomID;

                    // For guide rooms only objects tied to that single room are hidden; objects
                    // shared with other rooms stay visible.
                    this.GetManager<RoomBelongManager>().SetVisibleByRoomID(roomID, false, 1);
                    if (guideRoot != null)
                    {
                        guideRoot.transform.position = GetRoom(roomID).transform.position;
                        SetGuideBuildingVisible(true);
                    }
                }
            }
        }

        void SetExpansionBuildingVisible(bool visible)
        {
            if (expansionRoot != null)
            {
                expansionRoot.SetActive(visible);
            }
        }
        void SetGuideBuildingVisible(bool visible)
        {
            if (guideRoot != null)
            {
                guideRoot.SetActive(visible);
            }
        }


        public void ShowAll()
        {
            // Ignores room state; a later ResetUnlock applies the state rules to every object
            // again.
            foreach (var item in this.GetManager<RoomBelongManager>().BelongList)
            {
                item.SetVisible(true);
            }
        }

        public bool RoomIsUnlock(int roomID)
        {
            var room = GetRoom(roomID);
            // An unknown ID counts as locked.
            return room != null && room.mRoomState == RoomState.Room;
        }
    }
}
