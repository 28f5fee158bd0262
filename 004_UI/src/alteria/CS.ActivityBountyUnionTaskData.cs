/*
 * Carries one bounty task's id, player id, end time, index and completion flag as protobuf varint
 * fields 1 to 5. Their tags are 8, 16, 24, 32 and 40, each the field number times 8 with wire type
 * 0. Encode skips any field holding its default of zero or false, and Decode resets every field
 * first, so a skipped field reads back as that same default. Unknown tags are passed over rather
 * than failing the decode.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ActivityBountyUnionTaskData : IMessage
    {
        public int unionTaskId { get; set; }

        public long playerId { get; set; }

        public long endTime { get; set; }

        public int index { get; set; }

        public bool isComplate { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (unionTaskId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(unionTaskId);
            }
            if (playerId != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(playerId);
            }
            if (endTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(endTime);
            }
            if (index != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(index);
            }
            // Only true is written. False is the default and is restored by the reset at the start
            // of Decode.
            if (isComplate)
            {
                writer.WriteTag(40);
                writer.WriteBool(isComplate);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            unionTaskId = 0;
            playerId = 0L;
            endTime = 0L;
            index = 0;
            isComplate = false;
            uint tag;
            // The loop runs until ReadTag returns 0, dispatching on each tag in whatever order the
            // fields arrive.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        unionTaskId = reader.ReadInt32();
                        break;
                    case 16:
                        playerId = reader.ReadInt64();
                        break;
                    case 24:
                        endTime = reader.ReadInt64();
                        break;
                    case 32:
                        index = reader.ReadInt32();
                        break;
                    case 40:
                        isComplate = reader.ReadBool();
                        break;
                }
            }
        }

        public void Reset()
        {
            unionTaskId = 0;
            playerId = 0L;
            endTime = 0L;
            index = 0;
            isComplate = false;
        }

    }

}
