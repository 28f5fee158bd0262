/*
 * Encodes and decodes a task id and an accepted flag in protobuf form, with taskId as varint field
 * 1 and isAccept as varint field 2. Each is omitted when it is zero or false, and Decode and Reset
 * return both to those defaults.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ActivityBountyTaskData : IMessage
    {
        public int taskId { get; set; }
        public bool isAccept { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (taskId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(taskId);
            }

            if (isAccept)
            {
                writer.WriteTag(16);
                writer.WriteBool(isAccept);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Defaults are set before the read loop, so a field missing from the input stays 0 or
            // false.
            taskId = 0;
            isAccept = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        taskId = reader.ReadInt32();
                        break;
                    case 16:
                        isAccept = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            taskId = 0;
            isAccept = false;
        }
    }
}
