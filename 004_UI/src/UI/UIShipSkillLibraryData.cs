/*
 * A UIData payload carrying only a ship id.
 */
namespace UI
{
    public class UIShipSkillLibraryData: UIData
    {
        public int shipId;
    }
}
