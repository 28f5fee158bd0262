/*
 * Keeps a build-system room's state in step with game events. SetRoom stores the room ID and marks
 * the room Explored, or Unexplored when no room data is given. The other methods look up the same
 * room in the RoomManager and set it to Room, Building or Ruins. SetRoom must run first, because
 * every lookup uses RoomID.
 */
using alteria;
using GARBEZO;
using UI;
using UnityEngine;

namespace Render.Scene
{
    public class RoomComp : UnitComp
    {
        /// <summary>
        /// Set only through SetRoom, and used as the key for every RoomManager lookup.
        /// </summary>
        public int RoomID { get; private set; }

        public void SetRoom(int roomID, Room room)
        {
            RoomID = roomID;
            UpdateRoomState(room);
        }

        public void RoomExpansionFinished()
        {
            var result =
                EasyBuildSystem.Features.BuildManager.I.GetManager<EasyBuildSystem.Features.RoomManager>()
                    .GetRoom(RoomID);
            result.mRoomState = EasyBuildSystem.Features.RoomState.Room;
        }

        public void RoomStartExpansion()
        {
            var result =
                EasyBuildSystem.Features.BuildManager.I.GetManager<EasyBuildSystem.Features.RoomManager>()
                    .GetRoom(RoomID);
            result.mRoomState = EasyBuildSystem.Features.RoomState.Building;
        }
        
        void UpdateRoomState(Room roomData)
        {
            var result =
                EasyBuildSystem.Features.BuildManager.I.GetManager<EasyBuildSystem.Features.RoomManager>()
                    .GetRoom(RoomID);
            // Null room data means the room has not been explored yet.
            result.mRoomState = roomData == null ? EasyBuildSystem.Features.RoomState.Unexplored : EasyBuildSystem.Features.RoomState.Explored;
        }
        
        public void SetRoomGuide()
        {
            var result =
                EasyBuildSystem.Features.BuildManager.I.GetManager<EasyBuildSystem.Features.RoomManager>()
                    .GetRoom(RoomID);
            result.mRoomState = EasyBuildSystem.Features.RoomState.Ruins;
        }
    }
}
