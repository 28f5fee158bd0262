/*
 * A message with a start time and an end time, both int64, written as tags 8 and 16 (fields 1 and
 * 2, varint) and only when non-zero; Decode resets both to 0 first, so a missing field reads as 0,
 * and it skips any other tag.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// A privilege's active period, a value of UpdatePrivilegeInfoNtf.privilegeIds.
    /// </summary>
    public sealed class PrivilegeInfo : IMessage
    {
        public long startTime { get; set; }
        public long endTime { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (startTime != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(startTime);
            }
            // An endTime of 0 cannot be told apart on the wire from an absent one.
            if (endTime != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(endTime);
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
                    case 8:
                        startTime = reader.ReadInt64();
                        break;
                    case 16:
                        endTime = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            startTime = 0;
            endTime = 0;
        }
    }
}
