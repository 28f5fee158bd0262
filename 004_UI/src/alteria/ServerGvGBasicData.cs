/*
 * Round-trips a server-side match record: scalar ids and counters, an enum state, a flag, an
 * ordered list and a set of long ids, and two maps keyed by long (one to nested union data, one to
 * long). Unlike the scalar fields, the list and the set are always written, even when empty. Each
 * goes out as one length-delimited block of untagged varints (packed encoding), under tags 26 and
 * 34. Map entries use one frame per pair, with the key as field 1 and the value as field 2. Decode
 * clears the same state Reset clears, then reads tags until ReadTag returns 0, skipping unknown
 * ones.
 */
using Bson;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
    [BsonModel]
    public sealed class ServerGvGBasicData : IMessage
    {
        public long activityID { get; set; }

        public int mapServerId { get; set; }

        /// <summary>
        /// Field 3. It is kept as a List, so order and duplicates survive a round trip.
        /// </summary>
        public List<long> matchUnionIDs { get; private set; } = new List<long>();

        /// <summary>
        /// Field 4, a HashSet. Duplicate ids collapse on decode, and the encode order follows the
        /// set's enumeration, which is not guaranteed to match insertion order.
        /// </summary>
        public HashSet<long> cloneUnionIDs { get; private set; } = new HashSet<long>();

        /// <summary>
        /// Field 5. A null value is written as an entry with no field 2 and reads back as null.
        /// </summary>
        public Dictionary<long, CrossGvGBasicUnionData> matchUnionBasicDatas { get; private set; } = new Dictionary<long, CrossGvGBasicUnionData>();

        public GvGStates status { get; set; }

        public int round { get; set; }

        public bool deleted { get; set; }

        public int cfgID { get; set; }

        /// <summary>
        /// Field 10, long-to-long entries. Zero keys and values are dropped from the entry and
        /// decode as 0.
        /// </summary>
        public Dictionary<long, long> hostileUnionIDs { get; private set; } = new Dictionary<long, long>();

        public void Encode(CodedOutputStream writer)
        {
            if (activityID != 0) 
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }

            if (mapServerId != 0) 
            {
                writer.WriteTag(16);
                writer.WriteInt32(mapServerId);
            }

            // Written unconditionally: an empty list still produces tag 26 and an empty block.
            // Values go out with no per-element tag; for example, ids 5 and 300 become the varints
            // 05 and AC 02 inside one frame.
            writer.WriteTag(26);
            writer.WriteMessageStart();
            foreach (var item in matchUnionIDs) 
            {
                writer.WriteInt64(item);
            }

            writer.WriteMessageEnd();
            writer.WriteTag(34);
            writer.WriteMessageStart();
            foreach (var item in cloneUnionIDs) 
            {
                writer.WriteInt64(item);
            }

            writer.WriteMessageEnd();
            foreach (var item in matchUnionBasicDatas) 
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (item.Key != 0) 
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(item.Key);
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

            if (status != 0) 
            {
                writer.WriteTag(48);
                writer.WriteEnum((int)status);
            }

            if (round != 0) 
            {
                writer.WriteTag(56);
                writer.WriteInt32(round);
            }

            // A bool is written only when true, as tag 64 (field 8, varint); false is the decoded
            // default.
            if (deleted) 
            {
                writer.WriteTag(64);
                writer.WriteBool(deleted);
            }

            if (cfgID != 0) 
            {
                writer.WriteTag(72);
                writer.WriteInt32(cfgID);
            }

            // Field 10 is written last, as one tag 82 frame per pair. An empty map writes nothing
            // here, unlike fields 3 and 4.
            foreach (var item in hostileUnionIDs) 
            {
                writer.WriteTag(82);
                writer.WriteMessageStart();
                if (item.Key != 0) 
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(item.Key);
                }

                if (item.Value != 0) 
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(item.Value);
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            activityID = 0;
            mapServerId = 0;
            matchUnionIDs.Clear();
            cloneUnionIDs.Clear();
            matchUnionBasicDatas.Clear();
            status = GvGStates.None;
            round = 0;
            deleted = false;
            cfgID = 0;
            hostileUnionIDs.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0) 
            {
                switch (tag) 
                {
                    case 8: 
                        activityID = reader.ReadInt64();
                        break;
                    case 16: 
                        mapServerId = reader.ReadInt32();
                        break;
                    case 26: 
                        if (reader.ReadMessageStart()) 
                        {
                            // Reads one varint per pass until the frame's limit is reached, so the
                            // block length alone decides how many ids are added.
                            while (!reader.ReachedLimit) 
                            {
                                var num = reader.ReadInt64();
                                matchUnionIDs.Add(num);
                            }

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 34: 
                        if (reader.ReadMessageStart()) 
                        {
                            // HashSet.Add ignores an id that is already present, so repeated ids
                            // in the stream leave a single copy.
                            while (!reader.ReachedLimit) 
                            {
                                var num = reader.ReadInt64();
                                cloneUnionIDs.Add(num);
                            }

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 42: 
                        if (reader.ReadMessageStart()) 
                        {
                            long key = 0;
                            CrossGvGBasicUnionData value = null;
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0) 
                            {
                                switch (tag2) 
                                {
                                    case 8: 
                                        key = reader.ReadInt64();
                                        break;
                                    case 18: 
                                        // The record is created before its frame opens, so a tag
                                        // 18 that cannot be started still stores an empty union
                                        // record rather than null.
                                        value = new CrossGvGBasicUnionData();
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

                            // Dictionary.Add throws on a key that is already present, so two
                            // entries with the same key make Decode fail. An entry without a key
                            // field is stored under 0.
                            matchUnionBasicDatas.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 48: 
                        // The raw integer is cast to GvGStates without a range check.
                        status = (GvGStates)reader.ReadEnum();
                        break;
                    case 56: 
                        round = reader.ReadInt32();
                        break;
                    case 64: 
                        deleted = reader.ReadBool();
                        break;
                    case 72: 
                        cfgID = reader.ReadInt32();
                        break;
                    case 82: 
                        if (reader.ReadMessageStart()) 
                        {
                            long key2 = 0;
                            long value2 = 0;
                            uint tag3;
                            while ((tag3 = reader.ReadTag()) != 0) 
                            {
                                switch (tag3) 
                                {
                                    case 8: 
                                        key2 = reader.ReadInt64();
                                        break;
                                    case 16: 
                                        value2 = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // As with field 5, a duplicate key throws here, and a missing key
                            // becomes 0.
                            hostileUnionIDs.Add(key2, value2);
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
        /// Leaves the instance as Decode does before its first tag: zeros, false, None and empty
        /// collections, with the collection objects themselves kept.
        /// </summary>
        public void Reset()
        {
            activityID = 0;
            mapServerId = 0;
            matchUnionIDs.Clear();
            cloneUnionIDs.Clear();
            matchUnionBasicDatas.Clear();
            status = GvGStates.None;
            round = 0;
            deleted = false;
            cfgID = 0;
            hostileUnionIDs.Clear();
        }
    }
}
