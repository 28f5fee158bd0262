/*
 * Serializable record that pairs a furniture category with a maximum count, a room check type and
 * the room states listed in showState. The params constructor lets callers pass those states
 * inline.
 */
using System;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    [Serializable]
    public struct RoomBelongData
    {
        public FurnitureCategory category;
        public int maxCount;
        public CheckRoomType checkType;
        public RoomState[] showState;

        public RoomBelongData(FurnitureCategory category, int maxCount, CheckRoomType checkType,
            params RoomState[] showState)
        {
            this.category = category;
            this.maxCount = maxCount;
            this.checkType = checkType;
            this.showState = showState;
        }
    }
}
