/*
 * Holds the reply to a player's online registration on the map and converts it to and from
 * protobuf. Scalars are written only when non-default. The two Int64 id lists are each packed into
 * one length-delimited block, message lists repeat their tag per element, and the two dictionaries
 * are written as one nested key/value entry per pair. Decode empties every collection in place and
 * resets every scalar, then dispatches on each tag until ReadTag returns 0; Reset performs the
 * same clearing without reading. The collection setters are private, so callers can change
 * contents but never swap the instances.
 */
namespace alteria
{
    using System;
    using System.Collections.Generic;
    using GARBEZO.Google.Protobuf;

    public sealed class MapPlayerOnlineRegisterAck :
        IResponse, IMessage
    {
        // begin public field 
        public int errCode { get; set; }

        /// <summary>
        /// Packed into a single field 1 block; Decode clears and appends to this same list object
        /// rather than replacing it.
        /// </summary>
        public List<Int64> removedMapTroopIds { get; private set; } = new List<Int64>();

        /// <summary>
        /// Map field 2: each pair becomes a nested entry with the key at entry field 1 and the
        /// value at entry field 2.
        /// </summary>
        public Dictionary<Int64, BeAttackWarningInfo> warningInfos { get; private set; } = new Dictionary<Int64, BeAttackWarningInfo>();

        /// <summary>
        /// Repeated message field 3, one tagged nested block per element.
        /// </summary>
        public List<WonderBattleInfo> wonderBattleInfos { get; private set; } = new List<WonderBattleInfo>();

        public int assistanceCount { get; set; }

        public bool inProtectStage { get; set; }

        public List<Int64> invalidIntelTaskIds { get; private set; } = new List<Int64>();

        public int wonderSeasonNum { get; set; }

        /// <summary>
        /// Repeated message field 8, laid out the same way as wonderBattleInfos.
        /// </summary>
        public List<PackRallyMonsterInfo> packMonsterInfos { get; private set; } = new List<PackRallyMonsterInfo>();

        /// <summary>
        /// Nested message field 9; null means the field is absent.
        /// </summary>
        public Coord cityPos { get; set; }

        /// <summary>
        /// Map field 10, using the same key/value entry layout as warningInfos.
        /// </summary>
        public Dictionary<Int64, TroopSoulData> updateSoulDatas { get; private set; } = new Dictionary<Int64, TroopSoulData>();

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag((1004 << 3) | 0);
                writer.WriteInt32(errCode);
            }

            // Unlike the scalar fields, this block is written even when the list is empty, so an
            // empty list still produces a field 1 tag with an empty block.
            writer.WriteTag((1 << 3) | 2);
            writer.WriteMessageStart();
            // The ids carry no tags of their own; they follow one another as varints inside the
            // block opened above.
            foreach (var removed_map_troop_id_msg in removedMapTroopIds)
            {
                writer.WriteInt64(removed_map_troop_id_msg);
            }
            writer.WriteMessageEnd();

