/*
 * Holds an int32 count, three maps (int64 to Furniture, int32 to FurnitureSkin, int64 to int32),
 * two packed int32 lists and a list of FloorSkinData, and converts them to and from protobuf wire
 * format. Encode writes fields 1 to 7 in order and passes each nested Furniture, FurnitureSkin and
 * FloorSkinData to that type's own Encode. Decode clears every member, then reads tags until none
 * remain, calling each nested type's Decode for its entries. Reset clears the same members without
 * reading. The collections have private setters, so callers and these methods all mutate the same
 * instances.
 */
using UnityEngine;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class PlayerVisitCacheInfo : IMessage
    {
        // optional int32 additionalExpandCount = 1;
        public int additionalExpandCount
        {
            get;
            set;
        }

        // map<int64, Furniture> furnitures = 2;
        public Dictionary<long, Furniture> furnitures
        {
            get;
            private set;
        } = new Dictionary<long, Furniture>();

        // repeated int32 rooms = 3;
        public List<int> rooms
        {
            get;
            private set;
        } = new List<int>();

        // map<int32, FurnitureSkin> furnitureSkins = 4;
        public Dictionary<int, FurnitureSkin> furnitureSkins
        {
            get;
            private set;
        } = new Dictionary<int, FurnitureSkin>();

        // repeated int32 unlockedBlueprints = 5;
        public List<int> unlockedBlueprints
        {
            get;
            private set;
        } = new List<int>();

        // repeated FloorSkinData floorSkins = 6;
        public List<FloorSkinData> floorSkins
        {
            get;
            private set;
        } = new List<FloorSkinData>();

        // map<int64, int32> showHeroIds = 7;
        public Dictionary<long, int> showHeroIds
        {
            get;
            private set;
        } = new Dictionary<long, int>();


        /// <summary>
        /// Only additionalExpandCount is skipped at 0. The two packed lists are written even when
        /// empty, and each map pair or list item becomes its own entry. Tags follow (field &lt;&lt;
        /// 3) | type: 8 is field 1 as a varint, and 18, 26, 34, 42, 50 and 58 are fields 2 to 7 as
        /// length-delimited data.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (additionalExpandCount != (int)0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(additionalExpandCount);
            }

            // Each pair is a tag-18 entry. Inside it, the key is field 1 (tag 8, left out when 0)
            // and the Furniture is field 2 (tag 18), itself nested between start and end calls.
            foreach (var i in furnitures)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (i.Key != (long)0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(i.Key);
                }
                // A null Furniture writes no field 2, and Decode then adds that key with a null
                // value. A key of 0 is not written and comes back as 0.
                if (i.Value != null)
                {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (i.Value != null) i.Value.Encode(writer);
                writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            // rooms is packed: one tag 26 followed by every int32 in list order, written even for
            // an empty list.
            writer.WriteTag(26);
            writer.WriteMessageStart();
            foreach (var i in rooms)
            {
                writer.WriteInt32(i);
            }
            writer.WriteMessageEnd();
            // Uses the same entry layout as furnitures, except that the key is an int32 written
            // with WriteInt32.
            foreach (var i in furnitureSkins)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (i.Key != (int)0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(i.Key);
                }
                if (i.Value != null)
                {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (i.Value != null) i.Value.Encode(writer);
                writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            writer.WriteTag(42);
            writer.WriteMessageStart();
            foreach (var i in unlockedBlueprints)
            {
                writer.WriteInt32(i);
            }
            writer.WriteMessageEnd();
            // A null FloorSkinData still yields an empty tag-50 entry, which Decode turns into a
            // new default FloorSkinData.
            foreach (var i in floorSkins)
            {
                writer.WriteTag(50);
                writer.WriteMessageStart();
                if (i != null) i.Encode(writer);
                writer.WriteMessageEnd();
            }
            // Both parts of a showHeroIds entry are varints: tag 8 for the int64 key and tag 16
            // for the int32 value. Either is left out when 0.
            foreach (var i in showHeroIds)
            {
                writer.WriteTag(58);
                writer.WriteMessageStart();
                if (i.Key != (long)0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(i.Key);
                }
                if (i.Value != (int)0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(i.Value);
                }
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// Clearing everything first means a field absent from the stream decodes to its default,
        /// instead of keeping an earlier value. Fields are matched by tag, so their order in the
        /// stream does not matter. A repeated tag 8 keeps its last value, while repeated entry tags
        /// append to their collection.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            additionalExpandCount = 0;
            furnitures.Clear();
            rooms.Clear();
            furnitureSkins.Clear();
            unlockedBlueprints.Clear();
            floorSkins.Clear();
            showHeroIds.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            additionalExpandCount = reader.ReadInt32();
                            break;
                        }
                    case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // The key starts at 0 and the value at null, so an entry holding
                                // only a Furniture is stored under key 0, and one holding only a
                                // key is stored with a null value.
                                long key_i = 0L;
                                Furniture value_i = null;
                                uint tag_i;
                                while ((tag_i = reader.ReadTag()) != 0)
                                {
                                    switch (tag_i)
                                    {
                                        case 8:
                                            {
                                                key_i = reader.ReadInt64();
                                                break;
                                            }
                                        case 18:
                                            {
                                                // The Furniture is created before ReadMessageStart,
                                                // so a present field 2 always yields an object, even
                                                // when the start call returns false.
                                                value_i = new Furniture();
                                                if (reader.ReadMessageStart())
                                                {
                                                    value_i.Decode(reader);
                                                    reader.ReadMessageEnd();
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
                                // Dictionary.Add throws ArgumentException for a key already
                                // present. Two entries with the same key in one stream therefore
                                // end Decode with that exception, and the same holds for the other
                                // two maps.
                                furnitures.Add(key_i, value_i);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 26:
                        {
                            if (reader.ReadMessageStart()) 
                            {
                                // Values are read until the entry's limit is reached. For example,
                                // a tag-26 entry holding 4 and 9 appends 4, then 9. Several tag-26
                                // entries in one stream append one after another.
                                while (!reader.ReachedLimit)
                                {
                                    int item_i = reader.ReadInt32();
                                    rooms.Add(item_i);
                                }
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 34:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key_i = 0;
                                FurnitureSkin value_i = null;
                                uint tag_i;
                                while ((tag_i = reader.ReadTag()) != 0)
                                {
                                    switch (tag_i)
                                    {
                                        case 8:
                                            {
                                                key_i = reader.ReadInt32();
                                                break;
                                            }
                                        case 18:
                                            {
                                                value_i = new FurnitureSkin();
                                                if (reader.ReadMessageStart())
                                                {
                                                    value_i.Decode(reader);
                                                    reader.ReadMessageEnd();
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
                                // Like furnitures, a duplicate int32 key makes Add throw. A
                                // missing value is stored as null, while a present but unstarted
                                // one is stored as a default FurnitureSkin.
                                furnitureSkins.Add(key_i, value_i);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 42:
                        {
                            if (reader.ReadMessageStart()) 
                            {
                                while (!reader.ReachedLimit)
                                {
                                    int item_i = reader.ReadInt32();
                                    unlockedBlueprints.Add(item_i);
                                }
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 50:
                        {
                            FloorSkinData item_i = null;
                            // Each tag 50 adds exactly one FloorSkinData. The item is created
                            // before ReadMessageStart, so a false result still adds a default
                            // item.
                            item_i = new FloorSkinData();
                            if (reader.ReadMessageStart())
                            {
                                item_i.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            floorSkins.Add(item_i);
                            break;
                        }
                    case 58:
                        {
                            if (reader.ReadMessageStart())
                            {
                                long key_i = 0L;
                                // The value starts at 0, so an entry carrying only a key maps it
                                // to 0, matching Encode's habit of leaving a 0 value out.
                                int value_i = 0;
                                uint tag_i;
                                while ((tag_i = reader.ReadTag()) != 0)
                                {
                                    switch (tag_i)
                                    {
                                        case 8:
                                            {
                                                key_i = reader.ReadInt64();
                                                break;
                                            }
                                        case 16:
                                            {
                                                value_i = reader.ReadInt32();
                                                break;
                                            }
                                        default:
                                            {
                                                reader.SkipLastField();
                                                break;
                                            }
                                    }
                                }
                                showHeroIds.Add(key_i, value_i);
                                reader.ReadMessageEnd();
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
        /// <summary>
        /// Assigns the defaults Decode starts from. Encode called afterwards still writes the two
        /// empty packed fields (tags 26 and 42), so its output is not empty.
        /// </summary>
        public void Reset()
        {
            additionalExpandCount = 0;
            furnitures.Clear();
            rooms.Clear();
            furnitureSkins.Clear();
            unlockedBlueprints.Clear();
            floorSkins.Clear();
            showHeroIds.Clear();
        }
    }
}
