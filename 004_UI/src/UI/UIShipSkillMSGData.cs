/*
 * A UIData payload pairing a ship id with a skill config id.
 */
namespace UI
{
    public class UIShipSkillMSGData: UIData
    {
        public int shipId;
        public int skillCfgId;
    }
}
