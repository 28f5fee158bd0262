//csharp
namespace alteria
{
    /// <summary>
    /// Notification carrying serverId, unionId, signNum, totalCombatPower and gvgStarCount in
    /// fields 1 to 5 as varints; each is omitted when zero.
    /// </summary>
    public sealed class UpdateGvGActivityUnionAccessNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public int serverId { get; set; }
        public long unionId { get; set; }
        public int signNum { get; set; }
        public long totalCombatPower { get; set; }
        public int gvgStarCount { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // serverId is an int32 here, while unionId and totalCombatPower are int64; the write
            // call for each field matches its C# type.
            if(serverId != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(serverId);
            }
            if(unionId != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(unionId);
            }
            if(signNum != 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt32(signNum);
            }
            // UpdateGvGUnionTotalCombatPowerAndNumNtf carries the same three counters but numbers
            // them differently (totalCombatPower is field 3 there, field 4 here), so one message
            // cannot be decoded as the other.
            if(totalCombatPower != 0)
            {
                writer.WriteTag(32u);
                writer.WriteInt64(totalCombatPower);
            }
            if(gvgStarCount != 0)
            {
                writer.WriteTag(40u);
                writer.WriteInt32(gvgStarCount);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // All five fields are zeroed first, so any field missing from the input reads as 0.
            serverId = 0;
            unionId = 0L;
            signNum = 0;
            totalCombatPower = 0L;
            gvgStarCount = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    serverId = reader.ReadInt32();
                    break;
                    case 16:
                    unionId = reader.ReadInt64();
                    break;
                    case 24:
                    signNum = reader.ReadInt32();
                    break;
                    case 32:
                    totalCombatPower = reader.ReadInt64();
                    break;
                    case 40:
                    gvgStarCount = reader.ReadInt32();
                    break;
                    default:
                    // Unknown tags are skipped so added fields don't stop decoding.
                    reader.SkipLastField();
                    break;
                }
            }
        }
        public void Reset()
        {
            serverId = 0;
            unionId = 0L;
            signNum = 0;
            totalCombatPower = 0L;
            gvgStarCount = 0;
        }
    }
}
