/*
 * Reply carrying an error code and purchase data keyed by a long customer ID. Encode writes
 * errCode only when it is nonzero, as field 1004 (tag 8032 = 1004 << 3, varint). It then writes
 * each dictionary entry as a nested field 1 block, with the key as field 1 and the value as nested
 * field 2. Decode resets both members and then dispatches on each tag, so field order on the wire
 * does not matter and unknown fields are skipped.
 */
using System.Collections.Generic;

namespace alteria
{
    public sealed class CheckCustomerBuyDataAck : GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; } // 错误码
        public Dictionary<long, CustomerBuyData> datas { get; private set; } = new Dictionary<long, CustomerBuyData>(); //购买数据
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Zero is the omitted default; Decode sets errCode to 0 before reading, so a missing
            // field means 0.
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            foreach (var item in datas)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // Key 0 and a null value are each left out of the entry, and they come back as 0
                // and null when decoded because index and value start there.
                if (item.Key != 0L)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(item.Key);
                }
                if (item.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (item.Value != null)
                    {
                        item.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
        }
        
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            datas.Clear();
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            var index = 0L;var value = default(CustomerBuyData);
                            uint t;
                            while ((t = reader.ReadTag()) != 0)
                            {
                                switch (t)
                                {
                                    case 8:
                                        index = reader.ReadInt64();
                                        break;
                                    case 18:
                                        value = new CustomerBuyData();
                                        if (reader.ReadMessageStart())
                                        {
                                            value.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Add throws on a repeated customer ID; an entry is only added when
                            // ReadMessageStart returns true.
                            datas.Add(index, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Handled after the map case but written first by Encode; the switch accepts
                    // either order.
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            errCode = default(int);
            datas.Clear();
        }
    }
}
