/*
 * Carries the reply to a building-removal request: an error code, the unit ID and a long named as
 * the removal time. Each one is written only when it is nonzero. Decode zeroes all three first, so
 * any field that is absent reads back as 0.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class RemoveUnionBuildingAck : IResponse, IMessage
    {
        public int errCode
        {
            get;set;
        }
        public long unitID
        {
            get;set;
        }
        public long removeTime
        {
            get;set;
        }
        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                // Tag 8032 is field 1004, varint (1004 << 3 | 0).
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(unitID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unitID);
            }
            if(removeTime != 0L)
            {
                // Tag 16 is field 2, varint.
                writer.WriteTag(16);
                writer.WriteInt64(removeTime);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            unitID = 0L;
            removeTime = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    {
                        unitID = reader.ReadInt64();
                        break;
                    }
                    case 16:
                    {
                        removeTime = reader.ReadInt64();
                        break;
                    }
                    default:
                    {
                        // The error code is matched inside the default branch rather than in its
                        // own case. The result is the same as a case 8032, and every other unknown
                        // tag is still skipped.
                        if(tag == 8032)
                        {
                            errCode = reader.ReadInt32();
                        }
                        else
                        {
                            reader.SkipLastField();
                        }
                        break;
                    }
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            unitID = 0L;
            removeTime = 0L;
        }
    }
}
