/*
 * Carries the blueprint config ID that the unlock screen shows.
 */
namespace UI
{
    public class UIUnlockBPData : UIData
    {
        public int BpCfgID;
    }
}
