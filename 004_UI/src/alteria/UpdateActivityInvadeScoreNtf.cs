/*
 * Serializes a notification with an activity id, a score, a kill count and a win flag as fields 1
 * to 4. Encode omits zeros and a false flag. Decode resets every field first and then reads tags
 * until ReadTag returns 0, so each omitted value reads back as 0 or false.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UpdateActivityInvadeScoreNtf : IMessage
    {
        public Int64 activityId { get; set; }
        public Int64 score { get; set; }
        public Int64 pvpKilledNums { get; set; }
        public bool isWin { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        if (activityId != 0) {
            writer.WriteTag(8);
            writer.WriteInt64(activityId);
        }
        if (score != 0) {
            writer.WriteTag(16);
            writer.WriteInt64(score);
        }
        if (pvpKilledNums != 0) {
            writer.WriteTag(24);
            writer.WriteInt64(pvpKilledNums);
        }
        // Only true is written, as field 4 with wire type 0 (tag 32). False is implied by absence.
        if (isWin) {
            writer.WriteTag(32);
            writer.WriteBool(isWin);
        }
    }

    public void Decode(CodedInputStream reader)
    {
        // Resetting first is what makes an omitted isWin read as false on a reused instance.
        activityId = 0;
        score = 0;
        pvpKilledNums = 0;
        isWin = false;
        uint __tag;
        while ((__tag = reader.ReadTag()) != 0) {
            switch (__tag) {
                case 8: {
                    activityId = reader.ReadInt64();
                    break;
                }
                case 16: {
                    score = reader.ReadInt64();
                    break;
                }
                case 24: {
                    pvpKilledNums = reader.ReadInt64();
                    break;
                }
                case 32: {
                    isWin = reader.ReadBool();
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
        score = 0;
        pvpKilledNums = 0;
        isWin = false;
    }
    

    }
}
