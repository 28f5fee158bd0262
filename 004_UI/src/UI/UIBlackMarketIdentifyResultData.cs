/*
 * Open data naming the identified item, whose bmItemType selects the compared slot.
 */
namespace UI
{
    public class UIBlackMarketIdentifyResultData : UIData
    {
        public alteria.BmItemInfo bmItemInfo;
    }

}
