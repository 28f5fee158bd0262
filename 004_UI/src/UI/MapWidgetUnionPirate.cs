/*
 * On show, the union pirate HUD is filled with the unit's type id and maximum combat power; on
 * hide, the element is hidden.
 */
using alteria;
using Map;

namespace UI
{
    public class MapWidgetUnionPirate : MapWidgetUnitBase<UIHUDUnionPirate>
    {
        public MapWidgetUnionPirate(HUDMapManager manager) : base(manager) { }

        protected override void OnShown()
        {
            base.OnShown();
            var unit = Master;
            if (unit == null)
            {
                return;
            }
            var power = unit.GetComponent<NumericComp>().MaxCombatPower;
            Element.Refresh(unit.TypeID, power);
        }

        protected override void OnHidden()
        {
            Element.Hide();
        }
    }
}
