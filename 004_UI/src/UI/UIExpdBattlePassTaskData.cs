/*
 * UI data holding an activity id and a config id.
 */
namespace UI
{
    public class UIExpdBattlePassTaskData : UIData
    {
        public long ActivityId;
        public int CfgId;
    }
}
