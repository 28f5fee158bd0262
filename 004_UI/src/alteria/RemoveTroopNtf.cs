/*
 * Notification listing removed troop IDs as one packed field 1 block (tag 10) of int64 values.
 * Encode always writes the block, even for an empty list. Decode clears the list, then reads
 * values until the block's limit.
 */
using System.Collections.Generic;

namespace alteria
{
    public sealed class RemoveTroopNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public List<long> IDs { get; private set; } = new List<long>(); // 删除的出征ID列表
        
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach (var item in IDs)
            {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
        }
        
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            IDs.Clear();
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            // Loops on the limit because packed values have no tags; several field
                            // 1 blocks in one stream append to the same list, since it is cleared
                            // only once before the loop.
                            while (!reader.ReachedLimit)
                            {
                                var element = reader.ReadInt64();
                                IDs.Add(element);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        
        public void Reset()
        {
            IDs.Clear();
        }
    }
}
