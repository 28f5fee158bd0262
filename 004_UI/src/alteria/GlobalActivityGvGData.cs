/*
 * Holds a match flag, a GvGStates status and a round number and converts them to and from protobuf
 * as varint fields 1, 2 and 3. Each is omitted when false or 0. Decode sets those defaults before
 * reading, so omitted fields come back as defaults, and it skips unknown tags; Reset sets the same
 * defaults.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{ 
    public sealed class GlobalActivityGvGData : IMessage
    {
        public bool matchSuccess { get; set; }

        public GvGStates status { get; set; }

        public int round { get; set; }
        
        public void Encode(CodedOutputStream writer)
        {
            if (matchSuccess)
            {
                writer.WriteTag(8);
                writer.WriteBool(matchSuccess);
            }

            if (status != 0)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)status);
            }

            if (round != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(round);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            matchSuccess = false;
            status = default;
            round = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        matchSuccess = reader.ReadBool();
                        break;

                    case 16:
                        // The int from ReadEnum is cast straight to GvGStates with no check that
                        // it names a member.
                        status = (GvGStates)reader.ReadEnum();
                        break;

                    case 24:
                        round = reader.ReadInt32();
                        break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            matchSuccess = false;
            status = default;
            round = 0;
        }
    }
}
