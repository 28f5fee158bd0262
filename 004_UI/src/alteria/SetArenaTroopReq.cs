/*
 * Request describing an arena troop: a player id, a list of hero ids, a dictionary of int keys to
 * int values named soldiers, a ship id and a nested TroopInfoData. Encode writes heroIDs as one
 * packed length-delimited field and soldiers as one embedded key/value message per entry. Decode
 * clears everything and rebuilds both collections from those frames. The collection properties
 * have private setters, so callers fill the existing list and dictionary rather than replacing
 * them.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    [ResponseType("SetArenaTroopAck")]
    public sealed class SetArenaTroopReq : IRequest
    {
        public long playerID { get; set; }
        public List<long> heroIDs { get; private set; } = new List<long>();
        public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();
        public int shipID { get; set; }
        public TroopInfoData arenaTroopData { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (playerID != 0L)
            {
                writer.WriteTag(8); writer.WriteInt64(playerID);
            }
            // Unlike the other fields, heroIDs is written even when the list is empty; tag 18 then
            // frames zero elements. The ids are bare varints with no per-element tag. For example,
            // ids 5 and 7 give tag 18 followed by the two values inside one frame.
            writer.WriteTag(18); writer.WriteMessageStart();
            foreach(long element in heroIDs)
            {
                writer.WriteInt64(element);
            }
            writer.WriteMessageEnd();
            foreach(KeyValuePair<int, int> element in soldiers)
            {
                // Each dictionary entry gets its own tag 26 frame holding the key as field 1 and
                // the value as field 2. A zero key or value is left out inside the frame. Entry
                // order follows Dictionary enumeration.
                writer.WriteTag(26); writer.WriteMessageStart();
                if (element.Key != 0)
                {
                    writer.WriteTag(8); writer.WriteInt32(element.Key);
                }
                if (element.Value != 0)
                {
                    writer.WriteTag(16); writer.WriteInt32(element.Value);
                }
                writer.WriteMessageEnd();
            }
            if (shipID != 0)
            {
                writer.WriteTag(32); writer.WriteInt32(shipID);
            }
            if (arenaTroopData != null)
            {
                writer.WriteTag(42); writer.WriteMessageStart();
                if (arenaTroopData != null) { arenaTroopData.Encode(writer); }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            playerID = 0L;
            heroIDs.Clear();
            soldiers.Clear();
            shipID = 0;
            arenaTroopData = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8:
                    {
                        playerID = reader.ReadInt64();
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // The packed ids are read until ReachedLimit, that is, until the frame
                            // opened by ReadMessageStart is used up. A hero id sent as an unframed
                            // varint under tag 16 would not match case 18 and would be skipped.
                            while (!reader.ReachedLimit)
                            {
                                long element = reader.ReadInt64();
                                heroIDs.Add(element);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // key and value start at 0, so an entry missing either field is still
                            // added with 0, matching how Encode leaves out zeros.
                            int key = 0;
                            int value = 0;
                            uint t;
                            while ((t = reader.ReadTag()) != 0)
                            {
                                switch (t)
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
		                                reader.SkipLastField();
		                                break;
                                }
                            }
                            // Dictionary.Add throws if the key is already present, so two tag 26
                            // frames with the same key make Decode throw an ArgumentException
                            // instead of keeping the last value.
                            soldiers.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 32:
                    {
                        shipID = reader.ReadInt32();
                        break;
                    }
                    case 42:
                    {
                        // arenaTroopData is created before ReadMessageStart, so it is non-null
                        // after any tag 42.
                        arenaTroopData = new TroopInfoData();
                        if (reader.ReadMessageStart())
                        {
                            arenaTroopData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
				}
			}
        }

        public void Reset()
        {
            playerID = 0L;
            heroIDs.Clear();
            soldiers.Clear();
            shipID = 0;
            arenaTroopData = null;
        }
    }
}
