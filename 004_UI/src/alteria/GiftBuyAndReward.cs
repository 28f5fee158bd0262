/*
 * Defines the messages for buying gifts, claiming gift rewards and changing a daily pack hero, and
 * the server notifications about gifts, currency and pay totals. Each one is a class with Encode,
 * Decode and Reset over a protobuf-style tagged stream. Encode writes a field only when it differs
 * from its default, so zero, false, null or an empty string are sent as nothing. Decode first puts
 * every field back to its default, then reads tags until ReadTag returns 0, and SkipLastField
 * passes over any tag it does not know. Each request carries a ResponseType attribute naming its
 * Ack class in this file, and each Ack carries errCode under tag 8032. Nested blocks are written
 * between WriteMessageStart and WriteMessageEnd and read between ReadMessageStart and
 * ReadMessageEnd, so an Encode and its Decode must keep the same calls in the same order.
 */
using System;
using System.Collections.Generic;
using Framework;
using GARBEZO.Google.Protobuf;


// Auto Generated C# Code.
namespace alteria
{
    /// <summary>
    /// Notification carrying one nested GiftInfo as field 1. Each tag is the field number times 8
    /// plus the wire type: 8 is field 1 varint, 10 is field 1 length-delimited, 16 is field 2
    /// varint, 18 is field 2 length-delimited, 24 is field 3 varint, 26 is field 3
    /// length-delimited, 32 is field 4 varint and 34 is field 4 length-delimited.
    /// </summary>
    public sealed class NewGiftInfoNtf: IMessage
    {
        public GiftInfo giftInfo { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // When giftInfo is null nothing at all is written, not even the tag, so the receiver's
            // Decode leaves giftInfo null.
            if (giftInfo != null)
            {
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                if (giftInfo != null)
                {
                    giftInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Clearing first means a stream without tag 10 yields null rather than a value left
            // over from an earlier Decode on the same instance.
            giftInfo = null;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 10u:
                    {
                        // The new GiftInfo is assigned before ReadMessageStart is checked. If that
                        // call returns false, giftInfo holds an empty instance rather than null,
                        // and the loop goes on to the next tag.
                        giftInfo = new GiftInfo();
                        if (!reader.ReadMessageStart()) break;
                        
                        giftInfo.Decode(reader);
                        reader.ReadMessageEnd();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Restores the same default that Decode starts from, so the instance can be reused for
        /// another message.
        /// </summary>
        public void Reset()
        {
            giftInfo = null;
        }

    }

    /// <summary>
    /// Notification naming one gift by its 64-bit id, sent as a varint in field 1 (tag 8).
    /// </summary>
    public sealed class RemoveGiftInfosNtf: IMessage
    {
        public long giftId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // A giftId of 0 is not written, so on the receiving side a gift id of 0 cannot be told
            // apart from a missing field.
            if (giftId != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(giftId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            giftId = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8u:
                    {
                        // If tag 8 appears more than once in the stream, each read overwrites the
                        // last, so the final value wins.
                        giftId =  reader.ReadInt64();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            giftId = 0L;
        }

    }

    /// <summary>
    /// Request paired with BuyGiftAck through the attribute. It carries the buy type, a gift id, a
    /// config id and an optional nested BuyGiftExtraInfo as fields 1 to 4.
    /// </summary>
    [ResponseType("BuyGiftAck")]
    public sealed class BuyGiftReq: IRequest
    {
        public BuyType giftType { get; set; }

        public long giftID { get; set; }

        public int giftCfgID { get; set; }

        public BuyGiftExtraInfo extarInfo { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // The enum is left out when its numeric value is 0. Otherwise it is written as its int
            // value: a BuyType whose value is 2 goes out as tag 8 followed by varint 2.
            if (giftType != (BuyType)0)
            {
                writer.WriteTag(8u);
                writer.WriteEnum((int)giftType);
            }
            if (giftID != 0L)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(giftID);
            }
            if (giftCfgID != 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt32(giftCfgID);
            }
            if (extarInfo != null)
            {
                // Tag 34 is field 4 with wire type 2 (4 × 8 + 2), the nested extarInfo block,
                // placed after the three scalar fields.
                writer.WriteTag(34u);
                writer.WriteMessageStart();
                if (extarInfo != null)
                {
                    extarInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Decode starts giftType at BuyType.Gift, so a stream without tag 8 leaves it as
            // BuyType.Gift. Reset uses the same value.
            giftType = BuyType.Gift;
            giftID = 0L;
            giftCfgID = 0;
            extarInfo = null;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8u:
                    {
                        // The raw int is cast straight to BuyType, so a number the enum does not
                        // name is stored as it is.
                        giftType = (BuyType)reader.ReadEnum();
                        break;
                    }
                    case 16u:
                    {
                        giftID =  reader.ReadInt64();
                        break;
                    }
                    case 24u:
                    {
                        giftCfgID =  reader.ReadInt32();
                        break;
                    }
                    case 34u:
                    {
                        // As in NewGiftInfoNtf, extarInfo is non-null once tag 34 has been seen,
                        // even when ReadMessageStart returns false.
                        extarInfo = new BuyGiftExtraInfo();
                        if (!reader.ReadMessageStart()) break;
                        
                        extarInfo.Decode(reader);
                        reader.ReadMessageEnd();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            giftType = BuyType.Gift;
            giftID = 0L;
            giftCfgID = 0;
            extarInfo = null;
        }

    }

    /// <summary>
    /// Reply to BuyGiftReq. It has errCode in field 1004, then the bought gift's id, its config id,
    /// an inner currency amount and a donate flag in fields 1 to 4.
    /// </summary>
    public sealed class BuyGiftAck: IResponse
    {
        public int errCode { get; set; }

        public long giftID { get; set; }

        public int giftCfgID { get; set; }

        public long innerCurrency { get; set; }

        public bool isDonateGift { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                // Tag 8032 is field 1004 with wire type 0 (1004 × 8 = 8032). Encode writes it
                // first, but Decode matches tags in any order through its switch, so its position
                // on the wire does not matter.
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            if (giftID != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(giftID);
            }
            if (giftCfgID != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt32(giftCfgID);
            }
            if (innerCurrency != 0L)
            {
                writer.WriteTag(24u);
                writer.WriteInt64(innerCurrency);
            }
            // Only true is written. False is the default and is left off, and Decode restores it
            // when the tag is absent.
            if (isDonateGift != false)
            {
                writer.WriteTag(32u);
                writer.WriteBool(isDonateGift);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // All five fields are reset before reading, so an Ack that arrives without tag 8032
            // decodes with errCode 0.
            errCode = 0;
            giftID = 0L;
            giftCfgID = 0;
            innerCurrency = 0L;
            isDonateGift = false;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032u:
                    {
                        errCode =  reader.ReadInt32();
                        break;
                    }
                    case 8u:
                    {
                        giftID =  reader.ReadInt64();
                        break;
                    }
                    case 16u:
                    {
                        giftCfgID =  reader.ReadInt32();
                        break;
                    }
                    case 24u:
                    {
                        innerCurrency =  reader.ReadInt64();
                        break;
                    }
                    case 32u:
                    {
                        isDonateGift =  reader.ReadBool();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            errCode = 0;
            giftID = 0L;
            giftCfgID = 0;
            innerCurrency = 0L;
            isDonateGift = false;
        }

    }

    /// <summary>
    /// Notification with the same gift id, config id and donate flag as BuyGiftAck, numbered as
    /// fields 1 to 3 with no errCode or currency. The donate flag uses tag 24 here but tag 32 in
    /// BuyGiftAck, so the two layouts can't be swapped.
    /// </summary>
    public sealed class BuyGiftSuccessNtf: IMessage
    {
        public long giftID { get; set; }

        public int giftCfgID { get; set; }

        public bool isDonateGift { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (giftID != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(giftID);
            }
            if (giftCfgID != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt32(giftCfgID);
            }
            if (isDonateGift != false)
            {
                writer.WriteTag(24u);
                writer.WriteBool(isDonateGift);
            }
        }

        /// <summary>
        /// Same decoding pattern as the rest of the file: defaults first, then one switch case per
        /// known tag, and unknown tags are skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            giftID = 0L;
            giftCfgID = 0;
            isDonateGift = false;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8u:
                    {
                        giftID =  reader.ReadInt64();
                        break;
                    }
                    case 16u:
                    {
                        giftCfgID =  reader.ReadInt32();
                        break;
                    }
                    case 24u:
                    {
                        isDonateGift =  reader.ReadBool();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            giftID = 0L;
            giftCfgID = 0;
            isDonateGift = false;
        }

    }

    /// <summary>
    /// Request paired with ReceiveSpecialGiftRewardAck, naming a gift by id (field 1) and one
    /// sub-config id (field 2). Either one is left off the wire when it is 0.
    /// </summary>
    [ResponseType("ReceiveSpecialGiftRewardAck")]
    public sealed class ReceiveSpecialGiftRewardReq: IRequest
    {
        public long giftID { get; set; }

        public int subCfgID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (giftID != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(giftID);
            }
            if (subCfgID != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt32(subCfgID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Both fields are zeroed first, so a request that sends only giftID decodes with
            // subCfgID 0.
            giftID = 0L;
            subCfgID = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8u:
                    {
                        giftID =  reader.ReadInt64();
                        break;
                    }
                    case 16u:
                    {
                        subCfgID =  reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            giftID = 0L;
            subCfgID = 0;
        }

    }

    /// <summary>
    /// Reply that echoes giftID and subCfgID and adds an optional GiftExtraInfo in field 2 (tag
    /// 18). subCfgID is field 3 here (tag 24), while it is field 2 in the request.
    /// </summary>
    public sealed class ReceiveSpecialGiftRewardAck: IResponse
    {
        public int errCode { get; set; }

        public long giftID { get; set; }

        public GiftExtraInfo extraInfo { get; set; }

        public int subCfgID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            if (giftID != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(giftID);
            }
            if (extraInfo != null)
            {
                // extraInfo is written between the giftID and subCfgID fields, in field-number
                // order, and only when it is non-null.
                writer.WriteTag(18u);
                writer.WriteMessageStart();
                if (extraInfo != null)
                {
                    extraInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (subCfgID != 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt32(subCfgID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            giftID = 0L;
            extraInfo = null;
            subCfgID = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032u:
                    {
                        errCode =  reader.ReadInt32();
                        break;
                    }
                    case 8u:
                    {
                        giftID =  reader.ReadInt64();
                        break;
                    }
                    case 18u:
                    {
                        // An empty GiftExtraInfo stays assigned when ReadMessageStart returns
                        // false, so a non-null extraInfo does not prove the nested block was read.
                        extraInfo = new GiftExtraInfo();
                        if (!reader.ReadMessageStart()) break;
                        
                        extraInfo.Decode(reader);
                        reader.ReadMessageEnd();
                        break;
                    }
                    case 24u:
                    {
                        subCfgID =  reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reset sets extraInfo to null rather than clearing the nested instance, so a caller still
        /// holding the old GiftExtraInfo keeps its contents.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            giftID = 0L;
            extraInfo = null;
            subCfgID = 0;
        }

    }

    /// <summary>
    /// Request paired with ReceiveAllSpecialGiftRewardAck. It carries only the gift id in field 1,
    /// and carries nothing when the id is 0.
    /// </summary>
    [ResponseType("ReceiveAllSpecialGiftRewardAck")]
    public sealed class ReceiveAllSpecialGiftRewardReq: IRequest
    {
        public long giftID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (giftID != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(giftID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            giftID = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8u:
                    {
                        giftID =  reader.ReadInt64();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            giftID = 0L;
        }

    }

    /// <summary>
    /// Same layout as ReceiveSpecialGiftRewardAck without subCfgID: errCode in field 1004, giftID
    /// in field 1 and the optional GiftExtraInfo in field 2.
    /// </summary>
    public sealed class ReceiveAllSpecialGiftRewardAck: IResponse
    {
        public int errCode { get; set; }

        public long giftID { get; set; }

        public GiftExtraInfo extraInfo { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            if (giftID != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(giftID);
            }
            if (extraInfo != null)
            {
                writer.WriteTag(18u);
                writer.WriteMessageStart();
                if (extraInfo != null)
                {
                    extraInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            giftID = 0L;
            extraInfo = null;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032u:
                    {
                        errCode =  reader.ReadInt32();
                        break;
                    }
                    case 8u:
                    {
                        giftID =  reader.ReadInt64();
                        break;
                    }
                    case 18u:
                    {
                        // As elsewhere, the new GiftExtraInfo is kept even if ReadMessageStart
                        // returns false, which leaves an empty instance.
                        extraInfo = new GiftExtraInfo();
                        if (!reader.ReadMessageStart()) break;
                        
                        extraInfo.Decode(reader);
                        reader.ReadMessageEnd();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            errCode = 0;
            giftID = 0L;
            extraInfo = null;
        }

    }

    /// <summary>
    /// Request paired with ReceiveDailyGiftRewardAck that has no fields. Encode writes nothing, so
    /// the encoded body is empty.
    /// </summary>
    [ResponseType("ReceiveDailyGiftRewardAck")]
    public sealed class ReceiveDailyGiftRewardReq: IRequest
    {
        public void Encode(CodedOutputStream writer)
        {
        }

        /// <summary>
        /// Decode still reads the stream to its end, skipping every tag, so any fields sent are
        /// consumed and ignored.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
        }

    }

    /// <summary>
    /// Reply carrying only errCode. When errCode is 0 Encode writes nothing, and an empty body
    /// decodes back to errCode 0.
    /// </summary>
    public sealed class ReceiveDailyGiftRewardAck: IResponse
    {
        public int errCode { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032u:
                    {
                        errCode =  reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            errCode = 0;
        }

    }

    /// <summary>
    /// Notification carrying one 64-bit inner currency amount in field 1. An amount of 0 is sent as
    /// an empty message and decodes back to 0.
    /// </summary>
    public sealed class InnerCurrencyChangeNtf: IMessage
    {
        public long innerCurrency { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (innerCurrency != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(innerCurrency);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Because the field is zeroed before reading, an empty body is how an amount of 0
            // comes through.
            innerCurrency = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8u:
                    {
                        innerCurrency =  reader.ReadInt64();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            innerCurrency = 0L;
        }

    }

    /// <summary>
    /// Same shape as InnerCurrencyChangeNtf, carrying the new total pay amount as a 64-bit varint
    /// in field 1.
    /// </summary>
    public sealed class TotalPayMoneyChangeNtf: IMessage
    {
        public long newTotalPayMoney { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (newTotalPayMoney != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(newTotalPayMoney);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            newTotalPayMoney = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8u:
                    {
                        newTotalPayMoney =  reader.ReadInt64();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            newTotalPayMoney = 0L;
        }

    }

    /// <summary>
    /// Request paired with ChangeDailyPackHeroAck that sends one hero config id in field 1.
    /// </summary>
    [ResponseType("ChangeDailyPackHeroAck")]
    public sealed class ChangeDailyPackHeroReq: IRequest
    {
        public int heroCfgID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (heroCfgID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(heroCfgID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            heroCfgID = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8u:
                    {
                        heroCfgID =  reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            heroCfgID = 0;
        }

    }

    /// <summary>
    /// Reply with errCode and heroCfgID. heroCfgID keeps field 1 (tag 8), as in the request, so the
    /// echoed id is read the same way on both sides.
    /// </summary>
    public sealed class ChangeDailyPackHeroAck: IResponse
    {
        public int errCode { get; set; }

        public int heroCfgID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            if (heroCfgID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(heroCfgID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            heroCfgID = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032u:
                    {
                        errCode =  reader.ReadInt32();
                        break;
                    }
                    case 8u:
                    {
                        heroCfgID =  reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            errCode = 0;
            heroCfgID = 0;
        }

    }

    /// <summary>
    /// Request paired with ReceiveFreeGrowthFoundRewardAck, holding one sub-config id in field 1.
    /// The property here is spelled subCfgId, while other classes use subCfgID.
    /// </summary>
    [ResponseType("ReceiveFreeGrowthFoundRewardAck")]
    public sealed class ReceiveFreeGrowthFoundRewardReq: IRequest
    {
        public int subCfgId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (subCfgId != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(subCfgId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            subCfgId = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8u:
                    {
                        subCfgId =  reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            subCfgId = 0;
        }

    }

    /// <summary>
    /// Reply with errCode and the same subCfgId in field 1. A subCfgId of 0 is not written and
    /// reads back as 0.
    /// </summary>
    public sealed class ReceiveFreeGrowthFoundRewardAck: IResponse
    {
        public int errCode { get; set; }

        public int subCfgId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            if (subCfgId != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(subCfgId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            subCfgId = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032u:
                    {
                        errCode =  reader.ReadInt32();
                        break;
                    }
                    case 8u:
                    {
                        subCfgId =  reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            errCode = 0;
            subCfgId = 0;
        }

    }

    /// <summary>
    /// Request with no fields, paired with ReceiveAllGrowthFoundRewardAck. Like
    /// ReceiveDailyGiftRewardReq, it encodes to an empty body and ignores anything it is sent.
    /// </summary>
    [ResponseType("ReceiveAllGrowthFoundRewardAck")]
    public sealed class ReceiveAllGrowthFoundRewardReq: IRequest
    {
        public void Encode(CodedOutputStream writer)
        {
        }

        public void Decode(CodedInputStream reader)
        {
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
        }

    }

    /// <summary>
    /// Reply with errCode, two lists of sub-config ids and a list of reward items. It is the only
    /// class in this file with repeated fields, and it uses two list encodings: the id lists are
    /// packed into one block each, and every reward item gets its own tag.
    /// </summary>
    public sealed class ReceiveAllGrowthFoundRewardAck: IResponse
    {
        public int errCode { get; set; }

        /// <summary>
        /// The setter is private, so the list object is created once and only emptied by Decode and
        /// Reset. Code that keeps a reference to it sees those clears.
        /// </summary>
        public List< int > subCfgIds { get; private set; } = new List< int >();

        public List< int > specialSubCfgIds { get; private set; } = new List< int >();

        public List< EndowItemData > rewardItems { get; private set; } = new List< EndowItemData >();

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            // The id list is always written, even when empty: tag 10, an opened block, one varint
            // per element, then the block end. For subCfgIds [3, 5] the stream holds tag 10 and a
            // block with the varints 3 and 5. An empty list still produces tag 10 with an empty
            // block.
            writer.WriteTag(10u);
            writer.WriteMessageStart();
            foreach (var key_0 in subCfgIds)
            {
                writer.WriteInt32(key_0);
            }
            writer.WriteMessageEnd();
            // The special ids follow the same packed form under tag 18, field 2, and are also
            // written when the list is empty.
            writer.WriteTag(18u);
            writer.WriteMessageStart();
            foreach (var key_1 in specialSubCfgIds)
            {
                writer.WriteInt32(key_1);
            }
            writer.WriteMessageEnd();
            // Reward items are not packed: three items produce three separate tag-26 entries, each
            // in its own block. A null item still writes the tag and an empty block, which decodes
            // as a default EndowItemData.
            foreach (var key_2 in rewardItems)
            {
                writer.WriteTag(26u);
                writer.WriteMessageStart();
                if (key_2 != null)
                {
                    key_2.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            // The lists are cleared in place before reading, because the cases below only ever
            // append to them.
            subCfgIds.Clear();
            specialSubCfgIds.Clear();
            rewardItems.Clear();
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032u:
                    {
                        errCode =  reader.ReadInt32();
                        break;
                    }
                    case 10u:
                    {
                        if (!reader.ReadMessageStart()) break;
                        
                        // Ints are read until ReachedLimit reports the end of the block that
                        // ReadMessageStart opened. If tag 10 occurs twice, the second block's
                        // values are added after the first block's values.
                        while (!reader.ReachedLimit)
                        {
                            System.Int32 key_0 = 0;
                            
                            key_0 =  reader.ReadInt32();
                            subCfgIds.Add(key_0);
                        }
                        
                        reader.ReadMessageEnd();
                        break;
                    }
                    case 18u:
                    {
                        if (!reader.ReadMessageStart()) break;
                        
                        // Same loop for field 2. It reuses the name key_0 only as a local, and its
                        // values go into specialSubCfgIds.
                        while (!reader.ReachedLimit)
                        {
                            System.Int32 key_0 = 0;
                            
                            key_0 =  reader.ReadInt32();
                            specialSubCfgIds.Add(key_0);
                        }
                        
                        reader.ReadMessageEnd();
                        break;
                    }
                    case 26u:
                    {
                        // Unlike the single nested fields in this file, the item is added to
                        // rewardItems even when ReadMessageStart returns false, which leaves a
                        // default EndowItemData in the list.
                        var key_2 = new EndowItemData();
                        if (reader.ReadMessageStart())
                        {
                            key_2.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        rewardItems.Add(key_2);
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reset clears the three lists instead of replacing them, in line with their private
        /// setters.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            subCfgIds.Clear();
            specialSubCfgIds.Clear();
            rewardItems.Clear();
        }

    }

    /// <summary>
    /// Notification carrying a single 32-bit config id in field 1. A value of 0 is sent as an empty
    /// body.
    /// </summary>
    public sealed class CreatePackRallyNtf: IMessage
    {
        public int cfgId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (cfgId != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(cfgId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            cfgId = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8u:
                    {
                        cfgId =  reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            cfgId = 0;
        }

    }

    /// <summary>
    /// Notification carrying arkGiftData as one string in field 1 (tag 10, wire type 2).
    /// </summary>
    public sealed class UpdateArkGiftDataNtf: IMessage
    {
        /// <summary>
        /// It starts as an empty string, which matches the value Decode and Reset set, so a fresh
        /// instance and a decoded empty message compare alike.
        /// </summary>
        public string arkGiftData { get; set; } = "";

        public void Encode(CodedOutputStream writer)
        {
            // Both null and an empty string are left off the wire, and Decode resets the field to
            // an empty string, so a null sent from here reads back as an empty string.
            if (!string.IsNullOrEmpty(arkGiftData))
            {
                writer.WriteTag(10u);
                writer.WriteString(arkGiftData);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            arkGiftData = "";
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 10u:
                    {
                        arkGiftData =  reader.ReadString();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            arkGiftData = "";
        }

    }

    /// <summary>
    /// Notification with one 64-bit gift id in field 1, with the same wire layout as
    /// RemoveGiftInfosNtf. The two are told apart only by their class, not by anything in the body.
    /// </summary>
    public sealed class UpdateOfflineGiftDataNtf: IMessage
    {
        public long giftId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (giftId != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(giftId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            giftId = 0L;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8u:
                    {
                        giftId =  reader.ReadInt64();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            giftId = 0L;
        }

    }

    /// <summary>
    /// Notification pairing a gift id in field 1 with an optional ArkGiftTemplateInfo in field 2
    /// (tag 18).
    /// </summary>
    public sealed class UpdateArkGiftTemplateDataNtf: IMessage
    {
        public long giftId { get; set; }

        public ArkGiftTemplateInfo templateInfo { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (giftId != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(giftId);
            }
            if (templateInfo != null)
            {
                writer.WriteTag(18u);
                writer.WriteMessageStart();
                if (templateInfo != null)
                {
                    templateInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            giftId = 0L;
            templateInfo = null;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8u:
                    {
                        giftId =  reader.ReadInt64();
                        break;
                    }
                    case 18u:
                    {
                        // templateInfo becomes a new empty instance as soon as tag 18 is seen,
                        // even when ReadMessageStart returns false.
                        templateInfo = new ArkGiftTemplateInfo();
                        if (!reader.ReadMessageStart()) break;
                        
                        templateInfo.Decode(reader);
                        reader.ReadMessageEnd();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Nulls templateInfo and zeroes giftId, the same defaults Decode starts from.
        /// </summary>
        public void Reset()
        {
            giftId = 0L;
            templateInfo = null;
        }

    }

    /// <summary>
    /// Notification carrying one stall id as a 32-bit varint in field 1. A stall id of 0 is not
    /// sent and decodes as 0.
    /// </summary>
    public sealed class UpdateStallGiftNtf: IMessage
    {
        public int stallId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (stallId != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(stallId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            stallId = 0;
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8u:
                    {
                        stallId =  reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            stallId = 0;
        }

    }

}
