/*
 * Panel payload carrying only a wonder ID.
 */
namespace UI
{
    public class UIMapQuarterData:UIData
    {
        public long wonderId;
    }
}
