/*
 * Serializes the detail response for a GvG activity. It holds an error code, counts, IDs, rank,
 * status, round, flagship data for the current and the last hostile stage, three int-keyed maps, a
 * long-keyed map of GvGTroopInfo and a packed list of matched union IDs. Maps travel as repeated
 * nested entries with the key in field 1 and the value in field 2. The union-ID list is one
 * length-delimited run of int64, and nested troop objects are encoded by their own classes. Encode
 * skips scalars equal to their default, while Decode restores the Reset state first and then fills
 * members from tags in any order.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;

namespace alteria
{
    public sealed class PullGvGActivityDetailInfoAck : IResponse
    {
        public int errCode { get; set; }
        public int signNum { get; set; }
        /// <summary>
        /// Written under field 2 (tag 18); each value is encoded by GvGDirSimpleTroopInfos inside
        /// the entry.
        /// </summary>
        public Dictionary<int, GvGDirSimpleTroopInfos> troopInfos { get; private set; } = new Dictionary<int, GvGDirSimpleTroopInfos>();
        /// <summary>
        /// Same shape as troopInfos, but carried under field 3 (tag 26), so the two maps never mix
        /// on decode.
        /// </summary>
        public Dictionary<int, GvGDirSimpleTroopInfos> lastHostileStageTroopInfo { get; private set; } = new Dictionary<int, GvGDirSimpleTroopInfos>();
        public long hostileUnionID { get; set; }
        public long activityID { get; set; }
        /// <summary>
        /// An int-to-int map under field 6 (tag 50); keys and values of 0 are omitted from their
        /// entry and still decode as 0.
        /// </summary>
        public Dictionary<int, int> dir { get; private set; } = new Dictionary<int, int>();
        /// <summary>
        /// A packed int64 run under field 7 (tag 58).
        /// </summary>
        public List<long> matchUnionIDs { get; private set; } = new List<long>();
        public int rank { get; set; }
        public bool playerHasSign { get; set; }
        public GvGStates status { get; set; }
        public int round { get; set; }
        public int flagshipLevel { get; set; }
        public GvGDir flagshipDir { get; set; }
        public int totalLotteryCount { get; set; }
        public int lastHostileStageFlagshipLevel { get; set; }
        public GvGDir lastHostileStageFlagshipDir { get; set; }
        /// <summary>
        /// Keyed by long and written under field 17 (tag 138). Its key is written with WriteInt64,
        /// while the int-keyed maps use WriteInt32.
        /// </summary>
        public Dictionary<long, GvGTroopInfo> playerSignTroopData { get; private set; } = new Dictionary<long, GvGTroopInfo>();
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != default(int))
            {
                // 8032 encodes field 1004 with the varint wire type (1004 << 3 = 8032).
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.signNum != default(int))
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.signNum);
            }
            // Each dictionary entry becomes its own tag-18 frame, in enumeration order.
            foreach (var item in this.troopInfos)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (item.Key != default(int))
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(item.Key);
                }
                // A null value leaves the entry holding only its key. Decode stores null for that
                // key because the value object is created only on tag 18.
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

            // Uses the same entry layout as troopInfos, under tag 26.
            foreach (var item in this.lastHostileStageTroopInfo)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (item.Key != default(int))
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

            if (this.hostileUnionID != default(long))
            {
                writer.WriteTag(32);
                writer.WriteInt64(this.hostileUnionID);
            }
            if (this.activityID != default(long))
            {
                writer.WriteTag(40);
                writer.WriteInt64(this.activityID);
            }
            // Tag 50 is field 6 with the length-delimited wire type; each pair is one frame.
            foreach (var item in this.dir)
            {
                writer.WriteTag(50);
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
            // Tag 58 is field 7. The run is written even when matchUnionIDs is empty, giving an
            // empty frame that decodes to an empty list.
            writer.WriteTag(58);
            writer.WriteMessageStart();
            foreach (var item in this.matchUnionIDs)
            {
                writer.WriteInt64(item);
            }

            writer.WriteMessageEnd();
            if (this.rank != default(int))
            {
                writer.WriteTag(64);
                writer.WriteInt32(this.rank);
            }
            if (this.playerHasSign != default(bool))
            {
                writer.WriteTag(72);
                writer.WriteBool(this.playerHasSign);
            }
            // Encode compares status against default(GvGStates), while Decode and Reset start
            // status at GvGStates.None.
            if (this.status != default(GvGStates))
            {
                writer.WriteTag(80);
                writer.WriteEnum((int)this.status);
            }
            if (this.round != default(int))
            {
                writer.WriteTag(88);
                writer.WriteInt32(this.round);
            }
            if (this.flagshipLevel != default(int))
            {
                writer.WriteTag(96);
                writer.WriteInt32(this.flagshipLevel);
            }
            if (this.flagshipDir != default(GvGDir))
            {
                writer.WriteTag(104);
                writer.WriteEnum((int)this.flagshipDir);
            }
            if (this.totalLotteryCount != default(int))
            {
                writer.WriteTag(112);
                writer.WriteInt32(this.totalLotteryCount);
            }
            if (this.lastHostileStageFlagshipLevel != default(int))
            {
                writer.WriteTag(120);
                writer.WriteInt32(this.lastHostileStageFlagshipLevel);
            }
            if (this.lastHostileStageFlagshipDir != default(GvGDir))
            {
                // Tag 128 is field 16 with the varint wire type. As a varint the tag itself takes
                // two bytes, unlike the single-byte tags before it.
                writer.WriteTag(128);
                writer.WriteEnum((int)this.lastHostileStageFlagshipDir);
            }
            foreach (var item in this.playerSignTroopData)
            {
                // Tag 138 is field 17 with the length-delimited wire type, and it also takes two
                // bytes. A key of 0 is omitted and decodes back as 0.
                writer.WriteTag(138);
                writer.WriteMessageStart();
                if (item.Key != default(long))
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
        }
        public void Decode(CodedInputStream reader)
        {
            // Starts from the same values Reset uses. Fields absent from the stream therefore end
            // at these values rather than at whatever a previous Decode left.
            this.errCode = 0;
            this.signNum = 0;
            this.troopInfos.Clear();
            this.lastHostileStageTroopInfo.Clear();
            this.hostileUnionID = 0;
            this.activityID = 0;
            this.dir.Clear();
            this.matchUnionIDs.Clear();
            this.rank = 0;
            this.playerHasSign = false;
            this.status = GvGStates.None;
            this.round = 0;
            this.flagshipLevel = 0;
            this.flagshipDir = GvGDir.Left;
            this.totalLotteryCount = 0;
            this.lastHostileStageFlagshipLevel = 0;
            this.lastHostileStageFlagshipDir = GvGDir.Left;
            this.playerSignTroopData.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;
                    case 8:
                        this.signNum = reader.ReadInt32();
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            GvGDirSimpleTroopInfos value = default(GvGDirSimpleTroopInfos);
                            uint keyValueTag;
                            // ReadTag returns 0 at the entry's length limit, which ends this loop
                            // before the next top-level field.
                            while ((keyValueTag = reader.ReadTag()) != 0)
                            {
                                switch (keyValueTag) {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        // A second tag 18 inside one entry creates a new object
                                        // and replaces the first.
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

                            // Dictionary.Add throws ArgumentException on a repeated key, so a
                            // duplicate troopInfos entry aborts decoding.
                            this.troopInfos.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            GvGDirSimpleTroopInfos value = default(GvGDirSimpleTroopInfos);
                            uint keyValueTag;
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

                            // The same duplicate-key rule applies to the last-hostile-stage map.
                            this.lastHostileStageTroopInfo.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 32:
                        this.hostileUnionID = reader.ReadInt64();
                        break;
                    case 40:
                        this.activityID = reader.ReadInt64();
                        break;
                    case 50:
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

                            // Pairs are added as each frame closes, and a repeated key throws here
                            // too.
                            this.dir.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 58:
                        if (reader.ReadMessageStart())
                        {
                            // IDs are read until the nested limit is reached and appended in wire
                            // order.
                            while (!reader.ReachedLimit)
                            {
                                long value = reader.ReadInt64();
                                this.matchUnionIDs.Add(value);
                            }

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 64:
                        this.rank = reader.ReadInt32();
                        break;
                    case 72:
                        this.playerHasSign = reader.ReadBool();
                        break;
                    case 80:
                        // The enum value is cast without checking that it is a defined GvGStates
                        // member.
                        this.status = (GvGStates)reader.ReadEnum();
                        break;
                    case 88:
                        this.round = reader.ReadInt32();
                        break;
                    case 96:
                        this.flagshipLevel = reader.ReadInt32();
                        break;
                    case 104:
                        this.flagshipDir = (GvGDir)reader.ReadEnum();
                        break;
                    case 112:
                        this.totalLotteryCount = reader.ReadInt32();
                        break;
                    case 120:
                        this.lastHostileStageFlagshipLevel = reader.ReadInt32();
                        break;
                    case 128:
                        // This two-byte tag is compared as the single uint value 128 that ReadTag
                        // returns.
                        this.lastHostileStageFlagshipDir = (GvGDir)reader.ReadEnum();
                        break;
                    case 138:
                        if (reader.ReadMessageStart())
                        {
                            long key = 0;
                            GvGTroopInfo value = default(GvGTroopInfo);
                            uint keyValueTag;
                            while ((keyValueTag = reader.ReadTag()) != 0)
                            {
                                switch (keyValueTag) {
                                    case 8:
                                        key = reader.ReadInt64();
                                        break;
                                    case 18:
                                        // Any GvGTroopInfo read under tag 18 replaces one already
                                        // read for this entry. If the entry has no tag 18, the
                                        // stored value is null.
                                        value = new GvGTroopInfo();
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

                            // The long keys follow the same duplicate rule as the int-keyed maps.
                            this.playerSignTroopData.Add(key, value);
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
        /// Mirrors the opening of Decode member for member. The two must change together, or a
        /// reused instance would behave differently from a freshly decoded one.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.signNum = 0;
            this.troopInfos.Clear();
            this.lastHostileStageTroopInfo.Clear();
            this.hostileUnionID = 0;
            this.activityID = 0;
            this.dir.Clear();
            this.matchUnionIDs.Clear();
            this.rank = 0;
            this.playerHasSign = false;
            this.status = GvGStates.None;
            this.round = 0;
            this.flagshipLevel = 0;
            this.flagshipDir = GvGDir.Left;
            this.totalLotteryCount = 0;
            this.lastHostileStageFlagshipLevel = 0;
            this.lastHostileStageFlagshipDir = GvGDir.Left;
            this.playerSignTroopData.Clear();
        }

    }
}
