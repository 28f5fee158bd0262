/*
 * Payload for one info row: left and right strings, a union ID and an effect flag.
 */
namespace UI
{
    public class UIMapUnitInfoItemData : UIData
    {
        public string StrLeft;
        public string StrRight;
        public long UnionID;
        public bool PlayEffect;
    }
}
