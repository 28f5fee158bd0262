/*
 * Plain data holder for the alliance warehouse window's open options.
 */
namespace UI
{
    public class UIAllianceWarehouseData : UIData
    {
        public bool openDonate;
        public int selectItemID;
    }
}
