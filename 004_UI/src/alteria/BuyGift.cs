/*
 * Three protobuf-style message classes describe a purchase. DeliveryProductNtf carries order and
 * product strings plus an optional BuyGiftExtraInfo, which can in turn hold a GiftArkExtraInfo, a
 * BuyGiftPiggyExtraInfo and a BuyGiftSelfSelectExtraInfo map. Each class writes its fields by hand
 * as tag/value pairs, where the tag is the field number times eight plus the wire type: 10 is
 * field 1 length-delimited, and 16 is field 2 varint. Encode leaves out scalars equal to their
 * default, and Decode resets them to that default before reading, so a missing field reads back as
 * zero, empty or null. A parent passes the same stream to each child's Decode between
 * ReadMessageStart and ReadMessageEnd, and skips any tag it does not recognise.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
    /// <summary>
    /// An int-to-int map carried as repeated field 1. Each entry is its own nested block, with the
    /// key in inner field 1 and the value in inner field 2, which is the usual protobuf map-entry
    /// layout.
    /// </summary>
    public sealed class BuyGiftSelfSelectExtraInfo : IMessage
    {
        /// <summary>
        /// The private setter means callers fill this existing dictionary rather than replace it,
        /// and Decode and Reset clear it in place.
        /// </summary>
        public Dictionary<int, int> selfSelectIndexs
        {
            get;
            private set;
        } = new Dictionary<int, int>();

        public void Encode(CodedOutputStream writer)
        {
            // Writes one length-delimited entry per pair, in the dictionary's enumeration order;
            // an empty dictionary writes nothing at all.
            foreach (var item in selfSelectIndexs)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                {
                    // A zero key or zero value is left out inside the entry, and Decode starts
                    // both at 0. For example, the pair (0, 5) is written as only tag 16 and 5, and
                    // it still reads back as (0, 5).
                    if (item.Key != 0)
                    {
                        writer.WriteTag(8);
                        writer.WriteInt32((int)item.Key);
                    }
                    if (item.Value != 0)
                    {
                        writer.WriteTag(16);
                        writer.WriteInt32((int)item.Value);
                    }
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Clearing first keeps a reused instance from merging new entries with those from an
            // earlier decode.
            selfSelectIndexs.Clear();
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // When ReadMessageStart returns false, the block is not read and no pair
                        // is added.
                        if (reader.ReadMessageStart())
                        {
                            // Read map entries
                            int key = 0;
                            int value = 0;
                            
                            uint keyTag;
                            // Reads the entry's inner tags until ReadTag returns 0; if a field
                            // appears twice, the last value wins, and unknown inner tags are
                            // skipped.
                            while ((keyTag = reader.ReadTag()) != 0)
                            {
                                switch (keyTag)
                                {
                                    case 8:
                                        key = (int)reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = (int)reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            
                            // Add the key-value pair to the dictionary
                            selfSelectIndexs.Add(key, value);
                                
                            // Closes the entry only after its pair has been added. A key that
                            // arrives twice in one message makes Dictionary.Add throw.
                            reader.ReadMessageEnd (false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        /// <summary>
        /// Leaves the same empty state that Decode starts from, without reading anything.
        /// </summary>
        public void Reset()
        {
            selfSelectIndexs.Clear();
        }
    }
    /// <summary>
    /// Optional extras for a gift purchase, numbered as fields 1 to 10. The three nested-message
    /// properties stay null unless they are set or present in the input.
    /// </summary>
    public sealed class BuyGiftExtraInfo : IMessage
    {
        /// <summary>
        /// All ids go out as one packed field 1: a single length-delimited block with the ints back
        /// to back.
        /// </summary>
        public List<int> dailyPackIds
        {
            get;
            private set;
        } = new List<int>();
        
        public int dailyPackSelectedHeroID { get; set; }

        public int subChainPackID { get; set; }

        public GiftArkExtraInfo arkGiftExtraInfo { get; set; }

        public string realPackPrice { get; set; } = "";

        public BuyGiftPiggyExtraInfo piggyExtraInfo { get; set; }

        public BuyGiftSelfSelectExtraInfo selfSelectExtraInfo { get; set; }

        public bool useDiscount { get; set; }

        public long beGiftPlayerID { get; set; }

        public int restoreCdHeroSkillID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            {
                // Field 1 is written even when the list is empty, as tag 10 with an empty block.
                // Decode then adds no ids, so an empty list still round-trips.
                writer.WriteTag(10);
                writer.WriteMessageStart();
                foreach (var item in dailyPackIds)
                {
                    writer.WriteInt32(item);
                }
                writer.WriteMessageEnd();
            }
            if (dailyPackSelectedHeroID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32((int)dailyPackSelectedHeroID);
            }
            if (subChainPackID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32((int)subChainPackID);
            }
            // Field 4 is written only for a non-null object. A child whose fields are all defaults
            // still produces an empty block, and Decode turns that back into a new instance rather
            // than null.
            if (arkGiftExtraInfo != null)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (arkGiftExtraInfo != null)
                {
                    arkGiftExtraInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Null and empty prices are both left out, and both decode back to the empty string.
            if (!string.IsNullOrEmpty(realPackPrice))
            {
                writer.WriteTag(42);
                writer.WriteString(realPackPrice);
            }
            if (piggyExtraInfo != null)
            {
                writer.WriteTag(50);
                writer.WriteMessageStart();
                if (piggyExtraInfo != null)
                {
                    piggyExtraInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (selfSelectExtraInfo != null)
            {
                writer.WriteTag(58);
                writer.WriteMessageStart();
                if (selfSelectExtraInfo != null)
                {
                    selfSelectExtraInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // A false flag is left out, so when field 8 is present on the wire it always carries
            // true.
            if (useDiscount)
            {
                writer.WriteTag(64);
                writer.WriteBool(useDiscount);
            }
            // Field 9 is a 64-bit varint, unlike the 32-bit ids around it.
            if (beGiftPlayerID != 0)
            {
                writer.WriteTag(72);
                writer.WriteInt64(beGiftPlayerID);
            }
            if (restoreCdHeroSkillID != 0)
            {
                writer.WriteTag(80);
                writer.WriteInt32((int)restoreCdHeroSkillID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Every field goes back to the same defaults Reset uses before reading, because the
            // loop below never touches fields missing from the input.
            dailyPackIds.Clear();
            dailyPackSelectedHeroID = 0;
            subChainPackID = 0;
            arkGiftExtraInfo = null;
            realPackPrice = "";
            piggyExtraInfo = null;
            selfSelectExtraInfo = null;
            useDiscount = false;
            beGiftPlayerID = 0;
            restoreCdHeroSkillID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if (reader.ReadMessageStart ())
                        {
                            // Reads packed ints one after another until the block's limit is
                            // reached, so a block of n varints appends n ids in order. A second
                            // tag-10 block appends to the same list.
                            while (!reader.ReachedLimit)
                            {
                                var value = reader.ReadInt32();
                                dailyPackIds.Add(value);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 16:
                        dailyPackSelectedHeroID = (int)reader.ReadInt32();
                        break;
                    case 24:
                        subChainPackID = (int)reader.ReadInt32();
                        break;
                    case 34:
                        // The child is created before ReadMessageStart is checked. As a result, a
                        // later tag 34 replaces an earlier child, and a false start still leaves a
                        // default instance rather than null.
                        arkGiftExtraInfo = new GiftArkExtraInfo();
                        if (reader.ReadMessageStart ())
                        {
                            arkGiftExtraInfo.Decode(reader);
                            reader.ReadMessageEnd (false);
                        }
                        break;
                    case 42:
                        realPackPrice = reader.ReadString();
                        break;
                    case 50:
                        piggyExtraInfo = new BuyGiftPiggyExtraInfo();
                        if (reader.ReadMessageStart ())
                        {
                            piggyExtraInfo.Decode(reader);
                            reader.ReadMessageEnd (false);
                        }
                        break;
                    case 58:
                        selfSelectExtraInfo = new BuyGiftSelfSelectExtraInfo();
                        if (reader.ReadMessageStart ())
                        {
                            selfSelectExtraInfo.Decode(reader);
                            reader.ReadMessageEnd (false);
                        }
                        break;
                    case 64:
                        useDiscount = (bool)reader.ReadBool();
                        break;
                    case 72:
                        beGiftPlayerID = (long)reader.ReadInt64();
                        break;
                    case 80:
                        restoreCdHeroSkillID = (int)reader.ReadInt32();
                        break;
                    // Lands here for unknown field numbers and for known numbers sent with a
                    // different wire type, since the tag value includes the wire type; both are
                    // skipped.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        /// <summary>
        /// Restores exactly the values Decode starts from, including null for all three nested
        /// children.
        /// </summary>
        public void Reset()
        {
            dailyPackIds.Clear();
            dailyPackSelectedHeroID = 0;
            subChainPackID = 0;
            arkGiftExtraInfo = null;
            realPackPrice = "";
            piggyExtraInfo = null;
            selfSelectExtraInfo = null;
            useDiscount = false;
            beGiftPlayerID = 0;
            restoreCdHeroSkillID = 0;
        }
    }
    /// <summary>
    /// A purchase-delivery message: the kind of purchase, a configured gift id, price as amount and
    /// currency strings, product, price and order identifiers, the pay channel, and optional extras
    /// in field 11.
    /// </summary>
    public sealed class DeliveryProductNtf : IMessage
    {
        public BuyType buyType { get; set; }

        public int giftCfgID { get; set; }
        
        public string amount { get; set; } = "";

        public string currency { get; set; } = "";

        public string productId { get; set; } = "";

        public string cpProductId { get; set; } = "";

        public string priceId { get; set; } = "";

        public long giftID { get; set; }

        public string orderID { get; set; } = "";

        public string payChannel { get; set; } = "";

        /// <summary>
        /// Field 11, the only nested message in this class; null means no extras were sent.
        /// </summary>
        public BuyGiftExtraInfo extarInfo { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // BuyType.Gift is treated as the default: Encode never writes it, and Decode starts
            // from Gift, so a missing field 1 reads back as Gift.
            if (buyType != BuyType.Gift)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)buyType);
            }
            if (giftCfgID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32((int)giftCfgID);
            }
            // Amount stays a string, and this class does no number parsing or formatting on it.
            if (!string.IsNullOrEmpty(amount))
            {
                writer.WriteTag(26);
                writer.WriteString(amount);
            }
            if (!string.IsNullOrEmpty(currency))
            {
                writer.WriteTag(34);
                writer.WriteString(currency);
            }
            if (!string.IsNullOrEmpty(productId))
            {
                writer.WriteTag(42);
                writer.WriteString(productId);
            }
            if (!string.IsNullOrEmpty(cpProductId))
            {
                writer.WriteTag(50);
                writer.WriteString(cpProductId);
            }
            if (!string.IsNullOrEmpty(priceId))
            {
                writer.WriteTag(58);
                writer.WriteString(priceId);
            }
            // giftID is the only 64-bit field in this message and is written as an int64 varint.
            if (giftID != 0)
            {
                writer.WriteTag(64);
                writer.WriteInt64(giftID);
            }
            if (!string.IsNullOrEmpty(orderID))
            {
                writer.WriteTag(74);
                writer.WriteString(orderID);
            }
            if (!string.IsNullOrEmpty(payChannel))
            {
                writer.WriteTag(82);
                writer.WriteString(payChannel);
            }
            if (extarInfo != null)
            {
                writer.WriteTag(90);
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
            // buyType restarts at Gift, matching the rule in Encode that omits Gift.
            buyType = BuyType.Gift;
            giftCfgID = 0;
            amount = "";
            currency = "";
            productId = "";
            cpProductId = "";
            priceId = "";
            giftID = 0;
            orderID = "";
            payChannel = "";
            extarInfo = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        // The raw enum number is cast without a range check, so a number that
                        // BuyType does not name is kept as an unnamed BuyType value.
                        buyType = (BuyType)reader.ReadEnum();
                        break;
                    case 16:
                        giftCfgID = (int)reader.ReadInt32();
                        break;
                    case 26:
                        amount = reader.ReadString();
                        break;
                    case 34:
                        currency = reader.ReadString();
                        break;
                    case 42:
                        productId = reader.ReadString();
                        break;
                    case 50:
                        cpProductId = reader.ReadString();
                        break;
                    case 58:
                        priceId = reader.ReadString();
                        break;
                    case 64:
                        giftID = (long)reader.ReadInt64();
                        break;
                    case 74:
                        orderID = reader.ReadString();
                        break;
                    case 82:
                        payChannel = reader.ReadString();
                        break;
                    case 90:
                        // A fresh BuyGiftExtraInfo decodes only the bytes inside the block opened
                        // by ReadMessageStart, and ReadMessageEnd then returns to this message's
                        // remaining fields.
                        extarInfo = new BuyGiftExtraInfo();
                        if (reader.ReadMessageStart ())
                        {
                            extarInfo.Decode(reader);
                            reader.ReadMessageEnd (false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        /// <summary>
        /// Uses the same defaults as Decode, including Gift for buyType and null for extarInfo.
        /// </summary>
        public void Reset()
        {
            buyType = BuyType.Gift;
            giftCfgID = 0;
            amount = "";
            currency = "";
            productId = "";
            cpProductId = "";
            priceId = "";
            giftID = 0;
            orderID = "";
            payChannel = "";
            extarInfo = null;
        }
    }
}
