/*
 * Passes a building UI its building id, switch flag, queue index (default -1) and upgrade type
 * (default Level).
 */
using GameCommon.Const;

namespace UI
{
    public class UIBuildingData : UIData
    {
        public int BuildingID { get; set; }
        public bool CanSwitchUpgrade { get; set; }
        public int UpgradeQueueIdx { get; set; } = -1;
        public BuildingConst.BuildingUpgradeType UpgradeType { get; set; } = BuildingConst.BuildingUpgradeType.Level;
    }
}
