/*
 * Persisted time of the daily reward claim, the star level and the exchange count, with setters;
 * AddExchangeTime adds to the count until ClearExchangeTime sets it back to zero.
 */
namespace DataModel
{
    [Bson.BsonModel]
    public class MichelinData
    {
        public long receiveDailyRewardTime;//领取每日奖励的时间
        public int starLevel = 0;          //达到的星级
        public int exchangeTime;           //已兑换次数
        
        public void UpdateReceiveDailyRewardTime(long receiveTime)
        {
            receiveDailyRewardTime = receiveTime;
        }

        public void UpdateStarLevel(int star)
        {
            starLevel = star;
        }

        public void ClearExchangeTime()
        {
            exchangeTime = 0;
        }

        public void AddExchangeTime(int exchangeCount)
        {
            exchangeTime += exchangeCount;
        }

    }
}
