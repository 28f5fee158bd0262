/*
 * Asks for a unit to be removed on behalf of a player and is paired with RemoveUnionBuildingAck.
 * The unit ID is field 1 and the player ID is field 2. Each is written only when it is nonzero,
 * and Decode zeroes both before reading.
 */
using GARBEZO.Google.Protobuf;
namespace alteria
{
    /// <summary>
    /// The reply class is named as a string literal, so a rename of RemoveUnionBuildingAck does not
    /// carry over to this argument.
    /// </summary>
    [ResponseTypeAttribute("RemoveUnionBuildingAck")]
    public sealed class RemoveUnionBuildingReq : IRequest, IMessage
    {
        public long unitID
        {
            get;set;
        }
        public long playerID
        {
            get;set;
        }
        public void Encode(CodedOutputStream writer)
        {
            if(unitID != 0L)
            {
                // Tag 8 is field 1, varint, and tag 16 below is field 2. A unit ID of 0 is not
                // sent, and the receiver reads it as 0.
                writer.WriteTag(8);
                writer.WriteInt64(unitID);
            }
            if(playerID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(playerID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            unitID = 0L;
            playerID = 0L;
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
                        playerID = reader.ReadInt64();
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
            unitID = 0L;
            playerID = 0L;
        }
    }
}
