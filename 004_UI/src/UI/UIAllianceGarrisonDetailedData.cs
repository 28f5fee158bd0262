using alteria;
using Map;

namespace UI
{
    /// <summary>
    /// isAttacker defaults to true unless the caller sets it.
    /// </summary>
    public class UIAllianceGarrisonDetailedData : UIData
    {
        public long unitID;     // for reinforce city data, this is city id
        public int unitType;    // for reinforce city data, always be GameCommon.Const.CUnitType.TypePlayerCityMain
        public EntityUnitMailBox mailBox;
        public bool isAttacker = true;
    }
}
