using System.Collections.Generic;

namespace EasyBuildSystem.Features
{
    public class Constants
    {
        //0:furniture , 1:floor, 2:floorfurniture
        public const int FurnitureAreaID = 0;
        public const int FloorSkinAreaID = 1;
        public const int FloorFurnitureAreaID = 2;

        public const int AllRoomAreaID = 4;

        public const float PerSize = 0.5f;
        public const int SocketStaticTypeID = 99;
        public const int RoomStaticTypeID = 0;
        public const string DefaultModelDk = "Model";

        /// <summary>
        /// A mutable static list shared by every reader, so changes made at runtime are seen
        /// everywhere.
        /// </summary>
        public static List<FurnitureCategory> CreateCategory = new List<FurnitureCategory>()
        {
            FurnitureCategory.furniture,
            FurnitureCategory.floor,
            FurnitureCategory.outerfurniture,
            FurnitureCategory.floorfurniture,
            FurnitureCategory.wallfurniture
        };

        /// <summary>
        /// Kept as enum names in string form so entries compare directly with CategoryName or raw
        /// category strings.
        /// </summary>
        public static List<string> NotNeedColliderCategory = new List<string>()
        {
            FurnitureCategory.floor.ToString()
        };
    }

    /// <summary>
    /// Area ids that FloorManager hands to AreaManager.GetAreaByID; the value is the one above.
    /// </summary>
    public static class AreaType
    {
        public const int Floor = Constants.FloorSkinAreaID;
    }

    /// <summary>
    /// Area ids that PieceManager and PerspectiveManager hand to AreaManager.GetAreaByID: Main is
    /// the furniture area 0 (the one AreaManager shows by default), Room the all-room area.
    /// </summary>
    public static class AreaFunctionType
    {
        public const int Main = Constants.FurnitureAreaID;
        public const int Room = Constants.AllRoomAreaID;
    }
}
