/*
 * Carries the reply to a strengthen request: an error code, an optional UnionTrapInfo and a donate
 * count. The error code is field 1004, the trap info is field 1 and the count is field 2. Encode
 * omits a null trap info and zero values. Decode resets all three properties before reading, so an
 * absent field comes back as 0 or null.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class UnionTrapStrengthenAck : IResponse, IMessage
    {
        public int errCode
        {
            get;set;
        }
        public UnionTrapInfo trapInfo
        {
            get;set;
        }
        public int donateCount
        {
            get;set;
        }
        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(trapInfo != null)
            {
                // Tag 10 is field 1, length-delimited. The trap info writes its own fields between
                // the start and end markers.
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if(trapInfo != null)
                {
                    trapInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if(donateCount != 0)
            {
                // Tag 16 is field 2, varint. A count of 0 is not sent.
                writer.WriteTag(16);
                writer.WriteInt32(donateCount);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            trapInfo = null;
            donateCount = 0;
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
                    case 10:
                    {
                        // The trap info is created before ReadMessageStart is called, so a false
                        // return leaves an empty UnionTrapInfo rather than null.
                        trapInfo = new global::alteria.UnionTrapInfo();
                        if(reader.ReadMessageStart())
                        {
                            trapInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 16:
                    {
                        donateCount = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        // Unknown tags are skipped, so extra fields from the sender do not break
                        // the decode.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            trapInfo = null;
            donateCount = 0;
        }
    }
}
