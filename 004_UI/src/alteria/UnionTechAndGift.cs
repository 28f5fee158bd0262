/*
 * Defines the wire messages for union technology research, donations and union gifts, each as a
 * sealed class that serializes itself through the protobuf-style CodedOutputStream and
 * CodedInputStream. Request classes carry a ResponseType attribute naming their matching Ack
 * class, while the Ntf classes implement IMessage and are named by no request here. Each Encode
 * writes a scalar only when it differs from its default and a nested message only when it is
 * non-null, framing nested messages with WriteMessageStart and WriteMessageEnd. Each Decode first
 * resets every field, then reads tags until ReadTag returns 0, dispatching on the tag and skipping
 * any tag it does not recognise. Reset leaves an instance in the same state Decode starts from.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using alteria;
namespace alteria
{
    /// <summary>
    /// Response carrying an error code and a nested UnionTechResearchingInfo; errCode travels as
    /// field 1004 (varint) and researchingInfo as field 1 (length-delimited).
    /// </summary>
    public sealed class ResearchUnionTechAck : global::GARBEZO.Google.Protobuf.IResponse
    {
        public global::System.Int32 errCode { get; set; }
        public global::alteria.UnionTechResearchingInfo researchingInfo { get; set; }
        /// <summary>
        /// Writes errCode, then researchingInfo; an instance with errCode 0 and a null
        /// researchingInfo encodes to zero bytes.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // A zero errCode is not written, and Decode resets errCode to 0 before reading, so an
            // explicit 0 and an absent field look the same to the receiver.
            if (this.errCode != default)
            {
                // Tag 8032 is field number 1004 shifted left by three bits with wire type 0
                // (varint): 1004 × 8 + 0 = 8032; every Ack class in this file puts errCode at this
                // field, keeping the low field numbers for payload.
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.researchingInfo != null)
            {
                // Tag 10 is field 1 with wire type 2 (length-delimited): 1 × 8 + 2 = 10.
                writer.WriteTag(10);
                // The child's Encode runs between WriteMessageStart and WriteMessageEnd, so its
                // fields are emitted as the body of field 1 rather than as top-level fields of
                // this message.
                writer.WriteMessageStart();
                if (this.researchingInfo != null) this.researchingInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// Decode tolerates fields in any order because it dispatches on each tag as it arrives
        /// rather than expecting the order Encode uses.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Both fields are cleared first so that a field missing from the stream ends at its
            // default instead of keeping a value from an earlier decode into the same instance.
            this.errCode = default;
            this.researchingInfo = default;
            uint tag;
            // ReadTag returning 0 ends the loop; 0 is never a valid protobuf tag because field
            // numbers start at 1.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                // Matches the varint errCode at field 1004, the same tag Encode writes.
                case 8032:
                {
                    this.errCode = reader.ReadInt32();
                }
                break;
                case 10:
                {
                    // The instance is created before ReadMessageStart is checked, so if
                    // ReadMessageStart returns false researchingInfo is a fresh empty object
                    // rather than null, and ReadMessageEnd is not called.
                    this.researchingInfo = new global::alteria.UnionTechResearchingInfo();
                    if (reader.ReadMessageStart())
                    {
                        this.researchingInfo.Decode(reader);
                        reader.ReadMessageEnd();
                    }
                }
                break;
                default:
                {
                    // An unrecognised tag has its payload skipped according to its wire type,
                    // keeping the reader aligned; without this the unknown field's bytes would be
                    // read as the next tag and corrupt the rest of the decode.
                    reader.SkipLastField();
                }
                break;
                }
            }
        }
        /// <summary>
        /// Clears the same fields Decode clears at its start; a new field has to be added to
        /// Encode, to Decode's reset block and switch, and here, or it will survive a Reset.
        /// </summary>
        public void Reset()
        {
            this.errCode = default;
            this.researchingInfo = default;
        }
    }
}
namespace alteria
{
    /// <summary>
    /// Notification carrying a single nested UnionTechResearchingInfo at field 1 (tag 10); it
    /// implements IMessage rather than IResponse, so it is not the answer to a request.
    /// </summary>
    public sealed class UpdateUnionTechResearchingInfoNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public global::alteria.UnionTechResearchingInfo researchingInfo { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // A null researchingInfo writes nothing, so an instance with no info encodes to an
            // empty payload and decodes back with researchingInfo null.
            if (this.researchingInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (this.researchingInfo != null) this.researchingInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.researchingInfo = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                // If tag 10 occurs more than once, each occurrence replaces researchingInfo with a
                // new instance, so only the last occurrence's contents are kept.
                case 10:
                {
                    this.researchingInfo = new global::alteria.UnionTechResearchingInfo();
                    if (reader.ReadMessageStart())
                    {
                        this.researchingInfo.Decode(reader);
                        reader.ReadMessageEnd();
                    }
                }
                break;
                default:
                {
                    reader.SkipLastField();
                }
                break;
                }
            }
        }
        public void Reset()
        {
            this.researchingInfo = default;
        }
    }
}
namespace alteria
{
    /// <summary>
    /// ResponseType links this request to RecommendUnionTechAck by name; because nameof is used,
    /// renaming the Ack class without updating this line fails to compile instead of silently
    /// breaking the link.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType(nameof(RecommendUnionTechAck))]
    public sealed class RecommendUnionTechReq : global::GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// researchID is field 1 (tag 8 = 1 × 8 + 0) and playerID is field 2 (tag 16 = 2 × 8 + 0),
        /// both varint.
        /// </summary>
        public global::System.Int32 researchID { get; set; }
        public global::System.Int64 playerID { get; set; }
        /// <summary>
        /// With researchID 0 and playerID 0 nothing is written, and Decode of that empty payload
        /// yields 0 for both.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.researchID != default)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.researchID);
            }
            if (this.playerID != default)
            {
                // playerID is Int64 and goes through WriteInt64; reading it back with ReadInt32
                // would misread values that need more than 32 bits, so the write and read methods
                // of a field must match.
                writer.WriteTag(16);
                writer.WriteInt64(this.playerID);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.researchID = default;
            this.playerID = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8:
                {
                    this.researchID = reader.ReadInt32();
                }
                break;
                case 16:
                {
                    this.playerID = reader.ReadInt64();
                }
                break;
                default:
                {
                    reader.SkipLastField();
                }
                break;
                }
            }
        }
        public void Reset()
        {
            this.researchID = default;
            this.playerID = default;
        }
    }
}
namespace alteria
{
    /// <summary>
    /// Response echoing a researchID at field 1 (tag 8) next to errCode at field 1004; the same
    /// field number as in the request is used for researchID.
    /// </summary>
    public sealed class RecommendUnionTechAck : global::GARBEZO.Google.Protobuf.IResponse
    {
        public global::System.Int32 errCode { get; set; }
        public global::System.Int32 researchID { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // errCode is written first although its field number is higher than researchID's;
            // Decode's tag switch accepts either order.
            if (this.errCode != default)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.researchID != default)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.researchID);
            }
        }
        /// <summary>
        /// Both fields are reset to 0 and then filled from whichever tags appear; a payload holding
        /// only tag 8 yields errCode 0 with the given researchID.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = default;
            this.researchID = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8032:
                {
                    this.errCode = reader.ReadInt32();
                }
                break;
                case 8:
                {
                    this.researchID = reader.ReadInt32();
                }
                break;
                default:
                {
                    reader.SkipLastField();
                }
                break;
                }
            }
        }
        public void Reset()
        {
            this.errCode = default;
            this.researchID = default;
        }
    }
}
namespace alteria
{
    /// <summary>
    /// Request with five varint fields: researchID field 1 (tag 8), playerID field 2 (tag 16), seed
    /// field 3 (tag 24), randomIndex field 4 (tag 32) and donateType field 5 (tag 40 = 5 × 8).
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType(nameof(DonateUnionTechAck))]
    public sealed class DonateUnionTechReq : global::GARBEZO.Google.Protobuf.IRequest
    {
        public global::System.Int32 researchID { get; set; }
        public global::System.Int64 playerID { get; set; }
        /// <summary>
        /// Field 3 here, but seed is field 2 (tag 16) in DonateUnionTechAck; field numbers are per
        /// message, so tags cannot be copied between the request and the Ack.
        /// </summary>
        public global::System.Int32 seed { get; set; }
        public global::System.Int32 randomIndex { get; set; } /// 服务器随机数序号
        public global::alteria.UnionDonateType donateType { get; set; } /// 捐赠类型
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.researchID != default)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.researchID);
            }
            if (this.playerID != default)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.playerID);
            }
            if (this.seed != default)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.seed);
            }
            if (this.randomIndex != default)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.randomIndex);
            }
            // The comparison is against the enum's zero value; a zero donateType is not written
            // and decodes back to that same zero value, so the round trip holds even though
            // nothing is sent.
            if (this.donateType != default)
            {
                writer.WriteTag(40);
                // The enum is sent as its underlying int through WriteEnum, and Decode casts the
                // int from ReadEnum back to UnionDonateType.
                writer.WriteEnum((int)this.donateType);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.researchID = default;
            this.playerID = default;
            this.seed = default;
            this.randomIndex = default;
            this.donateType = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8:
                {
                    this.researchID = reader.ReadInt32();
                }
                break;
                case 16:
                {
                    this.playerID = reader.ReadInt64();
                }
                break;
                case 24:
                {
                    this.seed = reader.ReadInt32();
                }
                break;
                case 32:
                {
                    this.randomIndex = reader.ReadInt32();
                }
                break;
                case 40:
                {
                    // The int-to-enum cast is unchecked, so a number with no named UnionDonateType
                    // member is kept as that numeric value rather than rejected.
                    this.donateType = (alteria.UnionDonateType)reader.ReadEnum();
                }
                break;
                default:
                {
                    reader.SkipLastField();
                }
                break;
                }
            }
        }
        /// <summary>
        /// Resets all five fields, mirroring the block at the start of Decode.
        /// </summary>
        public void Reset()
        {
            this.researchID = default;
            this.playerID = default;
            this.seed = default;
            this.randomIndex = default;
            this.donateType = default;
        }
    }
}
namespace alteria
{
    /// <summary>
    /// Response with twelve fields: errCode at 1004, nested technology at field 1, then seed 2,
    /// recommendResearchID 3, donateType 4, unionDonateCount 5, unionDonateTime 6,
    /// unionDiamondDonateCount 7, addExp 8, addSilver 9, nested selfRankSlot 10 and randomIndex 11.
    /// </summary>
    public sealed class DonateUnionTechAck : global::GARBEZO.Google.Protobuf.IResponse
    {
        public global::System.Int32 errCode { get; set; }
        public global::alteria.UnionTechnology technology { get; set; }
        public global::System.Int32 seed { get; set; }
        public global::System.Int32 recommendResearchID { get; set; }
        public global::alteria.UnionDonateType donateType { get; set; }
        public global::System.Int32 unionDonateCount { get; set; }
        /// <summary>
        /// The only 64-bit scalar in this message; it is written with WriteInt64 under tag 48 (6 ×
        /// 8) and read back with ReadInt64.
        /// </summary>
        public global::System.Int64 unionDonateTime { get; set; }
        public global::System.Int32 unionDiamondDonateCount { get; set; }
        public global::System.Int32 addExp { get; set; }
        public global::System.Int32 addSilver { get; set; }
        public global::alteria.RankSlotItemData selfRankSlot { get; set; }
        public global::System.Int32 randomIndex { get; set; }
        /// <summary>
        /// Fields are written in ascending field number after errCode; null nested messages and
        /// zero scalars are left out, so a reply with only an error code encodes just tag 8032 and
        /// its value.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != default)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.technology != null)
            {
                // Tag 10 marks field 1 as length-delimited; the UnionTechnology body is framed
                // between WriteMessageStart and WriteMessageEnd.
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (this.technology != null) this.technology.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.seed != default)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.seed);
            }
            if (this.recommendResearchID != default)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.recommendResearchID);
            }
            // donateType is field 4 here (tag 32) while the request sends it as field 5 (tag 40).
            if (this.donateType != default)
            {
                writer.WriteTag(32);
                writer.WriteEnum((int)this.donateType);
            }
            if (this.unionDonateCount != default)
            {
                writer.WriteTag(40);
                writer.WriteInt32(this.unionDonateCount);
            }
            if (this.unionDonateTime != default)
            {
                writer.WriteTag(48);
                writer.WriteInt64(this.unionDonateTime);
            }
            if (this.unionDiamondDonateCount != default)
            {
                writer.WriteTag(56);
                writer.WriteInt32(this.unionDiamondDonateCount);
            }
            if (this.addExp != default)
            {
                writer.WriteTag(64);
                writer.WriteInt32(this.addExp);
            }
            if (this.addSilver != default)
            {
                writer.WriteTag(72);
                writer.WriteInt32(this.addSilver);
            }
            if (this.selfRankSlot != null)
            {
                // Tag 82 is field 10 with wire type 2: 10 × 8 + 2 = 82.
                writer.WriteTag(82);
                writer.WriteMessageStart();
                if (this.selfRankSlot != null) this.selfRankSlot.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.randomIndex != default)
            {
                // Tag 88 is field 11 with wire type 0: 11 × 8 = 88; the request carries
                // randomIndex as field 4 (tag 32).
                writer.WriteTag(88);
                writer.WriteInt32(this.randomIndex);
            }
        }
        /// <summary>
        /// All twelve fields are reset first, nested technology and selfRankSlot to null, so a
        /// reply lacking a field never inherits it from a previous decode into this instance.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = default;
            this.technology = default;
            this.seed = default;
            this.recommendResearchID = default;
            this.donateType = default;
            this.unionDonateCount = default;
            this.unionDonateTime = default;
            this.unionDiamondDonateCount = default;
            this.addExp = default;
            this.addSilver = default;
            this.selfRankSlot = default;
            this.randomIndex = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8032:
                {
                    this.errCode = reader.ReadInt32();
                }
                break;
                case 10:
                {
                    // As with other nested fields, technology is allocated before
                    // ReadMessageStart, so it ends non-null whenever tag 10 was seen, even if
                    // ReadMessageStart returned false.
                    this.technology = new global::alteria.UnionTechnology();
                    if (reader.ReadMessageStart())
                    {
                        this.technology.Decode(reader);
                        reader.ReadMessageEnd();
                    }
                }
                break;
                case 16:
                {
                    this.seed = reader.ReadInt32();
                }
                break;
                case 24:
                {
                    this.recommendResearchID = reader.ReadInt32();
                }
                break;
                case 32:
                {
                    this.donateType = (alteria.UnionDonateType)reader.ReadEnum();
                }
                break;
                case 40:
                {
                    this.unionDonateCount = reader.ReadInt32();
                }
                break;
                case 48:
                {
                    this.unionDonateTime = reader.ReadInt64();
                }
                break;
                case 56:
                {
                    this.unionDiamondDonateCount = reader.ReadInt32();
                }
                break;
                case 64:
                {
                    this.addExp = reader.ReadInt32();
                }
                break;
                case 72:
                {
                    this.addSilver = reader.ReadInt32();
                }
                break;
                case 82:
                {
                    // selfRankSlot is only allocated when tag 82 is present; otherwise it stays
                    // null from the reset above, so readers must check for null.
                    this.selfRankSlot = new global::alteria.RankSlotItemData();
                    if (reader.ReadMessageStart())
                    {
                        this.selfRankSlot.Decode(reader);
                        reader.ReadMessageEnd();
                    }
                }
                break;
                case 88:
                {
                    this.randomIndex = reader.ReadInt32();
                }
                break;
                default:
                {
                    reader.SkipLastField();
                }
                break;
                }
            }
        }
        public void Reset()
        {
            this.errCode = default;
            this.technology = default;
            this.seed = default;
            this.recommendResearchID = default;
            this.donateType = default;
            this.unionDonateCount = default;
            this.unionDonateTime = default;
            this.unionDiamondDonateCount = default;
            this.addExp = default;
            this.addSilver = default;
            this.selfRankSlot = default;
            this.randomIndex = default;
        }
    }
}
namespace alteria
{
    /// <summary>
    /// Notification with nested technology at field 1 (tag 10), nested researchingInfo at field 2
    /// (tag 18), recommendResearchID at field 3 (tag 24) and totalTechScore at field 4 (tag 32).
    /// </summary>
    public sealed class UpdateUnionTechSingleNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public global::alteria.UnionTechnology technology { get; set; }
        public global::alteria.UnionTechResearchingInfo researchingInfo { get; set; }
        public global::System.Int32 recommendResearchID { get; set; }
        public global::System.Int32 totalTechScore { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.technology != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (this.technology != null) this.technology.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.researchingInfo != null)
            {
                // Tag 18 is field 2 with wire type 2: 2 × 8 + 2 = 18.
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (this.researchingInfo != null) this.researchingInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.recommendResearchID != default)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.recommendResearchID);
            }
            if (this.totalTechScore != default)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.totalTechScore);
            }
        }
        /// <summary>
        /// Each nested field is null after Decode unless its tag appeared, and each int is 0 unless
        /// its tag appeared.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.technology = default;
            this.researchingInfo = default;
            this.recommendResearchID = default;
            this.totalTechScore = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 10:
                {
                    this.technology = new global::alteria.UnionTechnology();
                    if (reader.ReadMessageStart())
                    {
                        this.technology.Decode(reader);
                        reader.ReadMessageEnd();
                    }
                }
                break;
                case 18:
                {
                    this.researchingInfo = new global::alteria.UnionTechResearchingInfo();
                    if (reader.ReadMessageStart())
                    {
                        this.researchingInfo.Decode(reader);
                        reader.ReadMessageEnd();
                    }
                }
                break;
                case 24:
                {
                    this.recommendResearchID = reader.ReadInt32();
                }
                break;
                case 32:
                {
                    this.totalTechScore = reader.ReadInt32();
                }
                break;
                default:
                {
                    reader.SkipLastField();
                }
                break;
                }
            }
        }
        public void Reset()
        {
            this.technology = default;
            this.researchingInfo = default;
            this.recommendResearchID = default;
            this.totalTechScore = default;
        }
    }
}
namespace alteria
{
    /// <summary>
    /// Notification with four scalars (giftType field 1, giftCfgID 2, playerID 3, sourceCfgID 4)
    /// and a string-to-string map giftNames at field 5.
    /// </summary>
    public sealed class AddUnionGiftNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public global::alteria.UnionGiftType giftType { get; set; }
        public global::System.Int32 giftCfgID { get; set; }
        public global::System.Int64 playerID { get; set; }
        public global::System.Int32 sourceCfgID { get; set; }
        /// <summary>
        /// giftNames has a private setter and an initializer and is never reassigned, so it is
        /// never null; Decode and Reset clear it in place, and a caller holding the reference sees
        /// the new contents.
        /// </summary>
        public global::System.Collections.Generic.Dictionary<string, string> giftNames { get; private set; } = new global::System.Collections.Generic.Dictionary<string, string>();
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.giftType != default)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)this.giftType);
            }
            if (this.giftCfgID != default)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.giftCfgID);
            }
            if (this.playerID != default)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.playerID);
            }
            if (this.sourceCfgID != default)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.sourceCfgID);
            }
            // Each dictionary entry is written as its own occurrence of field 5 (tag 42 = 5 × 8 +
            // 2), an entry message with the key as field 1 (tag 10) and the value as field 2 (tag
            // 18); entries follow the Dictionary's enumeration order and an empty map writes
            // nothing.
            foreach (var item in this.giftNames)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                // An empty key or value is left out of its entry; Decode starts key and value at
                // the empty string, so such an entry still decodes to the same pair.
                if (item.Key != "")
                {
                    writer.WriteTag(10);
                    writer.WriteString(item.Key);
                }
                if (item.Value != "")
                {
                    writer.WriteTag(18);
                    writer.WriteString(item.Value);
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.giftType = default;
            this.giftCfgID = default;
            this.playerID = default;
            this.sourceCfgID = default;
            // The map is cleared rather than replaced because the property's setter is private and
            // existing references to it must stay valid.
            this.giftNames.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8:
                {
                    this.giftType = (alteria.UnionGiftType)reader.ReadEnum();
                }
                break;
                case 16:
                {
                    this.giftCfgID = reader.ReadInt32();
                }
                break;
                case 24:
                {
                    this.playerID = reader.ReadInt64();
                }
                break;
                case 32:
                {
                    this.sourceCfgID = reader.ReadInt32();
                }
                break;
                case 42:
                {
                    // If ReadMessageStart returns false no pair is added at all, unlike the nested
                    // message fields elsewhere, which still receive an empty instance.
                    if (reader.ReadMessageStart())
                    {
                        // key and value restart at the empty string for each entry, so a value
                        // from one entry cannot leak into the next.
                        string key = "";
                        string value = "";
                        uint tag1;
                        // The inner loop runs until ReadTag returns 0 inside the entry, skipping
                        // unknown tags in the same way as the outer loop.
                        while ((tag1 = reader.ReadTag()) != 0)
                        {
                            switch (tag1)
                            {
                            case 10:
                            {
                                key = reader.ReadString();
                            }
                            break;
                            case 18:
                            {
                                value = reader.ReadString();
                            }
                            break;
                            default:
                            {
                                reader.SkipLastField();
                            }
                            break;
                            }
                        }
                        // Dictionary.Add throws ArgumentException when two entries in one payload
                        // share a key, ending Decode with the fields read so far already set on
                        // this instance.
                        this.giftNames.Add(key, value);
                        reader.ReadMessageEnd();
                    }
                }
                break;
                default:
                {
                    reader.SkipLastField();
                }
                break;
                }
            }
        }
        public void Reset()
        {
            this.giftType = default;
            this.giftCfgID = default;
            this.playerID = default;
            this.sourceCfgID = default;
            // Clears the map in place, matching Decode, so the dictionary instance survives a
            // Reset.
            this.giftNames.Clear();
        }
    }
}
namespace alteria
{
    /// <summary>
    /// Request with playerID at field 1 (tag 8, Int64) and show at field 2 (tag 16, bool); its
    /// reply is ChangeUnionShowBuyPlayerNameAck.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType(nameof(ChangeUnionShowBuyPlayerNameAck))]
    public sealed class ChangeUnionShowBuyPlayerNameReq : global::GARBEZO.Google.Protobuf.IRequest
    {
        public global::System.Int64 playerID { get; set; }
        public global::System.Boolean show { get; set; } /// 是否开启
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.playerID != default)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.playerID);
            }
            // A false show is the default and is not written, so a request with show false carries
            // only playerID, and the receiver reads the missing field 2 as false.
            if (this.show != default)
            {
                writer.WriteTag(16);
                writer.WriteBool(this.show);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.playerID = default;
            this.show = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8:
                {
                    this.playerID = reader.ReadInt64();
                }
                break;
                case 16:
                {
                    this.show = reader.ReadBool();
                }
                break;
                default:
                {
                    reader.SkipLastField();
                }
                break;
                }
            }
        }
        public void Reset()
        {
            this.playerID = default;
            this.show = default;
        }
    }
}
namespace alteria
{
    /// <summary>
    /// Response with errCode at field 1004 and show at field 1 (tag 8); the request carries show at
    /// field 2 (tag 16), so the two tags differ.
    /// </summary>
    public sealed class ChangeUnionShowBuyPlayerNameAck : global::GARBEZO.Google.Protobuf.IResponse
    {
        public global::System.Int32 errCode { get; set; }
        public global::System.Boolean show { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != default)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.show != default)
            {
                writer.WriteTag(8);
                writer.WriteBool(this.show);
            }
        }
        /// <summary>
        /// show decodes as false whenever tag 8 is absent, which is also how a true-to-false change
        /// is reported, since false is never written.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = default;
            this.show = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8032:
                {
                    this.errCode = reader.ReadInt32();
                }
                break;
                case 8:
                {
                    this.show = reader.ReadBool();
                }
                break;
                default:
                {
                    reader.SkipLastField();
                }
                break;
                }
            }
        }
        public void Reset()
        {
            this.errCode = default;
            this.show = default;
        }
    }
}
namespace alteria
{
    /// <summary>
    /// Request with giftType at field 1 (tag 8, enum), giftID at field 2 (tag 16, Int64) and
    /// playerID at field 3 (tag 24, Int64).
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType(nameof(GetUnionGiftRewardAck))]
    public sealed class GetUnionGiftRewardReq : global::GARBEZO.Google.Protobuf.IRequest
    {
        public global::alteria.UnionGiftType giftType { get; set; }
        public global::System.Int64 giftID { get; set; } /// 礼包id
        public global::System.Int64 playerID { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.giftType != default)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)this.giftType);
            }
            if (this.giftID != default)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.giftID);
            }
            if (this.playerID != default)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.playerID);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.giftType = default;
            this.giftID = default;
            this.playerID = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8:
                {
                    // The int read by ReadEnum is cast to UnionGiftType without a range check, so
                    // an undefined number is kept as is.
                    this.giftType = (alteria.UnionGiftType)reader.ReadEnum();
                }
                break;
                case 16:
                {
                    this.giftID = reader.ReadInt64();
                }
                break;
                case 24:
                {
                    this.playerID = reader.ReadInt64();
                }
                break;
                default:
                {
                    reader.SkipLastField();
                }
                break;
                }
            }
        }
        public void Reset()
        {
            this.giftType = default;
            this.giftID = default;
            this.playerID = default;
        }
    }
}
namespace alteria
{
    /// <summary>
    /// Response with nine fields: errCode at 1004, then giftID 1, receivedCount 2, curScore 3,
    /// level 4, giftCfgID 5, nested chestInfo 6 (tag 50), addScore 7 (tag 56) and the repeated
    /// endowResult 8 (tag 66).
    /// </summary>
    public sealed class GetUnionGiftRewardAck : global::GARBEZO.Google.Protobuf.IResponse
    {
        public global::System.Int32 errCode { get; set; }
        public global::System.Int64 giftID { get; set; }
        public global::System.Int32 receivedCount { get; set; } /// 已领取次数
        public global::System.Int32 curScore { get; set; }
        public global::System.Int32 level { get; set; }
        public global::System.Int32 giftCfgID { get; set; }
        public global::alteria.UnionPlayerGiftChestInfo chestInfo { get; set; }
        /// <summary>
        /// endowResult is created by its initializer, has a private setter and is cleared in place
        /// by Decode and Reset, so it is never null and holding a reference to it stays valid
        /// across decodes.
        /// </summary>
        public global::System.Collections.Generic.List<global::alteria.EndowItemData> endowResult { get; private set; } = new global::System.Collections.Generic.List<global::alteria.EndowItemData>();
        public global::System.Int32 addScore { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != default)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.giftID != default)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.giftID);
            }
            if (this.receivedCount != default)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.receivedCount);
            }
            if (this.curScore != default)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.curScore);
            }
            if (this.level != default)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.level);
            }
            if (this.giftCfgID != default)
            {
                writer.WriteTag(40);
                writer.WriteInt32(this.giftCfgID);
            }
            if (this.chestInfo != null)
            {
                writer.WriteTag(50);
                writer.WriteMessageStart();
                if (this.chestInfo != null) this.chestInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            // addScore (field 7) is written before the endowResult elements (field 8) even though
            // it is declared after the list, so the output is ordered by field number.
            if (this.addScore != default)
            {
                writer.WriteTag(56);
                writer.WriteInt32(this.addScore);
            }
            // Each element becomes a separate occurrence of field 8 (tag 66 = 8 × 8 + 2) and an
            // empty list writes nothing; a null element still writes its tag and empty framing, so
            // it comes back from Decode as a new EndowItemData, not null.
            foreach (var item in this.endowResult)
            {
                writer.WriteTag(66);
                writer.WriteMessageStart();
                if (item != null) item.Encode(writer);
                writer.WriteMessageEnd();
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = default;
            this.giftID = default;
            this.receivedCount = default;
            this.curScore = default;
            this.level = default;
            this.giftCfgID = default;
            this.chestInfo = default;
            this.addScore = default;
            // The list is cleared in place before reading, so elements from an earlier decode into
            // this instance do not accumulate with the new ones.
            this.endowResult.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8032:
                {
                    this.errCode = reader.ReadInt32();
                }
                break;
                case 8:
                {
                    this.giftID = reader.ReadInt64();
                }
                break;
                case 16:
                {
                    this.receivedCount = reader.ReadInt32();
                }
                break;
                case 24:
                {
                    this.curScore = reader.ReadInt32();
                }
                break;
                case 32:
                {
                    this.level = reader.ReadInt32();
                }
                break;
                case 40:
                {
                    this.giftCfgID = reader.ReadInt32();
                }
                break;
                case 50:
                {
                    // chestInfo is allocated only when tag 50 is present and otherwise stays null
                    // from the reset above.
                    this.chestInfo = new global::alteria.UnionPlayerGiftChestInfo();
                    if (reader.ReadMessageStart())
                    {
                        this.chestInfo.Decode(reader);
                        reader.ReadMessageEnd();
                    }
                }
                break;
                case 56:
                {
                    this.addScore = reader.ReadInt32();
                }
                break;
                case 66:
                {
                    // Every tag 66 appends one element in stream order; the element is appended
                    // even when ReadMessageStart returns false, in which case it stays a freshly
                    // constructed instance.
                    global::alteria.EndowItemData item = null;
                    item = new global::alteria.EndowItemData();
                    if (reader.ReadMessageStart())
                    {
                        item.Decode(reader);
                        reader.ReadMessageEnd();
                    }
                    this.endowResult.Add(item);
                }
                break;
                default:
                {
                    reader.SkipLastField();
                }
                break;
                }
            }
        }
        /// <summary>
        /// Resets the eight single fields and clears endowResult, the same state Decode starts
        /// from.
        /// </summary>
        public void Reset()
        {
            this.errCode = default;
            this.giftID = default;
            this.receivedCount = default;
            this.curScore = default;
            this.level = default;
            this.giftCfgID = default;
            this.chestInfo = default;
            this.addScore = default;
            this.endowResult.Clear();
        }
    }
}
namespace alteria
{
    /// <summary>
    /// Request with chestID at field 1 (tag 8) and playerID at field 2 (tag 16), both Int64 and
    /// omitted when 0.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType(nameof(GetUnionGiftChestRewardAck))]
    public sealed class GetUnionGiftChestRewardReq : global::GARBEZO.Google.Protobuf.IRequest
    {
        public global::System.Int64 chestID { get; set; }
        public global::System.Int64 playerID { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.chestID != default)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.chestID);
            }
            if (this.playerID != default)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.playerID);
            }
        }
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.chestID = default;
            this.playerID = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8:
                {
                    this.chestID = reader.ReadInt64();
                }
                break;
                case 16:
                {
                    this.playerID = reader.ReadInt64();
                }
                break;
                default:
                {
                    reader.SkipLastField();
                }
                break;
                }
            }
        }
        public void Reset()
        {
            this.chestID = default;
            this.playerID = default;
        }
    }
}
namespace alteria
{
    /// <summary>
    /// Response with errCode at 1004, nested chestInfo at field 1 (tag 10) and reward at field 2
    /// (tag 16 = 2 × 8).
    /// </summary>
    public sealed class GetUnionGiftChestRewardAck : global::GARBEZO.Google.Protobuf.IResponse
    {
        public global::System.Int32 errCode { get; set; }
        public global::alteria.UnionPlayerGiftChestInfo chestInfo { get; set; }
        public global::System.Int32 reward { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != default)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.chestInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (this.chestInfo != null) this.chestInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.reward != default)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.reward);
            }
        }
        /// <summary>
        /// chestInfo is null after Decode unless tag 10 appeared; reward is 0 unless tag 16
        /// appeared.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = default;
            this.chestInfo = default;
            this.reward = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8032:
                {
                    this.errCode = reader.ReadInt32();
                }
                break;
                case 10:
                {
                    this.chestInfo = new global::alteria.UnionPlayerGiftChestInfo();
                    if (reader.ReadMessageStart())
                    {
                        this.chestInfo.Decode(reader);
                        reader.ReadMessageEnd();
                    }
                }
                break;
                case 16:
                {
                    this.reward = reader.ReadInt32();
                }
                break;
                default:
                {
                    reader.SkipLastField();
                }
                break;
                }
            }
        }
        public void Reset()
        {
            this.errCode = default;
            this.chestInfo = default;
            this.reward = default;
        }
    }
}
namespace alteria
{
    /// <summary>
    /// Request with giftType at field 1 (tag 8), playerID at field 2 (tag 16) and maxCount at field
    /// 3 (tag 24), all varint; its reply type is named through nameof.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType(nameof(GetUnionAllGiftRewardAck))]
    public sealed class GetUnionAllGiftRewardReq : global::GARBEZO.Google.Protobuf.IRequest
    {
        public global::alteria.UnionGiftType giftType { get; set; }
        public global::System.Int64 playerID { get; set; }
        /// <summary>
        /// A maxCount of 0 is not written and decodes back as 0, so the receiver cannot tell an
        /// explicit 0 from an omitted value.
        /// </summary>
        public global::System.Int32 maxCount { get; set; }
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.giftType != default)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)this.giftType);
            }
            if (this.playerID != default)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.playerID);
            }
            if (this.maxCount != default)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.maxCount);
            }
        }
        /// <summary>
        /// Resets all three fields, then fills each from its tag; a payload with only tag 24 yields
        /// the default giftType and playerID 0.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.giftType = default;
            this.playerID = default;
            this.maxCount = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8:
                {
                    this.giftType = (alteria.UnionGiftType)reader.ReadEnum();
                }
                break;
                case 16:
                {
                    this.playerID = reader.ReadInt64();
                }
                break;
                case 24:
                {
                    this.maxCount = reader.ReadInt32();
                }
                break;
                default:
                {
                    reader.SkipLastField();
                }
                break;
                }
            }
        }
        public void Reset()
        {
            this.giftType = default;
            this.playerID = default;
            this.maxCount = default;
        }
    }
}
