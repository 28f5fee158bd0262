using GameCommon.Const;

namespace GameCommon
{
    /// <summary>
    /// The player soldier types as an enum, with SoldierConst.SoldierType's numbers; None is 0.
    /// </summary>
    public enum SoldierType
    {
        None = 0,
        SoldierHunter = SoldierConst.SoldierType.Hunter,
        SoldierShooter = SoldierConst.SoldierType.Shooter,
        SoldierFighter = SoldierConst.SoldierType.Fighter,
    }
}
