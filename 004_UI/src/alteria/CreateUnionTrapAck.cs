/*
 * Carries the reply to a trap-creation request: an error code and a unit ID, written to and read
 * from a protobuf-style stream. Encode writes a field only when it is nonzero. Decode zeroes both
 * fields, then fills in whichever tags arrive, so a field missing from the stream reads back as 0.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class CreateUnionTrapAck : IResponse, IMessage
    {
        public int errCode
        {
            get;set;
        }
        public long unitID
        {
            get;set;
        }
        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                // Tag 8032 is field 1004 with varint wire type (1004 << 3 | 0 = 8032), so the
                // error code stays clear of the low field numbers used for the payload.
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(unitID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unitID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            unitID = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032:
                    {
                        errCode = reader.ReadInt32();
                        break;
                    }
                    case 8:
                    {
                        unitID = reader.ReadInt64();
                        break;
                    }
                    default:
                    {
                        // Unknown tags are skipped rather than rejected, so a message carrying
                        // extra fields still decodes.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            unitID = 0L;
        }
    }
}
