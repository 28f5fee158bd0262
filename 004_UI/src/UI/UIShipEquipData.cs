/*
 * A UIData payload carrying one equipment id as a long.
 */
namespace UI
{
    public class UIShipEquipData: UIData
    {
        public long equipId;
    }
}
