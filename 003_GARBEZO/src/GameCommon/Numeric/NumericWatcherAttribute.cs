/*
 * Attribute whose key is numericType, or numericType × 10000 + specialSubType when the subtype is
 * positive: 12 and 3 give 120003.
 */
using System;

namespace GameCommon.Numeric
{
    public class NumericWatcherAttribute : Attribute
    {
        public long NumericType { get; }

        public NumericWatcherAttribute(long numericType, long specialSubType = 0)
        {
            NumericType = specialSubType > 0 ? numericType * 10000 + specialSubType : numericType;
        }
    }
}
