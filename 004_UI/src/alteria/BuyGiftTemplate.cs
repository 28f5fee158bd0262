/*
 * These messages describe a gift template. ArkGiftTemplateInfo holds a gift id, a list of
 * per-language texts, and optional config, price and reward children; the reward in turn holds a
 * list of ArkGiftRewardItem. Encode writes non-default fields as protobuf tag/value pairs and
 * wraps each child or list element in a WriteMessageStart/WriteMessageEnd block. Decode resets
 * every field, then walks tags until ReadTag returns 0, creating a fresh child instance for each
 * nested block and passing the same reader into its Decode. Repeated fields are written one block
 * or string per element and appended one per tag on read, so element order is preserved. Tags not
 * listed in a switch are skipped.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
    /// <summary>
    /// Texts for one language. All four fields are strings, and an empty string is treated the same
    /// as an absent field.
    /// </summary>
    public sealed class ArkGiftLanguagesDesc : IMessage
    {
        public string language { get; set; } = "";

        public string name { get; set; } = "";

        public string desc { get; set; } = "";

        public string discount { get; set; } = "";

        public void Encode(CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(language))
            {
                writer.WriteTag(10);
                writer.WriteString(language);
            }
            if (!string.IsNullOrEmpty(name))
            {
                writer.WriteTag(18);
                writer.WriteString(name);
            }
            if (!string.IsNullOrEmpty(desc))
            {
                writer.WriteTag(26);
                writer.WriteString(desc);
            }
            if (!string.IsNullOrEmpty(discount))
            {
                writer.WriteTag(34);
                writer.WriteString(discount);
            }
        }
        /// <summary>
        /// Starts from empty strings so that fields missing from the input do not keep values from
        /// an earlier decode.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            language = "";
            name = "";
            desc = "";
            discount = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        language = reader.ReadString();
                        break;
                    case 18:
                        name = reader.ReadString();
                        break;
                    case 26:
                        desc = reader.ReadString();
                        break;
                    case 34:
                        discount = reader.ReadString();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            language = "";
            name = "";
            desc = "";
            discount = "";
        }
    }
    /// <summary>
    /// A key/name string pair, used as the element type of ArkGiftConfig.giftPictures.
    /// </summary>
    public sealed class ArkGiftConfigParam : IMessage
    {
        public string paramKey { get; set; } = "";

        public string paramName { get; set; } = "";

        public void Encode(CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(paramKey))
            {
                writer.WriteTag(10);
                writer.WriteString(paramKey);
            }
            if (!string.IsNullOrEmpty(paramName))
            {
                writer.WriteTag(18);
                writer.WriteString(paramName);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            paramKey = "";
            paramName = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        paramKey = reader.ReadString();
                        break;
                    case 18:
                        paramName = reader.ReadString();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            paramKey = "";
            paramName = "";
        }
    }
    /// <summary>
    /// giftPictures is repeated field 1 and customParams is string field 2.
    /// </summary>
    public sealed class ArkGiftConfig : IMessage
    {
        public List<ArkGiftConfigParam> giftPictures
        {
            get;
            private set;
        } = new List<ArkGiftConfigParam>();
        public string customParams { get; set; } = "";

        public void Encode(CodedOutputStream writer)
        {
            // A null element still writes tag 10 with an empty block. Decode reads that back as a
            // new ArkGiftConfigParam with empty strings, so nulls in the list do not survive a
            // round trip.
            foreach (var item in giftPictures)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (!string.IsNullOrEmpty(customParams))
            {
                writer.WriteTag(18);
                writer.WriteString(customParams);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            giftPictures.Clear();
            customParams = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // Each tag-10 block creates and appends its own element, even when
                        // ReadMessageStart returns false, so the list length equals the number of
                        // tag-10 occurrences.
                        ArkGiftConfigParam value = default(ArkGiftConfigParam);
                        value = new ArkGiftConfigParam();
                        if (reader.ReadMessageStart ())
                        {
                            value.Decode(reader);
                            reader.ReadMessageEnd (false);
                        }
                        giftPictures.Add(value);
                        break;
                    case 18:
                        customParams = reader.ReadString();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            giftPictures.Clear();
            customParams = "";
        }
    }
    /// <summary>
    /// Price settings in fields 1 to 5: an int pay type, a level id string, a diamond price, and a
    /// purchase-limit flag with a count.
    /// </summary>
    public sealed class ArkGiftPrice : IMessage
    {
        public int payType { get; set; }

        public string giftPackageLevelId { get; set; } = "";

        public int diamondPrice { get; set; }

        public bool purchaseLimited { get; set; }

        public int purchaseLimitedCount { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (payType != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32((int)payType);
            }
            if (!string.IsNullOrEmpty(giftPackageLevelId))
            {
                writer.WriteTag(18);
                writer.WriteString(giftPackageLevelId);
            }
            if (diamondPrice != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32((int)diamondPrice);
            }
            // Only true is ever written; false is the default and is what an absent field reads
            // back as.
            if (purchaseLimited)
            {
                writer.WriteTag(32);
                writer.WriteBool(purchaseLimited);
            }
            // The count is written independently of purchaseLimited, and nothing here links the
            // two, so a count of 3 with the flag false round-trips unchanged.
            if (purchaseLimitedCount != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32((int)purchaseLimitedCount);
            }
        }
        /// <summary>
        /// Resets to zero, empty and false before reading, the same values Reset uses.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            payType = 0;
            giftPackageLevelId = "";
            diamondPrice = 0;
            purchaseLimited = false;
            purchaseLimitedCount = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        payType = (int)reader.ReadInt32();
                        break;
                    case 18:
                        giftPackageLevelId = reader.ReadString();
                        break;
                    case 24:
                        diamondPrice = (int)reader.ReadInt32();
                        break;
                    case 32:
                        purchaseLimited = (bool)reader.ReadBool();
                        break;
                    case 40:
                        purchaseLimitedCount = (int)reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            payType = 0;
            giftPackageLevelId = "";
            diamondPrice = 0;
            purchaseLimited = false;
            purchaseLimitedCount = 0;
        }
    }
    /// <summary>
    /// One reward asset. Field 1 is amount, field 2 is id and field 3 is assetType, so the
    /// declaration order of the properties does not match the field numbers; the tags are what fix
    /// the wire layout.
    /// </summary>
    public sealed class ArkGiftRewardItem : IMessage
    {
        public string id { get; set; } = "";

        public string assetType { get; set; } = "";

        public int amount { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // amount comes first because it is field 1. For an amount of 5 and a non-empty id, the
            // output is tag 8 and 5, then tag 18 and the id string.
            if (amount != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32((int)amount);
            }
            if (!string.IsNullOrEmpty(id))
            {
                writer.WriteTag(18);
                writer.WriteString(id);
            }
            if (!string.IsNullOrEmpty(assetType))
            {
                writer.WriteTag(26);
                writer.WriteString(assetType);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            amount = 0;
            id = "";
            assetType = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        amount = (int)reader.ReadInt32();
                        break;
                    case 18:
                        id = reader.ReadString();
                        break;
                    case 26:
                        assetType = reader.ReadString();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            amount = 0;
            id = "";
            assetType = "";
        }
    }
    /// <summary>
    /// Reward contents: asset items in repeated field 1, id strings in repeated field 2 and a
    /// custom string in field 3.
    /// </summary>
    public sealed class ArkGiftReward : IMessage
    {
        public List<ArkGiftRewardItem> assets
        {
            get;
            private set;
        } = new List<ArkGiftRewardItem>();
        public List<string> unionAwardAssetIds
        {
            get;
            private set;
        } = new List<string>();
        public string customParams { get; set; } = "";

        public void Encode(CodedOutputStream writer)
        {
            foreach (var item in assets)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Each string gets its own tag 18, empty ones included, unlike customParams below,
            // which is skipped when empty.
            foreach (var item in unionAwardAssetIds)
            {
                writer.WriteTag(18);
                writer.WriteString(item);
            }
            if (!string.IsNullOrEmpty(customParams))
            {
                writer.WriteTag(26);
                writer.WriteString(customParams);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            assets.Clear();
            unionAwardAssetIds.Clear();
            customParams = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        ArkGiftRewardItem value = default(ArkGiftRewardItem);
                        value = new ArkGiftRewardItem();
                        if (reader.ReadMessageStart ())
                        {
                            value.Decode(reader);
                            reader.ReadMessageEnd (false);
                        }
                        assets.Add(value);
                        break;
                    case 18:
                        // Each tag 18 appends one string, so ids keep their order and duplicates
                        // are kept.
                        string value2 = reader.ReadString();
                        unionAwardAssetIds.Add(value2);
                        break;
                    case 26:
                        customParams = reader.ReadString();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            assets.Clear();
            unionAwardAssetIds.Clear();
            customParams = "";
        }
    }
    /// <summary>
    /// The top-level template. config, price and award are optional and stay null when absent from
    /// the input.
    /// </summary>
    public sealed class ArkGiftTemplateInfo : IMessage
    {
        public string giftId { get; set; } = "";

        public List<ArkGiftLanguagesDesc> languagesDesc
        {
            get;
            private set;
        } = new List<ArkGiftLanguagesDesc>();
        public ArkGiftConfig config { get; set; }

        public ArkGiftPrice price { get; set; }

        public ArkGiftReward award { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(giftId))
            {
                writer.WriteTag(10);
                writer.WriteString(giftId);
            }
            foreach (var item in languagesDesc)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Each child is written only when non-null, under its own field number: config is 3,
            // price is 4 and award is 5.
            if (config != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (config != null)
                {
                    config.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (price != null)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (price != null)
                {
                    price.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (award != null)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (award != null)
                {
                    award.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            giftId = "";
            languagesDesc.Clear();
            config = null;
            price = null;
            award = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        giftId = reader.ReadString();
                        break;
                    case 18:
                        ArkGiftLanguagesDesc value = default(ArkGiftLanguagesDesc);
                        value = new ArkGiftLanguagesDesc();
                        if (reader.ReadMessageStart ())
                        {
                            value.Decode(reader);
                            reader.ReadMessageEnd (false);
                        }
                        languagesDesc.Add(value);
                        break;
                    case 26:
                        // A repeated tag 26 replaces the earlier config rather than merging into
                        // it, and the same holds for price and award below.
                        config = new ArkGiftConfig();
                        if (reader.ReadMessageStart ())
                        {
                            config.Decode(reader);
                            reader.ReadMessageEnd (false);
                        }
                        break;
                    case 34:
                        price = new ArkGiftPrice();
                        if (reader.ReadMessageStart ())
                        {
                            price.Decode(reader);
                            reader.ReadMessageEnd (false);
                        }
                        break;
                    case 42:
                        award = new ArkGiftReward();
                        if (reader.ReadMessageStart ())
                        {
                            award.Decode(reader);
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
        /// Restores the empty id, the empty language list and null children that Decode starts
        /// from.
        /// </summary>
        public void Reset()
        {
            giftId = "";
            languagesDesc.Clear();
            config = null;
            price = null;
            award = null;
        }
    }
}
