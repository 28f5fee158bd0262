/*
 * A UIData payload carrying only a ship id.
 */
namespace UI
{
    public class UIShipPersonalizationData: UIData
    {
        public int shipId;
    }
}
