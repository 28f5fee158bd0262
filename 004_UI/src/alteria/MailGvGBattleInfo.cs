/*
 * Carries a mail's guild-versus-guild battle summary and converts it to and from the protobuf wire
 * format: a nested schedule result, two int-keyed maps of direction results, and two long
 * identifiers. Encode writes each map entry as its own nested message holding a key field and a
 * value field, which is the protobuf map-entry layout. Decode rebuilds the entries one at a time.
 * Decode and Reset clear the same members to the same values, so a decoded object never keeps data
 * from an earlier read.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class MailGvGBattleInfo : GARBEZO.Google.Protobuf.IMessage
    {
       
        public GvGScheduleBattleResultInfo scheduleInfo
        {
            get;
            set;
        }
        /// <summary>
        /// Both dictionaries are created once and only cleared, never replaced, because their
        /// setters are private. Callers may keep references to them across Decode and Reset.
        /// </summary>
        public Dictionary<int, GvGDirBattleResult> leftGirBattleInfos { get; private set; } = new Dictionary<int, GvGDirBattleResult>();
        public Dictionary<int, GvGDirBattleResult> rightGirBattleInfos { get; private set; } = new Dictionary<int, GvGDirBattleResult>();
        public long activityID
        {
            get;
            set;
        }
        public long activityCfgID
        {
            get;
            set;
        }
        
        /// <summary>
        /// Field layout: 1 is scheduleInfo (tag 10), 2 is the left map (tag 18), 3 is the right map
        /// (tag 26), all length-delimited. Fields 4 and 5 (tags 32 and 40) are varint longs.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            
            // A null scheduleInfo writes nothing. A non-null one is written even if all its fields
            // are default, so it decodes as a present but empty object.
            if (scheduleInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (scheduleInfo != null)
                {
                    scheduleInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Dictionary enumeration order decides the order of entries on the wire. Decode does
            // not depend on that order.
            foreach (KeyValuePair<int, GvGDirBattleResult> kvp in leftGirBattleInfos)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // Inside an entry, the key is field 1 (tag 8) and is omitted when it is 0. Decode
                // starts each key at 0, so key 0 still round-trips.
                if (kvp.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kvp.Key);
                }
                // A null value is not written, so on decode that entry reads back with a null
                // value.
                if (kvp.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (kvp.Value != null)
                    {
                        kvp.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            // Same entry layout as the left map, under outer tag 26 instead of 18.
            foreach (KeyValuePair<int, GvGDirBattleResult> kvp in rightGirBattleInfos)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (kvp.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kvp.Key);
                }
                if (kvp.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (kvp.Value != null)
                    {
                        kvp.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            // A zero id is not written. Decode resets both ids to 0 first, so an absent field and
            // an explicit zero read the same.
            if (activityID != default)
            {
                writer.WriteTag(32);
                writer.WriteInt64(activityID);
            }
            if (activityCfgID != default)
            {
                writer.WriteTag(40);
                writer.WriteInt64(activityCfgID);
            }
        }

        /// <summary>
        /// Every member is cleared before the loop. This lets an instance be decoded repeatedly
        /// without mixing results.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            scheduleInfo = null;
            leftGirBattleInfos.Clear();
            rightGirBattleInfos.Clear();
            activityID = default;
            activityCfgID = default;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                    case 10:
                        {
                            // The object is created before ReadMessageStart is checked. If that
                            // call returns false, scheduleInfo is left as a fresh, empty instance
                            // rather than null.
                            scheduleInfo = new GvGScheduleBattleResultInfo();
                            if (reader.ReadMessageStart())
                            {
                                scheduleInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 18:
                        {
                            // Key and value start at their defaults (0 and null) for each entry,
                            // so a field missing from the entry leaves that default in the
                            // dictionary.
                            int leftGirBattleInfos_DicKey = default;
                            GvGDirBattleResult leftGirBattleInfos_DicValue = default;
                            // When ReadMessageStart returns false, nothing is added for this
                            // entry.
                            if (reader.ReadMessageStart())
                            {
                                uint tag1;
                                // The inner loop ends at tag 0. This is what marks the end of the
                                // entry's own fields before ReadMessageEnd is called.
                                while ((tag1 = reader.ReadTag()) != 0)
                                {
                                    switch (tag1)
                                    {
                                        default:
                                            {
                                                reader.SkipLastField();
                                                break;
                                            }
                                        case 8:
                                            {
                                                leftGirBattleInfos_DicKey = reader.ReadInt32();
                                                break;
                                            }
                                        case 18:
                                            {
                                                leftGirBattleInfos_DicValue = new GvGDirBattleResult();
                                                if (reader.ReadMessageStart())
                                                {
                                                    leftGirBattleInfos_DicValue.Decode(reader);
                                                    reader.ReadMessageEnd(false);
                                                }
                                                break;
                                            }
                                    }
                                }
                                // Dictionary.Add throws an ArgumentException if the same key
                                // appears twice in one stream. A repeated key is not overwritten.
                                leftGirBattleInfos.Add(leftGirBattleInfos_DicKey, leftGirBattleInfos_DicValue);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 26:
                        {
                            // Mirrors the left-map branch above, reading into rightGirBattleInfos.
                            int rightGirBattleInfos_DicKey = default;
                            GvGDirBattleResult rightGirBattleInfos_DicValue = default;
                            if (reader.ReadMessageStart())
                            {
                                uint tag1;
                                while ((tag1 = reader.ReadTag()) != 0)
                                {
                                    switch (tag1)
                                    {
                                        default:
                                            {
                                                reader.SkipLastField();
                                                break;
                                            }
                                        case 8:
                                            {
                                                rightGirBattleInfos_DicKey = reader.ReadInt32();
                                                break;
                                            }
                                        case 18:
                                            {
                                                rightGirBattleInfos_DicValue = new GvGDirBattleResult();
                                                if (reader.ReadMessageStart())
                                                {
                                                    rightGirBattleInfos_DicValue.Decode(reader);
                                                    reader.ReadMessageEnd(false);
                                                }
                                                break;
                                            }
                                    }
                                }
                                // As with the left map, a repeated key makes Add throw.
                                rightGirBattleInfos.Add(rightGirBattleInfos_DicKey, rightGirBattleInfos_DicValue);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 32:
                        {
                            activityID = reader.ReadInt64();
                            break;
                        }
                    case 40:
                        {
                            activityCfgID = reader.ReadInt64();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Leaves the object in the same state Decode starts from.
        /// </summary>
        public void Reset()
        {
            scheduleInfo = null;
            leftGirBattleInfos.Clear();
            rightGirBattleInfos.Clear();
            activityID = default;
            activityCfgID = default;
            
        }
    }
}
