//csharp
namespace alteria
{
    /// <summary>
    /// Notification carrying activityID, unionID, totalCombatPower, signNum and gvgStarCount as
    /// varints in fields 1 to 5; each is written only when non-zero.
    /// </summary>
    public sealed class UpdateGvGUnionTotalCombatPowerAndNumNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public long activityID { get; set; }
        public long unionID { get; set; }
        public long totalCombatPower { get; set; }
        public int signNum { get; set; }
        public int gvgStarCount { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Fields are written in number order; the decoder does not need this since it
            // dispatches on each tag.
            if(activityID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(activityID);
            }
            if(unionID != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(unionID);
            }
            if(totalCombatPower != 0)
            {
                // Tag 24 is field 3 (3 << 3 | 0) as an int64; in UpdateGvGActivityUnionAccessNtf
                // totalCombatPower is field 4, so the two classes are not interchangeable on the
                // wire.
                writer.WriteTag(24u);
                writer.WriteInt64(totalCombatPower);
            }
            if(signNum != 0)
            {
                // signNum and gvgStarCount are int32 and use WriteInt32, unlike the three long
                // fields above.
                writer.WriteTag(32u);
                writer.WriteInt32(signNum);
            }
            if(gvgStarCount != 0)
            {
                writer.WriteTag(40u);
                writer.WriteInt32(gvgStarCount);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // All five fields are zeroed before the loop, so a missing field reads as 0 and a
            // repeated one keeps its last value.
            activityID = 0L;
            unionID = 0L;
            totalCombatPower = 0L;
            signNum = 0;
            gvgStarCount = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    activityID = reader.ReadInt64();
                    break;
                    case 16:
                    unionID = reader.ReadInt64();
                    break;
                    case 24:
                    totalCombatPower = reader.ReadInt64();
                    break;
                    case 32:
                    signNum = reader.ReadInt32();
                    break;
                    case 40:
                    gvgStarCount = reader.ReadInt32();
                    break;
                    default:
                    // Tags not listed are skipped.
                    reader.SkipLastField();
                    break;
                }
            }
        }
        public void Reset()
        {
            activityID = 0L;
            unionID = 0L;
            totalCombatPower = 0L;
            signNum = 0;
            gvgStarCount = 0;
        }
    }
}
