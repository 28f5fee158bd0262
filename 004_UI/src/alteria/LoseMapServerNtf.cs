/*
 * Holds a notification with one flag and converts it to and from protobuf, writing backToHome as a
 * varint under field 1 only when it is true.
 */
namespace alteria
{
    using GARBEZO.Google.Protobuf;

    public sealed class LoseMapServerNtf :
        IMessage
    {
        // begin public field 
        public bool backToHome { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (backToHome != false)
            {
                writer.WriteTag((1 << 3) | 0);
                writer.WriteBool(backToHome);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // A missing field 1 decodes as false, the value Encode leaves off the wire.
            backToHome = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | 0:
                        backToHome = reader.ReadBool();
                        break;
                    default:
                        // Other tags are skipped.
                        reader.SkipLastField();
                        break;
                }

            }

        }

        public void Reset()
        {
            backToHome = false;
        }
    }
    // end public field
}
