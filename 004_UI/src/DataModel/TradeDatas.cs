/*
 * Stores a player's trading-post customers keyed by ID, plus sales and creation counters and
 * per-event accumulated durations kept in specialEventData. The methods wrap the customer map for
 * lookup, add, removal and enumeration, and count customers that match both a type and a creation
 * source. Removal flags the customer object before dropping it from the map, so code still holding
 * that object can tell it is gone.
 */
using System.Collections.Generic;
using Bson;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    /// <summary>
    /// 玩家交易商所数据
    /// </summary>
    [BsonModel]
    public sealed class TradeDatas
    {
        /// <summary>
        /// 客户数据
        /// </summary>
        public Dictionary<long, alteria.CustomerData> customerDatas = new Dictionary<long, alteria.CustomerData>();

        public alteria.ShopSpecialEventData specialEventData = new alteria.ShopSpecialEventData();
        
        /// <summary>
        /// 交易商所客户数量
        /// </summary>
        public int CustomerCount => customerDatas.Count;
        
        public long goldFromSales;                              //上一次结算时，还未处理完客户获得金币，最大不能超过客户挂单时的最大预期值
        public bool enableAutoCreateCustomer;                   //开启自动生成客户


        public int createCount;                                 //客户自动生成次数（自动|领券）
        
        public int transactedNumToday;                          //当日已处理客户数量;

        
        public int GetTypedCustomerCount(alteria.CustomerType type, alteria.CustomerCreateSource createSource)
        {
            int count = 0;
            foreach (var (_, data) in customerDatas)
            {
                if (data.type == type && data.createSource == createSource)
                {
                    count++;
                }
            }

            return count;
        }

        public bool TryGetCustomerData(long id, out alteria.CustomerData data)
        {
            return customerDatas.TryGetValue(id, out data);
        }

        public bool AddCustomerData(long id, alteria.CustomerData data)
        {
            // TryAdd leaves an existing customer with the same ID untouched and returns false
            // rather than overwriting.
            return customerDatas.TryAdd(id, data);
        }

        public bool RemoveCustomerData(long id)
        {
            if (customerDatas.TryGetValue(id, out var data))
            {
                // The flag is set on the object itself, so any holder of this customer sees
                // isRemoved as true after it leaves the map.
                data.isRemoved = true;
            }
            
            return customerDatas.Remove(id);
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, so IDs accumulate if the same list is
        /// reused.
        /// </summary>
        public void GetCustomerIDs(List<long> ids)
        {
            foreach (var (key, _) in customerDatas)
            {
                ids.Add(key);
            }
        }

        /// <summary>
        /// Lazily yields from the live map; adding or removing customers while a caller is still
        /// iterating would throw.
        /// </summary>
        public IEnumerable<alteria.CustomerData> EnumerateCustomers()
        {
            foreach (var (_, data) in customerDatas)
            {
                yield return data;
            }
        }

        public int GetSpecialEventAccumActiveDuration(int eventCfgID)
        {
            return specialEventData.eventAccumActiveDuration.GetValueOrDefault(eventCfgID, 0);
        }
        
        public void SetSpecialEventAccumActiveDuration(int eventCfgID, int duration)
        {
            specialEventData.eventAccumActiveDuration[eventCfgID] = duration;
        }
        
        public void AddSpecialEventAccumActiveDuration(int eventCfgID, int addValue)
        {
            // Adds to the stored duration, or starts from addValue when the event has none; e.g.
            // stored 30 plus 15 gives 45, and a new event given 15 stores 15.
            int duration = specialEventData.eventAccumActiveDuration.TryGetValue(eventCfgID, out var value) ? value + addValue : addValue;
            specialEventData.eventAccumActiveDuration[eventCfgID] = duration;
        } 
    }
}
