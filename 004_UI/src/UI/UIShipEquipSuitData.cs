/*
 * A UIData payload carrying only a ship id.
 */
namespace UI
{
    public class UIShipEquipSuitData: UIData
    {
        public int shipId;
    }
}
