/*
 * Numbers map unit buttons as int constants from Return (1) to TalentInfo (35), one step apart
 * with no gaps. Because they are plain ints, any int compiles where a button type is expected, and
 * 0 matches no button.
 */
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using Utils;

namespace UI{
    /// <summary>
    /// Const values are copied into calling assemblies at compile time, so renumbering one means
    /// rebuilding those callers.
    /// </summary>
    public static class UIMapUnitBtnTypes
    {
        public const int Return = 1;
        public const int Visit = 2;
        public const int Attack = 3;
        public const int Garrison = 4;
        public const int GarrisonList = 5;
        public const int Register = 6;
        public const int PrestigeRank = 7;
        public const int Transfer = 8;
        public const int CancelRegister = 9;
        public const int Reward = 10;
        public const int Maintain = 11;
        public const int Collect = 12;
        public const int Scout = 13;
        public const int Rally = 14;
        public const int RallyAssistance = 15;
        public const int RallyAssistanceList = 16;
        public const int TrapOpen = 17;
        public const int TrapRemove = 18;
        public const int TrapEnhance = 19;
        public const int Shield = 20;
        public const int MapMark = 21;
        /// <summary>
        /// The UnionShip buttons occupy 22 through 27 as one run.
        /// </summary>
        public const int UnionShipInfo = 22;
        public const int UnionShipGo = 23;
        public const int UnionShipTransfer = 24;
        public const int UnionShipStop = 25;
        public const int UnionShipSpeedUp = 26;
        public const int UnionShipAttack = 27;
        public const int PlayerSkin = 28;
        public const int UnionInviteTeleport = 29;
        public const int WonderGloryRank = 30;
        public const int ViewTroop = 31;
        public const int Message = 32;
        public const int TalentTrailOpen = 33;
        public const int TalentStarUp = 34;
        public const int TalentInfo = 35;
        
    }
}
