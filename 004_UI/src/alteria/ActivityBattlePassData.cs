/*
 * Keeps a list of int ids and a purchased flag and moves them to and from the protobuf wire
 * format. Encode writes the ids as one packed block under field 1 and the flag as a varint under
 * field 2. Decode clears both and refills them from the tags it reads, and Reset clears them
 * without reading.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ActivityBattlePassData : IMessage
    {
        public List<int> receivedIds { get; private set; } = new List<int>();

        public bool purchased { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            {
                // repeated field
                // is packed
                writer.WriteTag(10);
                // Tag 10 is field 1 with wire type 2. The tag and its block are written even when
                // receivedIds is empty, and the ints inside carry no tags of their own.
                writer.WriteMessageStart();
                int _repeated_item_index_of_list__receivedIds__id = 0;
                for (int _repeated_end_index_of_list__receivedIds__id = receivedIds.Count; _repeated_item_index_of_list__receivedIds__id < _repeated_end_index_of_list__receivedIds__id; ++_repeated_item_index_of_list__receivedIds__id)
                {
                    int item = receivedIds[_repeated_item_index_of_list__receivedIds__id];
                    writer.WriteInt32(item);
                }

                writer.WriteMessageEnd();
            }

            if (purchased)
            {
                writer.WriteTag(16);
                writer.WriteBool(purchased);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Both members are reset first, so decoding into a reused instance keeps nothing from
            // an earlier message.
            receivedIds.Clear();
            purchased = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // repeated field
                        // maybe packed.
                        if (reader.ReadMessageStart())
                        {
                            // Reads ints until the limit opened by ReadMessageStart is reached. A
                            // block holding 4, 9 and 11 gives three Add calls, and a second tag 10
                            // block appends to the same list.
                            while (!reader.ReachedLimit)
                            {
                                int _repeated_item_of_list__receivedIds__id = reader.ReadInt32();
                                receivedIds.Add(_repeated_item_of_list__receivedIds__id);
                            }

                            reader.ReadMessageEnd();
                        }

                        break;
                    case 16:
                        purchased = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            receivedIds.Clear();
            purchased = false;
        }
    }
}
