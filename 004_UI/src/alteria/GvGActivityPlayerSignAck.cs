/*
 * Serializes a sign-up response carrying an error code, an activity ID and two int-keyed maps, one
 * to GvGDirSimpleTroopInfos objects and one to ints. Each map entry travels as its own nested
 * message, with the key in field 1 and the value in field 2. Decode rebuilds one dictionary entry
 * per nested message. Nested values are written and read by GvGDirSimpleTroopInfos itself inside a
 * length-delimited frame, so their inner layout belongs to that class. Decode and Reset leave the
 * same empty state behind.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;

namespace alteria
{
    public sealed class GvGActivityPlayerSignAck : IResponse
    {
        public int errCode { get; set; }
        public long activityID { get; set; }
        public Dictionary<int, GvGDirSimpleTroopInfos> troopInfos { get; private set; } = new Dictionary<int, GvGDirSimpleTroopInfos>();
        public Dictionary<int, int> dir { get; private set; } = new Dictionary<int, int>();
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != default(int))
            {
                // 8032 encodes field number 1004 with the varint wire type (1004 << 3 = 8032). It
                // is written first even though its field number is the highest here.
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.activityID != default(long))
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityID);
            }
            // Entries are written in the dictionary's enumeration order. A key of 0 is omitted
            // from its entry and still decodes back as 0, because Decode starts each entry's key
            // at 0.
            foreach (var item in this.troopInfos)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (item.Key != default(int))
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(item.Key);
                }
                // A null value produces an entry that holds only a key. Decode then stores null
                // for that key, because the value object is created only when tag 18 appears
                // inside the entry.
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

            // Tag 26 is field 3. An entry whose value is 0 omits field 2, and Decode restores 0
            // because the entry's value also starts at 0.
            foreach (var item in this.dir)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (item.Key != default(int))
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(item.Key);
                }
                if (item.Value != default(int))
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(item.Value);
                }

                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Every member is cleared before reading, so an entry or field missing from this
            // stream cannot linger from a previous decode.
            this.errCode = 0;
            this.activityID = 0;
            this.troopInfos.Clear();
            this.dir.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;
                    case 8:
                        this.activityID = reader.ReadInt64();
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            GvGDirSimpleTroopInfos value = default(GvGDirSimpleTroopInfos);
                            uint keyValueTag;
                            // ReadTag returns 0 when the entry's length limit is reached. This
                            // ends the inner loop without consuming the next top-level field.
                            while ((keyValueTag = reader.ReadTag()) != 0)
                            {
                                switch (keyValueTag) {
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

                            // Dictionary.Add throws ArgumentException when the stream repeats a
                            // key, so a duplicate entry stops decoding instead of overwriting the
                            // earlier value.
                            this.troopInfos.Add(key, value);
                            // The entry frame is closed only after both key and value are read,
                            // since either may arrive first inside the entry.
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            int value = 0;
                            uint keyValueTag;
                            while ((keyValueTag = reader.ReadTag()) != 0)
                            {
                                switch (keyValueTag) {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // The same duplicate-key rule applies to the int-to-int map.
                            this.dir.Add(key, value);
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
            this.errCode = 0;
            this.activityID = 0;
            this.troopInfos.Clear();
            this.dir.Clear();
        }

    }
}
