/*
 * Serializes a notification with an activity id, a 32-bit progress id and a 64-bit progress value
 * as fields 1 to 3, each written only when nonzero. Decode resets all three to 0 and then reads
 * tags until ReadTag returns 0, so omitted fields stay 0 and unknown tags are skipped.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UnionTaskFinishNtf : IMessage
    {
        public Int64 activityId { get; set; }
        public Int32 progressId { get; set; }
        public Int64 progress { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        if (activityId != 0) {
            writer.WriteTag(8);
            writer.WriteInt64(activityId);
        }
        if (progressId != 0) {
            writer.WriteTag(16);
            writer.WriteInt32(progressId);
        }
        // A progress of 0 is not written, so a receiver cannot tell zero progress from a missing
        // field.
        if (progress != 0) {
            writer.WriteTag(24);
            writer.WriteInt64(progress);
        }
    }

    public void Decode(CodedInputStream reader)
    {
        // The reset runs before the loop because every absent field must read as 0, matching what
        // Reset leaves.
        activityId = 0;
        progressId = 0;
        progress = 0;
        uint __tag;
        while ((__tag = reader.ReadTag()) != 0) {
            switch (__tag) {
                case 8: {
                    activityId = reader.ReadInt64();
                    break;
                }
                case 16: {
                    progressId = reader.ReadInt32();
                    break;
                }
                case 24: {
                    progress = reader.ReadInt64();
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
        progressId = 0;
        progress = 0;
    }
    

    }
}
