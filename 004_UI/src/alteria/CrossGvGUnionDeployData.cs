/*
 * Serializes one deployment record: a nested battle result, two maps (int keys to nested troop
 * groups, and int to int), a list of nested troop records, and four scalars including an enum.
 * Encode walks the fields in field-number order, which differs from the property order. It wraps
 * each nested message in a length-delimited frame before delegating to that type's own Encode.
 * Decode mirrors this, creating a fresh nested instance for each frame and calling its Decode.
 * Decode and Reset clear the same state, so either one leaves the instance ready for reuse.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class CrossGvGUnionDeployData : IMessage
    {
        /// <summary>
        /// Field 4 (tag 34). Null means the field is absent, and Encode then writes nothing for it.
        /// </summary>
        public GvGUnionBattleFieldResult battleResult { get; set; }

        public long battleUniqueID { get; set; }

        /// <summary>
        /// Field 1 (tag 10). Each pair becomes an entry frame with the int key as field 1 and the
        /// nested value as field 2.
        /// </summary>
        public Dictionary<int, GvGDirSimpleTroopInfos> lastTroopInfos { get; private set; } = new Dictionary<int, GvGDirSimpleTroopInfos>();

        /// <summary>
        /// Field 2 (tag 18), a repeated message: one tag and one frame per element, in list order.
        /// </summary>
        public List<GvGTroopInfo> troopInfos { get; private set; } = new List<GvGTroopInfo>();

        public long unionID { get; set; }

        public int flagshipLevel { get; set; }

        public GvGDir flagshipDir { get; set; }

        /// <summary>
        /// Field 3 (tag 26), written as entries with an int key and an int value; both are omitted
        /// when zero.
        /// </summary>
        public Dictionary<int, int> battleIndexes { get; private set; } = new Dictionary<int, int>();

        public void Encode(CodedOutputStream writer)
        {
            foreach (var item in lastTroopInfos) 
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (item.Key != 0) 
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(item.Key);
                }

                if (item.Value != null) 
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (item.Value != null) 
                    {
                        item.Value.Encode(writer);
                    }

                    writer.WriteMessageEnd();
                }

                writer.WriteMessageEnd();
            }

            foreach (var item2 in troopInfos) 
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // A null element still gets a tag and an empty frame, so it decodes as a new
                // default GvGTroopInfo, not as null. The list length is preserved, but the null is
                // not.
                if (item2 != null) 
                {
                    item2.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            foreach (var item3 in battleIndexes) 
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (item3.Key != 0) 
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(item3.Key);
                }

                if (item3.Value != 0) 
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(item3.Value);
                }

                writer.WriteMessageEnd();
            }

            if (battleResult != null) 
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (battleResult != null) 
                {
                    battleResult.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            if (battleUniqueID != 0) 
            {
                writer.WriteTag(40);
                writer.WriteInt64(battleUniqueID);
            }

            if (unionID != 0) 
            {
                writer.WriteTag(48);
                writer.WriteInt64(unionID);
            }

            if (flagshipLevel != 0) 
            {
                writer.WriteTag(56);
                writer.WriteInt32(flagshipLevel);
            }

            // The enum is compared as a number, so it is written only when its underlying value is
            // nonzero; tag 64 is field 8 with varint wire type.
            if (flagshipDir != 0) 
            {
                writer.WriteTag(64);
                writer.WriteEnum((int)flagshipDir);
            }
        }

        /// <summary>
        /// The collections are never reallocated, so clearing them before the loop matters. Without
        /// it, entries from a previous Decode would accumulate, and the map Add calls would throw
        /// on repeated keys.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            lastTroopInfos.Clear();
            troopInfos.Clear();
            battleIndexes.Clear();
            battleResult = null;
            battleUniqueID = 0;
            unionID = 0;
            flagshipLevel = 0;
            flagshipDir = GvGDir.Left;
            uint tag;
            while ((tag = reader.ReadTag()) != 0) 
            {
                switch (tag) 
                {
                    // In a map entry, key and value default to 0 and null, so a missing key field
                    // files the value under key 0. Dictionary.Add throws if two entries share a
                    // key.
                    case 10: 
                        if (reader.ReadMessageStart()) 
                        {
                            int key = 0;
                            GvGDirSimpleTroopInfos value = null;
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0) 
                            {
                                switch (tag2) 
                                {
                                    case 8: 
                                        key = reader.ReadInt32();
                                        break;
                                    case 18: 
                                        value = new GvGDirSimpleTroopInfos();
                                        if (reader.ReadMessageStart()) 
                                        {
                                            value.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            lastTroopInfos.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    // The braces give gvGTroopInfo its own scope inside the switch. The element is
                    // added even when ReadMessageStart returns false, as an empty record.
                    case 18: 
                        {
                            GvGTroopInfo gvGTroopInfo = null;
                            gvGTroopInfo = new GvGTroopInfo();
                            if (reader.ReadMessageStart()) 
                            {
                                gvGTroopInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }

                            troopInfos.Add(gvGTroopInfo);
                            break;
                        }
                    case 26: 
                        if (reader.ReadMessageStart()) 
                        {
                            int key2 = 0;
                            int value2 = 0;
                            uint tag3;
                            while ((tag3 = reader.ReadTag()) != 0) 
                            {
                                switch (tag3) 
                                {
                                    case 8: 
                                        key2 = reader.ReadInt32();
                                        break;
                                    case 16: 
                                        value2 = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            battleIndexes.Add(key2, value2);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 34: 
                        // A fresh instance replaces any earlier battleResult, so if tag 34 appears
                        // twice only the last one is kept.
                        battleResult = new GvGUnionBattleFieldResult();
                        if (reader.ReadMessageStart()) 
                        {
                            battleResult.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 40: 
                        battleUniqueID = reader.ReadInt64();
                        break;
                    case 48: 
                        unionID = reader.ReadInt64();
                        break;
                    case 56: 
                        flagshipLevel = reader.ReadInt32();
                        break;
                    case 64: 
                        // The raw integer is cast without a range check, so a value that matches
                        // no declared GvGDir member is stored as it is.
                        flagshipDir = (GvGDir)reader.ReadEnum();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            lastTroopInfos.Clear();
            troopInfos.Clear();
            battleIndexes.Clear();
            battleResult = null;
            battleUniqueID = 0;
            unionID = 0;
            flagshipLevel = 0;
            flagshipDir = GvGDir.Left;
        }
    }
}
