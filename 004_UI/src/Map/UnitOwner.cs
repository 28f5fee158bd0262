using GameCommon.Const;

namespace Map
{
    /// <summary>
    /// The unit type that the replay and exercise battle fields create their units under; the
    /// value is CUnitType.REPLAY, the type UnitReplayBuilder registers for.
    /// </summary>
    public enum UnitOwner
    {
        OwnerReplay = CUnitType.REPLAY,
    }
}
