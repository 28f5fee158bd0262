/*
 * Reports whether the two equipment slots of a soldier type are unlocked. Each slot's unlock
 * condition from CSoldierEquipLevel is parsed into a building tid and a required star level. The
 * slot counts as unlocked when the player's building with id GenID(tid, 1) is at or above that
 * level, and a slot with no condition stays locked.
 */
using GameCommon;

namespace Utils
{
    public static class SoldierEquipUtils
    {
        public static (bool, bool) CheckSoldierEquipUnlock(int soldierType)
        {
            // G.Player must be set when this is called.
            var buildingMeta = Logic.G.Player.GetMeta<Logic.BuildingMeta>();
            var tid1 = GameCommon.Const.SoldierConst.GetSoldierEquipID(soldierType, 1);
            var tid2 = GameCommon.Const.SoldierConst.GetSoldierEquipID(soldierType, 2);

            var unlock1 = false;
            var unlock2 = false;
            if (GameCommon.Cfg.CSoldierEquipLevel.Instance.UnlockCondition.TryGetValue(tid1,
                    out var unlockCondition))
            {
                var (buildingTid, buildingLevel) = GameCommon.Const.BuildingConst.ParseStarLevel(unlockCondition);
                unlock1 = buildingMeta.GetBuildingStarLevel(GameCommon.Const.BuildingConst.GenID(buildingTid, 1)) >=
                          buildingLevel;
            }

            if (GameCommon.Cfg.CSoldierEquipLevel.Instance.UnlockCondition.TryGetValue(tid2,
                    out unlockCondition))
            {
                var (buildingTid, buildingLevel) = GameCommon.Const.BuildingConst.ParseStarLevel(unlockCondition);
                unlock2 = buildingMeta.GetBuildingStarLevel(GameCommon.Const.BuildingConst.GenID(buildingTid, 1)) >=
                          buildingLevel;
            }

            return (unlock1, unlock2);
        }
    }
}
