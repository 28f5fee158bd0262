/*
 * Message types for a rank list exchange: PullRankListReq asks for a range of one rank list, and
 * the ResponseType attribute names PullRankListAck for it, while three field-less notification
 * types decode by skipping every tag. PullRankListReq writes its key as a nested tag 10 message
 * and begin, end, seasonNum and reqServerID as varint tags 16, 24, 32 and 40 (fields 2 to 5), each
 * only when non-zero. Every Decode calls Reset first and loops until ReadTag returns 0, so it
 * consumes a whole message even when it keeps nothing from it.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Asks for the entries begin to end of one rank list, of a season and, across servers, of another server.
    /// </summary>
    [ResponseType("PullRankListAck")]
    public sealed class PullRankListReq : IRequest
    {
        /// <summary>
        /// Null means no rank list is named: Encode then writes no tag 10, and Decode leaves it
        /// null when tag 10 is absent.
        /// </summary>
        public RankKey key { get; set; }
        /// <summary>
        /// begin and end are sent only when non-zero, so a range starting at 0 goes out without tag
        /// 16 and the receiver gets 0 from its defaults; for example, begin 0 and end 50 write only
        /// tag 24 with 50.
        /// </summary>
        public int begin { get; set; }
        public int end { get; set; }
        public int seasonNum { get; set; }
        public int reqServerID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (key != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                key.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (begin != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(begin);
            }
            if (end != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(end);
            }
            if (seasonNum != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(seasonNum);
            }
            if (reqServerID != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(reqServerID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // A fresh RankKey replaces any earlier one, so if tag 10 appears twice
                        // only the last key is kept; if ReadMessageStart returns false, the key
                        // stays at its defaults but is no longer null.
                        key = new RankKey();
                        if (reader.ReadMessageStart())
                        {
                            key.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 16:
                        begin = reader.ReadInt32();
                        break;
                    case 24:
                        end = reader.ReadInt32();
                        break;
                    case 32:
                        seasonNum = reader.ReadInt32();
                        break;
                    case 40:
                        reqServerID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            // Setting key back to null rather than clearing it means a decode without tag 10 keeps
            // no key from a previous message.
            key = null;
            begin = 0;
            end = 0;
            seasonNum = 0;
            reqServerID = 0;
        }
    }

    /// <summary>
    /// Registered for the rank service; the client reads none of its fields, so all are skipped.
    /// </summary>
    public sealed class UpdateRankScoreNtf : IMessage
    {
        /// <summary>
        /// Writes nothing, so an encoded instance is empty.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
        }

        public void Decode(CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // With only a default case, every field is passed over by SkipLastField, so
                    // the stream is consumed and nothing is stored.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// Registered for the rank service; the client reads none of its fields, so all are skipped.
    /// </summary>
    public sealed class ResetRankScoreNtf : IMessage
    {
        public void Encode(CodedOutputStream writer)
        {
        }

        public void Decode(CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// Registered for the rank service; the client reads none of its fields, so all are skipped.
    /// </summary>
    public sealed class RemoveRankScoreNtf : IMessage
    {
        public void Encode(CodedOutputStream writer)
        {
        }

        public void Decode(CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
        }
    }
}
