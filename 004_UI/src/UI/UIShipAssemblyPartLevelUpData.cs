/*
 * A UIData payload that identifies a ship by its int id.
 */
namespace UI
{
    public class UIShipAssemblyPartLevelUpData: UIData
    {
        public int shipId;
    }
}
