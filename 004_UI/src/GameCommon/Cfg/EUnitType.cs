using GameCommon.Const;

namespace GameCommon.Cfg
{
    /// <summary>
    /// Map unit types as the static unit data (StaticUnitConfig.unitType) and the battle ledger
    /// read them, on CUnitType's numbers; the code gives MineMonster no value, so it follows
    /// CUnitType's last unit type.
    /// </summary>
    public enum EUnitType
    {
        KvkTower = CUnitType.KVK_TOWER,
        Build_Wonder = CUnitType.WONDER,
        MineMonster = CUnitType.UNITTYPE_SAILOR + 1,
    }
}
