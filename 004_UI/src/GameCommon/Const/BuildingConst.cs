/*
 * Packs building identifiers into integers and converts between their parts. It also holds
 * building type codes, fixed building IDs and the mapping from upgrade kind to union help type. A
 * long ID is shortID × 1000 + level, and a star ID is shortID × 10000 + star level, where star
 * level is star × 10 + step. The Gen and Parse methods undo each other within those ranges.
 */
using alteria;
using System;
using System.Runtime.CompilerServices;

namespace GameCommon.Const
{
    public static class BuildingConst
    {
        /// <summary>
        /// Star and Level are separate bits, but GetUnionHelpType matches exact values, so the
        /// combination Star | Level (3) maps to UnionHelpType.None.
        /// </summary>
        [Flags]
        public enum BuildingUpgradeType
        {
            None = 0,
            Star = 1,
            Level = 1 << 1,
        }

        public static class BuildingType
        {
            public const int Material = 1;
            public const int Manufacture = 2;
            public const int Storage = 3;
            public const int Barrack = 4;
            public const int Hospital = 5;
            public const int Academy = 6;
            public const int Tavern = 7;
            public const int Port = 8;
            public const int TroopDepot = 9;
            public const int Michelin = 10;
        }

        public const int StorageBuildingID = 1420001;
        public const int HospitalBuildingID = 1422001;
        public const int AcademyBuildingID = 1425001;
        public const int TavernBuildingID = 1426001;
        public const int ID_TAVERN = TavernBuildingID;
        // the vault whose cap protects gold is the storage building
        public const int ID_VAULT = StorageBuildingID;
        public const int PortBuildingID = 1427001;
        public const int TroopDepotBuildingID = 1428001;
        public const int MichelinBuildingID = 1429001;
        public const int UnlockMichelinLevel = 22;

        public static UnionHelpType GetUnionHelpType(BuildingUpgradeType upgradeType)
        {
            return upgradeType switch
            {
                BuildingUpgradeType.Star => UnionHelpType.BuildingStar,
                BuildingUpgradeType.Level => UnionHelpType.Building,
                _ => UnionHelpType.None
            };
        }

        /// <summary>
        /// Example: 1426001 splits into (1426, 1). Levels must stay below 1000 to survive a round
        /// trip through GenID.
        /// </summary>
        public static (int id, int level) ParseID(int longID)
        {
            var shortID = longID / 1000;
            var level = longID % 1000;
            return (shortID, level);
        }

        public static int GenID(int shortID, int level)
        {
            return shortID * 1000 + level;
        }

        /// <summary>
        /// Example: 14260052 splits into (1426, 52), and ParseStarInfo then turns 52 into star 5,
        /// step 2.
        /// </summary>
        public static (int, int) ParseStarLevel(int starId)
        {
            var longId = starId / 10000;
            var level = starId % 10000;
            return (longId, level);
        }

        public static (int star, int subStar) ParseStarInfo(int starLevel)
        {
            var star = starLevel / 10;
            var subStar = starLevel % 10;
            return (star, subStar);
        }

        /// <summary>
        /// starStep must be 0 to 9, because ParseStarInfo reads it back as the last decimal digit.
        /// </summary>
        public static int GenStarLevel(int star, int starStep)
        {
            return star * 10 + starStep;
        }

        public static int GenStarId(int shortId, int star, int starStep)
        {
            return shortId * 10000 + star * 10 + starStep;
        }

        /// <summary>
        /// star is added as a full star level (star × 10 + step), and the level part of the long ID
        /// is dropped. For example, 1426001 and 52 give 14260052.
        /// </summary>
        public static int GenStarIdByLongId(int longId, int star)
        {
            (int shortId, _) = ParseID(longId);
            return shortId * 10000 + star;
        }
    }
}
