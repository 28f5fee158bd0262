/*
 * Compares EffectCategory values with == and hashes each by its integer value, so equal categories
 * always share a hash.
 */
using System.Collections.Generic;

namespace Services.Effect
{
    public class EffectCategoryComparer : IEqualityComparer<EffectCategory>
    {
        public bool Equals(EffectCategory x, EffectCategory y)
        {
            return x == y;
        }

        public int GetHashCode(EffectCategory obj)
        {
            return (int)obj;
        }
    }
}
