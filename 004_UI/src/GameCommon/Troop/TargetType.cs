using GameCommon.Const;

namespace GameCommon.Troop
{
    /// <summary>
    /// The map unit type a troop marches at (TargetInfoData.unitType), on CUnitType's numbers.
    /// Quest, Lm, PlayerCityTemp and PlaceName have no CUnitType counterpart and the code gives
    /// them no values, so they follow CUnitType's last unit type in order.
    /// </summary>
    public enum TargetType
    {
        TargetTypePlayerCity = CUnitType.CITY,
        TargetTypeTower = CUnitType.KVK_TOWER,
        TargetTypeTemple = CUnitType.KVK_TEMPLE,
        TargetTypeBuilding = CUnitType.WONDER,
        TargetTypeMonster = CUnitType.MONSTER,
        TargetTypeUnionShip = CUnitType.UNION_SHIP,
        TargetTypePirateShip = CUnitType.UNION_PIRATE,
        TargetTypeTrailBuilding = CUnitType.EXPD_MONUMENT,
        TargetTypeTrailThrone = CUnitType.EXPD_THRONE,
        TargetTypeExpdTile = CUnitType.EXPD_TILE,
        TargetTypeExpdMonster = CUnitType.EXPD_MONSTER,
        TargetTypeQuest = CUnitType.UNITTYPE_SAILOR + 1,
        TargetTypeLm,
        TargetTypePlayerCityTemp,
        TargetTypePlaceName,
    }
}
