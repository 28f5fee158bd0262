/*
 * A UIData payload holding one long customer id.
 */
namespace UI
{
    public class UISuggestCommodityData : UIData
    {
        public long customerID; //客户的cfgID
    }
}
