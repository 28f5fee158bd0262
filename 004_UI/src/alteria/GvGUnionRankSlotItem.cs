/*
 * Holds one union's row in a GvG ranking: server, union ID, total score, stronghold score, defeat
 * count and rank. These are written as varint fields 1 to 6 (tags 8 to 48) in that order. Zero
 * values are omitted, and Decode zeroes all fields before reading, so omitted ones come back as 0.
 * Reset zeroes them without input.
 */
using UnityEngine;
using GARBEZO; 
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// @brief：军团排名槽数据
    /// </summary>
    public sealed class GvGUnionRankSlotItem : IMessage
    {
        /// <summary>
        /// serverId and rank are 32-bit and use WriteInt32 and ReadInt32, while the ID and the
        /// three counters are 64-bit and use the Int64 calls. Changing a property's type means
        /// changing both matching calls.
        /// </summary>
        public int serverId { get; set; } /// <summary>军团服务器ID</summary>
        public long unionId { get; set; } /// <summary>军团ID</summary>
        public long score { get; set; } /// <summary>军团总分</summary>
        public long flagScore { get; set; } /// <summary>军团据点分数</summary>
        public long defeatCount { get; set; } /// <summary>军团击杀数</summary>
        public int rank { get; set; } /// <summary>军团当前排名</summary>

        // entity must implement the following methods
        public void Encode(CodedOutputStream writer)
        {
            // serverId
            if (serverId != 0)
            {
                // Example: serverId 3 writes tag 8 followed by varint 3. A serverId of 0 writes
                // nothing.
                writer.WriteTag(8);
                writer.WriteInt32(serverId);
            }

            // unionId
            if (unionId != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(unionId);
            }

            // score
            if (score != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(score);
            }

            // flagScore
            if (flagScore != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(flagScore);
            }

            // defeatCount
            if (defeatCount != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(defeatCount);
            }

            // rank
            if (rank != 0)
            {
                // A rank of 0 is not sent, so a receiver sees 0 both for a rank of 0 and for a
                // missing rank.
                writer.WriteTag(48);
                writer.WriteInt32(rank);
            }
        }

        /// <summary>
        /// Each field is reset first, so fields missing from the stream never keep earlier values.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            // default value
            serverId = 0;
            unionId = 0L;
            score = 0L;
            flagScore = 0L;
            defeatCount = 0L;
            rank = 0;
            // decode data
            uint tag;
            // The loop runs until ReadTag returns 0. A repeated tag overwrites the earlier value.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        // serverId
                        serverId = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        // unionId
                        unionId = reader.ReadInt64();
                        break;
                    }
                    case 24:
                    {
                        // score
                        score = reader.ReadInt64();
                        break;
                    }
                    case 32:
                    {
                        // flagScore
                        flagScore = reader.ReadInt64();
                        break;
                    }
                    case 40:
                    {
                        // defeatCount
                        defeatCount = reader.ReadInt64();
                        break;
                    }
                    case 48:
                    {
                        // rank
                        rank = reader.ReadInt32();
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

        /// <summary>
        /// Same defaults as Decode.
        /// </summary>
        public void Reset()
        {
            serverId = 0;
            unionId = 0L;
            score = 0L;
            flagScore = 0L;
            defeatCount = 0L;
            rank = 0;
        }
    }
}
