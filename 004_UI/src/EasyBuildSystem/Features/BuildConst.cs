/*
 * Provides fixed room-membership settings for building pieces, keyed by furniture category, and
 * looks them up by a piece's category.
 */
using Logic;
using UnityEngine;
using System.Collections.Generic;

namespace EasyBuildSystem.Features
{
    public static class BuildConst
    {
        public static RoomBelongData GetRoomData(CategoryName category)
        {
            // Categories not in the table yield the default value of RoomBelongData instead of
            // throwing.
            return RoomBelongDataDict.GetValueOrDefault(category.FurnitureCategory);
        }

        /// <summary>
        /// Wall, pillar, beam and cornerstone all use IntersectsOrContainsRect with RoomState.Room.
        /// Ruins alone uses ContainsCenter with the default RoomState.
        /// </summary>
        public static Dictionary<FurnitureCategory, RoomBelongData> RoomBelongDataDict = new Dictionary<FurnitureCategory, RoomBelongData>()
        {
            { FurnitureCategory.wall, new RoomBelongData(FurnitureCategory.wall, 2, CheckRoomType.IntersectsOrContainsRect, RoomState.Room) },
            { FurnitureCategory.pillar, new RoomBelongData(FurnitureCategory.pillar, 4, CheckRoomType.IntersectsOrContainsRect, RoomState.Room) },
            { FurnitureCategory.ruins, new RoomBelongData(FurnitureCategory.ruins, 2, CheckRoomType.ContainsCenter, default(RoomState)) },
            { FurnitureCategory.beam, new RoomBelongData(FurnitureCategory.beam, 2, CheckRoomType.IntersectsOrContainsRect, RoomState.Room) },
            { FurnitureCategory.cornerstone, new RoomBelongData(FurnitureCategory.cornerstone, 2, CheckRoomType.IntersectsOrContainsRect, RoomState.Room) },
        };

        /// <summary>
        /// Holds the same values as the pillar entry in the table, but as a separate instance.
        /// </summary>
        public static RoomBelongData PillarBelongWallData = new RoomBelongData(FurnitureCategory.pillar, 4, CheckRoomType.IntersectsOrContainsRect, RoomState.Room);
    }

}
