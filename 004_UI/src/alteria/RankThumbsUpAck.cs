/*
 * A request to give thumbs-up to a player on a ranking list, and its reply. The request carries
 * ranking type, target player id, count and the target's server id under fields 1 to 4. The reply
 * carries an error code under field 1004 and the first three of those fields under the same tags,
 * without the server id. Encode omits zero fields, Decode zeroes every field before reading, and
 * Reset restores the same zeros.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Links this request to RankThumbsUpAck, the reply class in this file.
    /// </summary>
    [ResponseTypeAttribute("RankThumbsUpAck")]
    public sealed class RankThumbsUpReq : IRequest
    {
        /// <summary> 排行榜类型
        /// </summary>
        public int  rankType { get; set; }
        /// <summary> 排行榜玩家ID
        /// </summary>
        public long  targetID { get; set; }
        /// <summary> 本次 + 几个赞
        /// </summary>
        public int  count { get; set; }
        /// <summary> 目标玩家的 serverID
        /// </summary>
        public int  targetServerID { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            // Each tag is the field number times 8 plus the wire type. Tags 8, 16, 24 and 32 are
            // fields 1 to 4, all varints, e.g. field 4 gives 4 × 8 + 0 = 32.
            if (rankType != 0)
            { 
                writer.WriteTag(8);
                writer.WriteInt32(rankType);
            }
            if (targetID != 0)
            { 
                writer.WriteTag(16);
                writer.WriteInt64(targetID);
            }
            if (count != 0)
            { 
                writer.WriteTag(24);
                writer.WriteInt32(count);
            }
            if (targetServerID != 0)
            { 
                // targetServerID exists only in the request; if tag 32 reached the reply's Decode,
                // it would be skipped through SkipLastField.
                writer.WriteTag(32);
                writer.WriteInt32(targetServerID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
                 rankType = 0;
                 targetID = 0;
                 count = 0;
                 targetServerID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // A missing field stays at the 0 set above, and a field sent twice keeps the
                    // last value read.
                    case 8: rankType = reader.ReadInt32(); break;
                    case 16: targetID = reader.ReadInt64(); break;
                    case 24: count = reader.ReadInt32(); break;
                    case 32: targetServerID = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 rankType = 0;
                 targetID = 0;
                 count = 0;
                 targetServerID = 0;
        }
    }
    public sealed class RankThumbsUpAck : IResponse
    {
        public int  errCode { get; set; }
        /// <summary> 排行榜类型
        /// </summary>
        public int  rankType { get; set; }
        /// <summary> 排行榜玩家ID
        /// </summary>
        public long  targetID { get; set; }
        /// <summary> 本次 + 几个赞
        /// </summary>
        public int  count { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            { 
                // The error code uses field 1004 (1004 × 8 = 8032), well apart from the data
                // fields 1 to 3.
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (rankType != 0)
            { 
                writer.WriteTag(8);
                writer.WriteInt32(rankType);
            }
            if (targetID != 0)
            { 
                writer.WriteTag(16);
                writer.WriteInt64(targetID);
            }
            if (count != 0)
            { 
                writer.WriteTag(24);
                writer.WriteInt32(count);
            }
        }
        public void Decode(CodedInputStream reader)
        {
                 errCode = 0;
                 rankType = 0;
                 targetID = 0;
                 count = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: rankType = reader.ReadInt32(); break;
                    case 16: targetID = reader.ReadInt64(); break;
                    case 24: count = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 errCode = 0;
                 rankType = 0;
                 targetID = 0;
                 count = 0;
        }
    }
}
