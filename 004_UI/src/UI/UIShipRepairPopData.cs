/*
 * A UIData payload carrying only a ship id.
 */
namespace UI
{
    public class UIShipRepairPopData: UIData
    {
        public int shipId;
    }
}
