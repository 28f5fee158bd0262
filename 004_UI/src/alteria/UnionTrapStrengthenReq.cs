/*
 * Asks to strengthen a trap for a player with a donate count, and is paired with
 * UnionTrapStrengthenAck. The player ID is field 1 and the count is field 2, each written only
 * when it is nonzero. Decode zeroes both before reading.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    [ResponseTypeAttribute("UnionTrapStrengthenAck")]
    public sealed class UnionTrapStrengthenReq : IRequest, IMessage
    {
        public long playerID
        {
            get;set;
        }
        public int donateCount
        {
            get;set;
        }
        public void Encode(CodedOutputStream writer)
        {
            if(playerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerID);
            }
            // A count of 0 is not sent, so the receiver cannot tell it apart from a missing field.
            // Both read as 0.
            if(donateCount != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(donateCount);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            playerID = 0L;
            donateCount = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    {
                        playerID = reader.ReadInt64();
                        break;
                    }
                    case 16:
                    {
                        donateCount = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        // Unknown tags are skipped, and a repeated known tag overwrites its
                        // earlier value.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
        public void Reset()
        {
            playerID = 0L;
            donateCount = 0;
        }
    }
}
