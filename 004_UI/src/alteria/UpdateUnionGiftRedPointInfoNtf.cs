/*
 * Carries an int-to-int map of gift counts as repeated protobuf map entries under field 1. Each
 * entry holds the key as field 2's sibling field 1 and the value as field 2, and zeros are omitted
 * inside the entry. Decode clears the same dictionary instance and refills it. The private setter
 * keeps that instance fixed.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class UpdateUnionGiftRedPointInfoNtf : IMessage
    {
        public Dictionary<int, int> updateGiftCounts
        {
            get;private set;
        } = new Dictionary<int, int>();
        public void Encode(CodedOutputStream writer)
        {
            {
                // Each pair becomes its own tag-10 entry (field 1, length-delimited), so an empty
                // dictionary writes nothing at all.
                foreach (KeyValuePair<int,int> it in updateGiftCounts)
                {
                    writer.WriteTag(10);
                    writer.WriteMessageStart();
                    {
                        // A zero key or zero value is left out of its entry. For example, pair (4,
                        // 0) is written with only the key field.
                        if(it.Key != 0)
                        {
                            writer.WriteTag(8);
                            writer.WriteInt32(it.Key);
                        }
                        if(it.Value != 0)
                        {
                            writer.WriteTag(16);
                            writer.WriteInt32(it.Value);
                        }
                    }
                    writer.WriteMessageEnd();
                }
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // The dictionary is cleared first, so a reused object does not mix old counts with new
            // ones.
            updateGiftCounts.Clear();
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                if(tag == 10)
                {
                    if(reader.ReadMessageStart())
                    {
                        // The key and value default to 0, so a field that was omitted for being
                        // zero restores to 0. For example, an entry carrying only tag 16 with
                        // value 2 becomes (0, 2).
                        int key = 0;
                        int value = 0;
                        uint tag2;
                        while((tag2 = reader.ReadTag()) != 0)
                        {
                            switch(tag2)
                            {
                                case 8:
                                {
                                    key = reader.ReadInt32();
                                    break;
                                }
                                case 16:
                                {
                                    value = reader.ReadInt32();
                                    break;
                                }
                                default:
                                {
                                    reader.SkipLastField();
                                    break;
                                }
                            }
                        }
                        // Add throws ArgumentException when the key is already present, so a key
                        // repeated across entries stops the decode at that point.
                        updateGiftCounts.Add(key, value);
                        reader.ReadMessageEnd(false);
                    }
                    continue;
                }
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
            updateGiftCounts.Clear();
        }
    }
}
