/*
 * Represents one member troop in a union war rally, read from and written to a protobuf stream.
 * Besides its scalar fields, it holds a list of heroes and two soldier maps, healthy and
 * minor-hurt, each keyed by an int id with an int count. SoldierCount and MinorHurtSoldierCount
 * sum these maps on every read. Decode and Reset clear the collections in place and return every
 * field to its default, so one instance can be reused across messages. Map entries travel as
 * nested key/value messages, and decoding throws on a repeated key.
 */
using System.Linq;

namespace alteria
{
    public sealed class UnionWarRallyMember : global::GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Total soldiers, recomputed on each read as healthy plus minor-hurt: soldiers {1:100,
        /// 2:50} and minorHurtSoldiers {1:20} give 170, while MinorHurtSoldierCount gives 20.
        /// </summary>
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public long SoldierCount
        {
            get { return soldiers.Values.Sum() + minorHurtSoldiers.Values.Sum(); }
        }

        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public long MinorHurtSoldierCount
        {
            get { return minorHurtSoldiers.Values.Sum(); }
        }

        public long playerID { get; set; }

        public long troopID { get; set; }

        public long arrivedTs { get; set; }

        /// <summary>
        /// The collections have private setters and are only set by their initializers; Decode and
        /// Reset clear them in place, so a reference a caller keeps sees the new contents.
        /// </summary>
        public global::System.Collections.Generic.List<alteria.MapHeroData> heroes { get; private set; } = new global::System.Collections.Generic.List<alteria.MapHeroData>();

        public global::System.Collections.Generic.Dictionary<int, int> soldiers { get; private set; } = new global::System.Collections.Generic.Dictionary<int, int>();

        public long power { get; set; }

        /// <summary>
        /// Excluded from Bson only; playerName and powerCap are still written to the protobuf
        /// stream under tags 58 and 64.
        /// </summary>
        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public string playerName { get; set; } = "";

        [global::MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public long powerCap { get; set; }

        public global::System.Collections.Generic.Dictionary<int, int> minorHurtSoldiers { get; private set; } = new global::System.Collections.Generic.Dictionary<int, int>();

        public int shipID { get; set; }

        public alteria.UnitTroopType troopType { get; set; }

        public bool paySlotsAllUnlock { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.playerID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.playerID);
            }

            if (this.troopID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.troopID);
            }

