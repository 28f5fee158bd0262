// automatically generated, do not modify

using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria {

    /// <summary>
    /// A response holding a result code, a list of troop IDs, a GvGDir value, an activity ID and a
    /// map from int keys to GvGDirSimpleTroopInfos. Encode writes only the scalar fields that
    /// differ from their defaults. Decode first restores every default, so a field left at zero and
    /// a field never sent read back the same way.
    /// </summary>
    public sealed class BatchAdjustGvGTroopsDirAck : IResponse, IMessage {

        /// <summary>
        /// Result code used by every IResponse class in this file, under tag 8032. By the protobuf
        /// key layout (field number times eight plus wire type), that tag is field 1004 with wire
        /// type 0. A code of 0 is never written, and Decode puts 0 back when the tag is absent.
        /// </summary>
        public int errCode { get; set; }

        /// <summary>
        /// The setter is private, so the list instance never changes. Decode and Reset empty it in
        /// place, which keeps any reference a caller holds pointing at the live list.
        /// </summary>
        public List<long> troopIds { get; private set; } = new List<long>();

        public GvGDir dir { get; set; }

        public long activityID { get; set; }

        /// <summary>
        /// Each pair travels as its own nested tag-34 block, not as one block for the whole
        /// dictionary, so the number of blocks equals the number of entries.
        /// </summary>
        public Dictionary<int, GvGDirSimpleTroopInfos> troopInfos { get; private set; } = new Dictionary<int, GvGDirSimpleTroopInfos>();

        /// <summary>
        /// Fields go out in the order errCode, troopIds, dir, activityID, then the map. Decode
        /// dispatches on each tag as it comes, so a reader does not depend on this order.
        /// </summary>
        public void Encode(CodedOutputStream writer) {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            {
                // The troop ID block is written even when the list is empty. In that case it is an
                // empty tag-10 block (field 1, wire type 2). The int64 values follow one another
                // inside it with no tag per item.
                writer.WriteTag(10);
                writer.WriteMessageStart();
                foreach (var value in troopIds) {
                    writer.WriteInt64(value);
                }
                writer.WriteMessageEnd();
            }
            // Comparing the enum with the literal 0 matches default(GvGDir), the value Decode
            // resets to. A default direction is therefore left out and still round-trips
            // unchanged.
            if (dir !=  0) {
                writer.WriteTag(16);
                writer.WriteEnum((int)dir);
            }
            if (activityID != 0L) {
                writer.WriteTag(24);
                writer.WriteInt64(activityID);
            }
            // Dictionary enumeration order decides the order of entries on the wire. Decode
            // rebuilds the map by key, so that order carries no meaning for the receiver.
            foreach (var kv in troopInfos) {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                // Inside an entry, the key uses tag 8 and the value tag 18 (fields 1 and 2). A key
                // of 0 is left out, and Decode's starting key of 0 fills it back in.
                if (kv.Key != 0) {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }
                // A null value writes no tag-18 field at all, so the entry decodes with its value
                // still null. A non-null value writes its own fields between the start and end
                // markers.
                if (kv.Value != null) {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (kv.Value != null) {
                        kv.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Resetting every field before the loop lets one instance be decoded again and again
        /// without keeping data from an earlier message. The loop then runs until ReadTag returns
        /// 0, which is taken as the end.
        /// </summary>
        public void Decode(CodedInputStream reader) {
            errCode = 0;
            troopIds.Clear();
            dir = default(GvGDir);
            activityID = 0L;
            troopInfos.Clear();
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    // errCode may arrive at any point among the other fields. The switch handles
                    // it like any other tag, and a later copy overwrites an earlier one.
                    case 8032: {
                        errCode = reader.ReadInt32();
                        break;
                    }
                    case 10: {
                        // When ReadMessageStart returns false, both the value loop and
                        // ReadMessageEnd are skipped and the list is left as it is. Otherwise
                        // int64 values are read up to the block's limit: a block holding 5 and 7
                        // appends [5, 7]. A second tag-10 block appends to the list instead of
                        // replacing it.
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                var value = reader.ReadInt64();
                                troopIds.Add(value);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    case 16: {
                        // The integer read is cast with no range check, so a number that matches
                        // no named GvGDir member is still kept as is.
                        dir = (GvGDir)reader.ReadEnum();
                        break;
                    }
                    case 24: {
                        activityID = reader.ReadInt64();
                        break;
                    }
                    case 34: {
                        if (reader.ReadMessageStart()) {
                            // Each entry starts from key 0 and a null value, matching what Encode
                            // leaves out. An entry that omitted either half still yields a
                            // complete pair.
                            int key = 0;
                            GvGDirSimpleTroopInfos value = null;
                            while (true) {
                                uint tag_key = reader.ReadTag();
                                // A tag of 0 here marks the end of this entry's own body, not the
                                // end of the outer message. exit_msg then stores the pair and
                                // closes the body.
                                switch (tag_key) {
                                    case 0:
                                        goto exit_msg;
                                    case 8: {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18: {
                                        // A new GvGDirSimpleTroopInfos is created as soon as tag
                                        // 18 is seen. Even an unopened value body therefore gives
                                        // a non-null value, and a second tag 18 in the same entry
                                        // replaces the first.
                                        value = new GvGDirSimpleTroopInfos();
                                        if (reader.ReadMessageStart()) {
                                            value.Decode(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    }
                                    // Unknown fields inside an entry are skipped, so extra fields
                                    // do not stop the key and value from being read.
                                    default: {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }

                        // Dictionary.Add throws ArgumentException when the key is already present.
                        // Two entries with the same key in one message therefore end decoding with
                        // an exception instead of overwriting.
                        exit_msg:
                            troopInfos.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    // Unknown top-level tags are skipped, so a message that carries fields this
                    // class lacks still yields the fields it knows.
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        /// <summary>
        /// Puts the object back into the same state Decode starts from. Collections are cleared
        /// rather than reallocated, because their setters are private.
        /// </summary>
        public void Reset() {
            errCode = 0;
            troopIds.Clear();
            dir = default(GvGDir);
            activityID = 0L;
            troopInfos.Clear();
        }

    }

    /// <summary>
    /// Paired with GvGFlagshipLotteryAck through the ResponseType attribute. All four fields are
    /// scalars under tags 8, 16, 24 and 32, which are fields 1 to 4 with wire type 0.
    /// </summary>
    [ResponseType("GvGFlagshipLotteryAck")]
    //ack type := GvGFlagshipLotteryAck
    public sealed class GvGFlagshipLotteryReq : IRequest, IMessage {

        //(optional) 活动ID
        public long activityID { get; set; }

        //(optional) 是否是多抽
        public bool isMulti { get; set; }

        //(optional) 战盟ID
        public long unionID { get; set; }

        //(optional) 玩家ID
        public long playerID { get; set; }

        /// <summary>
        /// Each field is written only when it is non-default. A request with every field at its
        /// default therefore encodes to zero bytes.
        /// </summary>
        public void Encode(CodedOutputStream writer) {
            if (activityID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            // false is the default and is left out. Only true puts tag 16 on the wire, and a
            // missing tag reads back as false.
            if (isMulti != false) {
                writer.WriteTag(16);
                writer.WriteBool(isMulti);
            }
            if (unionID != 0L) {
                writer.WriteTag(24);
                writer.WriteInt64(unionID);
            }
            if (playerID != 0L) {
                writer.WriteTag(32);
                writer.WriteInt64(playerID);
            }
        }

        /// <summary>
        /// Reads into an instance reset to defaults, so any field the sender omitted reads as 0 or
        /// false. A repeated tag overwrites the earlier value.
        /// </summary>
        public void Decode(CodedInputStream reader) {
            activityID = 0L;
            isMulti = false;
            unionID = 0L;
            playerID = 0L;
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    case 8: {
                        activityID = reader.ReadInt64();
                        break;
                    }
                    case 16: {
                        isMulti = reader.ReadBool();
                        break;
                    }
                    case 24: {
                        unionID = reader.ReadInt64();
                        break;
                    }
                    case 32: {
                        playerID = reader.ReadInt64();
                        break;
                    }
                    // Every other tag, including 8032 if one appeared, goes to SkipLastField,
                    // because this request has no errCode field.
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        /// <summary>
        /// Matches the defaults Decode sets before its loop, so a reset request encodes to nothing.
        /// </summary>
        public void Reset() {
            activityID = 0L;
            isMulti = false;
            unionID = 0L;
            playerID = 0L;
        }

    }

    /// <summary>
    /// Result of the lottery request. cardIds is a List, so duplicate IDs and their order both
    /// survive decoding. The HashSet fields further down behave differently.
    /// </summary>
    public sealed class GvGFlagshipLotteryAck : IResponse, IMessage {

        public int errCode { get; set; }

        //(optional) 活动ID
        public long activityID { get; set; }

        //(optional) 是否是多抽
        public bool isMulti { get; set; }

        //(optional) 本次抽卡的SR数量
        public List<int> cardIds { get; private set; } = new List<int>();

        //(optional) 获得的SR奖励数量
        public int obtainSRewardCount { get; set; }

        /// <summary>
        /// activityID and isMulti use the same tags (8 and 16) as in the request, and errCode uses
        /// 8032 as in the other IResponse classes.
        /// </summary>
        public void Encode(CodedOutputStream writer) {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (activityID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            if (isMulti != false) {
                writer.WriteTag(16);
                writer.WriteBool(isMulti);
            }
            {
                // The card ID block is always written, even when it is empty. Tag 26 is field 3
                // with wire type 2, and the int32 values sit inside it with no tag per value.
                writer.WriteTag(26);
                writer.WriteMessageStart();
                foreach (var value in cardIds) {
                    writer.WriteInt32(value);
                }
                writer.WriteMessageEnd();
            }
            // A count of 0 is treated as absent. Decode restores 0 when tag 32 is missing.
            if (obtainSRewardCount != 0) {
                writer.WriteTag(32);
                writer.WriteInt32(obtainSRewardCount);
            }
        }

        public void Decode(CodedInputStream reader) {
            errCode = 0;
            activityID = 0L;
            isMulti = false;
            cardIds.Clear();
            obtainSRewardCount = 0;
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    case 8032: {
                        errCode = reader.ReadInt32();
                        break;
                    }
                    case 8: {
                        activityID = reader.ReadInt64();
                        break;
                    }
                    case 16: {
                        isMulti = reader.ReadBool();
                        break;
                    }
                    // Values are read up to the block's limit. A block holding 3 and 3 yields
                    // cardIds [3, 3], with the duplicate kept.
                    case 26: {
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                var value = reader.ReadInt32();
                                cardIds.Add(value);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    case 32: {
                        obtainSRewardCount = reader.ReadInt32();
                        break;
                    }
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        /// <summary>
        /// Clears cardIds in place and zeroes the scalars, the same state Decode starts from.
        /// </summary>
        public void Reset() {
            errCode = 0;
            activityID = 0L;
            isMulti = false;
            cardIds.Clear();
            obtainSRewardCount = 0;
        }

    }

    /// <summary>
    /// Paired with AdjustGvGFlagshipDirAck through the ResponseType attribute. It carries a GvGDir
    /// as an enum under tag 16, alongside the activity, union and player IDs at tags 8, 24 and 32.
    /// </summary>
    [ResponseType("AdjustGvGFlagshipDirAck")]
    //ack type := AdjustGvGFlagshipDirAck
    public sealed class AdjustGvGFlagshipDirReq : IRequest, IMessage {
        //(optional) 活动ID
        public long activityID { get; set; }

        //(optional) 兵队方向
        public GvGDir dir { get; set; }

        //(optional) 战盟ID
        public long unionID { get; set; }

        //(optional) 玩家ID
        public long playerID { get; set; }

        public void Encode(CodedOutputStream writer) {
            if (activityID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            // A GvGDir of 0 is not written. A request naming the default direction therefore
            // carries no dir field, and the receiver falls back to its own default.
            if (dir != 0) {
                writer.WriteTag(16);
                writer.WriteEnum((int)dir);
            }
            if (unionID != 0L) {
                writer.WriteTag(24);
                writer.WriteInt64(unionID);
            }
            if (playerID != 0L) {
                writer.WriteTag(32);
                writer.WriteInt64(playerID);
            }
        }

        public void Decode(CodedInputStream reader) {
            activityID = 0L;
            dir = default(GvGDir);
            unionID = 0L;
            playerID = 0L;
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    case 8: {
                        activityID = reader.ReadInt64();
                        break;
                    }
                    case 16: {
                        // As in the other messages, any integer read becomes a GvGDir, even one
                        // with no named member.
                        dir = (GvGDir)reader.ReadEnum();
                        break;
                    }
                    case 24: {
                        unionID = reader.ReadInt64();
                        break;
                    }
                    case 32: {
                        playerID = reader.ReadInt64();
                        break;
                    }
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        /// <summary>
        /// Same defaults as the start of Decode.
        /// </summary>
        public void Reset() {
            activityID = 0L;
            dir = default(GvGDir);
            unionID = 0L;
            playerID = 0L;
        }

    }

    /// <summary>
    /// Carries the result code, activity ID and GvGDir back. Each is left out at its default.
    /// </summary>
    public sealed class AdjustGvGFlagshipDirAck : IResponse, IMessage {

        public int errCode { get; set; }

        //(optional) 活动ID
        public long activityID { get; set; }

        //(optional) 兵队方向
        public GvGDir dir { get; set; }

        /// <summary>
        /// When errCode, activityID and dir are all at their defaults, nothing is written and the
        /// ack is empty on the wire.
        /// </summary>
        public void Encode(CodedOutputStream writer) {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (activityID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            if (dir != 0) {
                writer.WriteTag(16);
                writer.WriteEnum((int)dir);
            }
        }

        public void Decode(CodedInputStream reader) {
            errCode = 0;
            activityID = 0L;
            dir = default(GvGDir);
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    case 8032: {
                        errCode = reader.ReadInt32();
                        break;
                    }
                    case 8: {
                        activityID = reader.ReadInt64();
                        break;
                    }
                    case 16: {
                        // dir keeps tag 16 here, the same tag the request uses for it.
                        dir = (GvGDir)reader.ReadEnum();
                        break;
                    }
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        public void Reset() {
            errCode = 0;
            activityID = 0L;
            dir = default(GvGDir);
        }

    }

    /// <summary>
    /// Paired with PullGvGFlagshipInfoAck. Here unionID uses tag 16 and playerID tag 24, while the
    /// lottery and adjust requests put unionID at 24 and playerID at 32. Tags must be matched per
    /// message, not copied between classes.
    /// </summary>
    [ResponseType("PullGvGFlagshipInfoAck")]
    //ack type := PullGvGFlagshipInfoAck
    public sealed class PullGvGFlagshipInfoReq : IRequest, IMessage {

        //(optional) 活动ID
        public long activityID { get; set; }

        //(optional) 战盟ID
        public long unionID { get; set; }

        //(optional) 玩家ID
        public long playerID { get; set; }

        /// <summary>
        /// Writes only non-zero IDs in tag order 8, 16, 24. Three zero IDs give an empty request.
        /// </summary>
        public void Encode(CodedOutputStream writer) {
            if (activityID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            if (unionID != 0L) {
                writer.WriteTag(16);
                writer.WriteInt64(unionID);
            }
            if (playerID != 0L) {
                writer.WriteTag(24);
                writer.WriteInt64(playerID);
            }
        }

        public void Decode(CodedInputStream reader) {
            activityID = 0L;
            unionID = 0L;
            playerID = 0L;
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    case 8: {
                        activityID = reader.ReadInt64();
                        break;
                    }
                    case 16: {
                        unionID = reader.ReadInt64();
                        break;
                    }
                    case 24: {
                        playerID = reader.ReadInt64();
                        break;
                    }
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        public void Reset() {
            activityID = 0L;
            unionID = 0L;
            playerID = 0L;
        }

    }

    /// <summary>
    /// Besides the result code, it carries an int level, a GvGDir and an int total. Each is left
    /// out when zero.
    /// </summary>
    public sealed class PullGvGFlagshipInfoAck : IResponse, IMessage {

        public int errCode { get; set; }

        //(optional) 活动ID
        public long activityID { get; set; }

        //(optional) 旗舰等级
        public int flagshipLevel { get; set; }

        //(optional) 旗舰方向
        public GvGDir flagshipDir { get; set; }

        //(optional) 玩家抽卡总次数
        public int totalLotteryCount { get; set; }

        public void Encode(CodedOutputStream writer) {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (activityID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            if (flagshipLevel != 0) {
                writer.WriteTag(16);
                writer.WriteInt32(flagshipLevel);
            }
            // flagshipDir sits at tag 24 (field 3, wire type 0), not at the tag 16 that dir uses
            // in the adjust messages.
            if (flagshipDir != 0) {
                writer.WriteTag(24);
                writer.WriteEnum((int)flagshipDir);
            }
            if (totalLotteryCount != 0) {
                writer.WriteTag(32);
                writer.WriteInt32(totalLotteryCount);
            }
        }

        /// <summary>
        /// Resets first, so an ack without tag 16 or 32 reports a level of 0 and a total of 0.
        /// </summary>
        public void Decode(CodedInputStream reader) {
            errCode = 0;
            activityID = 0L;
            flagshipLevel = 0;
            flagshipDir = default(GvGDir);
            totalLotteryCount = 0;
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    case 8032: {
                        errCode = reader.ReadInt32();
                        break;
                    }
                    case 8: {
                        activityID = reader.ReadInt64();
                        break;
                    }
                    case 16: {
                        flagshipLevel = reader.ReadInt32();
                        break;
                    }
                    case 24: {
                        // The same unchecked enum cast as elsewhere: an unknown number is stored
                        // as is.
                        flagshipDir = (GvGDir)reader.ReadEnum();
                        break;
                    }
                    case 32: {
                        totalLotteryCount = reader.ReadInt32();
                        break;
                    }
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        public void Reset() {
            errCode = 0;
            activityID = 0L;
            flagshipLevel = 0;
            flagshipDir = default(GvGDir);
            totalLotteryCount = 0;
        }

    }

    /// <summary>
    /// Paired with PullGvGActivityUnionSignInfoAck. It carries only the activity ID and player ID,
    /// at tags 8 and 16.
    /// </summary>
    [ResponseType("PullGvGActivityUnionSignInfoAck")]
    //ack type := PullGvGActivityUnionSignInfoAck
    public sealed class PullGvGActivityUnionSignInfoReq : IRequest, IMessage {

        //(optional) 活动ID
        public long activityID { get; set; }

        //(optional) 玩家ID
        public long playerID { get; set; }

        public void Encode(CodedOutputStream writer) {
            if (activityID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            if (playerID != 0L) {
                writer.WriteTag(16);
                writer.WriteInt64(playerID);
            }
        }

        public void Decode(CodedInputStream reader) {
            activityID = 0L;
            playerID = 0L;
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    case 8: {
                        activityID = reader.ReadInt64();
                        break;
                    }
                    case 16: {
                        playerID = reader.ReadInt64();
                        break;
                    }
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        public void Reset() {
            activityID = 0L;
            playerID = 0L;
        }

    }

    /// <summary>
    /// Signed-up IDs are held in a HashSet, so repeated IDs on the wire collapse into one entry.
    /// Encode writes them in the set's enumeration order, not in any order the sender chose.
    /// </summary>
    public sealed class PullGvGActivityUnionSignInfoAck : IResponse, IMessage {

        public int errCode { get; set; }

        //(optional) 活动ID
        public long activityID { get; set; }

        // 已报名的玩家ID
        public HashSet<long> signPlayerIDs { get; private set; } = new HashSet<long>();

        public void Encode(CodedOutputStream writer) {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (activityID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            {
                // Tag 18 is field 2 with wire type 2. The block is written even when the set is
                // empty.
                writer.WriteTag(18);
                writer.WriteMessageStart();
                foreach (var value in signPlayerIDs) {
                    writer.WriteInt64(value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader) {
            errCode = 0;
            activityID = 0L;
            signPlayerIDs.Clear();
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    case 8032: {
                        errCode = reader.ReadInt32();
                        break;
                    }
                    case 8: {
                        activityID = reader.ReadInt64();
                        break;
                    }
                    case 18: {
                        // HashSet.Add ignores a value that is already present. A block holding 11,
                        // 11, 12 leaves two IDs.
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                var value = reader.ReadInt64();
                                signPlayerIDs.Add(value);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        public void Reset() {
            errCode = 0;
            activityID = 0L;
            signPlayerIDs.Clear();
        }

    }

    /// <summary>
    /// Paired with InvitePlayerJoinGvGAck. The invited IDs go in a tag-18 block between activityID
    /// (tag 8) and the inviting playerID (tag 24).
    /// </summary>
    [ResponseType("InvitePlayerJoinGvGAck")]
    //ack type := InvitePlayerJoinGvGAck
    public sealed class InvitePlayerJoinGvGReq : IRequest, IMessage {

        //(optional) 活动ID
        public long activityID { get; set; }

        //(optional) 被邀请人玩家ID
        public HashSet<long> invitePlayerIDs { get; private set; } = new HashSet<long>();

        //(optional) 邀请人玩家ID
        public long playerID { get; set; }

        /// <summary>
        /// The invited-ID block is unconditional, so even a request with every field at its default
        /// encodes to a non-empty body.
        /// </summary>
        public void Encode(CodedOutputStream writer) {
            if (activityID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                foreach (var value in invitePlayerIDs) {
                    writer.WriteInt64(value);
                }
                writer.WriteMessageEnd();
            }
            if (playerID != 0L) {
                writer.WriteTag(24);
                writer.WriteInt64(playerID);
            }
        }

        public void Decode(CodedInputStream reader) {
            activityID = 0L;
            invitePlayerIDs.Clear();
            playerID = 0L;
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    case 8: {
                        activityID = reader.ReadInt64();
                        break;
                    }
                    case 18: {
                        // Duplicates in the block merge through the HashSet, so the set can end up
                        // smaller than the number of values sent.
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                var value = reader.ReadInt64();
                                invitePlayerIDs.Add(value);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    case 24: {
                        playerID = reader.ReadInt64();
                        break;
                    }
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        public void Reset() {
            activityID = 0L;
            invitePlayerIDs.Clear();
            playerID = 0L;
        }

    }

    /// <summary>
    /// Returns the invited IDs with the same tag-18 layout as the request, plus errCode at tag
    /// 8032.
    /// </summary>
    public sealed class InvitePlayerJoinGvGAck : IResponse, IMessage {

        public int errCode { get; set; }

        //(optional) 活动ID
        public long activityID { get; set; }

        //(optional) 被邀请人玩家ID
        public HashSet<long> invitePlayerIDs { get; private set; } = new HashSet<long>();

        /// <summary>
        /// Written in the order errCode, activityID, then the ID set, whose block always appears.
        /// </summary>
        public void Encode(CodedOutputStream writer) {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (activityID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                foreach (var value in invitePlayerIDs) {
                    writer.WriteInt64(value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader) {
            errCode = 0;
            activityID = 0L;
            invitePlayerIDs.Clear();
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    case 8032: {
                        errCode = reader.ReadInt32();
                        break;
                    }
                    case 8: {
                        activityID = reader.ReadInt64();
                        break;
                    }
                    case 18: {
                        // As in the request, repeated IDs merge. Several tag-18 blocks add into
                        // one set.
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                var value = reader.ReadInt64();
                                invitePlayerIDs.Add(value);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        public void Reset() {
            errCode = 0;
            activityID = 0L;
            invitePlayerIDs.Clear();
        }

    }

    /// <summary>
    /// Implements only IMessage, with no request or response interface. matchUnionIDs is a List, so
    /// the order the sender writes is the order Decode rebuilds.
    /// </summary>
    public sealed class UpdateGvGMatchUnionIdsNtf : IMessage {

        //(optional) 活动ID
        public long activityID { get; set; }

        // 战盟ID 按照已经AI填充过顺序进行下发
        public List<long> matchUnionIDs { get; private set; } = new List<long>();

        public void Encode(CodedOutputStream writer) {
            if (activityID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            {
                // Values are appended in list order, and Decode appends them back in the same
                // order, so order and duplicates survive a round trip.
                writer.WriteTag(18);
                writer.WriteMessageStart();
                foreach (var value in matchUnionIDs) {
                    writer.WriteInt64(value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader) {
            activityID = 0L;
            matchUnionIDs.Clear();
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    case 8: {
                        activityID = reader.ReadInt64();
                        break;
                    }
                    case 18: {
                        // If several tag-18 blocks arrive, their IDs are appended one after
                        // another into a single list.
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                var value = reader.ReadInt64();
                                matchUnionIDs.Add(value);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        public void Reset() {
            activityID = 0L;
            matchUnionIDs.Clear();
        }

    }

    /// <summary>
    /// Holds only an activity ID. When that ID is 0, Encode writes nothing, and decoding an empty
    /// body gives activityID 0 again.
    /// </summary>
    public sealed class NotifyClientUpdateGvGInfoNtf : IMessage {

        //(optional) 活动ID
        public long activityID { get; set; }

        public void Encode(CodedOutputStream writer) {
            if (activityID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
        }

        public void Decode(CodedInputStream reader) {
            activityID = 0L;
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    case 8: {
                        activityID = reader.ReadInt64();
                        break;
                    }
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        public void Reset() {
            activityID = 0L;
        }

    }

    /// <summary>
    /// Paired with PullGvGOperationLogsAck. It uses the same two-field layout as the sign-info
    /// request: activityID at tag 8 and playerID at tag 16.
    /// </summary>
    [ResponseType("PullGvGOperationLogsAck")]
    //ack type := PullGvGOperationLogsAck
    public sealed class PullGvGOperationLogsReq : IRequest, IMessage {

        //(optional) 活动ID
        public long activityID { get; set; }

        //(optional) 玩家ID
        public long playerID { get; set; }

        public void Encode(CodedOutputStream writer) {
            if (activityID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            if (playerID != 0L) {
                writer.WriteTag(16);
                writer.WriteInt64(playerID);
            }
        }

        public void Decode(CodedInputStream reader) {
            activityID = 0L;
            playerID = 0L;
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    case 8: {
                        activityID = reader.ReadInt64();
                        break;
                    }
                    case 16: {
                        playerID = reader.ReadInt64();
                        break;
                    }
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        public void Reset() {
            activityID = 0L;
            playerID = 0L;
        }

    }

    /// <summary>
    /// Returns operation logs as a list of nested GvGOperationLogInfo messages, each in its own
    /// tag-18 block rather than one shared block.
    /// </summary>
    public sealed class PullGvGOperationLogsAck : IResponse, IMessage {

        public int errCode { get; set; }

        //(optional) 活动ID
        public long activityID { get; set; }

        public List<GvGOperationLogInfo> operationLogs { get; private set; } = new List<GvGOperationLogInfo>();

        public void Encode(CodedOutputStream writer) {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (activityID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            // Writes one block per element. A null element still writes tag 18 with an empty body,
            // so it decodes as a new GvGOperationLogInfo rather than null, and the list keeps its
            // length.
            foreach (var value in operationLogs) {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (value != null) {
                    value.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader) {
            errCode = 0;
            activityID = 0L;
            operationLogs.Clear();
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    case 8032: {
                        errCode = reader.ReadInt32();
                        break;
                    }
                    case 8: {
                        activityID = reader.ReadInt64();
                        break;
                    }
                    // A fresh log object is added for every tag-18 block, even when
                    // ReadMessageStart returns false and nothing is decoded into it. The number of
                    // logs therefore equals the number of blocks seen.
                    case 18: {
                        GvGOperationLogInfo value = null;
                        value = new GvGOperationLogInfo();
                        if (reader.ReadMessageStart()) {
                            value.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        operationLogs.Add(value);
                        break;
                    }
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        public void Reset() {
            errCode = 0;
            activityID = 0L;
            operationLogs.Clear();
        }

    }

    //不需要ack
    public sealed class SendGvGPlayerBattleRewardNtf : IMessage {

        //(optional) 路线配置ID
        public int gvgBaseCfgID { get; set; }

        //(optional) 轮次
        public int round { get; set; }

        //发奖玩家及对应的默认数量
        public Dictionary<long, int> defaultCount { get; private set; } = new Dictionary<long, int>();

        /// <summary>
        /// Each map pair becomes a tag-26 block (field 3, wire type 2), with the long key at tag 8
        /// and the int count at tag 16 inside. The config ID and round come first, and each is
        /// omitted when zero.
        /// </summary>
        public void Encode(CodedOutputStream writer) {
            if (gvgBaseCfgID != 0) {
                writer.WriteTag(8);
                writer.WriteInt32(gvgBaseCfgID);
            }
            if (round != 0) {
                writer.WriteTag(16);
                writer.WriteInt32(round);
            }
            foreach (var kv in defaultCount) {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                // A key of 0L or a count of 0 is left out of the entry, and Decode's starting
                // values restore both. For example, key 42 with count 0 writes only the tag-8
                // field and still decodes as 42 mapped to 0.
                if (kv.Key != 0L) {
                    writer.WriteTag(8);
                    writer.WriteInt64(kv.Key);
                }
                if (kv.Value != 0) {
                    writer.WriteTag(16);
                    writer.WriteInt32(kv.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader) {
            gvgBaseCfgID = 0;
            round = 0;
            defaultCount.Clear();
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    case 8: {
                        gvgBaseCfgID = reader.ReadInt32();
                        break;
                    }
                    case 16: {
                        round = reader.ReadInt32();
                        break;
                    }
                    case 26: {
                        if (reader.ReadMessageStart()) {
                            // Each entry starts from 0L and 0, so a half the sender omitted falls
                            // back to zero.
                            long key = 0L;
                            int value = 0;
                            while (true) {
                                uint tag_key = reader.ReadTag();
                                switch (tag_key) {
                                    case 0:
                                        goto exit_msg;
                                    case 8: {
                                        key = reader.ReadInt64();
                                        break;
                                    }
                                    case 16: {
                                        value = reader.ReadInt32();
                                        break;
                                    }
                                    default: {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }

                        // Add throws when the key is already in the map. Two entries for the same
                        // key in one message stop decoding with an exception instead of keeping
                        // the later count.
                        exit_msg:
                            defaultCount.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        public void Reset() {
            gvgBaseCfgID = 0;
            round = 0;
            defaultCount.Clear();
        }

    }

    //不需要ack
    public sealed class SendGvGRoadWinNtf : IMessage {

        /// <summary>
        /// A List, so player IDs keep the sender's order and any duplicates. They are written as
        /// field 1 with wire type 2 (tag 10).
        /// </summary>
        public List<long> playerIDs { get; private set; } = new List<long>();

        public GvGDir dir { get; set; }

        //(optional) 轮次
        public int round { get; set; }

        //(optional) 获胜道具ID
        public int rewardId { get; set; }

        /// <summary>
        /// The player block comes first and appears even when there are no players. dir, round and
        /// rewardId follow only when non-zero, at tags 16, 24 and 32.
        /// </summary>
        public void Encode(CodedOutputStream writer) {
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                foreach (var value in playerIDs) {
                    writer.WriteInt64(value);
                }
                writer.WriteMessageEnd();
            }
            if (dir !=  0) {
                writer.WriteTag(16);
                writer.WriteEnum((int)dir);
            }
            if (round != 0) {
                writer.WriteTag(24);
                writer.WriteInt32(round);
            }
            if (rewardId != 0) {
                writer.WriteTag(32);
                writer.WriteInt32(rewardId);
            }
        }

        public void Decode(CodedInputStream reader) {
            playerIDs.Clear();
            dir = default(GvGDir);
            round = 0;
            rewardId = 0;
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    case 10: {
                        // Reads int64 values up to the block's limit and appends them. Order and
                        // duplicates from the sender are kept, and further tag-10 blocks extend
                        // the same list.
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                var value = reader.ReadInt64();
                                playerIDs.Add(value);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    case 16: {
                        // The same unchecked enum cast as in the other messages.
                        dir = (GvGDir)reader.ReadEnum();
                        break;
                    }
                    case 24: {
                        round = reader.ReadInt32();
                        break;
                    }
                    case 32: {
                        rewardId = reader.ReadInt32();
                        break;
                    }
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        public void Reset() {
            playerIDs.Clear();
            dir = default(GvGDir);
            round = 0;
            rewardId = 0;
        }

    }

    /// <summary>
    /// Carries an activity ID and an int rank. A rank of 0 is not written and reads back as 0, so 0
    /// cannot be told apart from a rank that was never sent.
    /// </summary>
    public sealed class UpdateGvGRankNtf : IMessage {

        public long activityID { get; set; }

        public int rank { get; set; }

        public void Encode(CodedOutputStream writer) {
            if (activityID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            if (rank != 0) {
                writer.WriteTag(16);
                writer.WriteInt32(rank);
            }
        }

        /// <summary>
        /// Resets both fields, then keeps the last value seen for each tag. Unknown tags are
        /// skipped.
        /// </summary>
        public void Decode(CodedInputStream reader) {
            activityID = 0L;
            rank = 0;
            while (true) {
                uint tag = reader.ReadTag();
                switch (tag) {
                    case 0:
                        goto exit;
                    case 8: {
                        activityID = reader.ReadInt64();
                        break;
                    }
                    case 16: {
                        rank = reader.ReadInt32();
                        break;
                    }
                    default: {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

        exit:
            return;
        }

        /// <summary>
        /// Same defaults as Decode's opening lines, so a reset instance encodes to nothing.
        /// </summary>
        public void Reset() {
            activityID = 0L;
            rank = 0;
        }

    }

}
