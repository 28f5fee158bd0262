/*
 * Notification with one bool flag as field 1 (tag 8, varint). Encode writes it only when true, and
 * Decode resets it to false first, so false travels as an absent field.
 */
namespace alteria
{
    public sealed class UpdateShopEnableAutoCreateCustomerNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public bool enable { get; set; } // 是否允许生成客人
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (enable)
            {
                writer.WriteTag(8);
                writer.WriteBool(enable);
            }
        }
        
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Without this reset, a reused instance would stay true after decoding a message that
            // omits the field.
            enable = false;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        enable = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            enable = default(bool);
        }
    }
}
