/*
 * Defines eight expedition and troop message classes that turn themselves into and out of a
 * protobuf-style tagged stream, with MongoDB BSON attributes on two members. Every class follows
 * the same cycle. Encode writes scalars and nested messages only when they differ from their
 * default, in ascending tag order, each behind a tag that packs field number and wire type. Decode
 * first puts every member back to its default, then reads tags until it gets 0, assigning known
 * fields and skipping unknown ones. Reset repeats Decode's clearing step without reading. Maps go
 * out as one nested entry per pair, with the key in subfield 1 and the value in subfield 2;
 * collections are created once and cleared in place.
 */
using alteria;
using MongoDB.Bson.Serialization.Attributes;
namespace alteria
{
    /// <summary>
    /// Per-union expedition state with ten fields. All but territoryValue and occupyCost carry the
    /// OwnerClient attribute. Those two are also the only Encode branches that do not include the
    /// local isPack flag in their condition. Field numbers here start at 2, so a field 1 in the
    /// stream is dropped by Decode's default branch.
    /// </summary>
    public sealed class ExpdUnionBaseInfo:  GARBEZO.Google.Protobuf.IMessage 
    {
        
        /// <summary>
        /// Sent as tag 16, which is field 2 with wire type 0 (varint). The value 0 is never written
        /// and comes back as 0 because Decode resets first.
        /// </summary>
        [GARBEZO.Google.Protobuf.OwnerClient]
        public int abandonTileCount { get; set; }
        
        /// <summary>
        /// Sent as tag 24 (field 3, varint), as a 64-bit value. Zero is omitted from the stream.
        /// </summary>
        [GARBEZO.Google.Protobuf.OwnerClient]
        public long lastTeleportTime { get; set; }
        
        /// <summary>
        /// Stored as BSON binary by the MongoDB driver. On the wire it is field 4, length-delimited
        /// (tag 34). Encode tests only for null, so an empty but non-null array is still written as
        /// a zero-length field.
        /// </summary>
        [GARBEZO.Google.Protobuf.OwnerClient]
        [BsonRepresentation(MongoDB.Bson.BsonType.Binary)]
        public byte[] mistData { get; set; }
        
        /// <summary>
        /// Sent as tag 56, field 7 as a varint. Fields 5 and 6 are not read or written by this
        /// class.
        /// </summary>
        [GARBEZO.Google.Protobuf.OwnerClient]
        public long crowdPlunderTime { get; set; }
        
        /// <summary>
        /// The setter is private and the instance is never replaced. Decode and Reset clear it in
        /// place, so code holding a reference to this dictionary sees each new decode.
        /// </summary>
        [GARBEZO.Google.Protobuf.OwnerClient]
        public System.Collections.Generic.Dictionary<long, int> playerDailyKillMonsterRewards { get; private set; } = new System.Collections.Generic.Dictionary<long, int>();
        
        /// <summary>
        /// Order is kept both ways. Encode emits one field-10 entry per element in list order, and
        /// Decode appends entries in stream order; duplicate elements are allowed.
        /// </summary>
        [GARBEZO.Google.Protobuf.OwnerClient]
        public System.Collections.Generic.List<EndowItemData> playerDailyRewards { get; private set; } = new System.Collections.Generic.List<EndowItemData>();
        
        /// <summary>
        /// An entry whose value is false is still written, carrying only its key. Decode then fills
        /// in the default false, so the pair survives the round trip.
        /// </summary>
        [GARBEZO.Google.Protobuf.OwnerClient]
        public System.Collections.Generic.Dictionary<int, bool> recommendedTiles { get; private set; } = new System.Collections.Generic.Dictionary<int, bool>();
        
        /// <summary>
        /// Sent as tag 96, field 12 as a varint. Fields 8 to 11 are used by the collections or not
        /// at all.
        /// </summary>
        [GARBEZO.Google.Protobuf.OwnerClient]
        public long captureScore { get; set; }
        
        /// <summary>
        /// Has no OwnerClient attribute, unlike the members above. It is encoded as tag 104 (field
        /// 13) whenever it is non-zero.
        /// </summary>
        public long territoryValue { get; set; }
        
