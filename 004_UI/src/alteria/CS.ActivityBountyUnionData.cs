/*
 * Holds a list of bounty task entries and a score, and converts them to and from the protobuf wire
 * format. Encode writes each task as a nested field 1 message (tag 10 is field 1 shifted left 3
 * bits, plus wire type 2) and writes the score as varint field 2 (tag 16). Decode clears both
 * before reading, so absent fields end at their defaults.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ActivityBountyUnionData : IMessage
    {
        public List<ActivityBountyUnionTaskData> taskDatas { get; private set; } = new List<ActivityBountyUnionTaskData>();

        public long score { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            foreach (var i in taskDatas)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A null entry still gets its tag and an empty message frame. After Decode it
                // therefore comes back as a new empty ActivityBountyUnionTaskData, not as null.
                if (i != null)
                {
                    i.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (score != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(score);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            taskDatas.Clear();
            score = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 10:
                        ActivityBountyUnionTaskData item_taskDatas = null;
                        item_taskDatas = new ActivityBountyUnionTaskData();
                        // If ReadMessageStart returns false, the new item is still added, unread
                        // and in its constructed state.
                        if (reader.ReadMessageStart())
                        {
                            item_taskDatas.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        taskDatas.Add(item_taskDatas);
                        break;
                    case 16:
                        score = reader.ReadInt64();
                        break;
                }
            }
        }

        public void Reset()
        {
            taskDatas.Clear();
            score = 0L;
        }

    }

}
