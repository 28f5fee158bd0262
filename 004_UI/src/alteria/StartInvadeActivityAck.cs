/*
 * Serializes a response with an error code, an activity id, a server id, a 64-bit time value and a
 * count. Encode writes errCode under tag 8032 first, then fields 1 to 4 as varints, omitting any
 * that are 0. Decode zeroes all five and then reads tags until ReadTag returns 0, skipping unknown
 * ones.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class StartInvadeActivityAck : IResponse
    {
        public Int32 errCode { get; set; }
        public Int64 activityId { get; set; }
        public Int32 invadeServerId { get; set; }
        public Int64 invadeTime { get; set; }
        public Int32 invasionCount { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        // 8032 is field 1004, wire type 0. It precedes field 1 in output, but Decode reads it
        // wherever it appears.
        if (errCode != 0) {
            writer.WriteTag(8032);
            writer.WriteInt32(errCode);
        }
        if (activityId != 0) {
            writer.WriteTag(8);
            writer.WriteInt64(activityId);
        }
        if (invadeServerId != 0) {
            writer.WriteTag(16);
            writer.WriteInt32(invadeServerId);
        }
        // invadeTime is 64-bit and written only when nonzero, so a time of 0 is indistinguishable
        // from an absent one after decoding.
        if (invadeTime != 0) {
            writer.WriteTag(24);
            writer.WriteInt64(invadeTime);
        }
        if (invasionCount != 0) {
            writer.WriteTag(32);
            writer.WriteInt32(invasionCount);
        }
    }

    public void Decode(CodedInputStream reader)
    {
        // All fields are reset first because Encode omits zeros; a reused instance would otherwise
        // keep stale values.
        errCode = 0;
        activityId = 0;
        invadeServerId = 0;
        invadeTime = 0;
        invasionCount = 0;
        uint __tag;
        while ((__tag = reader.ReadTag()) != 0) {
            switch (__tag) {
                case 8032: {
                    errCode = reader.ReadInt32();
                    break;
                }
                case 8: {
                    activityId = reader.ReadInt64();
                    break;
                }
                case 16: {
                    invadeServerId = reader.ReadInt32();
                    break;
                }
                case 24: {
                    invadeTime = reader.ReadInt64();
                    break;
                }
                case 32: {
                    invasionCount = reader.ReadInt32();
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
        errCode = 0;
        activityId = 0;
        invadeServerId = 0;
        invadeTime = 0;
        invasionCount = 0;
    }
    

    }
}
