/*
 * Recharge tab input: a pack type ID, a pack ID and a selected ID.
 */
namespace UI
{
    public class UIRechargeTabData : UIData
    {
        public int PackTypeID;
        public long PackID;
        public int SelectID;
    }
}
