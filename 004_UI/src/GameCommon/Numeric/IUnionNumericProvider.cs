/*
 * Union counterpart of INumericProvider, which returns only the affix map and no attribute map.
 */
using System.Collections.Generic;

namespace GameCommon.Numeric
{
    public interface IUnionNumericProvider
    {
        NumericChangeSourceType GetNumericChangeSourceType();

        bool GetUnionNumericData(out Dictionary<long, Dictionary<int, long>> affixInfos);
    }
}
