/*
 * Shows or hides room-bound objects according to the states of the rooms they belong to.
 * SetVisibleByRoomState counts, for each object, how many of its rooms are in a state listed in
 * its showState. It shows the object only when that count is above zero and below maxCount.
 * SetVisibleByRoomID overrides visibility for the objects tied to one room.
 */
using System.Collections.Generic;
using System.Linq;
using Logic;

namespace EasyBuildSystem.Features
{
    public class RoomBelongManager : BuildManagerBase
    {
        [System.NonSerialized] List<BelongBindBehaviour> belongList;

        public List<BelongBindBehaviour> BelongList => this.GetBehavioursInChild(ref belongList);


        public void ResetBelongID()
        {
            foreach (var belongBindBehaviour in BelongList)
            {
                belongBindBehaviour.Reset();
                belongBindBehaviour.CheckBelong();
            }
        }
        
        public void SetVisibleByRoomState()
        {
            // ToDictionary throws if two rooms share a roomID.
            var dictionary = this.GetManager<RoomManager>().Rooms
                .ToDictionary(roomBehaviour => roomBehaviour.roomID,
                    roomBehaviour => roomBehaviour.mRoomState);

            foreach (var belongBindBehaviour in BelongList)
            {
                var maxUnlockRoom = GetUnLockRoom(belongBindBehaviour.belongRoomIDs, dictionary,
                    belongBindBehaviour.BelongData.showState);
                // Take rooms 1 and 2 with showState {Room} and maxCount 2. One room in Room state
                // gives 1 and shows the object, both give 2 and hide it, and none gives 0 and
                // hides it.
                var visible = maxUnlockRoom > 0 && maxUnlockRoom < belongBindBehaviour.BelongData.maxCount;

                belongBindBehaviour.SetVisible(visible);
            }
        }

        int GetUnLockRoom(IEnumerable<int> roomIDs, IReadOnlyDictionary<int, RoomState> states,
            RoomState[] state)
        {
            var value = 0;

            foreach (var roomID in roomIDs)
            {
                // Rooms missing from the state map are not counted.
                if (states.TryGetValue(roomID, out var t1) && state.Contains(t1))
                {
                    value++;
                }
            }

            return value;
        }

        public void SetVisibleByRoomID(int roomID, bool show, int containCount = -1)
        {
            foreach (var behaviour in BelongList)
            {
                if (behaviour.Contains(roomID))
                {
                    // containCount -1 matches every object in the room; any other value only
                    // matches objects tied to exactly that many rooms.
                    if (containCount == -1 || behaviour.belongRoomIDs.Count == containCount)
                    {
                        behaviour.SetVisible(show);
                    }
                }
            }
        }
    }
}
