/*
 * Holds a union's GvG activity state, serialised with the same tag scheme as the other messages.
 * This covers troops keyed by a long ID, matched union IDs, invite times, operation logs, and
 * current and previous flagship settings. Two update methods derive data from troopInfos.
 * UpdateSignPlayerIDs rebuilds the distinct player set and signNum. UpdateSimpleTroopInfos
 * rebuilds per-direction troop counts and combat power, plus totalCombatPower. Those derived
 * members are still written by Encode and read back by Decode as stored values. Neither method
 * runs by itself, so after troopInfos changes the derived data stays stale until one of them is
 * called.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    
    public sealed class UnionGvGActivityData : IMessage {
        /// <summary>
        /// Rebuilds signPlayerIDs from scratch. Clearing first makes players whose troops were
        /// removed drop out; null troop entries are skipped.
        /// </summary>
        public void UpdateSignPlayerIDs()
        {
            signPlayerIDs.Clear();
            foreach (var kv in troopInfos)
            {
                var troopInfo = kv.Value;
                if(troopInfo == null)
                    continue;
                // The HashSet ignores repeats, so two troops with the same playerID count once.
                // Troops held by players 7, 7 and 9 give signNum 2.
                signPlayerIDs.Add(troopInfo.playerID);
            }
            // signNum is not BsonIgnore while signPlayerIDs is, so BSON storage keeps only this
            // count and not the IDs.
            signNum = signPlayerIDs.Count;
        }
        
        /// <summary>
        /// Groups non-null troops by dir into fresh GvGDirSimpleTroopInfos entries keyed by
        /// (int)dir and sums their combat power. Clearing first, and zeroing totalCombatPower,
        /// means every call starts from 0 instead of adding onto earlier totals.
        /// </summary>
        public void UpdateSimpleTroopInfos()
        {
            simpleTroopInfos.Clear();
            totalCombatPower = 0;
            foreach (var kv in troopInfos)
            {
                var troopInfo = kv.Value;
                if (troopInfo == null) continue;
                var dir = troopInfo.dir;
                
                // The first troop seen in a direction creates that direction's entry; later troops
                // in the same direction reuse it.
                if (!simpleTroopInfos.TryGetValue((int)dir, out var simpleTroopInfo))
                {
                    simpleTroopInfo = new GvGDirSimpleTroopInfos
                    {
                        dir = dir,
                    };
                    simpleTroopInfos[(int)dir] = simpleTroopInfo;
                }
                
                // Counts troops, not distinct players, so one player holding two troops in a
                // direction adds 2.
                simpleTroopInfo.playerNum++;
                var combatPower = troopInfo.combatPower;
                // A troop's unionShipCombatPower is added only for troops in flagshipDir, and only
                // while flagshipLevel is above 0. Example: flagshipLevel 1, flagshipDir Left, two
                // Left troops of 100 and 200 each with ship power 50, and a Right troop of 300,
                // give Left 400, Right 300 and totalCombatPower 700.
                if (flagshipLevel > 0 && flagshipDir == dir)
                {
                    combatPower += troopInfo.unionShipCombatPower;
                }
                simpleTroopInfo.totalCombatPower += combatPower;
                totalCombatPower += combatPower;
            }
        }

        public EntityMailBox mailbox { get; set; }
        
        /// <summary>
        /// Keyed by a long read from each entry's field 1. A value is null after Decode when its
        /// entry has no field 2; both update methods skip such entries.
        /// </summary>
        public Dictionary<long, GvGTroopInfo> troopInfos { get; private set; } = new Dictionary<long, GvGTroopInfo>();
        
        /// <summary>
        /// Encoded as one packed field 3 that is written even when the list is empty.
        /// </summary>
        public List<long> matchUnionIDs { get; private set; } = new List<long>();
        
        public long hostileUnionID { get; set; }
        
        /// <summary>
        /// Unlike simpleTroopInfos, this int-keyed map is kept in BSON. It is encoded as field-5
        /// entries and is not touched by either update method.
        /// </summary>
        public Dictionary<int, GvGDirSimpleTroopInfos> lastHostileStageTroopInfo { get; private set; } = new Dictionary<int, GvGDirSimpleTroopInfos>();
        
        /// <summary>
        /// Filled by UpdateSimpleTroopInfos and keyed by (int)GvGDir. It is left out of BSON but
        /// still written by Encode as field 6.
        /// </summary>
        [BsonIgnore]
        public Dictionary<int, GvGDirSimpleTroopInfos> simpleTroopInfos { get; private set; } = new Dictionary<int, GvGDirSimpleTroopInfos>();
        
        public int rank { get; set; }
        
        /// <summary>
        /// Sum of the combat power UpdateSimpleTroopInfos adds across all directions. It is left
        /// out of BSON but encoded as field 9.
        /// </summary>
        [BsonIgnore]
        public long totalCombatPower { get; set; }
        
        /// <summary>
        /// A long-to-long map encoded as field-10 entries; a zero key or value is omitted and
        /// decodes back as 0.
        /// </summary>
        public Dictionary<long, long> lastInviteTimes { get; private set; } = new Dictionary<long, long>();
        
        public bool matchSuccess { get; set; }
        
        public bool hasSign { get; set; }
        
        public List<GvGOperationLogInfo> operationLogs { get; private set; } = new List<GvGOperationLogInfo>();
        
        public GvGStates status { get; set; }=GvGStates.None;
        
        public int round { get; set; }
        
        public EntityMailBox cloneMailbox { get; set; }
        
        public int originGvGStarCount { get; set; }
        
        public int flagshipLevel { get; set; }
        
        /// <summary>
        /// Left is both the default and the value Encode treats as unset, so a flagship on Left is
        /// never written and decodes back as Left.
        /// </summary>
        public GvGDir flagshipDir { get; set; }=GvGDir.Left;
        
        public int totalLotteryCount { get; set; }
        
        public int lastHostileStageFlagshipLevel { get; set; }
        
        public GvGDir lastHostileStageFlagshipDir { get; set; }=GvGDir.Left;
        
        /// <summary>
        /// Set to signPlayerIDs.Count by UpdateSignPlayerIDs, but Decode reads it as a plain stored
        /// number.
        /// </summary>
        public int signNum { get; set; }
        
        /// <summary>
        /// Filled by UpdateSignPlayerIDs. BsonIgnore keeps it out of BSON, but Encode always writes
        /// it as packed field 24.
        /// </summary>
        [BsonIgnore]
        public HashSet<long> signPlayerIDs { get; private set; } = new HashSet<long>();
        
        public void Encode(CodedOutputStream writer) {
            // Uses the same map-entry layout as the other maps: tag 10 is field 1, and each pair
            // is nested with key tag 8 and value tag 18. A null value leaves out the value field.
            foreach (var kv in this.troopInfos) {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (kv.Key != 0L) {
                    writer.WriteTag(8);
                    writer.WriteInt64(kv.Key);
                }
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
            
            if (this.mailbox != null) {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (this.mailbox != null) {
                    this.mailbox.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            
            // Unlike most fields, the packed ID list (field 3, tag 26) is written unconditionally,
            // so an empty list still produces an empty length-delimited field.
            writer.WriteTag(26);
            writer.WriteMessageStart();
            foreach (var item in this.matchUnionIDs) {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
            
            if (this.hostileUnionID != 0L) {
                writer.WriteTag(32);
                writer.WriteInt64(this.hostileUnionID);
            }
            
            foreach (var kv in this.lastHostileStageTroopInfo) {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (kv.Key != 0) {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }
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
            
            // Encodes whatever simpleTroopInfos currently holds: the last UpdateSimpleTroopInfos
            // result, or the last decoded values.
            foreach (var kv in this.simpleTroopInfos) {
                writer.WriteTag(50);
                writer.WriteMessageStart();
                if (kv.Key != 0) {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }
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
            
            if (this.rank != 0) {
                writer.WriteTag(56);
                writer.WriteInt32(this.rank);
            }
            
            // totalCombatPower is written as stored, so it matches simpleTroopInfos only if both
            // came from the same update or decode.
            if (this.totalCombatPower != 0L) {
                writer.WriteTag(72);
                writer.WriteInt64(this.totalCombatPower);
            }
            
            foreach (var kv in this.lastInviteTimes) {
                writer.WriteTag(82);
                writer.WriteMessageStart();
                if (kv.Key != 0L) {
                    writer.WriteTag(8);
                    writer.WriteInt64(kv.Key);
                }
                if (kv.Value != 0L) {
                    writer.WriteTag(16);
                    writer.WriteInt64(kv.Value);
                }
                writer.WriteMessageEnd();
            }
            
            if (this.matchSuccess) {
                writer.WriteTag(88);
                writer.WriteBool(this.matchSuccess);
            }
            
            if (this.hasSign) {
                writer.WriteTag(96);
                writer.WriteBool(this.hasSign);
            }
            
            // A null log is written as an empty nested message, which Decode turns back into a
            // non-null, empty GvGOperationLogInfo.
            foreach (var item in this.operationLogs) {
                writer.WriteTag(106);
                writer.WriteMessageStart();
                if (item != null) {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            
            if (this.status != GvGStates.None) {
                writer.WriteTag(112);
                writer.WriteEnum((int)this.status);
            }
            
            if (this.round != 0) {
                writer.WriteTag(120);
                writer.WriteInt32(this.round);
            }
            
            if (this.cloneMailbox != null) {
                // Tag 130 is (16 << 3) | 2. It is the first tag here above 127, so its varint
                // takes two bytes.
                writer.WriteTag(130);
                writer.WriteMessageStart();
                if (this.cloneMailbox != null) {
                    this.cloneMailbox.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            
            if (this.originGvGStarCount != 0) {
                writer.WriteTag(136);
                writer.WriteInt32(this.originGvGStarCount);
            }
            
            if (this.flagshipLevel != 0) {
                writer.WriteTag(144);
                writer.WriteInt32(this.flagshipLevel);
            }
            
            // Omitted when the value is Left, matching the default Decode resets to.
            if (this.flagshipDir != GvGDir.Left) {
                writer.WriteTag(152);
                writer.WriteEnum((int)this.flagshipDir);
            }
            
            if (this.totalLotteryCount != 0) {
                writer.WriteTag(160);
                writer.WriteInt32(this.totalLotteryCount);
            }
            
            if (this.lastHostileStageFlagshipLevel != 0) {
                writer.WriteTag(168);
                writer.WriteInt32(this.lastHostileStageFlagshipLevel);
            }
            
            if (this.lastHostileStageFlagshipDir != GvGDir.Left) {
                writer.WriteTag(176);
                writer.WriteEnum((int)this.lastHostileStageFlagshipDir);
            }

            if (this.signNum != 0)
            {
                writer.WriteTag(184);
                writer.WriteInt32(this.signNum);
            }

            // Written unconditionally, like matchUnionIDs; the HashSet's iteration order decides
            // the order of IDs in the stream.
            writer.WriteTag(194);
            writer.WriteMessageStart();
            foreach (var item in this.signPlayerIDs) {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
        }
        
        public void Decode(CodedInputStream reader) {
            // Every field is reset first, including the derived simpleTroopInfos, totalCombatPower
            // and signPlayerIDs, so absent tags leave defaults. The update methods are not called,
            // so derived values come only from the stream.
            this.troopInfos.Clear();
            this.mailbox = null;
            this.matchUnionIDs.Clear();
            this.hostileUnionID = 0L;
            this.lastHostileStageTroopInfo.Clear();
            this.simpleTroopInfos.Clear();
            this.rank = 0;
            this.totalCombatPower = 0L;
            this.lastInviteTimes.Clear();
            this.matchSuccess = false;
            this.hasSign = false;
            this.operationLogs.Clear();
            this.status = GvGStates.None;
            this.round = 0;
            this.cloneMailbox = null;
            this.originGvGStarCount = 0;
            this.flagshipLevel = 0;
            this.flagshipDir = GvGDir.Left;
            this.totalLotteryCount = 0;
            this.lastHostileStageFlagshipLevel = 0;
            this.lastHostileStageFlagshipDir = GvGDir.Left;
            this.signNum = 0;
            this.signPlayerIDs.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0) {
                switch (tag) {
                case 10: {
                    // A false ReadMessageStart ends the case without adding an entry. An entry
                    // lacking field 1 is added under key 0.
                    if (!reader.ReadMessageStart()) {
                        break;
                    }
                    // Decode message map_entry.
                    long key = 0L;
                    GvGTroopInfo value = null;
                    uint subTag;
                    while ((subTag = reader.ReadTag()) != 0) {
                        switch (subTag) {
                        case 8: {
                            key = reader.ReadInt64();
                            break;
                        }
                        case 18: {
                            value = new GvGTroopInfo();
                            if (reader.ReadMessageStart()) {
                                value.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                        default: {
                            reader.SkipLastField();
                            break;
                        }
                        }
                    }
                    // Add throws when the stream repeats a troop key.
                    this.troopInfos.Add(key, value);
                    reader.ReadMessageEnd(false);
                    break;
                }
                case 18: {
                    this.mailbox = new EntityMailBox();
                    if (reader.ReadMessageStart()) {
                        this.mailbox.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                }
                case 26: {
                    // Reads packed int64 values until ReachedLimit marks the end of this
                    // length-delimited block, then closes the block with ReadMessageEnd.
                    if (!reader.ReadMessageStart()) {
                        break;
                    }
                    while (!reader.ReachedLimit) {
                        var item = reader.ReadInt64();
                        this.matchUnionIDs.Add(item);
                    }
                    reader.ReadMessageEnd(false);
                    break;
                }
                case 32: {
                    this.hostileUnionID = reader.ReadInt64();
                    break;
                }
                case 42: {
                    if (!reader.ReadMessageStart()) {
                        break;
                    }
                    // Decode message map_entry.
                    var key = 0;
                    GvGDirSimpleTroopInfos value = null;
                    uint subTag;
                    while ((subTag = reader.ReadTag()) != 0) {
                        switch (subTag) {
                        case 8: {
                            key = reader.ReadInt32();
                            break;
                        }
                        case 18: {
                            value = new GvGDirSimpleTroopInfos();
                            if (reader.ReadMessageStart()) {
                                value.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                        default: {
                            reader.SkipLastField();
                            break;
                        }
                        }
                    }
                    this.lastHostileStageTroopInfo.Add(key, value);
                    reader.ReadMessageEnd(false);
                    break;
                }
                case 50: {
                    if (!reader.ReadMessageStart()) {
                        break;
                    }
                    // Decode message map_entry.
                    var key = 0;
                    GvGDirSimpleTroopInfos value = null;
                    uint subTag;
                    while ((subTag = reader.ReadTag()) != 0) {
                        switch (subTag) {
                        case 8: {
                            key = reader.ReadInt32();
                            break;
                        }
                        case 18: {
                            value = new GvGDirSimpleTroopInfos();
                            if (reader.ReadMessageStart()) {
                                value.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                        default: {
                            reader.SkipLastField();
                            break;
                        }
                        }
                    }
                    // Decoded entries fill simpleTroopInfos directly and are not checked against
                    // troopInfos.
                    this.simpleTroopInfos.Add(key, value);
                    reader.ReadMessageEnd(false);
                    break;
                }
                case 56: {
                    this.rank = reader.ReadInt32();
                    break;
                }
                case 72: {
                    this.totalCombatPower = reader.ReadInt64();
                    break;
                }
                case 82: {
                    if (!reader.ReadMessageStart()) {
                        break;
                    }
                    // Decode message map_entry.
                    var key = 0L;
                    var value = 0L;
                    uint subTag;
                    while ((subTag = reader.ReadTag()) != 0) {
                        switch (subTag) {
                        case 8: {
                            key = reader.ReadInt64();
                            break;
                        }
                        case 16: {
                            value = reader.ReadInt64();
                            break;
                        }
                        default: {
                            reader.SkipLastField();
                            break;
                        }
                        }
                    }
                    this.lastInviteTimes.Add(key, value);
                    reader.ReadMessageEnd(false);
                    break;
                }
                case 88: {
                    this.matchSuccess = reader.ReadBool();
                    break;
                }
                case 96: {
                    this.hasSign = reader.ReadBool();
                    break;
                }
                case 106: {
                    // A new log is appended even when ReadMessageStart returns false, which leaves
                    // an empty entry in the list.
                    GvGOperationLogInfo subValue = null;
                    subValue = new GvGOperationLogInfo();
                    if (reader.ReadMessageStart()) {
                        subValue.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    this.operationLogs.Add(subValue);
                    break;
                }
                case 112: {
                    // The value is cast without a check, so an unknown number is kept as a raw
                    // GvGStates value.
                    this.status = (GvGStates)reader.ReadEnum();
                    break;
                }
                case 120: {
                    this.round = reader.ReadInt32();
                    break;
                }
                case 130: {
                    this.cloneMailbox = new EntityMailBox();
                    if (reader.ReadMessageStart()) {
                        this.cloneMailbox.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                }
                case 136: {
                    this.originGvGStarCount = reader.ReadInt32();
                    break;
                }
                case 144: {
                    this.flagshipLevel = reader.ReadInt32();
                    break;
                }
                case 152: {
                    this.flagshipDir = (GvGDir)reader.ReadEnum();
                    break;
                }
                case 160: {
                    this.totalLotteryCount = reader.ReadInt32();
                    break;
                }
                case 168: {
                    this.lastHostileStageFlagshipLevel = reader.ReadInt32();
                    break;
                }
                case 176: {
                    this.lastHostileStageFlagshipDir = (GvGDir)reader.ReadEnum();
                    break;
                }
                case 184: {
                    // signNum is taken as stored and not recomputed from signPlayerIDs, so the two
                    // agree only if they agreed when encoded.
                    this.signNum = reader.ReadInt32();
                    break;
                }
                case 194: {
                    if (!reader.ReadMessageStart()) {
                        break;
                    }
                    // Adding to the HashSet drops any ID repeated in the stream.
                    while (!reader.ReachedLimit) {
                        var item = reader.ReadInt64();
                        this.signPlayerIDs.Add(item);
                    }
                    reader.ReadMessageEnd(false);
                    break;
                }
                default: {
                    reader.SkipLastField();
                    break;
                }
                }
            }
        }
        
        /// <summary>
        /// Clears every field to the same defaults Decode starts from, keeping the existing
        /// collection instances.
        /// </summary>
        public void Reset() {
            this.troopInfos.Clear();
            this.mailbox = null;
            this.matchUnionIDs.Clear();
            this.hostileUnionID = 0L;
            this.lastHostileStageTroopInfo.Clear();
            this.simpleTroopInfos.Clear();
            this.rank = 0;
            this.totalCombatPower = 0L;
            this.lastInviteTimes.Clear();
            this.matchSuccess = false;
            this.hasSign = false;
            this.operationLogs.Clear();
            this.status = GvGStates.None;
            this.round = 0;
            this.cloneMailbox = null;
            this.originGvGStarCount = 0;
            this.flagshipLevel = 0;
            this.flagshipDir = GvGDir.Left;
            this.totalLotteryCount = 0;
            this.lastHostileStageFlagshipLevel = 0;
            this.lastHostileStageFlagshipDir = GvGDir.Left;
            this.signNum = 0;
            this.signPlayerIDs.Clear();
        }
    }
}
