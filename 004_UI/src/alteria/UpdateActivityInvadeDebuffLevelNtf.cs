/*
 * Serializes a notification with an activity id as field 1 and a debuff level as field 2, each
 * written only when nonzero. Decode zeroes both and then fills them from tags 8 and 16, skipping
 * others.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UpdateActivityInvadeDebuffLevelNtf : IMessage
    {
        public Int64 activityId { get; set; }
        public Int32 debuffLevel { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        if (activityId != 0) {
            writer.WriteTag(8);
            writer.WriteInt64(activityId);
        }
        // A level of 0 is never written, so it decodes as 0 from the default set in Decode and
        // Reset.
        if (debuffLevel != 0) {
            writer.WriteTag(16);
            writer.WriteInt32(debuffLevel);
        }
    }

    public void Decode(CodedInputStream reader)
    {
        activityId = 0;
        debuffLevel = 0;
        uint __tag;
        while ((__tag = reader.ReadTag()) != 0) {
            switch (__tag) {
                case 8: {
                    activityId = reader.ReadInt64();
                    break;
                }
                case 16: {
                    debuffLevel = reader.ReadInt32();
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
        debuffLevel = 0;
    }
    

    }
}
