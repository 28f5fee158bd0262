/*
 * A UIData payload: ship id, skill config id, and a showExchange flag.
 */
namespace UI
{
    public class UIShipSkillStrengthenData: UIData
    {
        public int shipId;
        public int skillCfgId;
        public bool showExchange;
    }
}
