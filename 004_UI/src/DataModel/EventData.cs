/*
 * Stores long counters addressed by one, two or three int keys, with each depth in its own map, so
 * the same first key can hold a value at every depth independently. The deeper maps nest LayerData
 * and TwoLayerData dictionaries. SetValue and AddValue create missing layers on the way down,
 * while GetValue only reads and returns the caller's default when any layer is absent.
 */
using alteria;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
    [Bson.BsonModel]
    public sealed class EventData
    {
        /// <summary>
        /// One-key values; a key here is unrelated to the same number used as key1 in the deeper
        /// maps.
        /// </summary>
        public Dictionary<int, long> oneKeyDatas = new Dictionary<int, long>();
        public Dictionary<int, LayerData> twoKeysDatas = new Dictionary<int, LayerData>();
        public Dictionary<int, TwoLayerData> threeKeysDatas = new Dictionary<int, TwoLayerData>();

        /// <summary>
        /// Clears the key at all three depths, dropping every nested value under it in the two- and
        /// three-key maps.
        /// </summary>
        public void RemoveKey(int key)
        {
            oneKeyDatas.Remove(key);
            twoKeysDatas.Remove(key);
            threeKeysDatas.Remove(key);
        }

#region one key
        public long GetValue(int key, long defaultValue = 0)
        {
            return oneKeyDatas.GetValueOrDefault(key, defaultValue);
        }
        
        public void SetValue(int key, long value)
        {
            oneKeyDatas[key] = value;
        }

        public void AddValue(int key, long value)
        {
            // A missing key counts as 0: AddValue(7, 5) on an empty map stores 5, and a following
            // AddValue(7, -2) leaves 3.
            oneKeyDatas[key] = oneKeyDatas.GetValueOrDefault(key) + value; 
        }
#endregion


#region two keys
        public long GetValue(long key1, int key2, long defaultValue = 0)
        {
            var value = defaultValue;
            // key1 arrives as long but is cast to int to match the int keys that SetValue and
            // AddValue store.
            if (twoKeysDatas.TryGetValue((int)key1, out var layerData))
            {
                value = layerData.dict.GetValueOrDefault(key2, defaultValue);
            }
            return value;
        }

        public void SetValue(int key1, int key2, long value)
        {
            // The inner LayerData is created and registered before writing, so the first write
            // under key1 builds its layer.
            if (!twoKeysDatas.TryGetValue(key1, out var layerData))
            {
                layerData = new LayerData();
                twoKeysDatas[key1] = layerData;
            }
            
            layerData.dict[key2] = value;
        }

        public void AddValue(int key1, int key2, long value)
        {
            if (!twoKeysDatas.TryGetValue(key1, out var layerData))
            {
                layerData = new LayerData();
                twoKeysDatas[key1] = layerData;
            }
            
            layerData.dict[key2] = layerData.dict.GetValueOrDefault(key2) + value;
        }
#endregion

#region three keys
        public long GetValue(long key1, long key2, int key3, long defaultValue = 0)
        {
            var value = defaultValue;
            // Both layers must exist; if either lookup fails the caller's default is returned and
            // nothing is created.
            if (threeKeysDatas.TryGetValue((int)key1, out var twoLayerData)
                && twoLayerData.dict.TryGetValue((int)key2, out var layerData))
            {
                value = layerData.dict.GetValueOrDefault(key3, defaultValue);
            }
            return value;
        }

        public void SetValue(int key1, int key2, int key3, long value)
        {
            if (!threeKeysDatas.TryGetValue(key1, out var twoLayerData))
            {
                twoLayerData = new TwoLayerData();
                threeKeysDatas[key1] = twoLayerData;
            }

            if (!twoLayerData.dict.TryGetValue(key2, out var layerData))
            {
                layerData = new LayerData();
                twoLayerData.dict[key2] = layerData;
            }
            
            layerData.dict[key3] = value;
        }

        public void AddValue(int key1, int key2, int key3, long value)
        {
            if (!threeKeysDatas.TryGetValue(key1, out var twoLayerData))
            {
                twoLayerData = new TwoLayerData();
                threeKeysDatas[key1] = twoLayerData;
            }

            if (!twoLayerData.dict.TryGetValue(key2, out var layerData))
            {
                layerData = new LayerData();
                twoLayerData.dict[key2] = layerData;
            }
            
            // Same on-demand layer creation as SetValue, then the stored value, or 0 when absent,
            // is increased by value.
            layerData.dict[key3] = layerData.dict.GetValueOrDefault(key3) + value;
        }
#endregion
        
        /// <summary>
        /// One level of int-to-long values, used as the innermost layer of both nested maps.
        /// </summary>
        public sealed class LayerData
        {
            public Dictionary<int, long> dict = new Dictionary<int, long>();
        }

        public sealed class TwoLayerData
        {
            public Dictionary<int, LayerData> dict = new Dictionary<int, LayerData>();
        }
    }
}
