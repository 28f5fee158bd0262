namespace CProto
{
    /// <summary>
    /// Clock ids (CTimePoint rows) that UIRechargeTreatPack hands to ClockManager.GetNextFireTime
    /// for its reset countdown. The code gives no values; they are distinct, in order.
    /// </summary>
    public enum CMD
    {
        WATCHAD_INVISSTMENT_FEERESH = 1,
    }
}