        public long occupyCost { get; set; }
        /// <summary>
        /// Each tag is the field number shifted left three bits plus the wire type: 16 is field 2
        /// varint, and 74 is field 9 length-delimited. A member equal to its default produces no
        /// bytes, and Decode restores that default, so zeros and nulls round-trip without any
        /// output.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Set to true and never changed, so every condition that includes it reduces to the
            // value test beside it.
            var isPack = true;
            if (isPack && abandonTileCount != default)
            {
                writer.WriteTag(16);
                writer.WriteInt32(abandonTileCount);
            }
            if (isPack && lastTeleportTime != default)
            {
                writer.WriteTag(24);
                writer.WriteInt64(lastTeleportTime);
            }
            // For an array, default is null. This is purely a null test; array length plays no
            // part.
            if (isPack && mistData != default)
            {
                writer.WriteTag(34);
                writer.WriteBytes(mistData);
            }
            if (isPack && crowdPlunderTime != default)
            {
                writer.WriteTag(56);
                writer.WriteInt64(crowdPlunderTime);
            }
            if (isPack)
            {
                // Each pair becomes its own field-9 entry, in dictionary enumeration order, and an
                // empty dictionary writes nothing. Decode does not depend on entry order because
                // it adds by key.
                foreach (var kv in playerDailyKillMonsterRewards)
                {
                    writer.WriteTag(74);
                    writer.WriteMessageStart();
                    // Zero keys and zero values are left out inside the entry. For example, the
                    // pair (5, 0) writes tag 8 and 5 but no tag 16, and Decode's local default
                    // supplies the missing 0.
                    if(kv.Key != 0)
                    {
                        writer.WriteTag(8);
                        writer.WriteInt64(kv.Key);
                    }
                    if(kv.Value != 0)
                    {
                        writer.WriteTag(16);
                        writer.WriteInt32(kv.Value);
                    }
                    writer.WriteMessageEnd();
                }
            }
            if (isPack)
            {
                // One field-10 entry per list element. The element's own Encode writes its fields
                // between the start and end markers.
                foreach (var k in playerDailyRewards)
                {
                    writer.WriteTag(82);
                    writer.WriteMessageStart();
                    // A null element still produces an empty field-10 entry. Decode turns that
                    // entry into a new, empty EndowItemData, so a null element comes back as a
                    // non-null object.
                    if (k != null)
                    {
                        k.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
            }
            if (isPack)
            {
                foreach (var kv in recommendedTiles)
                {
                    // Same entry layout as the reward map, with a 32-bit key and a bool value
                    // under subfield 2.
                    writer.WriteTag(90);
                    writer.WriteMessageStart();
                    if(kv.Key != 0)
                    {
                        writer.WriteTag(8);
                        writer.WriteInt32(kv.Key);
                    }
                    // False is the default and is omitted. For example, the pair (3, false) is
                    // written as an entry holding only tag 8 and the key 3.
                    if(kv.Value != false)
                    {
                        writer.WriteTag(16);
                        writer.WriteBool(kv.Value);
                    }
                    writer.WriteMessageEnd();
                }
            }
            if (isPack && captureScore != default)
            {
                writer.WriteTag(96);
                writer.WriteInt64(captureScore);
            }
            // Written whenever it is non-zero, with no isPack term in the condition, unlike the
            // fields above.
            if (territoryValue != default)
            {
                writer.WriteTag(104);
                writer.WriteInt64(territoryValue);
            }
            // Tag 112 is field 14 as a varint and is the last field this class writes.
            if (occupyCost != default)
            {
                writer.WriteTag(112);
                writer.WriteInt64(occupyCost);
            }
        }
        /// <summary>
        /// The reset block comes first so that fields missing from the stream end up at their
        /// defaults and nothing survives from an earlier decode. The loop then runs until ReadTag
        /// returns 0. The map-entry loops below use that same stop condition inside each entry.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            abandonTileCount = default;
            lastTeleportTime = default;
            mistData = default;
            crowdPlunderTime = default;
            playerDailyKillMonsterRewards.Clear();
            playerDailyRewards.Clear();
            recommendedTiles.Clear();
            captureScore = default;
            territoryValue = default;
            occupyCost = default;
            // The pattern both binds the tag to fieldNum and ends the loop when the tag is 0.
            while (reader.ReadTag() is var fieldNum and not 0)
            {
                switch (fieldNum)
                {
                    // The case labels are full tags, not bare field numbers. If field 2 arrives
                    // with a different wire type, it has a different tag and falls through to the
                    // default skip.
                    case 16:
                        {
                            abandonTileCount = reader.ReadInt32();
                            break;
                        }
                    case 24:
                        {
                            lastTeleportTime = reader.ReadInt64();
                            break;
                        }
                    // This replaces mistData outright. If field 4 appears twice, the last
                    // occurrence is kept.
                    case 34:
                        {
                            mistData = reader.ReadBytes();
                            break;
                        }
                    case 56:
                        {
                            crowdPlunderTime = reader.ReadInt64();
                            break;
                        }
                    case 74:
                        {
                            // When ReadMessageStart returns false, no entry is added for this tag.
                            // Key and value start at their defaults because Encode leaves out
                            // zeros.
                            if (reader.ReadMessageStart())
                            {
                                var key = default(long);
                                var value = default(int);
                                while (reader.ReadTag() is var mapField and not 0)
                                {
                                    switch (mapField)
                                    {
                                        case 8: key = reader.ReadInt64(); break;
                                        case 16: value = reader.ReadInt32(); break;
                                        // Unknown subfields inside an entry are skipped, so extra
                                        // entry fields do not break the key/value read.
                                        default: reader.SkipLastField(); break;
                                    }
                                }

                                // Add throws if the stream carries the same key twice. That
                                // exception leaves Decode with the dictionary partly filled.
                                playerDailyKillMonsterRewards.Add(key, value);
                                // This is reached only after a successful ReadMessageStart, so
                                // each start is paired with exactly one end.
                                reader.ReadMessageEnd(false);
                            }

                            break;
                        }
                    case 82:
                        {
                            // A fresh EndowItemData is made for every field-10 tag and added even
                            // when ReadMessageStart fails. The list therefore gains exactly one
                            // element per tag, possibly an empty one.
                            EndowItemData k = default;
                            if (true)
                            {
                                k = new EndowItemData();
                                if (reader.ReadMessageStart())
                                {
                                    // The element decodes its own fields from inside the nested
                                    // entry, using its own tag loop.
                                    k.Decode(reader);
                                    reader.ReadMessageEnd(false);
                                }
                            }
                            playerDailyRewards.Add(k);
                            break;
                        }
                    case 90:
                        {
                            // Same entry handling as field 9, with an int key and a bool value.
                            if (reader.ReadMessageStart())
                            {
                                var key = default(int);
                                var value = default(bool);
                                while (reader.ReadTag() is var mapField and not 0)
                                {
                                    switch (mapField)
                                    {
                                        case 8: key = reader.ReadInt32(); break;
                                        case 16: value = reader.ReadBool(); break;
                                        default: reader.SkipLastField(); break;
                                    }
                                }

                                // A repeated tile key makes Add throw, just like the reward map.
                                recommendedTiles.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }

                            break;
                        }
                    case 96:
                        {
                            captureScore = reader.ReadInt64();
                            break;
                        }
                    case 104:
                        {
                            territoryValue = reader.ReadInt64();
                            break;
                        }
                    case 112:
                        {
                            occupyCost = reader.ReadInt64();
                            break;
                        }
                    // Any tag not listed, including fields from a newer sender, is skipped over so
                    // that decoding can go on.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Performs the same clearing as the first step of Decode. The three collections are
        /// emptied rather than replaced, so outside references to them stay valid.
        /// </summary>
        public void Reset()
        {
            abandonTileCount = default;
            lastTeleportTime = default;
            mistData = default;
            crowdPlunderTime = default;
            playerDailyKillMonsterRewards.Clear();
            playerDailyRewards.Clear();
            recommendedTiles.Clear();
            captureScore = default;
            territoryValue = default;
            occupyCost = default;
        }
    }
    /// <summary>
    /// Per-tile expedition state. It has plain varint fields 1 to 6, a map in field 7 and varints
    /// in fields 9 and 10; field 8 is unused and a field 8 in the stream is skipped. Encode, Decode
    /// and Reset follow the same pattern as the union class above, without any flag.
    /// </summary>
    public sealed class ExpdTileUnitInfo:  GARBEZO.Google.Protobuf.IMessage 
    {
        
        /// <summary>
        /// Sent as tag 8, field 1 varint. A tile ID of 0 is not written.
        /// </summary>
        public int tileID { get; set; }
        
        public long garrisonUnionID { get; set; }
        
        public long garrisonStartTime { get; set; }
        
        public long influenceUpdateSpeed { get; set; }
        
        public long influenceEndTime { get; set; }
        
        public long influenceLastSettleTime { get; set; }
        
        /// <summary>
        /// Ignored when the MongoDB driver maps this class to BSON, but still written to the tagged
        /// stream as field 7. Its setter is private, so it is cleared in place.
        /// </summary>
        [BsonIgnore]
        public System.Collections.Generic.Dictionary<int, int> managedUnitCount { get; private set; } = new System.Collections.Generic.Dictionary<int, int>();
        
        /// <summary>
        /// Sent as tag 72, field 9. The field numbering skips 8.
        /// </summary>
        public long leaderTroopID { get; set; }
        
        public long leaderPlayerID { get; set; }
        /// <summary>
        /// Writes fields in ascending tag order and leaves out every zero-valued scalar.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (tileID != default)
            {
                writer.WriteTag(8);
                writer.WriteInt32(tileID);
            }
            if (garrisonUnionID != default)
            {
                writer.WriteTag(16);
                writer.WriteInt64(garrisonUnionID);
            }
            if (garrisonStartTime != default)
            {
                writer.WriteTag(24);
                writer.WriteInt64(garrisonStartTime);
            }
            if (influenceUpdateSpeed != default)
            {
                writer.WriteTag(32);
                writer.WriteInt64(influenceUpdateSpeed);
            }
            if (influenceEndTime != default)
            {
                writer.WriteTag(40);
                writer.WriteInt64(influenceEndTime);
            }
            if (influenceLastSettleTime != default)
            {
                writer.WriteTag(48);
                writer.WriteInt64(influenceLastSettleTime);
            }
            // Each pair becomes a field-7 entry (tag 58, length-delimited), and an empty map
            // writes nothing. Zero keys and zero values are omitted inside the entry; for example,
            // (4, 0) carries only the key 4.
            foreach (var kv in managedUnitCount)
            {
                writer.WriteTag(58);
                writer.WriteMessageStart();
                if(kv.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }
                if(kv.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(kv.Value);
                }
                writer.WriteMessageEnd();
            }
            if (leaderTroopID != default)
            {
                writer.WriteTag(72);
                writer.WriteInt64(leaderTroopID);
            }
            if (leaderPlayerID != default)
            {
                writer.WriteTag(80);
                writer.WriteInt64(leaderPlayerID);
            }
        }
        /// <summary>
        /// Resets every field, then reads tags until ReadTag returns 0. Unknown tags are skipped,
        /// and a repeated scalar tag keeps its last value.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            tileID = default;
            garrisonUnionID = default;
            garrisonStartTime = default;
            influenceUpdateSpeed = default;
            influenceEndTime = default;
            influenceLastSettleTime = default;
            managedUnitCount.Clear();
            leaderTroopID = default;
            leaderPlayerID = default;
            while (reader.ReadTag() is var fieldNum and not 0)
            {
                switch (fieldNum)
                {
                    case 8:
                        {
                            tileID = reader.ReadInt32();
                            break;
                        }
                    case 16:
                        {
                            garrisonUnionID = reader.ReadInt64();
                            break;
                        }
                    case 24:
                        {
                            garrisonStartTime = reader.ReadInt64();
                            break;
                        }
                    case 32:
                        {
                            influenceUpdateSpeed = reader.ReadInt64();
                            break;
                        }
                    case 40:
                        {
                            influenceEndTime = reader.ReadInt64();
                            break;
                        }
                    case 48:
                        {
                            influenceLastSettleTime = reader.ReadInt64();
                            break;
                        }
                    case 58:
                        {
                            // A failed ReadMessageStart adds nothing. Otherwise key and value
                            // default to 0 and are filled from subfields 1 and 2.
                            if (reader.ReadMessageStart())
                            {
                                var key = default(int);
                                var value = default(int);
                                while (reader.ReadTag() is var mapField and not 0)
                                {
                                    switch (mapField)
                                    {
                                        case 8: key = reader.ReadInt32(); break;
                                        case 16: value = reader.ReadInt32(); break;
                                        default: reader.SkipLastField(); break;
                                    }
                                }

                                // A duplicate key in the stream makes Add throw.
                                managedUnitCount.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }

                            break;
                        }
                    case 72:
                        {
                            leaderTroopID = reader.ReadInt64();
                            break;
                        }
                    case 80:
                        {
                            leaderPlayerID = reader.ReadInt64();
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Gives the same state as an empty Decode. The map is cleared, not replaced.
        /// </summary>
        public void Reset()
        {
            tileID = default;
            garrisonUnionID = default;
            garrisonStartTime = default;
            influenceUpdateSpeed = default;
            influenceEndTime = default;
            influenceLastSettleTime = default;
            managedUnitCount.Clear();
            leaderTroopID = default;
            leaderPlayerID = default;
        }
    }
    /// <summary>
    /// Throne expedition state with fourteen fields. It includes an enum, a nested
    /// ExpdBattleFieldInfo under field 9, and field numbers running up to 18. Fields 3, 5, 16 and
    /// 17 are not used, so those tags would fall to the default skip.
    /// </summary>
    public sealed class ExpdThroneUnitInfo:  GARBEZO.Google.Protobuf.IMessage 
    {
        public long unionID { get; set; }
        
        public int openHour { get; set; }
        
        /// <summary>
        /// Written through WriteEnum as its int value, and omitted when equal to the enum's zero
        /// value. Decode casts whatever integer arrives, so a number with no named member is kept
        /// as it is.
        /// </summary>
        public MonumentVoteState monumentState { get; set; }
        
        public long battleStartTime { get; set; }
        
        public long battleEndTime { get; set; }
        
        public int wonderCfgID { get; set; }
        
        /// <summary>
        /// A null reference means the field is absent. Each field-9 occurrence during Decode
        /// replaces the object with a new one, so the last occurrence wins and earlier ones are not
        /// merged.
        /// </summary>
        public ExpdBattleFieldInfo battleFieldInfo { get; set; }
        
        /// <summary>
        /// A bool is written only when true; false is the default and produces no bytes.
        /// </summary>
        public bool inKvkWonderScene { get; set; }
        
        public long defendStarTime { get; set; }
        
        public bool battleFinished { get; set; }
        
        public long defendUnionID { get; set; }
        
        public long kvkActivityID { get; set; }
        
        public int kvkActivityCfgID { get; set; }
        
        /// <summary>
        /// Sent as tag 144, which is field 18 varint. The tag is above 127, so it takes two bytes
        /// in varint form.
        /// </summary>
        public int expdSeasonCfgID { get; set; }
        /// <summary>
        /// Writes the fields in ascending tag order, from 8 through 144. Default values, false
        /// bools and a null battleFieldInfo are omitted.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (unionID != default)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unionID);
            }
            if (openHour != default)
            {
                writer.WriteTag(16);
                writer.WriteInt32(openHour);
            }
            if (monumentState != default)
            {
                writer.WriteTag(32);
                writer.WriteEnum((int) monumentState);
            }
            if (battleStartTime != default)
            {
                writer.WriteTag(48);
                writer.WriteInt64(battleStartTime);
            }
            if (battleEndTime != default)
            {
                writer.WriteTag(56);
                writer.WriteInt64(battleEndTime);
            }
            if (wonderCfgID != default)
            {
                writer.WriteTag(64);
                writer.WriteInt32(wonderCfgID);
            }
            // Any non-null instance is written, even one whose own fields are all default. That
            // gives an empty nested field 9, and Decode rebuilds it as an empty object rather than
            // leaving null.
            if (battleFieldInfo != default)
            {
                writer.WriteTag(74);
                writer.WriteMessageStart();
                if (battleFieldInfo != null) 
                {
                    battleFieldInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (inKvkWonderScene != default)
            {
                writer.WriteTag(80);
                writer.WriteBool(inKvkWonderScene);
            }
            if (defendStarTime != default)
            {
                writer.WriteTag(88);
                writer.WriteInt64(defendStarTime);
            }
            if (battleFinished != default)
            {
                writer.WriteTag(96);
                writer.WriteBool(battleFinished);
            }
            if (defendUnionID != default)
            {
                writer.WriteTag(104);
                writer.WriteInt64(defendUnionID);
            }
            if (kvkActivityID != default)
            {
                writer.WriteTag(112);
                writer.WriteInt64(kvkActivityID);
            }
            if (kvkActivityCfgID != default)
            {
                writer.WriteTag(120);
                writer.WriteInt32(kvkActivityCfgID);
            }
            if (expdSeasonCfgID != default)
            {
                // 144 is 18 shifted left three bits with wire type 0.
                writer.WriteTag(144);
                writer.WriteInt32(expdSeasonCfgID);
            }
        }
        /// <summary>
        /// Clears all fourteen members, setting battleFieldInfo to null, then reads tags until 0.
        /// Tags it does not recognise are skipped.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            unionID = default;
            openHour = default;
            monumentState = default;
            battleStartTime = default;
            battleEndTime = default;
            wonderCfgID = default;
            battleFieldInfo = default;
            inKvkWonderScene = default;
            defendStarTime = default;
            battleFinished = default;
            defendUnionID = default;
            kvkActivityID = default;
            kvkActivityCfgID = default;
            expdSeasonCfgID = default;
            while (reader.ReadTag() is var fieldNum and not 0)
            {
                switch (fieldNum)
                {
                    case 8:
                        {
                            unionID = reader.ReadInt64();
                            break;
                        }
                    case 16:
                        {
                            openHour = reader.ReadInt32();
                            break;
                        }
                    case 32:
                        {
                            // The cast accepts any int value, so there is no range check against
                            // the enum's members.
                            monumentState = (MonumentVoteState) reader.ReadEnum();
                            break;
                        }
                    case 48:
                        {
                            battleStartTime = reader.ReadInt64();
                            break;
                        }
                    case 56:
                        {
                            battleEndTime = reader.ReadInt64();
                            break;
                        }
                    case 64:
                        {
                            wonderCfgID = reader.ReadInt32();
                            break;
                        }
                    case 74:
                        {
                            // The instance is created before ReadMessageStart is checked. So even
                            // a failed start leaves battleFieldInfo as a non-null, empty object.
                            battleFieldInfo = new ExpdBattleFieldInfo();
                            if (reader.ReadMessageStart())
                            {
                                battleFieldInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 80:
                        {
                            inKvkWonderScene = reader.ReadBool();
                            break;
                        }
                    case 88:
                        {
                            defendStarTime = reader.ReadInt64();
                            break;
                        }
                    case 96:
                        {
                            battleFinished = reader.ReadBool();
                            break;
                        }
                    case 104:
                        {
                            defendUnionID = reader.ReadInt64();
                            break;
                        }
                    case 112:
                        {
                            kvkActivityID = reader.ReadInt64();
                            break;
                        }
                    case 120:
                        {
                            kvkActivityCfgID = reader.ReadInt32();
                            break;
                        }
                    case 144:
                        {
                            expdSeasonCfgID = reader.ReadInt32();
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets battleFieldInfo to null instead of resetting the old object. Any other holder of
        /// the previous instance keeps its values.
        /// </summary>
        public void Reset()
        {
            unionID = default;
            openHour = default;
            monumentState = default;
            battleStartTime = default;
            battleEndTime = default;
            wonderCfgID = default;
            battleFieldInfo = default;
            inKvkWonderScene = default;
            defendStarTime = default;
            battleFinished = default;
            defendUnionID = default;
            kvkActivityID = default;
            kvkActivityCfgID = default;
            expdSeasonCfgID = default;
        }
    }
    /// <summary>
    /// Six varint fields numbered 1 to 6, with no nested data. Zero values are omitted by Encode
    /// and restored by Decode's reset.
    /// </summary>
    public sealed class ExpdTpUnitInfo:  GARBEZO.Google.Protobuf.IMessage 
    {
        
        public long startTime { get; set; }
        
        public long endTime { get; set; }
        
        public int seasonCfgId { get; set; }
        
        public int expdServerID { get; set; }
        
        public long expdSceneID { get; set; }
        
        public long unionID { get; set; }
        /// <summary>
        /// Writes tags 8 to 48 in order. Each is present only when its value is non-zero.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (startTime != default)
            {
                writer.WriteTag(8);
                writer.WriteInt64(startTime);
            }
            if (endTime != default)
            {
                writer.WriteTag(16);
                writer.WriteInt64(endTime);
            }
            if (seasonCfgId != default)
            {
                writer.WriteTag(24);
                writer.WriteInt32(seasonCfgId);
            }
            if (expdServerID != default)
            {
                writer.WriteTag(32);
                writer.WriteInt32(expdServerID);
            }
            if (expdSceneID != default)
            {
                writer.WriteTag(40);
                writer.WriteInt64(expdSceneID);
            }
            if (unionID != default)
            {
                writer.WriteTag(48);
                writer.WriteInt64(unionID);
            }
        }
        /// <summary>
        /// Resets the six fields, then assigns them by tag until ReadTag returns 0. Anything else
        /// is skipped.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            startTime = default;
            endTime = default;
            seasonCfgId = default;
            expdServerID = default;
            expdSceneID = default;
            unionID = default;
            while (reader.ReadTag() is var fieldNum and not 0)
            {
                switch (fieldNum)
                {
                    case 8:
                        {
                            startTime = reader.ReadInt64();
                            break;
                        }
                    case 16:
                        {
                            endTime = reader.ReadInt64();
                            break;
                        }
                    case 24:
                        {
                            seasonCfgId = reader.ReadInt32();
                            break;
                        }
                    case 32:
                        {
                            expdServerID = reader.ReadInt32();
                            break;
                        }
                    case 40:
                        {
                            expdSceneID = reader.ReadInt64();
                            break;
                        }
                    case 48:
                        {
                            unionID = reader.ReadInt64();
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Zeroes all six fields, the same as Decode before it reads.
        /// </summary>
        public void Reset()
        {
            startTime = default;
            endTime = default;
            seasonCfgId = default;
            expdServerID = default;
            expdSceneID = default;
            unionID = default;
        }
    }
    /// <summary>
    /// Monster expedition state with eleven fields, including a nested TroopInfoData as field 2
    /// (tag 18, length-delimited). Each scalar is a varint and is omitted when at its default.
    /// </summary>
    public sealed class ExpdMonsterUnitInfo:  GARBEZO.Google.Protobuf.IMessage 
    {
        public long destroyTime { get; set; }
        
        /// <summary>
        /// A null reference means absent. Decode creates a new TroopInfoData for each field-2
        /// occurrence, so the last one wins.
        /// </summary>
        public TroopInfoData troopInfo { get; set; }
        
        public int level { get; set; }
        
        public int killedCount { get; set; }
        
        public long combatPower { get; set; }
        
        public int refreshInterval { get; set; }
        
        public int lifeInterval { get; set; }
        
        public int challengeTimes { get; set; }
        
        public int tileID { get; set; }
        
        /// <summary>
        /// Written only when true, as tag 80 (field 10).
        /// </summary>
        public bool isCrowd { get; set; }
        
        public long playerID { get; set; }

        /// <summary>
        /// Writes tags 8 to 88 in ascending order. The nested troop data is delegated to
        /// TroopInfoData.Encode between the start and end markers.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (destroyTime != default)
            {
                writer.WriteTag(8);
                writer.WriteInt64(destroyTime);
            }
            // For a reference, default is null, so any non-null TroopInfoData is written, even an
            // empty one.
            if (troopInfo != default)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (troopInfo != null) 
                {
                    troopInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (level != default)
            {
                writer.WriteTag(24);
                writer.WriteInt32(level);
            }
            if (killedCount != default)
            {
                writer.WriteTag(32);
                writer.WriteInt32(killedCount);
            }
            if (combatPower != default)
            {
                writer.WriteTag(40);
                writer.WriteInt64(combatPower);
            }
            if (refreshInterval != default)
            {
                writer.WriteTag(48);
                writer.WriteInt32(refreshInterval);
            }
            if (lifeInterval != default)
            {
                writer.WriteTag(56);
                writer.WriteInt32(lifeInterval);
            }
            if (challengeTimes != default)
            {
                writer.WriteTag(64);
                writer.WriteInt32(challengeTimes);
            }
            if (tileID != default)
            {
                writer.WriteTag(72);
                writer.WriteInt32(tileID);
            }
            if (isCrowd != default)
            {
                writer.WriteTag(80);
                writer.WriteBool(isCrowd);
            }
            if (playerID != default)
            {
                writer.WriteTag(88);
                writer.WriteInt64(playerID);
            }
        }
        /// <summary>
        /// Clears all eleven members, with troopInfo becoming null, then reads tags until 0 and
        /// skips unknown ones.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            destroyTime = default;
            troopInfo = default;
            level = default;
            killedCount = default;
            combatPower = default;
            refreshInterval = default;
            lifeInterval = default;
            challengeTimes = default;
            tileID = default;
            isCrowd = default;
            playerID = default;
            while (reader.ReadTag() is var fieldNum and not 0)
            {
                switch (fieldNum)
                {
                    case 8:
                        {
                            destroyTime = reader.ReadInt64();
                            break;
                        }
                    case 18:
                        {
                            // Built before the start check. A failed ReadMessageStart still leaves
                            // an empty, non-null TroopInfoData.
                            troopInfo = new TroopInfoData();
                            if (reader.ReadMessageStart())
                            {
                                troopInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 24:
                        {
                            level = reader.ReadInt32();
                            break;
                        }
                    case 32:
                        {
                            killedCount = reader.ReadInt32();
                            break;
                        }
                    case 40:
                        {
                            combatPower = reader.ReadInt64();
                            break;
                        }
                    case 48:
                        {
                            refreshInterval = reader.ReadInt32();
                            break;
                        }
                    case 56:
                        {
                            lifeInterval = reader.ReadInt32();
                            break;
                        }
                    case 64:
                        {
                            challengeTimes = reader.ReadInt32();
                            break;
                        }
                    case 72:
                        {
                            tileID = reader.ReadInt32();
                            break;
                        }
                    case 80:
                        {
                            isCrowd = reader.ReadBool();
                            break;
                        }
                    case 88:
                        {
                            playerID = reader.ReadInt64();
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets troopInfo to null rather than clearing the existing object, so other references to
        /// it are left unchanged.
        /// </summary>
        public void Reset()
        {
            destroyTime = default;
            troopInfo = default;
            level = default;
            killedCount = default;
            combatPower = default;
            refreshInterval = default;
            lifeInterval = default;
            challengeTimes = default;
            tileID = default;
            isCrowd = default;
            playerID = default;
        }
    }
    /// <summary>
    /// Five varint fields numbered 1 to 5. Several names match ExpdMonsterUnitInfo, but the field
    /// numbers differ: tileID is field 2 here and field 9 there. The two messages therefore cannot
    /// be decoded as one another.
    /// </summary>
    public sealed class RefreshExpdMonsterInfo:  GARBEZO.Google.Protobuf.IMessage 
    {
        
        public long unitID { get; set; }
        
        public int tileID { get; set; }
        
        public int level { get; set; }
        
        public int lifeInterval { get; set; }
        
        public int refreshInterval { get; set; }
        /// <summary>
        /// Writes tags 8 to 40 in order, each only when its value is non-zero.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (unitID != default)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unitID);
            }
            if (tileID != default)
            {
                writer.WriteTag(16);
                writer.WriteInt32(tileID);
            }
            if (level != default)
            {
                writer.WriteTag(24);
                writer.WriteInt32(level);
            }
            if (lifeInterval != default)
            {
                writer.WriteTag(32);
                writer.WriteInt32(lifeInterval);
            }
            if (refreshInterval != default)
            {
                writer.WriteTag(40);
                writer.WriteInt32(refreshInterval);
            }
        }
        /// <summary>
        /// Resets the five fields, reads them by tag until 0, and skips anything else.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            unitID = default;
            tileID = default;
            level = default;
            lifeInterval = default;
            refreshInterval = default;
            while (reader.ReadTag() is var fieldNum and not 0)
            {
                switch (fieldNum)
                {
                    case 8:
                        {
                            unitID = reader.ReadInt64();
                            break;
                        }
                    case 16:
                        {
                            tileID = reader.ReadInt32();
                            break;
                        }
                    case 24:
                        {
                            level = reader.ReadInt32();
                            break;
                        }
                    case 32:
                        {
                            lifeInterval = reader.ReadInt32();
                            break;
                        }
                    case 40:
                        {
                            refreshInterval = reader.ReadInt32();
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Zeroes the five fields, matching Decode's first step.
        /// </summary>
        public void Reset()
        {
            unitID = default;
            tileID = default;
            level = default;
            lifeInterval = default;
            refreshInterval = default;
        }
    }
    /// <summary>
    /// Two fields: a nested EntityMailBox as field 1 (tag 10, length-delimited) and a varint as
    /// field 2. ExpdThroneUnitInfo embeds this class under its field 9.
    /// </summary>
    public sealed class ExpdBattleFieldInfo:  GARBEZO.Google.Protobuf.IMessage 
    {
        
        /// <summary>
        /// A null reference means absent. Encode writes any non-null mailbox, even an empty one,
        /// and Decode rebuilds it as a fresh instance.
        /// </summary>
        public EntityMailBox mailBox { get; set; }
        
        public long soulID { get; set; }
        /// <summary>
        /// The mailbox is written first because its tag 10 is lower than tag 16. Its bytes come
        /// from EntityMailBox.Encode placed between the markers.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (mailBox != default)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (mailBox != null) 
                {
                    mailBox.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (soulID != default)
            {
                writer.WriteTag(16);
                writer.WriteInt64(soulID);
            }
        }
        /// <summary>
        /// Sets the mailbox to null and soulID to 0, then reads tags until 0. Tags other than 10
        /// and 16 are skipped.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            mailBox = default;
            soulID = default;
            while (reader.ReadTag() is var fieldNum and not 0)
            {
                switch (fieldNum)
                {
                    case 10:
                        {
                            // Created before ReadMessageStart is checked. A failed start still
                            // leaves a non-null, empty mailbox.
                            mailBox = new EntityMailBox();
                            if (reader.ReadMessageStart())
                            {
                                mailBox.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 16:
                        {
                            soulID = reader.ReadInt64();
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Drops the mailbox reference instead of resetting it in place.
        /// </summary>
        public void Reset()
        {
            mailBox = default;
            soulID = default;
        }
    }
    /// <summary>
    /// Player identity attached to a troop. It has three varints and three strings, and the strings
    /// are length-delimited fields 2, 4 and 5.
    /// </summary>
    public sealed class TroopPlayerInfo:  GARBEZO.Google.Protobuf.IMessage 
    {
        
        public long playerID { get; set; }
        
        /// <summary>
        /// Initialised to the empty string. Decode and Reset also put back "" rather than null, so
        /// readers see non-null strings after either call.
        /// </summary>
        public string playerName { get; set; } = "";
        
        public long unionID { get; set; }
        
        public string unionNickName { get; set; } = "";
        
        public string unionName { get; set; } = "";
        
        public int playerLevel { get; set; }
        /// <summary>
        /// Writes tags 8 to 48 in order. Strings are written with WriteString under wire type 2
        /// tags: 18, 34 and 42.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (playerID != default)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerID);
            }
            // Both null and "" are skipped. For example, a null playerName writes no bytes and
            // decodes back as "", so null does not survive a round trip.
            if (!string.IsNullOrEmpty(playerName))
            {
                writer.WriteTag(18);
                writer.WriteString(playerName);
            }
            if (unionID != default)
            {
                writer.WriteTag(24);
                writer.WriteInt64(unionID);
            }
            if (!string.IsNullOrEmpty(unionNickName))
            {
                writer.WriteTag(34);
                writer.WriteString(unionNickName);
            }
            if (!string.IsNullOrEmpty(unionName))
            {
                writer.WriteTag(42);
                writer.WriteString(unionName);
            }
            if (playerLevel != default)
            {
                writer.WriteTag(48);
                writer.WriteInt32(playerLevel);
            }
        }
        /// <summary>
        /// Resets varints to 0 and strings to "", then reads tags until 0. Unknown tags are
        /// skipped.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            playerID = default;
            playerName = "";
            unionID = default;
            unionNickName = "";
            unionName = "";
            playerLevel = default;
            while (reader.ReadTag() is var fieldNum and not 0)
            {
                switch (fieldNum)
                {
                    case 8:
                        {
                            playerID = reader.ReadInt64();
                            break;
                        }
                    case 18:
                        {
                            playerName = reader.ReadString();
                            break;
                        }
                    case 24:
                        {
                            unionID = reader.ReadInt64();
                            break;
                        }
                    case 34:
                        {
                            unionNickName = reader.ReadString();
                            break;
                        }
                    case 42:
                        {
                            unionName = reader.ReadString();
                            break;
                        }
                    case 48:
                        {
                            playerLevel = reader.ReadInt32();
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Restores the same defaults as Decode's reset, with strings set to "" and not null.
        /// </summary>
        public void Reset()
        {
            playerID = default;
            playerName = "";
            unionID = default;
            unionNickName = "";
            unionName = "";
            playerLevel = default;
        }
    }
    /// <summary>
    /// Exploration progress for a troop. It has three varint times, a reward map in field 5, a
    /// config ID, a bool and a float. Field numbers start at 2, so a field 1 in the stream is
    /// skipped.
    /// </summary>
    public sealed class TroopExploreInfo:  GARBEZO.Google.Protobuf.IMessage 
    {
        
        public long exploreStartTime { get; set; }
        
        public long exploreFinishTime { get; set; }
        
        public long exploreSettleTime { get; set; }
        
        /// <summary>
        /// Has a private setter and is cleared in place by Decode and Reset. The key is 32-bit and
        /// the value is 64-bit.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, long> exploreRewards { get; private set; } = new System.Collections.Generic.Dictionary<int, long>();
        
        public int gatheringCfgID { get; set; }
        
        public bool finish { get; set; }
        
        /// <summary>
        /// Sent as tag 69, which is field 8 with wire type 5, a fixed 4-byte value. Its default
        /// check is an exact float comparison, so -0f also counts as default and is left out.
        /// </summary>
        public float exploreNumUpCoefficient { get; set; }
        /// <summary>
        /// Writes tags 16 to 69 in ascending order. The map entries sit between the scalar fields 4
        /// and 6, matching their field number 5.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (exploreStartTime != default)
            {
                writer.WriteTag(16);
                writer.WriteInt64(exploreStartTime);
            }
            if (exploreFinishTime != default)
            {
                writer.WriteTag(24);
                writer.WriteInt64(exploreFinishTime);
            }
            if (exploreSettleTime != default)
            {
                writer.WriteTag(32);
                writer.WriteInt64(exploreSettleTime);
            }
            // One field-5 entry per pair (tag 42), with zero keys and zero values omitted inside.
            // For example, (7, 0) carries only the key 7.
            foreach (var kv in exploreRewards)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if(kv.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }
                if(kv.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(kv.Value);
                }
                writer.WriteMessageEnd();
            }
            if (gatheringCfgID != default)
            {
                writer.WriteTag(48);
                writer.WriteInt32(gatheringCfgID);
            }
            if (finish != default)
            {
                writer.WriteTag(56);
                writer.WriteBool(finish);
            }
            // Any non-zero value is written, including NaN, because NaN never compares equal to 0.
            if (exploreNumUpCoefficient != default)
            {
                writer.WriteTag(69);
                writer.WriteFloat(exploreNumUpCoefficient);
            }
        }
        /// <summary>
        /// Clears the seven members, emptying the map in place, then reads tags until 0. Unknown
        /// tags are skipped.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            exploreStartTime = default;
            exploreFinishTime = default;
            exploreSettleTime = default;
            exploreRewards.Clear();
            gatheringCfgID = default;
            finish = default;
            exploreNumUpCoefficient = default;
            while (reader.ReadTag() is var fieldNum and not 0)
            {
                switch (fieldNum)
                {
                    case 16:
                        {
                            exploreStartTime = reader.ReadInt64();
                            break;
                        }
                    case 24:
                        {
                            exploreFinishTime = reader.ReadInt64();
                            break;
                        }
                    case 32:
                        {
                            exploreSettleTime = reader.ReadInt64();
                            break;
                        }
                    case 42:
                        {
                            // A failed ReadMessageStart adds nothing. Otherwise the key and value
                            // default to 0 and take whatever subfields 1 and 2 supply.
                            if (reader.ReadMessageStart())
                            {
                                var key = default(int);
                                var value = default(long);
                                while (reader.ReadTag() is var mapField and not 0)
                                {
                                    switch (mapField)
                                    {
                                        case 8: key = reader.ReadInt32(); break;
                                        case 16: value = reader.ReadInt64(); break;
                                        default: reader.SkipLastField(); break;
                                    }
                                }

                                // If the same reward key appears twice in the stream, Add throws
                                // and the decode stops partway.
                                exploreRewards.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }

                            break;
                        }
                    case 48:
                        {
                            gatheringCfgID = reader.ReadInt32();
                            break;
                        }
                    case 56:
                        {
                            finish = reader.ReadBool();
                            break;
                        }
                    // Tag 69 has to be read with ReadFloat, because wire type 5 holds four fixed
                    // bytes, not a varint.
                    case 69:
                        {
                            exploreNumUpCoefficient = reader.ReadFloat();
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Gives the same empty state as Decode's first step. The reward map is cleared rather than
        /// replaced.
        /// </summary>
        public void Reset()
        {
            exploreStartTime = default;
            exploreFinishTime = default;
            exploreSettleTime = default;
            exploreRewards.Clear();
            gatheringCfgID = default;
            finish = default;
            exploreNumUpCoefficient = default;
        }
    }
}
