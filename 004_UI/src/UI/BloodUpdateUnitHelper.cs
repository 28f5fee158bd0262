/*
 * Reads the bar's current value from a bound NumericComp and its maximum from that component's
 * MaxCombatPower. With no unit bound, both read 0 and the bar shows empty.
 */
using Map;

namespace UI
{
    public class BloodUpdateUnitHelper : BloodUpdateHelper
    {
        public BloodUpdateUnitHelper(UnityEngine.GameObject go) : base(go) { }

        public override void OnRelease()
        {
            mRefUnit = null;
        }

        public void RefreshHpUnit(NumericComp unit)
        {
            mRefUnit = unit;
            // Starts the shown value at the unit's current HP, so binding a unit draws the bar at
            // once without animating.
            mLastValue = HP;
            SetHp();
        }

        protected override long HP => mRefUnit?.HP ?? 0;
        protected override long MaxHP => mRefUnit?.MaxCombatPower ?? 0;

        private NumericComp mRefUnit;
    }
}
