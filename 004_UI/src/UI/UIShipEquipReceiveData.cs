/*
 * A UIData payload: ShipEquipData, skill-display and compose flags, and the last and current
 * collect scores.
 */
namespace UI
{
    public class UIShipEquipReceiveData: UIData
    {
        public alteria.ShipEquipData equipData;
        
        public bool isSkillDisplay;

        public long lastCollectScore;

        public long nowCollectScore;

        public bool isCompose;
    }
}
