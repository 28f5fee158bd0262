/*
 * Converts a rally's state, a map of player troop entries, a total capacity and a ready-end
 * timestamp to and from the protobuf wire format. The map travels as one length-delimited entry
 * per pair, with the key as inner field 1 and the value as inner field 2. Decode rebuilds it entry
 * by entry into the same dictionary instance, which Reset also clears in place.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;

namespace alteria
{
    public sealed class RallyTroopUnitInfo : IMessage
    {
        public RallyState rallyState { get; set; }

        /// <summary>
        /// The setter is private, and Decode and Reset call Clear instead of assigning a new
        /// dictionary, so a reference taken from this property stays current.
        /// </summary>
        public Dictionary<long, long> playerTroops { get; private set; } = new Dictionary<long, long>();

        public long totalCapacity { get; set; }

        public long readyEndTs { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // RallyStateIdle is the default and is not written. Decode restores it when tag 8 is
            // absent.
            if (this.rallyState != RallyState.RallyStateIdle)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)this.rallyState);
            }

            // Each pair becomes its own tag 18 block, with a zero key or zero value left out of
            // the block. Because the decoder's locals default to 0, a pair such as (0, 500) writes
            // only inner tag 16 and still comes back as key 0, value 500. An empty dictionary
            // writes no tag 18 at all.
            foreach (var _item1 in this.playerTroops)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();

                if (_item1.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(_item1.Key);
                }

                if (_item1.Value != 0L)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(_item1.Value);
                }

                writer.WriteMessageEnd();
            }

            if (this.totalCapacity != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(this.totalCapacity);
            }

            if (this.readyEndTs != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(this.readyEndTs);
            }

        }

        public void Decode(CodedInputStream reader)
        {
            this.rallyState = RallyState.RallyStateIdle;
            this.playerTroops.Clear();
            this.totalCapacity = 0L;
            this.readyEndTs = 0L;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.rallyState = (RallyState)reader.ReadEnum();
                            break;
                        }
                    case 18:
                        {
                            // A tag 18 whose ReadMessageStart returns false adds nothing to the
                            // map.
                            if (reader.ReadMessageStart())
                            {
                                long _key1 = 0L;
                                long _value1 = 0L;

                                uint _tag1;
                                while ((_tag1 = reader.ReadTag()) != 0)
                                {
                                    switch (_tag1)
                                    {
                                        case 8:
                                            {
                                                _key1 = reader.ReadInt64();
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

                                // Dictionary.Add throws ArgumentException when the key is already
                                // present. Two tag 18 entries with the same key in one message
                                // therefore end the decode with an exception.
                                this.playerTroops.Add(_key1, _value1);
                                reader.ReadMessageEnd(false);
                            }

                            break;
                        }
                    case 32:
                        {
                            this.totalCapacity = reader.ReadInt64();
                            break;
                        }
                    case 40:
                        {
                            this.readyEndTs = reader.ReadInt64();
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
            this.rallyState = RallyState.RallyStateIdle;
            this.playerTroops.Clear();
            this.totalCapacity = 0L;
            this.readyEndTs = 0L;

        }
    }
}
