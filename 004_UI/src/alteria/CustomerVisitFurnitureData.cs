/*
 * Holds two counters for a customer's idle visits, the number allowed and the number already used,
 * encoded as varint fields 1 (tag 8) and 2 (tag 16). A zero counter is omitted. Decode zeroes both
 * before reading, so an omitted counter reads back as 0, and Reset zeroes them without input.
 */
using UnityEngine;
using GARBEZO; 
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// @brief：顾客挂机事件数据
    /// </summary>
    public sealed class CustomerVisitFurnitureData : IMessage
    {
        public int visitableTimes { get; set; } /// <summary>可挂机次数</summary>
        public int visitedTimes { get; set; } /// <summary>已挂机次数</summary>

        // entity must implement the following methods
        public void Encode(CodedOutputStream writer)
        {
            // visitableTimes
            if (visitableTimes != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(visitableTimes);
            }

            // visitedTimes
            if (visitedTimes != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(visitedTimes);
            }
        }

        /// <summary>
        /// No check ties visitedTimes to visitableTimes, so any pair of ints is accepted as read,
        /// including a used count above the allowed count.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            // default value
            visitableTimes = 0;
            visitedTimes = 0;
            // decode data
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        // visitableTimes
                        visitableTimes = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        // visitedTimes
                        visitedTimes = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        // Unknown tags are skipped.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            visitableTimes = 0;
            visitedTimes = 0;
        }
    }
}
