/*
 * Weekly card replacement panel input holding one pack config ID.
 */
namespace UI
{
    public class UIWeeklyCardReplacementData : UIData
    {
        public int PackCfgID;
    }
}
