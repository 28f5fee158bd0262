/*
 * Notification holding one int config ID as field 1 (tag 8, varint). Encode omits it when it is
 * zero, and Decode resets it to zero first, so 0 round-trips as an absent field; other fields are
 * skipped.
 */
namespace alteria
{
    public sealed class CreateStrollerNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public int cfgID { get; set; } // 配置ID
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (cfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(cfgID);
            }
        }
        
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Reset before reading so a reused instance doesn't keep the last value when the field
            // is absent.
            cfgID = 0;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        cfgID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            cfgID = default(int);
        }
    }
}
