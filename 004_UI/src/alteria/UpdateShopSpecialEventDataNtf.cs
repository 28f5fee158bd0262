/*
 * Notification with a single int capacity value as field 1 (tag 8, varint). Encode omits it when
 * zero and Decode resets it to zero before reading, so 0 and an absent field decode the same;
 * other tags are skipped.
 */
namespace alteria
{
    public sealed class UpdateShopSpecialEventDataNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public int effectiveCapacity { get; set; } // 客流刷新之后的剩余有效客人容量
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (effectiveCapacity != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(effectiveCapacity);
            }
        }
        
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Reset first so a reused instance reads 0 when the field is missing.
            effectiveCapacity = 0;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        effectiveCapacity = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            effectiveCapacity = default(int);
        }
    }
}
