/*
 * Popup payload with a player ID and an end timestamp.
 */
namespace UI
{
    public class UISnockPopData:UIData
    {
        public long playerID;
        public long endTime;//结束打击时长时间戳
    }
}
