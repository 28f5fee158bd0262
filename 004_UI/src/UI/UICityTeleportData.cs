/*
 * UICityTeleportData passes cancel and two-int teleport callbacks, the teleport item config ID,
 * the function type and optional building cost info. UITeleportTargetData describes one target by
 * kind, name, player ID and unit ID.
 */
using System;
using GameCommon.Const;

namespace UI
{
    public class UITeleportBuildingExtraInfo
    {
        public int costItemCfgID;
        public int costNum;
    }
    
    public class UICityTeleportData : UIData
    {
        public Action onCancel;
        public Action<int, int> onTeleport;
        public int teleportItemCfgID;
        public TeleportFunctionType functionType;
        public UITeleportBuildingExtraInfo buildingExtraInfo;
    }

    public class UITeleportTargetData
    {
        /// <summary>
        /// Values start at 1, so a default zero targetType matches no named kind.
        /// </summary>
        public enum TargetType
        {
            GuildLeader = 1,
            GuildR4 = 2,
            GuildTrap = 3,
            Random = 4,
            GuildShip = 5,
        }
        public TargetType targetType;
        public string name;
        public long playerID;
        public long unitID;
    }
}
