/*
 * Defines the protobuf wire messages for battle pass rewards, hero skill trial monster lookups and
 * hero up route challenges, each encoding itself to a CodedOutputStream and decoding itself from a
 * CodedInputStream. Request classes carry a ResponseType attribute naming the acknowledgment class
 * declared after them, while the Ntf classes implement only IMessage and carry no such attribute.
 * Each Encode writes a scalar or nested field only when it differs from its default, but the
 * packed int and long lists always emit their tag and block. Each Decode first clears every field,
 * then reads tags until ReadTag yields 0 and skips any tag it does not know, so a reused instance
 * holds only what the latest stream carried. Reset restores the same defaults that Decode starts
 * from.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    // --- KVK Battle Pass messages ---

    public sealed class UpdateKvkBattlePassReceivedIdsNtf : IMessage
    {
        /// <summary>
        /// Field 1 of this notification; together with fields 2 to 5 it forms the layout that
        /// ReceiveActivityAllKvkBattlePassRewardAck repeats.
        /// </summary>
        public long activityId { get; set; }
        public List<int> receivedIds { get; private set; } = new List<int>();
        public List<int> receivedPackIds { get; private set; } = new List<int>();
        public int receivedExtraLevel { get; set; }
        public int receivedExtraPackLevel { get; set; }

        /// <summary>
        /// Tags follow the protobuf rule tag = field number &lt;&lt; 3 | wire type, so 8 is field 1
        /// as a varint, 18 and 26 are fields 2 and 3 as length-delimited blocks, and 32 and 40 are
        /// fields 4 and 5 as varints.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            // A zero activityId is left out of the stream, and it still decodes as 0 because
            // Decode resets the field before reading.
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
            // Every received id goes into one length-delimited block as consecutive varints, the
            // packed form. For ids [3, 7] the block holds the two varints 3 and 7. For an empty
            // list the tag and an empty block are still written, and decoding that block adds
            // nothing.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            foreach (var val in receivedIds) writer.WriteInt32(val);
            writer.WriteMessageEnd();
            // Field 3 uses the same packed layout as field 2, but for pack ids.
            writer.WriteTag(26);
            writer.WriteMessageStart();
            foreach (var val in receivedPackIds) writer.WriteInt32(val);
            writer.WriteMessageEnd();
            // Both extra levels are plain varints and are omitted when zero, so a decoded 0 cannot
            // be told apart from an absent field.
            if (receivedExtraLevel != 0) { writer.WriteTag(32); writer.WriteInt32(receivedExtraLevel); }
            if (receivedExtraPackLevel != 0) { writer.WriteTag(40); writer.WriteInt32(receivedExtraPackLevel); }
        }

        public void Decode(CodedInputStream reader)
        {
            // Clearing first is required because zero values are never sent. Without it, a reused
            // instance would keep a value from an earlier message whenever the new stream omitted
            // that field.
            activityId = 0; receivedIds.Clear(); receivedPackIds.Clear();
            receivedExtraLevel = 0; receivedExtraPackLevel = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: activityId = reader.ReadInt64(); break;
                    case 18:
                        // Values are read only when ReadMessageStart returns true. The loop then
                        // takes varints until ReachedLimit reports the end of the block, and
                        // ReadMessageEnd closes it. A second tag 18 block in the same stream
                        // appends to the ids already read rather than replacing them.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int val = reader.ReadInt32();
                                receivedIds.Add(val);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        // The pack ids are read the same way as field 2 and appended to
                        // receivedPackIds.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int val = reader.ReadInt32();
                                receivedPackIds.Add(val);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 32: receivedExtraLevel = reader.ReadInt32(); break;
                    case 40: receivedExtraPackLevel = reader.ReadInt32(); break;
                    // Any tag not handled here is consumed with SkipLastField, so extra fields in
                    // the stream do not stop the decode.
                    default: reader.SkipLastField(); break;
                }
            }
        }

        /// <summary>
        /// The lists are cleared in place rather than replaced, because their setters are private
        /// and callers may hold references to them.
        /// </summary>
        public void Reset() { activityId = 0; receivedIds.Clear(); receivedPackIds.Clear(); receivedExtraLevel = 0; receivedExtraPackLevel = 0; }
    }

    /// <summary>
    /// The ResponseType string is the exact name of the Ack class that follows, so renaming that
    /// class means updating this string too.
    /// </summary>
    [ResponseType("ReceiveActivityKvkBattlePassRewardAck")]
    public sealed class ReceiveActivityKvkBattlePassRewardReq : IRequest
    {
        public long activityId { get; set; }
        public int subId { get; set; }
        public bool isPack { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
            // subId is field 2 as a varint and is left out when it is 0.
            if (subId != 0) { writer.WriteTag(16); writer.WriteInt32(subId); }
            // isPack is field 3 (tag 24) and is written only when true. false is the value Decode
            // restores when the field is absent.
            if (isPack) { writer.WriteTag(24); writer.WriteBool(isPack); }
        }

        public void Decode(CodedInputStream reader)
        {
            activityId = 0; subId = 0; isPack = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // If a tag appears twice, the later value overwrites the earlier one, so the
                    // last occurrence of each scalar field wins.
                    case 8: activityId = reader.ReadInt64(); break;
                    case 16: subId = reader.ReadInt32(); break;
                    case 24: isPack = reader.ReadBool(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset() { activityId = 0; subId = 0; isPack = false; }
    }

    public sealed class ReceiveActivityKvkBattlePassRewardAck : IResponse
    {
        /// <summary>
        /// errCode uses field 1004 rather than a low number, which keeps it clear of the payload
        /// fields 1 to 5 that this Ack shares with its request.
        /// </summary>
        public int errCode { get; set; }
        public long activityId { get; set; }
        public int subId { get; set; }
        public bool isPack { get; set; }
        /// <summary>
        /// The extra levels reuse fields 4 and 5, the same numbers as in
        /// UpdateKvkBattlePassReceivedIdsNtf, while fields 2 and 3 here carry subId and isPack
        /// instead of id lists.
        /// </summary>
        public int receivedExtraLevel { get; set; }
        public int receivedExtraPackLevel { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // Tag 8032 is field 1004 with wire type 0 (1004 << 3 = 8032). It is written before
            // field 1, but Decode accepts fields in any order. A zero errCode is omitted, so after
            // decoding, 0 also stands for an absent field.
            if (errCode != 0) { writer.WriteTag(8032); writer.WriteInt32(errCode); }
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
            if (subId != 0) { writer.WriteTag(16); writer.WriteInt32(subId); }
            if (isPack) { writer.WriteTag(24); writer.WriteBool(isPack); }
            if (receivedExtraLevel != 0) { writer.WriteTag(32); writer.WriteInt32(receivedExtraLevel); }
            if (receivedExtraPackLevel != 0) { writer.WriteTag(40); writer.WriteInt32(receivedExtraPackLevel); }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0; activityId = 0; subId = 0; isPack = false;
            receivedExtraLevel = 0; receivedExtraPackLevel = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // The case value must stay 8032 to match Encode; any other number would send
                    // errCode into SkipLastField and leave it 0.
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: activityId = reader.ReadInt64(); break;
                    case 16: subId = reader.ReadInt32(); break;
                    case 24: isPack = reader.ReadBool(); break;
                    case 32: receivedExtraLevel = reader.ReadInt32(); break;
                    case 40: receivedExtraPackLevel = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset() { errCode = 0; activityId = 0; subId = 0; isPack = false; receivedExtraLevel = 0; receivedExtraPackLevel = 0; }
    }

    [ResponseType("ReceiveActivityAllKvkBattlePassRewardAck")]
    public sealed class ReceiveActivityAllKvkBattlePassRewardReq : IRequest
    {
        /// <summary>
        /// The request carries only the activity id, as field 1. When the id is 0, an empty message
        /// is produced.
        /// </summary>
        public long activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
        }

        public void Decode(CodedInputStream reader)
        {
            activityId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: activityId = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset() { activityId = 0; }
    }

    public sealed class ReceiveActivityAllKvkBattlePassRewardAck : IResponse
    {
        public int errCode { get; set; }
        public long activityId { get; set; }
        public List<int> receivedIds { get; private set; } = new List<int>();
        public List<int> receivedPackIds { get; private set; } = new List<int>();
        public int receivedExtraLevel { get; set; }
        public int receivedExtraPackLevel { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // Fields 2 to 5 follow the same layout as UpdateKvkBattlePassReceivedIdsNtf, including
            // the packed id lists written even when empty, with errCode added as field 1004.
            if (errCode != 0) { writer.WriteTag(8032); writer.WriteInt32(errCode); }
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
            writer.WriteTag(18);
            writer.WriteMessageStart();
            foreach (var val in receivedIds) writer.WriteInt32(val);
            writer.WriteMessageEnd();
            writer.WriteTag(26);
            writer.WriteMessageStart();
            foreach (var val in receivedPackIds) writer.WriteInt32(val);
            writer.WriteMessageEnd();
            if (receivedExtraLevel != 0) { writer.WriteTag(32); writer.WriteInt32(receivedExtraLevel); }
            if (receivedExtraPackLevel != 0) { writer.WriteTag(40); writer.WriteInt32(receivedExtraPackLevel); }
        }

        public void Decode(CodedInputStream reader)
        {
            // Every field is reset, including both lists, so decoding into a reused Ack yields
            // only the ids in the new stream.
            errCode = 0; activityId = 0; receivedIds.Clear(); receivedPackIds.Clear();
            receivedExtraLevel = 0; receivedExtraPackLevel = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: activityId = reader.ReadInt64(); break;
                    case 18:
                        // Each block is read only if ReadMessageStart returns true, and its
                        // varints are appended until ReachedLimit. Repeated tag 18 blocks
                        // accumulate in one list.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int val = reader.ReadInt32();
                                receivedIds.Add(val);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        // The pack ids are read exactly like field 2, into receivedPackIds.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int val = reader.ReadInt32();
                                receivedPackIds.Add(val);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 32: receivedExtraLevel = reader.ReadInt32(); break;
                    case 40: receivedExtraPackLevel = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset() { errCode = 0; activityId = 0; receivedIds.Clear(); receivedPackIds.Clear(); receivedExtraLevel = 0; receivedExtraPackLevel = 0; }
    }

    [ResponseType("ReceiveActivityAllKvkBattlePassTaskRewardAck")]
    public sealed class ReceiveActivityAllKvkBattlePassTaskRewardReq : IRequest
    {
        /// <summary>
        /// The single field is the activity id. A request for activity 0 encodes to zero bytes.
        /// </summary>
        public long activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
        }

        public void Decode(CodedInputStream reader)
        {
            activityId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: activityId = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset() { activityId = 0; }
    }

    public sealed class ReceiveActivityAllKvkBattlePassTaskRewardAck : IResponse
    {
        /// <summary>
        /// This Ack carries only an error code and the echoed activity id, no list of claimed
        /// tasks.
        /// </summary>
        public int errCode { get; set; }
        public long activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0) { writer.WriteTag(8032); writer.WriteInt32(errCode); }
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0; activityId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: activityId = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset() { errCode = 0; activityId = 0; }
    }

    [ResponseType("AddKvkBattlePassLevelAck")]
    public sealed class AddKvkBattlePassLevelReq : IRequest
    {
        /// <summary>
        /// The activity id is field 1 and the level is field 2, both varints.
        /// </summary>
        public long activityId { get; set; }
        public int level { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
            // A level of 0 is not written and decodes back as 0, so 0 cannot be sent as a distinct
            // value.
            if (level != 0) { writer.WriteTag(16); writer.WriteInt32(level); }
        }

        public void Decode(CodedInputStream reader)
        {
            activityId = 0; level = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: activityId = reader.ReadInt64(); break;
                    case 16: level = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset() { activityId = 0; level = 0; }
    }

    // --- Hero Skill Trial Monster ---

    [ResponseType("RemoveHeroSkillTrialMonsterAck")]
    public sealed class RemoveHeroSkillTrialMonsterReq : IRequest
    {
        /// <summary>
        /// The only field is the activity id, field 1, omitted when zero.
        /// </summary>
        public long activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
        }

        public void Decode(CodedInputStream reader)
        {
            activityId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: activityId = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset() { activityId = 0; }
    }

    public sealed class RemoveHeroSkillTrialMonsterAck : IResponse
    {
        /// <summary>
        /// errCode is field 1004 and activityId is field 1, the same pair used by the other short
        /// Ack classes here.
        /// </summary>
        public int errCode { get; set; }
        public long activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0) { writer.WriteTag(8032); writer.WriteInt32(errCode); }
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0; activityId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: activityId = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset() { errCode = 0; activityId = 0; }
    }

    [ResponseType("FindHeroSkillTrialMonsterAck")]
    public sealed class FindHeroSkillTrialMonsterReq : IRequest
    {
        public long activityId { get; set; }
        /// <summary>
        /// activityCfgId is field 2 as a varint, read back with ReadInt32.
        /// </summary>
        public int activityCfgId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
            if (activityCfgId != 0) { writer.WriteTag(16); writer.WriteInt32(activityCfgId); }
        }

        public void Decode(CodedInputStream reader)
        {
            activityId = 0; activityCfgId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: activityId = reader.ReadInt64(); break;
                    case 16: activityCfgId = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset() { activityId = 0; activityCfgId = 0; }
    }

    public sealed class FindHeroSkillTrialMonsterAck : IResponse
    {
        public int errCode { get; set; }
        public long activityId { get; set; }
        public int activityCfgId { get; set; }
        /// <summary>
        /// Each UnitSummary is a nested message stored as its own tag 26 block, unlike the packed
        /// int lists above.
        /// </summary>
        public List<UnitSummary> units { get; private set; } = new List<UnitSummary>();

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0) { writer.WriteTag(8032); writer.WriteInt32(errCode); }
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
            if (activityCfgId != 0) { writer.WriteTag(16); writer.WriteInt32(activityCfgId); }
            // Each unit gets its own tag and block. A null entry still produces the tag and an
            // empty block, which Decode turns into a new UnitSummary. For example, a list [a,
            // null] comes back with two non-null entries.
            foreach (var item in units)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (item != null) item.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0; activityId = 0; activityCfgId = 0; units.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: activityId = reader.ReadInt64(); break;
                    case 16: activityCfgId = reader.ReadInt32(); break;
                    case 26:
                        {
                            // A new UnitSummary is added for every tag 26 seen. When
                            // ReadMessageStart returns false, the entry keeps whatever state its
                            // constructor gives it.
                            UnitSummary message = null;
                            message = new UnitSummary();
                            if (reader.ReadMessageStart()) { message.Decode(reader); reader.ReadMessageEnd(false); }
                            units.Add(message);
                        }
                        break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset() { errCode = 0; activityId = 0; activityCfgId = 0; units.Clear(); }
    }

    // --- Hero Up Route ---

    [ResponseType("HeroUpRouteChallengeAck")]
    public sealed class HeroUpRouteChallengeReq : IRequest
    {
        public long activityId { get; set; }
        public int level { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
            if (level != 0) { writer.WriteTag(16); writer.WriteInt32(level); }
        }

        public void Decode(CodedInputStream reader)
        {
            activityId = 0; level = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: activityId = reader.ReadInt64(); break;
                    case 16: level = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset() { activityId = 0; level = 0; }
    }

    public sealed class HeroUpRouteChallengeAck : IResponse
    {
        public int errCode { get; set; }
        public long activityId { get; set; }
        /// <summary>
        /// endowItems is declared second but travels as field 5, so its position in the class does
        /// not match the wire order.
        /// </summary>
        public List<EndowItemData> endowItems { get; private set; } = new List<EndowItemData>();
        /// <summary>
        /// replayInfos is the only single nested message here, and it stays null when the stream
        /// lacks field 2.
        /// </summary>
        public ReplayInfos replayInfos { get; set; }
        public int level { get; set; }
        public int challengeTime { get; set; }
        public int routeCfgId { get; set; }
        public int routeLevel { get; set; }
        /// <summary>
        /// loseGiftId is field 8 (tag 64) and, unlike the int fields, is read and written as a
        /// 64-bit varint.
        /// </summary>
        public long loseGiftId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0) { writer.WriteTag(8032); writer.WriteInt32(errCode); }
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
            // replayInfos is field 2 (tag 18 = 2 << 3 | 2) and is written only when set.
            if (replayInfos != null) { writer.WriteTag(18); writer.WriteMessageStart(); if (replayInfos != null) replayInfos.Encode(writer); writer.WriteMessageEnd(); }
            if (level != 0) { writer.WriteTag(24); writer.WriteInt32(level); }
            if (challengeTime != 0) { writer.WriteTag(32); writer.WriteInt32(challengeTime); }
            // The endow items go out as field 5 (tag 42 = 5 << 3 | 2) between challengeTime and
            // routeCfgId, which keeps the stream in field-number order. Each item gets its own
            // block, as with units.
            foreach (var item in endowItems)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (item != null) item.Encode(writer);
                writer.WriteMessageEnd();
            }
            // routeCfgId and routeLevel are fields 6 and 7 as varints (tags 48 and 56).
            if (routeCfgId != 0) { writer.WriteTag(48); writer.WriteInt32(routeCfgId); }
            if (routeLevel != 0) { writer.WriteTag(56); writer.WriteInt32(routeLevel); }
            if (loseGiftId != 0) { writer.WriteTag(64); writer.WriteInt64(loseGiftId); }
        }

        public void Decode(CodedInputStream reader)
        {
            // replayInfos is reset to null, so after decoding, null means field 2 was absent.
            errCode = 0; activityId = 0; replayInfos = null; level = 0;
            challengeTime = 0; endowItems.Clear(); routeCfgId = 0; routeLevel = 0; loseGiftId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: activityId = reader.ReadInt64(); break;
                    case 18:
                        // Any tag 18 creates a fresh ReplayInfos, even if ReadMessageStart returns
                        // false, so a present but unread field still leaves a non-null object. A
                        // second tag 18 replaces the first.
                        replayInfos = new ReplayInfos();
                        if (reader.ReadMessageStart()) { replayInfos.Decode(reader); reader.ReadMessageEnd(false); }
                        break;
                    case 24: level = reader.ReadInt32(); break;
                    case 32: challengeTime = reader.ReadInt32(); break;
                    case 42:
                        {
                            EndowItemData message = null;
                            // As with units, every tag 42 adds one entry, whether or not its block
                            // could be opened.
                            message = new EndowItemData();
                            if (reader.ReadMessageStart()) { message.Decode(reader); reader.ReadMessageEnd(false); }
                            endowItems.Add(message);
                        }
                        break;
                    case 48: routeCfgId = reader.ReadInt32(); break;
                    case 56: routeLevel = reader.ReadInt32(); break;
                    case 64: loseGiftId = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset() { errCode = 0; activityId = 0; replayInfos = null; level = 0; challengeTime = 0; endowItems.Clear(); routeCfgId = 0; routeLevel = 0; loseGiftId = 0; }
    }

    public sealed class HeroUpRouteUpdateGiftInfoNtf : IMessage
    {
        public long activityId { get; set; }
        /// <summary>
        /// giftId is field 2 as a 64-bit varint, and giftIdForIndex is field 3 as a 32-bit varint.
        /// </summary>
        public long giftId { get; set; }
        public int giftIdForIndex { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
            if (giftId != 0) { writer.WriteTag(16); writer.WriteInt64(giftId); }
            if (giftIdForIndex != 0) { writer.WriteTag(24); writer.WriteInt32(giftIdForIndex); }
        }

        public void Decode(CodedInputStream reader)
        {
            // All three fields return to 0 so that omitted zero values are reproduced on a reused
            // notification.
            activityId = 0; giftId = 0; giftIdForIndex = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: activityId = reader.ReadInt64(); break;
                    case 16: giftId = reader.ReadInt64(); break;
                    case 24: giftIdForIndex = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset() { activityId = 0; giftId = 0; giftIdForIndex = 0; }
    }

    [ResponseType("SetActivityHeroUpRouteTroopAck")]
    public sealed class SetActivityHeroUpRouteTroopReq : IRequest
    {
        public long activityId { get; set; }
        /// <summary>
        /// The hero ids are 64-bit values sent packed in one tag 18 block, like the int lists but
        /// read with ReadInt64.
        /// </summary>
        public List<long> heroIDs { get; private set; } = new List<long>();
        /// <summary>
        /// The soldiers map goes out as repeated entry messages under field 3, one per key.
        /// </summary>
        public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();

        public void Encode(CodedOutputStream writer)
        {
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
            // The hero id block is written even when the list is empty, giving tag 18 followed by
            // an empty block.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            foreach (var val in heroIDs) writer.WriteInt64(val);
            writer.WriteMessageEnd();
            // Each dictionary pair becomes its own tag 26 block holding the key as field 1 and the
            // value as field 2, the usual protobuf map-entry layout. A zero key or value is left
            // out of the entry, so {0: 100} yields an entry containing only field 2, which decodes
            // back as key 0, value 100.
            foreach (var kv in soldiers)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (kv.Key != 0) { writer.WriteTag(8); writer.WriteInt32(kv.Key); }
                if (kv.Value != 0) { writer.WriteTag(16); writer.WriteInt32(kv.Value); }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            activityId = 0; heroIDs.Clear(); soldiers.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: activityId = reader.ReadInt64(); break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Hero ids are read as 64-bit varints until ReachedLimit ends the
                            // block, appending to heroIDs.
                            while (!reader.ReachedLimit)
                            {
                                long val = reader.ReadInt64();
                                heroIDs.Add(val);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            // key and value start at 0, so an entry missing either field gets 0
                            // for it, matching the omission rule in Encode.
                            int key = 0, value = 0;
                            uint stag;
                            // The inner loop reads the entry's own fields and stops when ReadTag
                            // returns 0 at the end of the entry. Unknown fields inside the entry
                            // are skipped.
                            while ((stag = reader.ReadTag()) != 0)
                            {
                                switch (stag)
                                {
                                    case 8: key = reader.ReadInt32(); break;
                                    case 16: value = reader.ReadInt32(); break;
                                    default: reader.SkipLastField(); break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException when the stream holds two
                            // entries with the same key, so a repeated key ends the decode with an
                            // exception rather than letting the later entry win.
                            soldiers.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        /// <summary>
        /// Both collections are cleared in place, keeping the instances that the private setters
        /// protect.
        /// </summary>
        public void Reset() { activityId = 0; heroIDs.Clear(); soldiers.Clear(); }
    }

    public sealed class SetActivityHeroUpRouteTroopAck : IResponse
    {
        public int errCode { get; set; }
        /// <summary>
        /// activityId echoes field 1, and errCode is field 1004, as in the other Ack classes.
        /// </summary>
        public long activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0) { writer.WriteTag(8032); writer.WriteInt32(errCode); }
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0; activityId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: activityId = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset() { errCode = 0; activityId = 0; }
    }

    /// <summary>
    /// A notification carrying only an activity id as field 1. A zero id produces an empty message,
    /// and decoding an empty stream leaves activityId at 0.
    /// </summary>
    public sealed class CommunityBtnNtf : IMessage
    {
        public long activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (activityId != 0) { writer.WriteTag(8); writer.WriteInt64(activityId); }
        }

        public void Decode(CodedInputStream reader)
        {
            activityId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: activityId = reader.ReadInt64(); break;
                    // Unknown tags are skipped, so a stream with extra fields still yields the
                    // activity id.
                    default: reader.SkipLastField(); break;
                }
            }
        }

        public void Reset() { activityId = 0; }
    }
}
