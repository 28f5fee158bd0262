/*
 * A UIData payload carrying a single skill config id.
 */
namespace UI
{
    public class UIShipSkillGainData: UIData
    {
        public int skillCfgId;
    }
}
