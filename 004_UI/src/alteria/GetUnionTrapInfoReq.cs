/*
 * Asks for trap data for one player and is paired with GetUnionTrapInfoAck. The player ID is field
 * 1 (tag 8) and is omitted when it is zero, so the receiver then reads 0.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    [ResponseTypeAttribute("GetUnionTrapInfoAck")]
    public sealed class GetUnionTrapInfoReq : IRequest, IMessage
    {
        public long playerID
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
        }
        public void Decode(CodedInputStream reader)
        {
            playerID = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                // With a single field, an if replaces the switch. Any other tag is skipped, and a
                // repeated tag 8 keeps the last value read.
                if(tag == 8)
                {
                    playerID = reader.ReadInt64();
                    continue;
                }
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
            playerID = 0L;
        }
    }
}
