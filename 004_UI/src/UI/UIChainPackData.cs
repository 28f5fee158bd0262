/*
 * Panel payload that carries one activity ID.
 */
namespace UI
{
    public class UIChainPackData:UIData
    {
        public long activityID;
    }
}
