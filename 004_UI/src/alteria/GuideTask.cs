/*
 * Holds the progress of one guide task: an id, a GuideTaskStatus and a 64-bit progress counter,
 * carried as protobuf fields 1 to 3. GuideTaskStatus.Doing is the default status: Encode leaves it
 * out, and Decode and Reset restore it, so a missing field 2 means Doing.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class GuideTask : IMessage
    {
        public int taskID { get; set; }

        public GuideTaskStatus taskStatus { get; set; }

        public long progress { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (taskID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32((int)taskID);
            }
            if (taskStatus != GuideTaskStatus.Doing)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)taskStatus);
            }
            if (progress != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(progress);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            taskID = 0;
            taskStatus = GuideTaskStatus.Doing;
            progress = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        taskID = (int)reader.ReadInt32();
                        break;
                    case 16:
                        // The enum number is cast without a range check, so a status number that
                        // GuideTaskStatus does not name is kept as-is.
                        taskStatus = (GuideTaskStatus)reader.ReadEnum();
                        break;
                    case 24:
                        progress = (long)reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            taskID = 0;
            taskStatus = GuideTaskStatus.Doing;
            progress = 0;
        }
    }
}
