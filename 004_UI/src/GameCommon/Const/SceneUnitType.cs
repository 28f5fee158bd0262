namespace GameCommon.Const
{
    /// <summary>
    /// Map unit type ids that the chat's shared coordinates compare with their unitType. None is
    /// CUnitType's; nothing gives CheckmateTitan's number, so it follows CUnitType's last.
    /// </summary>
    public static class SceneUnitType
    {
        public const int None = CUnitType.NONE;
        public const int CheckmateTitan = CUnitType.UNITTYPE_SAILOR + 1;
    }
}
