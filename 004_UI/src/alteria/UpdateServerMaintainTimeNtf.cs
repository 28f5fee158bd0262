/*
 * Notification pairing a string serverIds (tag 10) with an int64 releaseTime (tag 16). Encode
 * writes the string only when it is neither null nor empty, and the time only when it is non-zero.
 * Decode resets both to "" and 0 before reading, skipping unknown tags.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UpdateServerMaintainTimeNtf : IMessage
    {
        public string serverIds { get; set; } = "";
        public long releaseTime { get; set; }  // 更新时间

        public void Encode(CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(serverIds))
            {
                writer.WriteTag(10); writer.WriteString(serverIds);
            }
            if (releaseTime != 0L)
            {
                writer.WriteTag(16); writer.WriteInt64(releaseTime);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            serverIds = "";
            releaseTime = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 10:
                    {
                        // serverIds keeps the raw string read from the stream; this class does not
                        // split or parse it.
                        serverIds = reader.ReadString();
                        break;
                    }
                    case 16:
                    {
                        releaseTime = reader.ReadInt64();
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
            serverIds = "";
            releaseTime = 0L;
        }
    }
}
