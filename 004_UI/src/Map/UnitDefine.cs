using GameCommon.Const;

namespace Map
{
    /// <summary>
    /// Unit types that the troop creation data compares a target's unit type with; the values are
    /// CUnitType's. Nothing gives the gathering city's or the machines' numbers, so they follow
    /// CUnitType's last (and SceneUnitType's), in order.
    /// </summary>
    public static class UnitDefine
    {
        public enum UnitTypes
        {
            UTYPE_ROOT_CITY = CUnitType.CITY,
            UTYPE_UNION_COMPETE_UNIT = CUnitType.WONDER,
            UTYPE_MONSTER = CUnitType.MONSTER,
            UTYPE_GATHERING = CUnitType.GATHERING_CIRCLE,
            UTYPE_UNION_TRAP = CUnitType.UNION_TRAP,
            UTYPE_EXPEDITION_MONSTER = CUnitType.EXPD_MONSTER,
            UTYPE_GATHERING_CITY = SceneUnitType.CheckmateTitan + 1,
            UTYPE_MACHINE,
            UTYPE_EXPEDITION_MACHINE,
        }
    }
}
