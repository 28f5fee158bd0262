/*
 * Carries an optional UnionTrapInfo together with total and player damage figures. These are
 * fields 1 to 3, and each is written only when it is non-null or nonzero. Decode resets all three
 * before reading, so a missing field reads as null or 0.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class UpdateUnionTrapInfoNtf : IMessage
    {
        public UnionTrapInfo trapInfo
        {
            get;set;
        }
        public long totalTrapDamage
        {
            get;set;
        }
        public long playerTrapDamage
        {
            get;set;
        }
        public void Encode(CodedOutputStream writer)
        {
            if(trapInfo != null)
            {
                // Tag 10 is field 1, length-delimited. The trap info writes its own fields inside
                // the bracket.
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if(trapInfo != null)
                {
                    trapInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Here total damage is field 2 (tag 16) and player damage is field 3 (tag 24), the
            // reverse of the order these two take in GetUnionTrapInfoAck. The numbering must be
            // matched per class.
            if(totalTrapDamage != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(totalTrapDamage);
            }
            if(playerTrapDamage != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(playerTrapDamage);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            trapInfo = null;
            totalTrapDamage = 0L;
            playerTrapDamage = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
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
                        totalTrapDamage = reader.ReadInt64();
                        break;
                    }
                    case 24:
                    {
                        playerTrapDamage = reader.ReadInt64();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
        public void Reset()
        {
            trapInfo = null;
            totalTrapDamage = 0L;
            playerTrapDamage = 0L;
        }
    }
}
