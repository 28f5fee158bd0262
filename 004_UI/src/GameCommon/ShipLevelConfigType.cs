namespace GameCommon
{
    /// <summary>
    /// A ship's level config group (ShipID.LevelConfigType): award ships are the paid ones, whose
    /// levels are in ShipConst's pay group.
    /// </summary>
    public static class ShipLevelConfigType
    {
        public const int Award = Const.ShipConst.SHIP_LEVEL_PAY_GROUP_ID;
    }
}
