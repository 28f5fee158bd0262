/*
 * Panel payload with a unit ID, a type ID and a season number.
 */
namespace UI
{
    public class UIMapWonderRewardData : UIData
    {
        public long UnitID;
        public int TypeID;
        public int SeasonNum;
    }
}
