namespace Utils
{
    /// <summary>
    /// Flag keys that more than one place sets or clears through FlagUtils.
    /// </summary>
    public static class FlagKeyUtilsBase
    {
        // set by UISoldierHospital when union help for curing is asked
        public const string UnionRecoverSoldierFlagKey = "BTN_UNION_HELP_CURE_SOLDIER";
    }
}
