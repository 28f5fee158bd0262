/*
 * Numeric sources report their change-source kind and hand out two nested maps, affixes keyed by
 * int and attributes keyed by long. Because C# requires out arguments to be assigned, implementers
 * set both maps even when returning false.
 */
using System.Collections.Generic;

namespace GameCommon.Numeric
{
    public interface INumericProvider
    {
        NumericChangeSourceType GetNumericChangeSourceType();
        
        /// <summary>
        /// 由具体的numeric 提供者来实现从配置中或者其他地方中读取初始化的 数值信息
        /// 信息包括 <affixMap, infoMap>
        /// </summary>
        /// <returns>是否可用</returns>
        bool GetNumericData(out Dictionary<long, Dictionary<int, long>> affixInfos, out Dictionary<long, Dictionary<long, long>> attrInfos);
    }
}
