/*
 * A UIData payload: a level and a soldier id.
 */
namespace UI
{
    public class UISoliderPropertyTotalData: UIData
    {
        public int level;

        public int soldierId;
    }
}
