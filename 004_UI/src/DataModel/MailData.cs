/*
 * Persisted mail state: whether the server mail group was joined, which global compensation ids
 * were taken, and the days an email was already sent.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    [Bson.BsonModel]
    public sealed class MailData
    {
        public bool isJoinedServerMailGroup;
        public List<int> gotGlobalCompensationIds = new List<int>();

        //记录已发送过Email的时间 
        //这个数据主要是用来存储 这个前段打点导致的问题
        //调用太多次接口 导致接口报错 于是用这个来缓存

        public HashSet<int> sendMailDays = new HashSet<int>();
    }
}
