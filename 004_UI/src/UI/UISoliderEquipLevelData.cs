/*
 * A UIData payload carrying a single equip id.
 */
namespace UI
{
    public class UISoliderEquipLevelData: UIData
    {
        public int equipId;
    }
}
