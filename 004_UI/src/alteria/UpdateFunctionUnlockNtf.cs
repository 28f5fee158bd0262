/*
 * Message carrying a map from int keys to long values, sent as repeated tag-10 entries. Each entry
 * holds a key in field 1 and a value in field 2. Encode writes one entry per dictionary pair and
 * leaves out a zero key or value. Decode clears the map and rebuilds it entry by entry.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UpdateFunctionUnlockNtf : IMessage
    {
        public Dictionary<int, long> unlockedTimes { get; private set; } = new Dictionary<int, long>();
        public void Encode(CodedOutputStream writer)
        {
            // Dictionary order decides the order of entries on the wire. The decoder puts them
            // back into a dictionary, so that order is not kept as meaningful.
            foreach (KeyValuePair<int, long> element in unlockedTimes)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (element.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(element.Key);
                }
                if (element.Value != 0L)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(element.Value);
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.unlockedTimes.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 10U)
                {
                    reader.SkipLastField();
                }
                else if (reader.ReadMessageStart())
                {
                    // Key and value start at 0, so an entry that lacks one, because Encode skipped
                    // a zero, still decodes to the right pair. For example, key 5 with value 0 is
                    // written as tag 8 and 5 only.
                    int key = 0;
                    long value = 0L;
                    uint num2;
                    while ((num2 = reader.ReadTag()) != 0U)
                    {
                        if (num2 != 8U)
                        {
                            if (num2 != 16U)
                            {
                                reader.SkipLastField();
                            }
                            else
                            {
                                value = reader.ReadInt64();
                            }
                        }
                        else
                        {
                            key = reader.ReadInt32();
                        }
                    }
                    // Dictionary.Add throws ArgumentException if the same key appears in two
                    // entries. Add runs before ReadMessageEnd closes the entry.
                    this.unlockedTimes.Add(key, value);
                    reader.ReadMessageEnd(false);
                }
            }
        }
        public void Reset()
        {
            this.unlockedTimes.Clear();
        }
    }
}
