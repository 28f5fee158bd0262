/*
 * Defines four messages built around dictionaries, each entry written as a nested message with its
 * key in field 1 and its value in field 2, following the protobuf map layout. NumericChangeInfos
 * combines four such maps under outer tags 10, 18, 26 and 34 (field × 8 + 2, e.g. 4 × 8 + 2 = 34).
 * It hands nested values to NumericChangeSourceInfos, FinalPctChangeInfo and SetChangeInfo, which
 * run their own Encode and Decode between start and end markers. Each Decode here calls Reset
 * first, so an instance can be reused. Each entry is also built from defaults before its fields
 * are read, so an absent key or value comes back as 0, "" or null.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// The change of one numeric type, summed per source type.
    /// </summary>
    public sealed class ChangeSourceData : IMessage
    {
        /// <summary>
        /// Both key and value are varints (inner tags 8 and 16), so the pair (0, 0) encodes as an
        /// empty nested entry and decodes back to (0, 0).
        /// </summary>
        public Dictionary<int, long> changeSourceVals { get; private set; } = new Dictionary<int, long>();

        public void Encode(CodedOutputStream writer)
        {
            foreach (var it in changeSourceVals)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A zero key or value is omitted inside the entry; Decode's key and value locals
                // start at 0, so the omission survives a round trip.
                if (it.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(it.Key);
                }
                if (it.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(it.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            long value = 0;
                            uint entryTag;
                            // Reads entry fields until ReadTag returns 0; unknown inner tags are
                            // skipped, so an entry carrying extra fields still yields its key and
                            // value.
                            while ((entryTag = reader.ReadTag()) != 0)
                            {
                                switch (entryTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Add throws on a repeated source type, so a stream with two entries
                            // for the same key fails rather than keeping the last one.
                            changeSourceVals.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        // Unknown outer fields are skipped, letting decoding continue past fields
                        // this class does not read.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            changeSourceVals.Clear();
        }
    }

    /// <summary>
    /// Final-percentage changes of one numeric type, by source key.
    /// </summary>
    public sealed class FinalPctChangeInfo : IMessage
    {
        /// <summary>
        /// Unlike ChangeSourceData the key is a string, so an empty key is legal: it is written
        /// without field 1 and decodes back to "".
        /// </summary>
        public Dictionary<string, long> changeInfo { get; private set; } = new Dictionary<string, long>();

        public void Encode(CodedOutputStream writer)
        {
            foreach (var it in changeInfo)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A Dictionary key cannot be null, so this check only drops the empty string.
                if (!string.IsNullOrEmpty(it.Key))
                {
                    writer.WriteTag(10);
                    writer.WriteString(it.Key);
                }
                if (it.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(it.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            string key = "";
                            long value = 0;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0)
                            {
                                switch (entryTag)
                                {
                                    case 10:
                                        key = reader.ReadString();
                                        break;
                                    case 16:
                                        value = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // The entry is stored even when its value is 0, because the presence
                            // of the entry, not its value, decides whether the key appears; a
                            // repeated key throws from Add.
                            changeInfo.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            changeInfo.Clear();
        }
    }

    /// <summary>
    /// Every recorded numeric change: by source key, final-percentage and set changes by numeric type, and the summed change value of each type.
    /// </summary>
    public sealed class NumericChangeInfos : IMessage
    {
        /// <summary>
        /// A value can be null after Decode when an entry carries only a key, and Encode then
        /// writes that entry with field 1 alone.
        /// </summary>
        public Dictionary<string, NumericChangeSourceInfos> changeSources { get; private set; } = new Dictionary<string, NumericChangeSourceInfos>();
        /// <summary>
        /// Stored under outer tag 18; each value is a FinalPctChangeInfo nested two levels deep,
        /// inside its map entry and then inside its own markers.
        /// </summary>
        public Dictionary<long, FinalPctChangeInfo> finalPctChangeInfos { get; private set; } = new Dictionary<long, FinalPctChangeInfo>();
        /// <summary>
        /// Stored under outer tag 26, with the same key and nested-value layout as
        /// finalPctChangeInfos.
        /// </summary>
        public Dictionary<long, SetChangeInfo> setChangeInfos { get; private set; } = new Dictionary<long, SetChangeInfo>();
        /// <summary>
        /// Stored under outer tag 34, as a flat long-to-long map whose value needs no nested
        /// message.
        /// </summary>
        public Dictionary<long, long> sourceChangeValues { get; private set; } = new Dictionary<long, long>();

        public void Encode(CodedOutputStream writer)
        {
            // Each map is written in full before the next, giving runs of tag 10, then 18, 26 and
            // 34 entries; Decode switches on the tag, so it does not depend on this order.
            foreach (var it in changeSources)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (!string.IsNullOrEmpty(it.Key))
                {
                    writer.WriteTag(10);
                    writer.WriteString(it.Key);
                }
                // Null values are skipped, so the entry keeps only its key; a non-null value is
                // wrapped in its own start and end markers inside the entry.
                if (it.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    it.Value.Encode(writer);
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            foreach (var it in finalPctChangeInfos)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // Key 0 is left out like any default varint and returns as 0 because Decode's key
                // local starts there.
                if (it.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(it.Key);
                }
                if (it.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    it.Value.Encode(writer);
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            foreach (var it in setChangeInfos)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (it.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(it.Key);
                }
                if (it.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    it.Value.Encode(writer);
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            foreach (var it in sourceChangeValues)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (it.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(it.Key);
                }
                // A zero sum is omitted; for example the pair (7, 0) is written as the key alone
                // and decodes back to (7, 0).
                if (it.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(it.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            string key = "";
                            // Stays null unless field 2 appears, so an entry with only a key adds
                            // a null NumericChangeSourceInfos to changeSources.
                            NumericChangeSourceInfos value = null;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0)
                            {
                                switch (entryTag)
                                {
                                    case 10:
                                        key = reader.ReadString();
                                        break;
                                    case 18:
                                        // A fresh object is created for each occurrence, so if
                                        // field 2 repeats inside one entry, the last one decoded
                                        // replaces the earlier one.
                                        value = new NumericChangeSourceInfos();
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
                            // Add throws on a key already present, for example two entries that
                            // both lack field 1 and so both have the key "".
                            changeSources.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            long key = 0;
                            // Left null when the entry has no field 2, matching Encode's null
                            // check, which skips a null value on the way out.
                            FinalPctChangeInfo value = null;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0)
                            {
                                switch (entryTag)
                                {
                                    case 8:
                                        key = reader.ReadInt64();
                                        break;
                                    case 18:
                                        value = new FinalPctChangeInfo();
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
                            // Duplicate numeric types throw here, as in the other three maps.
                            finalPctChangeInfos.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            long key = 0;
                            // As with the other nested maps, an entry without field 2 stores a
                            // null SetChangeInfo.
                            SetChangeInfo value = null;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0)
                            {
                                switch (entryTag)
                                {
                                    case 8:
                                        key = reader.ReadInt64();
                                        break;
                                    case 18:
                                        value = new SetChangeInfo();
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
                            // A repeated numeric type key throws from Add and ends the decode.
                            setChangeInfos.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 34:
                        if (reader.ReadMessageStart())
                        {
                            // Both locals start at 0, so a missing key or sum decodes as 0,
                            // mirroring Encode, which drops zeros.
                            long key = 0;
                            long value = 0;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0)
                            {
                                switch (entryTag)
                                {
                                    case 8:
                                        key = reader.ReadInt64();
                                        break;
                                    case 16:
                                        value = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Repeated numeric types throw here as well; values are not summed
                            // across entries.
                            sourceChangeValues.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        // Unknown outer fields are skipped so the four known maps still decode.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            // Clears all four maps; Decode relies on this so entries from an earlier decode are
            // not mixed with new ones.
            changeSources.Clear();
            finalPctChangeInfos.Clear();
            setChangeInfos.Clear();
            sourceChangeValues.Clear();
        }
    }

    /// <summary>
    /// Power thresholds of one power source, by percentile tag.
    /// </summary>
    public sealed class PowerCapSourceTypeData : IMessage
    {
        /// <summary>
        /// Written as a varint in field 1; 0 is the default and is not written.
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// Written as repeated field 2 entries after the id, each holding a string tag and a varint
        /// threshold.
        /// </summary>
        public Dictionary<string, long> percentiles { get; private set; } = new Dictionary<string, long>();

        public void Encode(CodedOutputStream writer)
        {
            // A zero id is omitted, so Decode leaves id at the 0 set by Reset.
            if (id != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(id);
            }
            foreach (var it in percentiles)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (!string.IsNullOrEmpty(it.Key))
                {
                    writer.WriteTag(10);
                    writer.WriteString(it.Key);
                }
                if (it.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(it.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        // If field 1 appears more than once, the last value wins, since each read
                        // overwrites id.
                        id = reader.ReadInt32();
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            string key = "";
                            long value = 0;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0)
                            {
                                switch (entryTag)
                                {
                                    case 10:
                                        key = reader.ReadString();
                                        break;
                                    case 16:
                                        value = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A duplicate percentile tag throws from Add; an entry with no field 1
                            // is stored under "".
                            percentiles.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            // Resets both fields so Decode starts from the same state as a new instance.
            id = 0;
            percentiles.Clear();
        }
    }
}
