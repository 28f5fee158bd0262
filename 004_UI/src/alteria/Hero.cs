/*
 * Defines the hero-module request and ack message pairs, plus two notifications: one for map hero
 * updates and one for skin unlocks. Each class writes its fields to a CodedOutputStream in Encode
 * and reads them back in Decode as tag/value pairs. Each tag is the field number shifted left
 * three bits and ORed with the wire type. Encode leaves out zero and null fields, and Decode first
 * resets every field, so an absent field comes back as zero or null. Decode reads until ReadTag
 * returns 0 and skips tags it has no case for. Every ack puts errCode at field number 1004, so its
 * other fields can be numbered from 1 without a clash.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;



namespace alteria
{
    // HERO -- 英雄模块

    #region 英雄个性化羁绊
    // 解锁英雄羁绊收获
    public sealed class HeroFavorLevelRewardAck : IResponse
    {
        // 错误码
        public int errCode
        {
            // Zero is never written by Encode, so a receiver can't tell an errCode of 0 from one
            // that was left out; any nonzero value is sent under tag 8032.
            get;
            set;
        }

        // 英雄表id
        public int heroCfgID
        {
            get;
            set;
        }

        // 解锁羁绊
        public int favorLevel
        {
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            // Each field is written only when nonzero. With errCode 0, heroCfgID 5 and favorLevel
            // 2, the output is tag 8 then 5, then tag 16 then 2, and nothing for errCode.
            if (errCode != 0)
            {
                writer.WriteTag(8032); // number | 8bit type = 1004 << 3 | 0
                writer.WriteInt32(errCode);
            }

            if (heroCfgID != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt32(heroCfgID);
            }

            if (favorLevel != 0)
            {
                writer.WriteTag(16); // number | 8bit type = 2 << 3 | 0
                writer.WriteInt32(favorLevel);
            }
        }

        /// <summary>
        /// Clears all three fields before reading, so a reused instance keeps no values from an
        /// earlier message; any field the stream leaves out stays 0, which matches what Encode
        /// omits.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            heroCfgID = 0;
            favorLevel = 0;

            uint tag;
            // A ReadTag result of 0 ends the loop. Each case must match a tag that Encode writes
            // exactly, and if the same tag comes twice the later value overwrites the earlier one.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: heroCfgID = reader.ReadInt32(); break;
                    case 16: favorLevel = reader.ReadInt32(); break;

                    default:
                        // Tags with no case, including a known field number sent with another wire
                        // type, end up here. For example, field 1 with wire type 2 gives tag 10,
                        // not 8, so it is skipped and reading goes on.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the same defaults that Decode starts from, so a reset instance encodes to no bytes
        /// at all.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            heroCfgID = 0;
            favorLevel = 0;
        }

        // -- IMessage
    }
    #endregion

    #region 英雄剧情解锁

    /// <summary>
    /// Names HeroStoryRewardAck, declared just below, as the reply class for this request. The name
    /// is a plain string, not a type reference, so it does not follow a rename of that class.
    /// </summary>
    [ResponseType("HeroStoryRewardAck")]
    // 解锁英雄剧情
    public sealed class HeroStoryRewardReq : IRequest
    {
        // 英雄表id
        public int heroCfgID
        {
            // Sent as field 1; a heroCfgID of 0 is not written, so the receiving side reads it
            // back as 0.
            get;
            set;
        }

        // 解锁羁绊
        public int favorLevel
        {
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            // Field numbers 1 and 2 here are the same numbers that HeroStoryRewardAck uses for
            // heroCfgID and favorLevel; the ack only adds errCode at 1004.
            if (heroCfgID != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt32(heroCfgID);
            }

            if (favorLevel != 0)
            {
                writer.WriteTag(16); // number | 8bit type = 2 << 3 | 0
                writer.WriteInt32(favorLevel);
            }
        }

        /// <summary>
        /// Resets both fields first, so a stream with only tag 16 yields heroCfgID 0 and the sent
        /// favorLevel.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            heroCfgID = 0;
            favorLevel = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: heroCfgID = reader.ReadInt32(); break;
                    case 16: favorLevel = reader.ReadInt32(); break;

                    default:
                        // Unknown fields are skipped rather than rejected, so a peer that sends
                        // extra fields can still be read by this class.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Leaves the request in the state whose encoding is empty: both fields zero.
        /// </summary>
        public void Reset()
        {
            heroCfgID = 0;
            favorLevel = 0;
        }

        // -- IMessage
    }
    // 解锁英雄剧情收获
    public sealed class HeroStoryRewardAck : IResponse
    {
        // 错误码
        public int errCode
        {
            // Like the other acks, errCode sits at field 1004 and is written only when nonzero.
            get;
            set;
        }

        // 英雄表id
        public int heroCfgID
        {
            get;
            set;
        }

        // 解锁羁绊
        public int favorLevel
        {
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            // Writes errCode first, but Decode matches by tag inside a switch, so the order of
            // fields on the wire does not matter for reading.
            if (errCode != 0)
            {
                writer.WriteTag(8032); // number | 8bit type = 1004 << 3 | 0
                writer.WriteInt32(errCode);
            }

            if (heroCfgID != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt32(heroCfgID);
            }

            if (favorLevel != 0)
            {
                writer.WriteTag(16); // number | 8bit type = 2 << 3 | 0
                writer.WriteInt32(favorLevel);
            }
        }

        /// <summary>
        /// All three fields are cleared up front; an ack carrying only errCode decodes with
        /// heroCfgID and favorLevel at 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            heroCfgID = 0;
            favorLevel = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: heroCfgID = reader.ReadInt32(); break;
                    case 16: favorLevel = reader.ReadInt32(); break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the ack to all-zero fields, the same state Decode starts from.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            heroCfgID = 0;
            favorLevel = 0;
        }

        // -- IMessage
    }
    #endregion

    #region 英雄总羁绊解锁
    /// <summary>
    /// Points at HeroTotalFavorLevelRewardAck by name, declared below in this region.
    /// </summary>
    [ResponseType("HeroTotalFavorLevelRewardAck")]
    // 领取羁绊总解锁奖励
    public sealed class HeroTotalFavorLevelRewardReq : IRequest
    {
        // 前置总羁绊数
        public int totalFavorLevel
        {
            // The only field of this request, sent as field 1 with tag 8.
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            // A totalFavorLevel of 0 produces an empty message, the same bytes as a new
            // HeroTotalFavorLevelRewardReq.
            if (totalFavorLevel != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt32(totalFavorLevel);
            }
        }

        /// <summary>
        /// Resets totalFavorLevel so that an empty stream decodes to 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            totalFavorLevel = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: totalFavorLevel = reader.ReadInt32(); break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Zeroing the single field makes this request encode to nothing.
        /// </summary>
        public void Reset()
        {
            totalFavorLevel = 0;
        }

        // -- IMessage
    }
    // 领取羁绊总解锁奖励
    public sealed class HeroTotalFavorLevelRewardAck : IResponse
    {
        // 错误码
        public int errCode
        {
            // Written under tag 8032 only when nonzero, as in every ack here.
            get;
            set;
        }

        // 总解锁层级
        public int totalFavorLevel
        {
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032); // number | 8bit type = 1004 << 3 | 0
                writer.WriteInt32(errCode);
            }

            // In the ack, totalFavorLevel uses field 1 with tag 8, the same number it has in the
            // request.
            if (totalFavorLevel != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt32(totalFavorLevel);
            }
        }

        /// <summary>
        /// Both fields start at 0; fields with unknown tags in the stream are skipped by the
        /// default case.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            totalFavorLevel = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: totalFavorLevel = reader.ReadInt32(); break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Restores both fields to the zero defaults that Encode omits.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            totalFavorLevel = 0;
        }

        // -- IMessage
    }

    #endregion

    #region 融合升级
    /// <summary>
    /// Names HeroFusionAck as the reply class for this request.
    /// </summary>
    [ResponseType("HeroFusionAck")]
    // 英雄融合升级
    public sealed class HeroFusionReq : IRequest
    {
        // 英雄表id
        public int heroCfgID
        {
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            // heroCfgID is the only field; an ID of 0 sends an empty request.
            if (heroCfgID != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt32(heroCfgID);
            }
        }

        /// <summary>
        /// Clears heroCfgID and then reads tag 8 as an int32; every other tag is skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            heroCfgID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: heroCfgID = reader.ReadInt32(); break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets heroCfgID back to 0, so the request encodes to no bytes.
        /// </summary>
        public void Reset()
        {
            heroCfgID = 0;
        }

        // -- IMessage
    }
    // 英雄融合升级
    public sealed class HeroFusionAck : IResponse
    {
        // 错误码
        public int errCode
        {
            // Sent under tag 8032 when nonzero; a zero errCode is left off the wire.
            get;
            set;
        }

        // 英雄表id
        public int heroCfgID
        {
            get;
            set;
        }

        // 英雄id
        public long heroID
        {
            // A 64-bit value, unlike the int heroCfgID beside it; Encode and Decode must both use
            // the Int64 calls for it.
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032); // number | 8bit type = 1004 << 3 | 0
                writer.WriteInt32(errCode);
            }

            if (heroCfgID != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt32(heroCfgID);
            }

            // heroID is written with WriteInt64, yet it still uses wire type 0, so its tag 16 has
            // the same form as the int32 fields around it.
            if (heroID != 0)
            {
                writer.WriteTag(16); // number | 8bit type = 2 << 3 | 0
                writer.WriteInt64(heroID);
            }
        }

        /// <summary>
        /// Resets all three fields before the loop, so any of them left out of the stream comes
        /// back as 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            heroCfgID = 0;
            heroID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: heroCfgID = reader.ReadInt32(); break;
                    // Tag 16 must be read with ReadInt64 to match the WriteInt64 in Encode;
                    // reading it as Int32 would not keep values above the int range.
                    case 16: heroID = reader.ReadInt64(); break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Clears all three fields to the values Encode leaves out.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            heroCfgID = 0;
            heroID = 0;
        }

        // -- IMessage
    }
    #endregion

    #region 突破升星
    /// <summary>
    /// Names HeroStarUpAck as the reply class for this request.
    /// </summary>
    [ResponseType("HeroStarUpAck")]
    // 突破升星
    public sealed class HeroStarUpReq : IRequest
    {
        // 英雄ID
        public long heroID
        {
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            // This request identifies the hero by its 64-bit heroID, not by heroCfgID. It is sent
            // as field 1 through WriteInt64.
            if (heroID != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt64(heroID);
            }
        }

        /// <summary>
        /// Clears heroID, then reads tag 8 as int64.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            heroID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: heroID = reader.ReadInt64(); break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Resets heroID to 0, which makes the encoded request empty.
        /// </summary>
        public void Reset()
        {
            heroID = 0;
        }

        // -- IMessage
    }
    // 突破升星
    public sealed class HeroStarUpAck : IResponse
    {
        // 错误码
        public int errCode
        {
            // As in the other acks, errCode takes field 1004 so that heroID can use field 1.
            get;
            set;
        }

        // 英雄ID
        public long heroID
        {
            get;
            set;
        }

        // 起始星阶
        public int fromStarLevel
        {
            // Forms a pair with toStarLevel below. Both are written only when nonzero, so a star
            // level of 0 reaches the receiver as an absent field.
            get;
            set;
        }

        // 终止星阶
        public int toStarLevel
        {
            get;
            set;
        }

        // 升星步骤起始
        public int fromStarStep
        {
            // Forms a pair with toStarStep, sent at fields 4 and 5.
            get;
            set;
        }

        // 升星步骤终止
        public int toStarStep
        {
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032); // number | 8bit type = 1004 << 3 | 0
                writer.WriteInt32(errCode);
            }

            if (heroID != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt64(heroID);
            }

            // The four star fields use field numbers 2 to 5, which give tags 16, 24, 32 and 40;
            // each step of 8 in the tag is one field number.
            if (fromStarLevel != 0)
            {
                writer.WriteTag(16); // number | 8bit type = 2 << 3 | 0
                writer.WriteInt32(fromStarLevel);
            }

            if (toStarLevel != 0)
            {
                writer.WriteTag(24); // number | 8bit type = 3 << 3 | 0
                writer.WriteInt32(toStarLevel);
            }

            if (fromStarStep != 0)
            {
                writer.WriteTag(32); // number | 8bit type = 4 << 3 | 0
                writer.WriteInt32(fromStarStep);
            }

            // toStarStep is the last field, at field 5 with tag 40.
            if (toStarStep != 0)
            {
                writer.WriteTag(40); // number | 8bit type = 5 << 3 | 0
                writer.WriteInt32(toStarStep);
            }
        }

        /// <summary>
        /// Clears all six fields first, so an ack with only an errCode decodes with every star
        /// value at 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            heroID = 0;
            fromStarLevel = 0;
            toStarLevel = 0;
            fromStarStep = 0;
            toStarStep = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Cases follow Encode's tags one for one; heroID alone among them is read as
                    // int64.
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: heroID = reader.ReadInt64(); break;
                    case 16: fromStarLevel = reader.ReadInt32(); break;
                    case 24: toStarLevel = reader.ReadInt32(); break;
                    case 32: fromStarStep = reader.ReadInt32(); break;
                    case 40: toStarStep = reader.ReadInt32(); break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Zeroes all six fields, the same state Decode starts from.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            heroID = 0;
            fromStarLevel = 0;
            toStarLevel = 0;
            fromStarStep = 0;
            toStarStep = 0;
        }

        // -- IMessage
    }
    #endregion

    #region 获取英雄
    /// <summary>
    /// Names HeroPieceExchangeAck as the reply class for this request.
    /// </summary>
    [ResponseType("HeroPieceExchangeAck")]
    // 英雄碎片兑换
    public sealed class HeroPieceExchangeReq : IRequest
    {
        // 英雄表id
        public int heroCfgID
        {
            get;
            set;
        }

        // 兑换数量
        public int count
        {
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            if (heroCfgID != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt32(heroCfgID);
            }

            // A count of 0 is not sent, so the receiving side cannot tell it from a missing count.
            if (count != 0)
            {
                writer.WriteTag(16); // number | 8bit type = 2 << 3 | 0
                writer.WriteInt32(count);
            }
        }

        /// <summary>
        /// Resets heroCfgID and count, then fills them from tags 8 and 16.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            heroCfgID = 0;
            count = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: heroCfgID = reader.ReadInt32(); break;
                    case 16: count = reader.ReadInt32(); break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Clears both fields to the zero defaults.
        /// </summary>
        public void Reset()
        {
            heroCfgID = 0;
            count = 0;
        }

        // -- IMessage
    }
    // 英雄碎片兑换
    public sealed class HeroPieceExchangeAck : IResponse
    {
        // 错误码
        public int errCode
        {
            // errCode is this ack's only field, so an ack with errCode 0 encodes to zero bytes.
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032); // number | 8bit type = 1004 << 3 | 0
                writer.WriteInt32(errCode);
            }
        }

        /// <summary>
        /// Any tag other than 8032 is skipped, so errCode is the only value this ack can take from
        /// the stream.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets errCode back to 0.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
        }

        // -- IMessage
    }
    #endregion

    #region 英雄技能升级

    /// <summary>
    /// Names HeroSkillLevelUpAck as the reply class for this request.
    /// </summary>
    [ResponseType("HeroSkillLevelUpAck")]
    // 英雄技能升级
    public sealed class HeroSkillLevelUpReq : IRequest
    {
        // 英雄ID
        public long heroID
        {
            get;
            set;
        }

        // 技能ID
        public int skillID
        {
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            // heroID is 64-bit and goes through WriteInt64; skillID follows as an int32 at field
            // 2.
            if (heroID != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt64(heroID);
            }

            if (skillID != 0)
            {
                writer.WriteTag(16); // number | 8bit type = 2 << 3 | 0
                writer.WriteInt32(skillID);
            }
        }

        /// <summary>
        /// Both fields reset to 0 before reading; tag 8 is read as int64 and tag 16 as int32.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            heroID = 0;
            skillID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: heroID = reader.ReadInt64(); break;
                    case 16: skillID = reader.ReadInt32(); break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Zeroes heroID and skillID.
        /// </summary>
        public void Reset()
        {
            heroID = 0;
            skillID = 0;
        }

        // -- IMessage
    }
    // 英雄技能升级
    public sealed class HeroSkillLevelUpAck : IResponse
    {
        // 错误码
        public int errCode
        {
            // Placed at field 1004 so that heroID, skillID and level can keep the numbers 1 to 3
            // they use elsewhere.
            get;
            set;
        }

        // 英雄ID
        public long heroID
        {
            get;
            set;
        }

        // 技能ID
        public int skillID
        {
            get;
            set;
        }

        // 技能等级
        public int level
        {
            // Written at field 3 with tag 24; a level of 0 is left out, like every zero field
            // here.
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            // heroID and skillID use the same field numbers as in HeroSkillLevelUpReq, and the ack
            // adds level at field 3.
            if (errCode != 0)
            {
                writer.WriteTag(8032); // number | 8bit type = 1004 << 3 | 0
                writer.WriteInt32(errCode);
            }

            if (heroID != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt64(heroID);
            }

            if (skillID != 0)
            {
                writer.WriteTag(16); // number | 8bit type = 2 << 3 | 0
                writer.WriteInt32(skillID);
            }

            if (level != 0)
            {
                writer.WriteTag(24); // number | 8bit type = 3 << 3 | 0
                writer.WriteInt32(level);
            }
        }

        /// <summary>
        /// Clears all four fields before the loop, so a missing level reads as 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            heroID = 0;
            skillID = 0;
            level = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: heroID = reader.ReadInt64(); break;
                    case 16: skillID = reader.ReadInt32(); break;
                    case 24: level = reader.ReadInt32(); break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Returns all four fields to 0.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            heroID = 0;
            skillID = 0;
            level = 0;
        }

        // -- IMessage
    }
    #endregion

    #region 心动技
    /// <summary>
    /// Names UseSweetheartSkillAck as the reply class for this request.
    /// </summary>
    [ResponseType("UseSweetheartSkillAck")]
    // 释放心动技
    public sealed class UseSweetheartSkillReq : IRequest
    {
        // 技能ID
        public int skillID
        {
            get;
            set;
        }

        // 英雄表id
        public int heroCfgID
        {
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            // Here skillID is field 1 and heroCfgID is field 2, the reverse of UseSpecialSkillReq,
            // where heroCfgID is 1 and skillID is 2.
            if (skillID != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt32(skillID);
            }

            if (heroCfgID != 0)
            {
                writer.WriteTag(16); // number | 8bit type = 2 << 3 | 0
                writer.WriteInt32(heroCfgID);
            }
        }

        /// <summary>
        /// Resets both fields, then maps tag 8 to skillID and tag 16 to heroCfgID, following this
        /// class's own order.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            skillID = 0;
            heroCfgID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: skillID = reader.ReadInt32(); break;
                    case 16: heroCfgID = reader.ReadInt32(); break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Zeroes skillID and heroCfgID.
        /// </summary>
        public void Reset()
        {
            skillID = 0;
            heroCfgID = 0;
        }

        // -- IMessage
    }
    // 释放心动技
    public sealed class UseSweetheartSkillAck : IResponse
    {
        // 错误码
        public int errCode
        {
            get;
            set;
        }

        /// <summary>
        /// A nested message at field 1 with wire type 2; null stands for a field that is not
        /// present.
        /// </summary>
        public SkillTriggerData triggerData
        {
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            // errCode follows the same rule as the other acks: it is written only when nonzero.
            if (errCode != 0)
            {
                writer.WriteTag(8032); // number | 8bit type = 1004 << 3 | 0
                writer.WriteInt32(errCode);
            }

            // Tag 10 is written only when triggerData is set. The nested Encode then runs between
            // WriteMessageStart and WriteMessageEnd, which frame the child's fields.
            if (triggerData != null)
            {
                writer.WriteTag(10); // message | 8bit type = 1 << 3 | 2
                writer.WriteMessageStart();
                if (triggerData != null) triggerData.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// triggerData is set to null first, so an ack without tag 10 decodes with no trigger data.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            triggerData = null;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    // A new SkillTriggerData is created before ReadMessageStart is checked, so
                    // triggerData is not null even when that call returns false and nothing is
                    // decoded into it. A second tag 10 replaces the first object rather than
                    // merging into it.
                    case 10:
                        this.triggerData = new SkillTriggerData();
                        if (reader.ReadMessageStart())
                        {
                            this.triggerData.Decode(reader);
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
        /// Sets errCode to 0 and drops triggerData.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            triggerData = null;
        }

        // -- IMessage
    }
    #endregion

    #region 特殊技能
    /// <summary>
    /// Names UseSpecialSkillAck as the reply class for this request.
    /// </summary>
    [ResponseType("UseSpecialSkillAck")]
    // 释放特殊技能
    public sealed class UseSpecialSkillReq : IRequest
    {
        // 英雄配置id
        public int heroCfgID
        {
            get;
            set;
        }

        // 技能ID
        public int skillID
        {
            get;
            set;
        }

        // 额外数据
        public SpecialSkillExtraData extraData
        {
            // A nested message sent at field 3 with tag 26; it stays null when absent.
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            if (heroCfgID != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt32(heroCfgID);
            }

            if (skillID != 0)
            {
                writer.WriteTag(16); // number | 8bit type = 2 << 3 | 0
                writer.WriteInt32(skillID);
            }

            // extraData is written last, framed by WriteMessageStart and WriteMessageEnd, and is
            // left out entirely when null.
            if (extraData != null)
            {
                writer.WriteTag(26); // message | 8bit type = 3 << 3 | 2
                writer.WriteMessageStart();
                if (extraData != null) extraData.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Clears both ints and nulls extraData before reading, so a request without tag 26 has no
        /// extra data.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            heroCfgID = 0;
            skillID = 0;
            extraData = null;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: heroCfgID = reader.ReadInt32(); break;
                    case 16: skillID = reader.ReadInt32(); break;
                    // As with triggerData, the object is created before ReadMessageStart is
                    // checked, so an extraData that fails to open is still a new, unfilled
                    // instance.
                    case 26:
                        this.extraData = new SpecialSkillExtraData();
                        if (reader.ReadMessageStart())
                        {
                            this.extraData.Decode(reader);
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
        /// Resets the ints and nulls extraData.
        /// </summary>
        public void Reset()
        {
            heroCfgID = 0;
            skillID = 0;
            extraData = null;
        }

        // -- IMessage
    }
    // 释放特殊技能
    public sealed class UseSpecialSkillAck : IResponse
    {
        // 错误码
        public int errCode
        {
            // Field 1004 again, so the rest of the ack can keep the request's field numbers.
            get;
            set;
        }

        // 英雄配置ID
        public int heroCfgID
        {
            get;
            set;
        }

        // 技能ID
        public int skillID
        {
            get;
            set;
        }

        // 额外数据
        public SpecialSkillExtraData extraData
        {
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            // This ack follows the request's layout: heroCfgID, skillID and extraData keep field
            // numbers 1, 2 and 3, and errCode is added at 1004.
            if (errCode != 0)
            {
                writer.WriteTag(8032); // number | 8bit type = 1004 << 3 | 0
                writer.WriteInt32(errCode);
            }

            if (heroCfgID != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt32(heroCfgID);
            }

            if (skillID != 0)
            {
                writer.WriteTag(16); // number | 8bit type = 2 << 3 | 0
                writer.WriteInt32(skillID);
            }

            if (extraData != null)
            {
                writer.WriteTag(26); // message | 8bit type = 3 << 3 | 2
                writer.WriteMessageStart();
                if (extraData != null) extraData.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Clears all four fields up front, so a failed ack that carries only errCode decodes with
        /// extraData null.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            heroCfgID = 0;
            skillID = 0;
            extraData = null;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: heroCfgID = reader.ReadInt32(); break;
                    case 16: skillID = reader.ReadInt32(); break;
                    // A new SpecialSkillExtraData is created for each tag 26, so a repeated tag
                    // replaces the earlier object.
                    case 26:
                        this.extraData = new SpecialSkillExtraData();
                        if (reader.ReadMessageStart())
                        {
                            this.extraData.Decode(reader);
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
        /// Zeroes the ints and nulls extraData.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            heroCfgID = 0;
            skillID = 0;
            extraData = null;
        }

        // -- IMessage
    }
    #endregion

    #region 同步地图战斗数据

    // 推送英雄数据刷新
    public sealed class UpdateMapHeroDataNtf : IMessage
    {
        // 行军队伍ID
        public long troopId
        {
            // Unlike the acks, this notification has no errCode, and its field numbers start at 1
            // with troopId.
            get;
            set;
        }

        // 英雄ID
        public long heroId
        {
            get;
            set;
        }

        // 英雄数据变化标志，用于区分数据到底那些被修改
        public MapHeroUpdateDataFlag flag
        {
            // Its comment says it marks which data changed; it is sent as an enum at field 3.
            get;
            set;
        }

        // 更新的英雄数据
        public MapHeroData updateHeroData
        {
            get;
            set;
        }

        // 更新的数值数据
        public MapNumericData updateNumericData
        {
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            // Both IDs are 64-bit and go through WriteInt64 at fields 1 and 2.
            if (troopId != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt64(troopId);
            }

            if (heroId != 0)
            {
                writer.WriteTag(16); // number | 8bit type = 2 << 3 | 0
                writer.WriteInt64(heroId);
            }

            // flag is skipped when it equals MapHeroUpdateDataFlag.None, so None is what the
            // receiver gets when the field is absent. WriteEnum is given the enum's int value.
            if (flag != MapHeroUpdateDataFlag.None)
            {
                writer.WriteTag(24); // number | 8bit type = 3 << 3 | 0
                writer.WriteEnum((int)flag);
            }

            // The two nested messages, at fields 4 and 5, are each written only when set, so
            // either or both can be left out.
            if (updateHeroData != null)
            {
                writer.WriteTag(34); // message | 8bit type = 4 << 3 | 2
                writer.WriteMessageStart();
                if (updateHeroData != null) updateHeroData.Encode(writer);
                writer.WriteMessageEnd();
            }

            if (updateNumericData != null)
            {
                writer.WriteTag(42); // message | 8bit type = 5 << 3 | 2
                writer.WriteMessageStart();
                if (updateNumericData != null) updateNumericData.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Everything is reset first, with flag set to None, the value Encode omits.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            troopId = 0;
            heroId = 0;
            flag = MapHeroUpdateDataFlag.None; // 默认值
            updateHeroData = null;
            updateNumericData = null;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: troopId = reader.ReadInt64(); break;
                    case 16: heroId = reader.ReadInt64(); break;
                    // The cast accepts any integer, so a flag number that this enum does not
                    // define is kept as that raw value rather than rejected.
                    case 24: flag = (MapHeroUpdateDataFlag)reader.ReadEnum(); break;
                    // Each nested field gets a new object before ReadMessageStart is checked, so
                    // it is not null once its tag has been seen, even if nothing could be decoded
                    // into it.
                    case 34:
                        this.updateHeroData = new MapHeroData();
                        if (reader.ReadMessageStart())
                        {
                            this.updateHeroData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 42:
                        this.updateNumericData = new MapNumericData();
                        if (reader.ReadMessageStart())
                        {
                            this.updateNumericData.Decode(reader);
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
        /// Resets the IDs to 0, flag to None and both nested messages to null, matching Decode's
        /// starting state.
        /// </summary>
        public void Reset()
        {
            troopId = 0;
            heroId = 0;
            flag = MapHeroUpdateDataFlag.None;
            updateHeroData = null;
            updateNumericData = null;
        }

        // -- IMessage
    }
    #endregion

    #region 通用英雄升级
    /// <summary>
    /// Names CommonLevelUpAck as the reply class for this request.
    /// </summary>
    [ResponseType("CommonLevelUpAck")]
    // 通用升级
    public sealed class CommonLevelUpReq : IRequest
    {
        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
        }

        /// <summary>
        /// This request has no fields. Encode writes nothing, and Decode reads through the stream
        /// skipping every tag, so any content is consumed and dropped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Nothing to reset, since the request holds no state.
        /// </summary>
        public void Reset()
        {
        }

        // -- IMessage
    }
    // 通用升级
    public sealed class CommonLevelUpAck : IResponse
    {
        // 错误码
        public int errCode
        {
            // errCode is written only when nonzero, under tag 8032.
            get;
            set;
        }

        // 升级的等级
        public int commonLevel
        {
            // Sent at field 1 with tag 8; a level of 0 is left out.
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            // An ack with errCode 0 and commonLevel 0 encodes to no bytes.
            if (errCode != 0)
            {
                writer.WriteTag(8032); // number | 8bit type = 1004 << 3 | 0
                writer.WriteInt32(errCode);
            }

            if (commonLevel != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt32(commonLevel);
            }
        }

        /// <summary>
        /// Resets both fields, then reads tag 8032 into errCode and tag 8 into commonLevel.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            commonLevel = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: commonLevel = reader.ReadInt32(); break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Zeroes errCode and commonLevel.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            commonLevel = 0;
        }

        // -- IMessage
    }
    #endregion

    #region 英雄换装
    /// <summary>
    /// Names HeroChangeDressAck as the reply class for this request.
    /// </summary>
    [ResponseType("HeroChangeDressAck")]
    // 英雄换装
    public sealed class HeroChangeDressReq : IRequest
    {
        // 英雄ID
        public long heroID
        {
            get;
            set;
        }

        // 皮肤配置ID
        public int dressCfgID
        {
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            // heroID goes out as int64 at field 1 and dressCfgID as int32 at field 2; either is
            // left out when 0.
            if (heroID != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt64(heroID);
            }

            if (dressCfgID != 0)
            {
                writer.WriteTag(16); // number | 8bit type = 2 << 3 | 0
                writer.WriteInt32(dressCfgID);
            }
        }

        /// <summary>
        /// Resets both fields and reads tags 8 and 16 with the matching Int64 and Int32 calls.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            heroID = 0;
            dressCfgID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: heroID = reader.ReadInt64(); break;
                    case 16: dressCfgID = reader.ReadInt32(); break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Clears heroID and dressCfgID.
        /// </summary>
        public void Reset()
        {
            heroID = 0;
            dressCfgID = 0;
        }

        // -- IMessage
    }
    // 英雄换装
    public sealed class HeroChangeDressAck : IResponse
    {
        // 错误码
        public int errCode
        {
            // Field 1004, the same as in every ack here.
            get;
            set;
        }

        // 英雄ID
        public long heroID
        {
            get;
            set;
        }

        // 皮肤配置ID
        public int dressCfgID
        {
            get;
            set;
        }

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            // heroID and dressCfgID keep the request's field numbers 1 and 2, and errCode comes
            // first at 1004.
            if (errCode != 0)
            {
                writer.WriteTag(8032); // number | 8bit type = 1004 << 3 | 0
                writer.WriteInt32(errCode);
            }

            if (heroID != 0)
            {
                writer.WriteTag(8); // number | 8bit type = 1 << 3 | 0
                writer.WriteInt64(heroID);
            }

            if (dressCfgID != 0)
            {
                writer.WriteTag(16); // number | 8bit type = 2 << 3 | 0
                writer.WriteInt32(dressCfgID);
            }
        }

        /// <summary>
        /// Clears all three fields, so a missing heroID or dressCfgID reads as 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            heroID = 0;
            dressCfgID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 8: heroID = reader.ReadInt64(); break;
                    case 16: dressCfgID = reader.ReadInt32(); break;

                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Returns all three fields to 0.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            heroID = 0;
            dressCfgID = 0;
        }

        // -- IMessage
    }
    #endregion
    #region 皮肤解锁
    /// <summary>
    /// Carries a map from int keys to long values as repeated field 1 (tag 10). There is one nested
    /// entry per pair, with the key at field 1 and the value at field 2, which is how the protobuf
    /// format lays out map fields.
    /// </summary>
    public sealed class UnlockHeroSkinNtf : IMessage
    {
        /// <summary>
        /// The setter is private, so callers fill the existing dictionary rather than replace it,
        /// and Decode and Reset clear it in place.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, long> unlockSkins { get; private set; } = new System.Collections.Generic.Dictionary<int, long>();

        // ++ IMessage

        public void Encode(CodedOutputStream writer)
        {
            // The dictionary's enumeration order sets the order of entries on the wire, and an
            // empty dictionary writes nothing. For key 7 and value 0, the entry holds only tag 8
            // and 7, because zero parts are left out.
            foreach (var kv in unlockSkins)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (kv.Key != 0) { writer.WriteTag(8); writer.WriteInt32(kv.Key); }
                if (kv.Value != 0) { writer.WriteTag(16); writer.WriteInt64(kv.Value); }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Clear runs first, so entries from an earlier decode do not mix with the new ones.
            unlockSkins.Clear();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // The entry is read only when ReadMessageStart returns true; otherwise
                        // nothing is added for this tag.
                        if (reader.ReadMessageStart())
                        {
                            // key and value start at 0 for each entry, so an entry that leaves out
                            // either part decodes to 0 for it, which matches how Encode drops
                            // zeros.
                            int key = 0;
                            long value = 0;
                            // The inner loop reuses the tag variable; once it ends, the outer loop
                            // reads its next tag afresh.
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8: key = reader.ReadInt32(); break;
                                    case 16: value = reader.ReadInt64(); break;

                                    default: reader.SkipLastField(); break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException when the key is already
                            // present, so two entries with the same key in one message end the
                            // decode at that point, unlike the last-wins assignment used for the
                            // scalar fields.
                            unlockSkins.Add(key, value);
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
            // Empties the dictionary in place, which leaves the notification encoding to no bytes.
            unlockSkins.Clear();
        }


        // -- IMessage
    }
    #endregion
}
