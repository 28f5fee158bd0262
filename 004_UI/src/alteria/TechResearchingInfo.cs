/*
 * Holds an in-progress research: its ID, start and end times, the reset time of the daily research
 * limit, and a map from resource type ID to amount spent. Scalars go out as varint fields 1 to 4.
 * Each map pair goes out as a length-delimited record in field 5, with the key as field 1 and the
 * amount as field 2 inside. Decode and Reset zero the scalars and clear the map, and the
 * dictionary instance is reused, not replaced.
 */
using UnityEngine;
using GARBEZO; 
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// @brief：正在研究的
    /// </summary>
    public sealed class TechResearchingInfo : IMessage
    {
        public int researchID { get; set; } /// <summary>--研究ID</summary>
        public long researchStartTime { get; set; } /// <summary>开始时间</summary>
        public long researchEndTime { get; set; } /// <summary>结束时间</summary>
        public long researchUpTime { get; set; } /// <summary>今日研究次数上限的重置时间</summary>
        /// <summary>
        /// The setter is private and the dictionary is created once. Decode and Reset clear it in
        /// place, so references held elsewhere see the new contents.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, long> costResources { get; private set; } = new System.Collections.Generic.Dictionary<int, long>(); /// <summary>消耗资源（序列化成了数组）：Key=资源类型ID,Value=数量</summary>

        // entity must implement the following methods
        public void Encode(CodedOutputStream writer)
        {
            // researchID
            if (researchID != 0)
            {
                // researchID is 32-bit. The three times are 64-bit and use WriteInt64 under tags
                // 16, 24 and 32.
                writer.WriteTag(8);
                writer.WriteInt32(researchID);
            }

            // researchStartTime
            if (researchStartTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(researchStartTime);
            }

            // researchEndTime
            if (researchEndTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(researchEndTime);
            }

            // researchUpTime
            if (researchUpTime != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(researchUpTime);
            }

            // costResources
            {
                // Each pair becomes one record under tag 42 (field 5, wire type 2). For example,
                // resource 3 with amount 500 writes a record holding tag 8, varint 3, tag 16,
                // varint 500. An empty map writes nothing, and record order follows Dictionary
                // enumeration, which is not specified.
                System.Collections.Generic.Dictionary<int, long> costResourcesValue = costResources;
                foreach (System.Collections.Generic.KeyValuePair<int, long> costResourcesValuePair in costResourcesValue)
                {
                    writer.WriteTag(42);
                    writer.WriteMessageStart();
                    // A key of 0 or an amount of 0 is left out of the record, and the decoder's
                    // per-record defaults bring both back as 0.
                    if (costResourcesValuePair.Key != 0)
                    {
                        writer.WriteTag(8);
                        writer.WriteInt32(costResourcesValuePair.Key);
                    }

                    if (costResourcesValuePair.Value != 0L)
                    {
                        writer.WriteTag(16);
                        writer.WriteInt64(costResourcesValuePair.Value);
                    }

                    writer.WriteMessageEnd();
                }
            }
        }

        /// <summary>
        /// Scalars are zeroed and the map is cleared before reading, so nothing carries over from
        /// an earlier decode.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            // default value
            researchID = 0;
            researchStartTime = 0L;
            researchEndTime = 0L;
            researchUpTime = 0L;
            costResources.Clear();
            // decode data
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        // researchID
                        researchID = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        // researchStartTime
                        researchStartTime = reader.ReadInt64();
                        break;
                    }
                    case 24:
                    {
                        // researchEndTime
                        researchEndTime = reader.ReadInt64();
                        break;
                    }
                    case 32:
                    {
                        // researchUpTime
                        researchUpTime = reader.ReadInt64();
                        break;
                    }
                    case 42:
                    {
                        // costResources
                        if (reader.ReadMessageStart())
                        {
                            // These are per-record defaults: a record missing its key adds key 0,
                            // and one missing its amount adds 0.
                            int KeyKey = 0;
                            long KeyValue = 0L;
                            uint tagKey;
                            // The inner loop relies on ReadTag returning 0 at the end of the
                            // record opened by ReadMessageStart. Otherwise it would read on into
                            // the outer fields.
                            while ((tagKey = reader.ReadTag()) != 0)
                            {
                                switch (tagKey)
                                {
                                    case 8:
                                    {
                                        // Key
                                        KeyKey = reader.ReadInt32();
                                        break;
                                    }
                                    case 16:
                                    {
                                        // Value
                                        KeyValue = reader.ReadInt64();
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }

                            // Dictionary.Add throws ArgumentException for an existing key. Two
                            // records with the same resource type, or two with no key, make Decode
                            // throw.
                            costResources.Add(KeyKey, KeyValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                    {
                        // Unknown outer tags are skipped.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Must match the resets at the start of Decode.
        /// </summary>
        public void Reset()
        {
            researchID = 0;
            researchStartTime = 0L;
            researchEndTime = 0L;
            researchUpTime = 0L;
            costResources.Clear();
        }
    }
}
