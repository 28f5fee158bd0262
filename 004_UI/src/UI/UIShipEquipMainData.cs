/*
 * A UIData payload: ship id, ship part id, and a selected id that defaults to 0.
 */
namespace UI
{
    public class UIShipEquipMainData: UIData
    {
        public int shipId;
        
        public int shipPartId;

        public long selectId = 0;
    }
}
