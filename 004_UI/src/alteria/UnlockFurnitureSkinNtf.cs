/*
 * Message carrying a list of skin IDs packed into a single field-1 entry (tag 10,
 * length-delimited). Encode writes one tag and a body of consecutive 32-bit varints. Decode clears
 * the list and reads values until the nested limit is reached.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UnlockFurnitureSkinNtf : IMessage
    {
        public List<int> skinIDs { get; private set; } = new List<int>();
        public void Encode(CodedOutputStream writer)
        {
            // The tag and body are written even for an empty list. The result is an entry with no
            // values, which decodes back to an empty list.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach (int element in skinIDs)
            {
                writer.WriteInt32(element);
            }
            writer.WriteMessageEnd();
        }
        public void Decode(CodedInputStream reader)
        {
            this.skinIDs.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 10U)
                {
                    reader.SkipLastField();
                }
                else if (reader.ReadMessageStart())
                {
                    // Reading continues until ReachedLimit marks the end of the entry. Several
                    // tag-10 entries all append to the same list.
                    while (!reader.ReachedLimit)
                    {
                        int item = reader.ReadInt32();
                        this.skinIDs.Add(item);
                    }
                    reader.ReadMessageEnd(false);
                }
            }
        }
        public void Reset()
        {
            this.skinIDs.Clear();
        }
    }
}
