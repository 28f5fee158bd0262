/*
 * Carries a single MessageBoardItem and converts it to and from protobuf as a nested,
 * length-delimited message under field 1 (tag 1 << 3 | 2 = 10). A null item writes nothing at all.
 */
namespace alteria
{
    using GARBEZO.Google.Protobuf;

    public sealed class AddMessageBoardContentNtf :
        IMessage
    {
        // begin public field 
        public MessageBoardItem message { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (message != null)
            {
                writer.WriteTag((1 << 3) | 2);
                writer.WriteMessageStart();
                if (message != null)
                {
                    message.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // The old item is dropped first, so message stays null when the input has no field 1.
            message = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | 2:
                        // The item is created before the nested block is opened, so message is
                        // non-null once field 1 is seen, even if ReadMessageStart returns false.
                        message = new MessageBoardItem();
                        if (reader.ReadMessageStart())
                        {
                            message.Decode(reader);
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
            message = null;
        }
    }
    // end public field
}
