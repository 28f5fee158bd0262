/*
 * Serializes a response with an error code and an activity id. Encode writes errCode under tag
 * 8032 and the id as field 1, dropping zeros, so Decode's initial reset supplies 0 for any missing
 * field.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class StartKvkCrossActivityAck : IResponse
    {
        public Int32 errCode { get; set; }
        public Int64 activityId { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        if (errCode != 0) {
            writer.WriteTag(8032);
            writer.WriteInt32(errCode);
        }
        if (activityId != 0) {
            writer.WriteTag(8);
            writer.WriteInt64(activityId);
        }
    }

    public void Decode(CodedInputStream reader)
    {
        errCode = 0;
        activityId = 0;
        uint __tag;
        while ((__tag = reader.ReadTag()) != 0) {
            switch (__tag) {
                case 8: {
                    activityId = reader.ReadInt64();
                    break;
                }
                default:
                    // The error code is handled in the default branch. Any other unknown tag is
                    // skipped.
                    if (__tag == 8032) {
                        errCode = reader.ReadInt32();
                    } else {
                        reader.SkipLastField();
                    }
                    break;
            }
        }
    }

    public void Reset()
    {
        errCode = 0;
        activityId = 0;
    }
    

    }
}