            foreach (var warning_info_it in warningInfos)
            {
                writer.WriteTag((2 << 3) | 2);
                writer.WriteMessageStart();
                // A zero key is left out of the entry; the decoder starts its key at 0, so the
                // pair still comes back under key 0.
                if (warning_info_it.Key != 0)
                {
                    writer.WriteTag((1 << 3) | 0);
                    writer.WriteInt64(warning_info_it.Key);
                }
                // A null value gives an entry holding only the key, which Decode turns back into a
                // null value for that key.
                if (warning_info_it.Value != null)
                {
                    writer.WriteTag((2 << 3) | 2);
                    writer.WriteMessageStart();
                    if (warning_info_it.Value != null)
                    {
                        warning_info_it.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }

            // Each element gets its own field 3 tag. A null element is written as an empty block,
            // and Decode reads it back as a newly constructed WonderBattleInfo, not null.
            foreach (var wonder_battle_info_msg in wonderBattleInfos)
            {
                writer.WriteTag((3 << 3) | 2);
                writer.WriteMessageStart();
                if (wonder_battle_info_msg != null)
                {
                    wonder_battle_info_msg.Encode(writer);
                }
                writer.WriteMessageEnd();
            }

            if (assistanceCount != 0)
            {
                writer.WriteTag((4 << 3) | 0);
                writer.WriteInt32(assistanceCount);
            }

            if (inProtectStage != false)
            {
                writer.WriteTag((5 << 3) | 0);
                writer.WriteBool(inProtectStage);
            }

            // Field 6 uses the same always-written packed layout as field 1.
            writer.WriteTag((6 << 3) | 2);
            writer.WriteMessageStart();
            foreach (var invalid_intel_task_id_msg in invalidIntelTaskIds)
            {
                writer.WriteInt64(invalid_intel_task_id_msg);
            }
            writer.WriteMessageEnd();

            if (wonderSeasonNum != 0)
            {
                writer.WriteTag((7 << 3) | 0);
                writer.WriteInt32(wonderSeasonNum);
            }

            foreach (var pack_monster_info_msg in packMonsterInfos)
            {
                writer.WriteTag((8 << 3) | 2);
                writer.WriteMessageStart();
                if (pack_monster_info_msg != null)
                {
                    pack_monster_info_msg.Encode(writer);
                }
                writer.WriteMessageEnd();
            }

            // Field 9, tag 9 << 3 | 2 = 74.
            if (cityPos != null)
            {
                writer.WriteTag((9 << 3) | 2);
                writer.WriteMessageStart();
                if (cityPos != null)
                {
                    cityPos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }

            foreach (var soul_data_it in updateSoulDatas)
            {
                // Tag 10 << 3 | 2 = 82; the key and value inside reuse entry tags 8 and 18, as in
                // warningInfos.
                writer.WriteTag((10 << 3) | 2);
                writer.WriteMessageStart();
                if (soul_data_it.Key != 0)
                {
                    writer.WriteTag((1 << 3) | 0);
                    writer.WriteInt64(soul_data_it.Key);
                }
                if (soul_data_it.Value != null)
                {
                    writer.WriteTag((2 << 3) | 2);
                    writer.WriteMessageStart();
                    if (soul_data_it.Value != null)
                    {
                        soul_data_it.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Every property is reset first, so values from an earlier Decode on a reused instance
            // cannot carry over.
            errCode = 0;
            removedMapTroopIds.Clear();
            warningInfos.Clear();
            wonderBattleInfos.Clear();
            assistanceCount = 0;
            inProtectStage = false;
            invalidIntelTaskIds.Clear();
            wonderSeasonNum = 0;
            packMonsterInfos.Clear();
            cityPos = null;
            updateSoulDatas.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1004 << 3) | 0:
                        errCode = reader.ReadInt32();
                        break;

                    case (1 << 3) | 2:
                        if (reader.ReadMessageStart())
                        {
                            // Ids are read until the block's limit is reached, so the count comes
                            // from the block length and not from a stored count.
                            while (!reader.ReachedLimit)
                            {
                                var removed_map_troop_id_msg = reader.ReadInt64();
                                removedMapTroopIds.Add(removed_map_troop_id_msg);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case (2 << 3) | 2:
                        if (reader.ReadMessageStart())
                        {
                            // Key and value start at 0 and null, the defaults the encoder omits,
                            // so a missing key or value inside the entry decodes to these.
                            Int64 warning_info_it_Key_temp = 0;
                            BeAttackWarningInfo warning_info_it_Value_temp = null;
                            uint warning_info_it_tag;
                            // This inner loop reads the entry's own tags until ReadTag returns 0;
                            // unknown entry fields are skipped.
                            while ((warning_info_it_tag = reader.ReadTag()) != 0)
                            {
                                switch (warning_info_it_tag)
                                {
                                    case (1 << 3) | 0:
                                        warning_info_it_Key_temp = reader.ReadInt64();
                                        break;
                                    case (2 << 3) | 2:
                                        warning_info_it_Value_temp = new BeAttackWarningInfo();
                                        if (reader.ReadMessageStart())
                                        {
                                            warning_info_it_Value_temp.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException when a key repeats, for
                            // example when two entries both lack a key and therefore both map to
                            // 0.
                            warningInfos.Add(warning_info_it_Key_temp, warning_info_it_Value_temp);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case (3 << 3) | 2:
                        {
                            // The element is constructed and added even if ReadMessageStart
                            // returns false, so the list gains exactly one element per field 3
                            // tag.
                            var wonder_battle_info_msg = new WonderBattleInfo();
                            if (reader.ReadMessageStart())
                            {
                                wonder_battle_info_msg.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            wonderBattleInfos.Add(wonder_battle_info_msg);
                        }
                        break;
                    case (4 << 3) | 0:
                        assistanceCount = reader.ReadInt32();
                        break;
                    case (5 << 3) | 0:
                        inProtectStage = reader.ReadBool();
                        break;

                    case (6 << 3) | 2:
                        if (reader.ReadMessageStart())
                        {
                            // Same packed read as field 1, filling invalidIntelTaskIds.
                            while (!reader.ReachedLimit)
                            {
                                var invalid_intel_task_id_msg = reader.ReadInt64();
                                invalidIntelTaskIds.Add(invalid_intel_task_id_msg);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case (7 << 3) | 0:
                        wonderSeasonNum = reader.ReadInt32();
                        break;
                    case (8 << 3) | 2:
                        {
                            // As with field 3, one element is added per field 8 tag.
                            var pack_monster_info_msg = new PackRallyMonsterInfo();
                            if (reader.ReadMessageStart())
                            {
                                pack_monster_info_msg.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            packMonsterInfos.Add(pack_monster_info_msg);
                        }
                        break;
                    case (9 << 3) | 2:
                        // cityPos becomes non-null as soon as field 9 appears, even if the nested
                        // block cannot be opened.
                        cityPos = new Coord();
                        if (reader.ReadMessageStart())
                        {
                            cityPos.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;


                    case (10 << 3) | 2:
                        if (reader.ReadMessageStart())
                        {
                            Int64 soul_data_it_Key_temp = 0;
                            TroopSoulData soul_data_it_Value_temp = null;
                            uint soul_data_it_tag;
                            while ((soul_data_it_tag = reader.ReadTag()) != 0)
                            {
                                switch (soul_data_it_tag)
                                {
                                    case (1 << 3) | 0:
                                        soul_data_it_Key_temp = reader.ReadInt64();
                                        break;
                                    case (2 << 3) | 2:
                                        soul_data_it_Value_temp = new TroopSoulData();
                                        if (reader.ReadMessageStart())
                                        {
                                            soul_data_it_Value_temp.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // As with warningInfos, a repeated key makes Add throw instead of
                            // overwriting the earlier value.
                            updateSoulDatas.Add(soul_data_it_Key_temp, soul_data_it_Value_temp);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }

            }

        }

        /// <summary>
        /// Leaves the object in the same state Decode starts from, without touching a stream.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            removedMapTroopIds.Clear();
            warningInfos.Clear();
            wonderBattleInfos.Clear();
            assistanceCount = 0;
            inProtectStage = false;
            invalidIntelTaskIds.Clear();
            wonderSeasonNum = 0;
            packMonsterInfos.Clear();
            cityPos = null;
            updateSoulDatas.Clear();
        }
    }
    // end public field
}
