namespace GameCommon
{
    /// <summary>
    /// A ship equipment term's colour (CShipEquipTermCfg.Color); the values are ShipConst's
    /// SHIP_EQUIP_TERM_TYPE_1/2/3/9 (white, purple, golden, skill).
    /// </summary>
    public enum EquipTermType
    {
        White = Const.ShipConst.SHIP_EQUIP_TERM_TYPE_1,
        Blue = Const.ShipConst.SHIP_EQUIP_TERM_TYPE_2,
        Green = Const.ShipConst.SHIP_EQUIP_TERM_TYPE_3,
        Skill = Const.ShipConst.SHIP_EQUIP_TERM_TYPE_9,
    }
}
