/*
 * Holds one player's numeric attributes, keyed by a numeric type id and stored as long integers,
 * for the damage, purchase, upgrade and research calculations described below. Typed getters read
 * through one lookup. That lookup falls back to a per-type initial value when the key is missing,
 * and the ratio getters treat the stored long as a fixed-point number scaled by 10000. Besides the
 * attributes, the class carries dictionaries for max-limit increments, change sources, power caps
 * per level and season troop values. Several of these are marked for memory-only serialization or
 * ignored by BSON.
 */
using Bson;
using alteria;
using GameCommon;
using GameCommon.Numeric;
using MongoDB.Bson.Serialization.Attributes;
using System.Collections.Generic;

namespace DataModel
{
    /// <summary>
    /// 不管是自己的还是其他玩家的伤害、购买、升级、研究计算，
    /// 查询上都基于不同玩家的NumericData，所以这些玩法只要有NumericData功能就可以实现。
    /// </summary>
    [BsonModel]
    public class NumericData
    {
        /// <summary>
        /// 全游戏战力提升总进度id
        /// 每提升玩家战力10000点，此值+1。该值由月球周榜系统计算得来。
        /// </summary>
        public int powerProgressId;

        /// <summary>
        /// 数值，比例类（带小数点）
        /// </summary>
        /// <param name="numericType"></param>
        /// <returns></returns>
        public float GetAsFloat(long numericType)
        {
            // Ratios are stored as integers scaled by 10000, so a stored 2500 returns 0.25f and a
            // stored 15000 returns 1.5f. Multiplying by 1f first forces floating-point division
            // instead of integer division.
            return (1f * GetByKey(numericType)) / 10000;
        }

        /// <summary>
        /// 数值，比例类（带小数点）
        /// </summary>
        /// <param name="numericType"></param>
        /// <returns></returns>
        public double GetAsDouble(long numericType)
        {
            // Same scaling as GetAsFloat in double precision, so a stored 3 returns 0.0003 without
            // float rounding.
            return (1.0 * GetByKey(numericType)) / 10000;
        }

        /// <summary>
        /// 数值，其他类
        /// </summary>
        /// <param name="numericType"></param>
        /// <returns></returns>
        public int GetAsInt(long numericType)
        {
            // The long is narrowed to int, so this getter is only meaningful for types whose
            // values fit in 32 bits. GetAsLong returns the full value.
            return (int)GetByKey(numericType);
        }

        /// <summary>
        /// 数值，其他类
        /// </summary>
        /// <param name="numericType"></param>
        /// <returns></returns>
        public long GetAsLong(long numericType)
        {
            return GetByKey(numericType);
        }

        /// <summary>
        /// 这里只用于角色数值系统初始化调用
        /// </summary>
        /// <param name="dict"></param>
        public void InitNumericAttrs(Dictionary<long, long> dict)
        {
            // Replaces the whole attribute container instead of merging into it, so any values set
            // before this call are dropped.
            numericAttrs = new NumericValueDictionary(dict);
        }

        /// <summary>
        /// 获取数值对应key所指的数值类型，如果不存在返回它的初始值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private long GetByKey(long key)
        {
            // Every public getter goes through here. A key absent from numericAttrs yields
            // whatever NumericUtils.GetNumericInitVal returns for that key rather than 0, so a
            // missing type and a type explicitly stored as its initial value read the same.
            return numericAttrs.GetValueOrDefault(key, GameCommon.Numeric.NumericUtils.GetNumericInitVal(key));
        }

        /// <summary>
        ///角色属性面板数值【已经算好所有百分比和修正值后的数值】
        /// </summary>
        public NumericValueDictionary numericAttrs = new NumericValueDictionary();

        /// <summary>
        /// 各属性最大值相对于的增量数值[key为阈值type值、value为映射的属性类型值]
        /// 战力系统用于存储最大值增量，比如精英闭环最大行军队伍数量等等
        /// </summary>
        public Dictionary<long, long> numericMaxLimitAddVals = new Dictionary<long, long>();

        /// <summary>
        /// 数值变化的来源记录
        /// </summary>
        [BsonIgnore]  // 不保存到数据库
        public NumericChangeInfos numericChangeInfos = new NumericChangeInfos();

        /// <summary>
        /// Marked for the Memory target only, unlike the unattributed fields around it.
        /// </summary>
        [BsonSerializationTargets(SerializationTargets.Memory)]
        public Dictionary<long, ChangeSourceData> numericChangeSources = new Dictionary<long, ChangeSourceData>();


        /// <summary>
        /// [key,value]->[等级,战力上限值]
        /// </summary>
        public Dictionary<int, long> powerCaps = new Dictionary<int, long>();

        /// <summary>
        /// 数据合格来源记录
        /// </summary>
        [BsonSerializationTargets(SerializationTargets.Memory)]
        public List<PowerCapSourceTypeData> powerCapSourceTypeDatas = new List<PowerCapSourceTypeData>();

        /// <summary>
        /// 玩家赛季rvt中的伤害、生命值、战力数据，根据赛季变化进行更新
        /// </summary>
        [BsonSerializationTargets(SerializationTargets.Memory)]
        public Dictionary<long, long> seasonTroopAttrInfos = new Dictionary<long, long>();
    }
}
