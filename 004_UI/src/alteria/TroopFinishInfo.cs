/*
 * Converts a troop's finishing data (an optional nested TroopExploreInfo, a reward map from int to
 * long, a list of EndowItemData and a reason string) to and from the protobuf wire format. Decode
 * empties the map and list in place and resets the rest, then reads fields in any order. Reset
 * leaves the object in the same state, which encodes to no bytes.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;

namespace alteria
{
    public sealed class TroopFinishInfo : IMessage
    {
        public TroopExploreInfo exploreInfo { get; set; }

        public Dictionary<int, long> rewards { get; private set; } = new Dictionary<int, long>();

        public List<EndowItemData> endowItems { get; private set; } = new List<EndowItemData>();

        /// <summary>
        /// Initialised to empty rather than null. Encode treats null and empty alike, and Decode
        /// and Reset set it back to empty, so a null reason becomes empty after a round trip.
        /// </summary>
        public string reason { get; set; } = "";

        public void Encode(CodedOutputStream writer)
        {
            if (this.exploreInfo != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (this.exploreInfo != null) { this.exploreInfo.Encode(writer); }
                writer.WriteMessageEnd();
            }

            // Every reward pair becomes its own tag 26 block, with the key under inner tag 8 and
            // the amount under inner tag 16, and zero parts are omitted. For example, (1001, 0)
            // writes only the key and decodes back as (1001, 0).
            foreach (var _item1 in this.rewards)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();

                if (_item1.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(_item1.Key);
                }

                if (_item1.Value != 0L)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(_item1.Value);
                }

                writer.WriteMessageEnd();
            }

            // A null entry in endowItems still gets an empty tag 34 block. Decode turns that block
            // into a newly constructed EndowItemData, so the entry count is kept but the null is
            // not.
            foreach (var _item2 in this.endowItems)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (_item2 != null) { _item2.Encode(writer); }
                writer.WriteMessageEnd();
            }

            // The reason goes under tag 42, which is field 5 with wire type 2.
            if (!string.IsNullOrEmpty(this.reason))
            {
                writer.WriteTag(42);
                writer.WriteString(this.reason);
            }

        }

        public void Decode(CodedInputStream reader)
        {
            this.exploreInfo = null;
            this.rewards.Clear();
            this.endowItems.Clear();
            this.reason = "";

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 18:
                        {
                            this.exploreInfo = new TroopExploreInfo();
                            if (reader.ReadMessageStart()) { this.exploreInfo.Decode(reader); reader.ReadMessageEnd(false); }
                            break;
                        }
                    case 26:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int _key1 = 0;
                                long _value1 = 0L;

                                uint _tag1;
                                while ((_tag1 = reader.ReadTag()) != 0)
                                {
                                    switch (_tag1)
                                    {
                                        case 8:
                                            {
                                                _key1 = reader.ReadInt32();
                                                break;
                                            }
                                        case 16:
                                            {
                                                _value1 = reader.ReadInt64();
                                                break;
                                            }
                                        default:
                                            {
                                                reader.SkipLastField();
                                                break;
                                            }
                                    }
                                }

                                // Add throws if the same reward key appears in two tag 26 blocks
                                // of one message, so duplicate keys end the decode with an
                                // exception.
                                this.rewards.Add(_key1, _value1);
                                reader.ReadMessageEnd(false);
                            }

                            break;
                        }
                    case 34:
                        {
                            // Each tag 34 appends one item in wire order, even when
                            // ReadMessageStart returns false, in which case the item is left as
                            // constructed.
                            EndowItemData _item2 = null;
                            _item2 = new EndowItemData();
                            if (reader.ReadMessageStart()) { _item2.Decode(reader); reader.ReadMessageEnd(false); }
                            this.endowItems.Add(_item2);
                            break;
                        }
                    case 42:
                        {
                            this.reason = reader.ReadString();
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
            this.exploreInfo = null;
            this.rewards.Clear();
            this.endowItems.Clear();
            this.reason = "";

        }
    }
}
