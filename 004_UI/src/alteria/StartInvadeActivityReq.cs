/*
 * Serializes a request with an activity id as field 1 and a 32-bit server id as field 2, each
 * written only when nonzero. Decode zeroes both, then fills them from tags 8 and 16 and skips any
 * other tag.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// The reply type StartInvadeActivityAck is named by an unchecked string.
    /// </summary>
    [ResponseTypeAttribute("StartInvadeActivityAck")]
    public sealed class StartInvadeActivityReq : IRequest
    {
        public Int64 activityId { get; set; }
        public Int32 invadeServerId { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        if (activityId != 0) {
            writer.WriteTag(8);
            writer.WriteInt64(activityId);
        }
        // Tag 16 is field 2 as a varint, the same field number the reply uses for its server id.
        if (invadeServerId != 0) {
            writer.WriteTag(16);
            writer.WriteInt32(invadeServerId);
        }
    }

    public void Decode(CodedInputStream reader)
    {
        activityId = 0;
        invadeServerId = 0;
        uint __tag;
        while ((__tag = reader.ReadTag()) != 0) {
            switch (__tag) {
                case 8: {
                    activityId = reader.ReadInt64();
                    break;
                }
                case 16: {
                    invadeServerId = reader.ReadInt32();
                    break;
                }
                default:
                    reader.SkipLastField();
                    break;
            }
        }
    }

    public void Reset()
    {
        activityId = 0;
        invadeServerId = 0;
    }
    

    }
}
