/*
 * Describes one union activity: its ids, time bounds, score and finish flags, plus optional
 * sub-data for bounty, donation, merge and GvG, and a map of progress items keyed by int. Encode
 * writes each set field in field order, leaving out zero, false and null values. Scalars use
 * varint fields 1 to 5, 11 and 12; nested messages use fields 7, 8, 10 and 13; map entries use
 * repeated field 9. Decode resets every member and then fills them tag by tag, building a fresh
 * object for each nested message. The two MongoDB attributes shape BSON storage only.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.Options;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UnionActivityItemInfo : IMessage
    {
        public long activityId { get; set; }

        public long startTime { get; set; }

        public long endTime { get; set; }

        public long progressScore { get; set; }

        public int cfgId { get; set; }

        public ActivityBountyUnionData bountyData { get; set; }

        public ActivityDonateUnionHelpInfo donateData { get; set; }
        /// <summary>
        /// MongoDB stores this dictionary as an array of two-element [key, value] arrays. This lets
        /// it hold int keys, which a BSON document cannot use as field names.
        /// </summary>
        [BsonDictionaryOptions(DictionaryRepresentation.ArrayOfArrays)]
        public Dictionary<int, UnionActivityProgressItem> progressItems { get; private set; } = new Dictionary<int, UnionActivityProgressItem>();
        /// <summary>
        /// BsonIgnore keeps this member out of BSON storage only. Encode still writes it as field
        /// 10, and Decode reads it back.
        /// </summary>
        [BsonIgnore]
        public ActivityUnionMergeData unionMergeData { get; set; }

        public long actvEndShowTime { get; set; }

        public bool actvFinish { get; set; }

        public UnionGvGActivityData gvgData { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (activityId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityId);
            }
            if (startTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(startTime);
            }
            if (endTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(endTime);
            }
            if (progressScore != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(progressScore);
            }
            if (cfgId != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(cfgId);
            }
            // Tag 58 is field 7 with wire type 2. No field 6 is written, and a field 6 arriving on
            // the wire falls to the default case and is skipped.
            if (bountyData != null)
            {
                writer.WriteTag(58);
                writer.WriteMessageStart();
                if (bountyData != null)
                {
                    bountyData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (donateData != null)
            {
                writer.WriteTag(66);
                writer.WriteMessageStart();
                if (donateData != null)
                {
                    donateData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Each map entry becomes one tag 74 (field 9) frame holding the key as field 1 and the
            // value as field 2. Dictionary enumeration order decides the order of the entries.
            foreach (KeyValuePair<int, UnionActivityProgressItem> kv in progressItems)
            {
                writer.WriteTag(74);
                writer.WriteMessageStart();
                if (kv.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }
                // A null value leaves field 2 out of the entry. Decode then stores null for that
                // key, because dictValue starts at default, which is null for this class.
                if (kv.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (kv.Value != null)
                    {
                        kv.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            if (unionMergeData != null)
            {
                writer.WriteTag(82);
                writer.WriteMessageStart();
                if (unionMergeData != null)
                {
                    unionMergeData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (actvEndShowTime != 0L)
            {
                writer.WriteTag(88);
                writer.WriteInt64(actvEndShowTime);
            }
            // Only true is written. False comes back from the reset at the start of Decode.
            if (actvFinish)
            {
                writer.WriteTag(96);
                writer.WriteBool(actvFinish);
            }
            if (gvgData != null)
            {
                writer.WriteTag(106);
                writer.WriteMessageStart();
                if (gvgData != null)
                {
                    gvgData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Every member is reset first, so a field missing from the stream ends at its default
            // rather than keeping a value from an earlier Decode on the same object. The
            // progressItems map is cleared in place because its setter is private.
            activityId = 0L;
            startTime = 0L;
            endTime = 0L;
            progressScore = 0L;
            cfgId = 0;
            bountyData = null;
            donateData = null;
            progressItems.Clear();
            unionMergeData = null;
            actvEndShowTime = 0L;
            actvFinish = false;
            gvgData = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        activityId = reader.ReadInt64();
                        break;
                    case 16:
                        startTime = reader.ReadInt64();
                        break;
                    case 24:
                        endTime = reader.ReadInt64();
                        break;
                    case 32:
                        progressScore = reader.ReadInt64();
                        break;
                    case 40:
                        cfgId = reader.ReadInt32();
                        break;
                    case 58:
                        // A new object is made each time tag 58 appears, so if the field repeats,
                        // only the last occurrence survives. If ReadMessageStart returns false,
                        // the new object is kept in its constructed state.
                        bountyData = new ActivityBountyUnionData();
                        if (reader.ReadMessageStart())
                        {
                            bountyData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 66:
                        donateData = new ActivityDonateUnionHelpInfo();
                        if (reader.ReadMessageStart())
                        {
                            donateData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 74:
                        if (reader.ReadMessageStart())
                        {
                            // Key and value start at 0 and null for each entry. An entry lacking
                            // either gets those defaults rather than the previous entry's values.
                            int dictKey = 0;
                            UnionActivityProgressItem dictValue = default(UnionActivityProgressItem);
                            uint dictTag;
                            while ((dictTag = reader.ReadTag()) != 0)
                            {
                                switch (dictTag)
                                {
                                    default:
                                        reader.SkipLastField();
                                        break;
                                    case 8:
                                        dictKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        dictValue = new UnionActivityProgressItem();
                                        if (reader.ReadMessageStart())
                                        {
                                            dictValue.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                }
                            }
                            // Add throws ArgumentException if two entries carry the same key. For
                            // example, two entries that both omit the key both decode as key 0.
                            progressItems.Add(dictKey, dictValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 82:
                        unionMergeData = new ActivityUnionMergeData();
                        if (reader.ReadMessageStart())
                        {
                            unionMergeData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 88:
                        actvEndShowTime = reader.ReadInt64();
                        break;
                    case 96:
                        actvFinish = reader.ReadBool();
                        break;
                    case 106:
                        // GvG data follows the same pattern as the other nested messages: a fresh
                        // object, the nested Decode, then ReadMessageEnd(false).
                        gvgData = new UnionGvGActivityData();
                        if (reader.ReadMessageStart())
                        {
                            gvgData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                }
            }
        }

        public void Reset()
        {
            activityId = 0L;
            startTime = 0L;
            endTime = 0L;
            progressScore = 0L;
            cfgId = 0;
            bountyData = null;
            donateData = null;
            progressItems.Clear();
            unionMergeData = null;
            actvEndShowTime = 0L;
            actvFinish = false;
            gvgData = null;
        }

    }

}
