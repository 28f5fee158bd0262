/*
 * Panel payload carrying only a unit ID.
 */
namespace UI
{
    public class UIMapWonderGloryListData:UIData
    {
        public long unitID;
    }
}
