/*
 * Converts a list of follower unit IDs to and from the protobuf wire format as one packed field: a
 * single tag 10 block holding the 64-bit values back to back.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;

namespace alteria
{
    public sealed class TroopManagerFollowerUnitInfo : IMessage
    {
        public List<long> followerUnitIDs { get; private set; } = new List<long>();

        public void Encode(CodedOutputStream writer)
        {
            // Tag 10 (field 1, wire type 2) is written even when the list is empty, so an empty
            // list still produces the tag and an empty block.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach (var _item1 in this.followerUnitIDs)
            {
                writer.WriteInt64(_item1);
            }

            writer.WriteMessageEnd();

        }

        public void Decode(CodedInputStream reader)
        {
            this.followerUnitIDs.Clear();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Values are read until the block's limit is reached. A second tag
                                // 10 block appends to the list rather than replacing it.
                                while (!reader.ReachedLimit)
                                {
                                    long _item1 = reader.ReadInt64();
                                    this.followerUnitIDs.Add(_item1);
                                }

                                reader.ReadMessageEnd(false);
                            }

                            break;
                        }
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                }
            }

        }

        public void Reset()
        {
            this.followerUnitIDs.Clear();

        }
    }
}
