using GameCommon.Const;

namespace GameCommon
{
    /// <summary>
    /// Activity types that ActivityMeta looks up under these names; the values are ActivityConst's
    /// TRIGGER_TYPE_ numbers, matched by the activity data each one reads.
    /// </summary>
    public static class ActivityTypeLm
    {
        public const int ActivityVisitDayPack = ActivityConst.TRIGGER_TYPE_VISIT_PACK;
        public const int ActivityVoyage = ActivityConst.TRIGGER_TYPE_VOYAGE;
        public const int ActivityWishingPool = ActivityConst.TRIGGER_TYPE_WISHING_POOL;
        public const int ActivityWonder = ActivityConst.TRIGGER_TYPE_WONDER_TASK;
    }
}