            if (this.arrivedTs != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.arrivedTs);
            }

            // Each hero becomes its own tag-34 entry, in list order. A null hero writes an empty
            // message, which Decode reads back as a default MapHeroData rather than null.
            foreach (alteria.MapHeroData key in this.heroes)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (key != null)
                {
                    key.Encode(writer);
                }
                writer.WriteMessageEnd();
            }

            // Map entries are written as nested messages with the key under tag 8 and the count
            // under tag 16. A zero key or count is left out and reads back as 0. Entry order
            // follows dictionary enumeration.
            foreach (global::System.Collections.Generic.KeyValuePair<int, int> item in this.soldiers)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (item.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(item.Key);
                }

                if (item.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(item.Value);
                }

                writer.WriteMessageEnd();
            }

            if (this.power != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt64(this.power);
            }

            // Null and empty names are both skipped; Decode resets the name to an empty string, so
            // a null name comes back empty.
            if (!string.IsNullOrEmpty(this.playerName))
            {
                writer.WriteTag(58);
                writer.WriteString(this.playerName);
            }

            if (this.powerCap != 0)
            {
                writer.WriteTag(64);
                writer.WriteInt64(this.powerCap);
            }

            foreach (global::System.Collections.Generic.KeyValuePair<int, int> item in this.minorHurtSoldiers)
            {
                writer.WriteTag(74);
                writer.WriteMessageStart();
                if (item.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(item.Key);
                }

                if (item.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(item.Value);
                }

                writer.WriteMessageEnd();
            }

            if (this.shipID != 0)
            {
                writer.WriteTag(80);
                writer.WriteInt32(this.shipID);
            }

            // Written only when not None. Decode casts the read int straight to UnitTroopType, so
            // a value with no named member is kept as is.
            if (this.troopType != alteria.UnitTroopType.None)
            {
                writer.WriteTag(88);
                writer.WriteEnum((int)this.troopType);
            }

            // Only true is written; false and absent both decode as false.
            if (this.paySlotsAllUnlock)
            {
                writer.WriteTag(96);
                writer.WriteBool(this.paySlotsAllUnlock);
            }
        }

        /// <summary>
        /// Clears all fields and collections before reading, so absent fields end at their
        /// defaults; unknown tags are skipped.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.playerID = 0L;
            this.troopID = 0L;
            this.arrivedTs = 0L;
            this.heroes.Clear();
            this.soldiers.Clear();
            this.power = 0L;
            this.playerName = "";
            this.powerCap = 0L;
            this.minorHurtSoldiers.Clear();
            this.shipID = 0;
            this.troopType = alteria.UnitTroopType.None;
            this.paySlotsAllUnlock = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        this.playerID = reader.ReadInt64();
                        break;
                    }
                    case 16:
                    {
                        this.troopID = reader.ReadInt64();
                        break;
                    }
                    case 24:
                    {
                        this.arrivedTs = reader.ReadInt64();
                        break;
                    }
                    case 34:
                    {
                        global::alteria.MapHeroData val = null;
                        // The hero is added even if ReadMessageStart returns false, so every
                        // tag-34 entry yields exactly one list element.
                        val = new alteria.MapHeroData();
                        if (reader.ReadMessageStart())
                        {
                            val.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        this.heroes.Add(val);
                        break;
                    }
                    case 42:
                    {
                        // Reads one map entry, with a missing key or count defaulting to 0.
                        // Dictionary.Add throws ArgumentException if the stream repeats a key
                        // already present. When ReadMessageStart returns false no entry is added,
                        // unlike heroes.
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            int value = 0;
                            uint msgTag;
                            while ((msgTag = reader.ReadTag()) != 0)
                            {
                                switch (msgTag)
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

                            this.soldiers.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    case 48:
                    {
                        this.power = reader.ReadInt64();
                        break;
                    }
                    case 58:
                    {
                        this.playerName = reader.ReadString();
                        break;
                    }
                    case 64:
                    {
                        this.powerCap = reader.ReadInt64();
                        break;
                    }
                    case 74:
                    {
                        // Same entry format and duplicate-key rule as the soldiers map, feeding
                        // minorHurtSoldiers and therefore both count properties.
                        if (reader.ReadMessageStart())
                        {
                            int key2 = 0;
                            int value2 = 0;
                            uint msgTag;
                            while ((msgTag = reader.ReadTag()) != 0)
                            {
                                switch (msgTag)
                                {
                                    case 8:
                                    {
                                        key2 = reader.ReadInt32();
                                        break;
                                    }
                                    case 16:
                                    {
                                        value2 = reader.ReadInt32();
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }

                            this.minorHurtSoldiers.Add(key2, value2);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    case 80:
                    {
                        this.shipID = reader.ReadInt32();
                        break;
                    }
                    case 88:
                    {
                        this.troopType = (alteria.UnitTroopType)reader.ReadEnum();
                        break;
                    }
                    case 96:
                    {
                        this.paySlotsAllUnlock = reader.ReadBool();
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
        /// Performs the same clearing as the start of Decode without reading anything, so the
        /// instance can be reused.
        /// </summary>
        public void Reset()
        {
            this.playerID = 0L;
            this.troopID = 0L;
            this.arrivedTs = 0L;
            this.heroes.Clear();
            this.soldiers.Clear();
            this.power = 0L;
            this.playerName = "";
            this.powerCap = 0L;
            this.minorHurtSoldiers.Clear();
            this.shipID = 0;
            this.troopType = alteria.UnitTroopType.None;
            this.paySlotsAllUnlock = false;
        }
    }
}
