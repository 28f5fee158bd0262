/*
 * Holds the key used to query a ranking: a 32-bit rank type in field 1 (tag 8) and a 64-bit ID in
 * field 2 (tag 16). Zero values are not written. Decode zeroes both fields before reading, and
 * Reset zeroes them without input.
 */
using UnityEngine;
using GARBEZO; 
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// @brief：查询排行榜用的Key
    /// </summary>
    public sealed class RankKey : IMessage
    {
        public int rankType { get; set; } /// <summary>排行榜类型：个人积分榜=Client.Rank.RankType,军团积分榜,....</summary>
        public long ID { get; set; } /// <summary>军团UID/func</summary>

        // entity must implement the following methods
        public void Encode(CodedOutputStream writer)
        {
            // rankType
            if (rankType != 0)
            {
                // Example: rankType 4 writes tag 8 then varint 4. A rankType of 0 writes nothing
                // and reads back as 0.
                writer.WriteTag(8);
                writer.WriteInt32(rankType);
            }

            // ID
            if (ID != 0L)
            {
                // The ID is 64-bit and is read back with ReadInt64 in the field-2 case.
                writer.WriteTag(16);
                writer.WriteInt64(ID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // default value
            rankType = 0;
            ID = 0L;
            // decode data
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        // rankType
                        rankType = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        // ID
                        ID = reader.ReadInt64();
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
            rankType = 0;
            ID = 0L;
        }
    }
}
