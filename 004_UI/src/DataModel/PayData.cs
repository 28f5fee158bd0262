/*
 * Persisted payment totals, currency balances, the r level and the time it was last updated, plus
 * delivery records; deliveryProductRecords has no initializer, so it starts null.
 */
using System.Collections.Generic;
using alteria;

namespace DataModel
{
    [Bson.BsonModel]
    public sealed class PayData
    {
        public long newTotalPayMoney;
        //发货结果
        public List<DeliveryProductNtf> deliveryProductRecords;
        public long innerCurrency;//内置货币
        public long totalInnerCurrency;//总共得到的内置货币
        public int rLevel;//r等级
        public long lastUpdateRLevelTs; //上次更新等级的时间
    }
}
