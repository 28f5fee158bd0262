/*
 * Asks for damage rewards for one player and is paired with UnionTrapDamageRewardAck. The player
 * ID is field 1 (tag 8) and is left out when it is zero, so the receiver then sees 0.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    [ResponseTypeAttribute("UnionTrapDamageRewardAck")]
    public sealed class UnionTrapDamageRewardReq : IRequest, IMessage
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
                // With only one field, an if replaces the switch. Other tags are skipped, and a
                // repeated tag 8 keeps the last value.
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
