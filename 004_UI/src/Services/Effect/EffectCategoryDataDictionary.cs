/*
 * Serializable map from effect category to its data, comparing keys with EffectCategoryComparer.
 */
using System;
using GARBEZO;

namespace Services.Effect
{
    [Serializable]
    public class EffectCategoryDataDictionary : SerializableDictionary<EffectCategory, EffectCategoryData>
    {
        public EffectCategoryDataDictionary() : base(new EffectCategoryComparer())
        {
            
        }
    }
}
