/*
 * Carries a single MapSceneExpdLogInfo and converts it to and from protobuf as a nested message
 * under field 1 (tag 1 << 3 | 2 = 10). A null logInfo writes nothing.
 */
namespace alteria
{
    using GARBEZO.Google.Protobuf;

    public sealed class UpdateMapSceneExpdLogInfoNtf :
        IMessage
    {
        // begin public field 
        public MapSceneExpdLogInfo logInfo { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (logInfo != null)
            {
                writer.WriteTag((1 << 3) | 2);
                writer.WriteMessageStart();
                if (logInfo != null)
                {
                    logInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // The old entry is dropped first, so logInfo ends null when field 1 is absent.
            logInfo = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | 2:
                        // A new instance is assigned before the block is opened, so logInfo is
                        // non-null whenever field 1 was seen.
                        logInfo = new MapSceneExpdLogInfo();
                        if (reader.ReadMessageStart())
                        {
                            logInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }

            }

        }

        public void Reset()
        {
            logInfo = null;
        }
    }
    // end public field
}
