/*
 * Asks for gift data for one player and is paired with GetUnionGiftAck. The player ID is field 1
 * (tag 8) and is left out when it is zero, in which case the receiver reads 0.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    [ResponseTypeAttribute("GetUnionGiftAck")]
    public sealed class GetUnionGiftReq : IRequest, IMessage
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
                // With only one field, an if takes the place of a switch. Any other tag is
                // skipped, and a repeated tag 8 keeps the last value.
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
