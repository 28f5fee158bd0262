/*
 * Lets Unity save dictionaries by mirroring entries into two parallel serialized lists.
 * OnBeforeSerialize copies each pair in enumeration order, and OnAfterDeserialize clears and
 * rebuilds the dictionary from them. The sorted variant works the same way, so its lists come out
 * in key order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Serializable Dictionary for unity, since unity doesn't support dictionaries
/// </summary>
[System.Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    /// <summary>
    /// FormerlySerializedAs lets data saved under the old field names still load into these lists.
    /// </summary>
    [FormerlySerializedAs("mKeys")]
    [SerializeField]
    private List<TKey> keys;
    [FormerlySerializedAs("mValues")]
    [SerializeField]
    private List<TValue> values;

    public SerializableDictionary()
    {
    }

    public SerializableDictionary(IEqualityComparer<TKey> comparer) : base(comparer)
    {
    }

    public void OnBeforeSerialize()
    {
        keys = new List<TKey>(Count);
        values = new List<TValue>(Count);

        foreach (KeyValuePair<TKey, TValue> kvp in this)
        {
            keys.Add(kvp.Key);
            values.Add(kvp.Value);
        }
    }

    public void OnAfterDeserialize()
    {
        Clear();
        // Pairs are matched by index up to the shorter list, so extra keys or values are dropped,
        // and a repeated key makes Add throw.
        for (int i = 0, count = Mathf.Min(keys.Count, values.Count); i < count; ++i)
        {
            Add(keys[i], values[i]);
        }
    }
}


/// <summary>
/// Serializable Sorted Dictionary for unity, since unity doesn't support dictionaries
/// </summary>
[System.Serializable]
public class SerializableSortedDictionary<TKey, TValue> : SortedDictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    [FormerlySerializedAs("mKeys")]
    [SerializeField]
    private List<TKey> keys;
    [FormerlySerializedAs("mValues")]
    [SerializeField]
    private List<TValue> values;

    public void OnBeforeSerialize()
    {
        keys = new List<TKey>(Count);
        values = new List<TValue>(Count);

        foreach (KeyValuePair<TKey, TValue> kvp in this)
        {
            keys.Add(kvp.Key);
            values.Add(kvp.Value);
        }
    }

    public void OnAfterDeserialize()
    {
        Clear();
        for (int i = 0, count = Mathf.Min(keys.Count, values.Count); i < count; ++i)
        {
            Add(keys[i], values[i]);
        }
    }
}
