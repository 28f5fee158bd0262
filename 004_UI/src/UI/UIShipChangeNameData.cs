/*
 * A UIData payload carrying only a ship id.
 */
namespace UI
{
    public class UIShipChangeNameData: UIData
    {
        public int shipID;
    }
}
