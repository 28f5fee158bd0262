using GameCommon.Const;

namespace Logic
{
    /// <summary>
    /// Resource ids ResMeta compares with; the values are GameCommon.Const.ResID's.
    /// </summary>
    public enum EResType
    {
        Gold = ResID.GOLD,
        VipExp = ResID.VIP_EXP,
    }
}
