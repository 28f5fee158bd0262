/*
 * Carries one customer's record across a protobuf-style wire stream with hand-written tags. Encode
 * emits fields 1 through 15 in number order, skipping any that hold zero, false, null or the
 * enum's zero value. Decode resets all properties before filling them from the tags it recognizes.
 * Four properties are nested messages that delegate to their own Encode and Decode between message
 * start and end markers, and the enums travel as their integer values. Two properties carry the
 * MongoDB BsonIgnore attribute, which leaves them out of BSON document mapping but not out of this
 * wire format.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class CustomerData : IMessage
    {
        public long ID { get; set; }
        public int cfgID { get; set; }
        public long createTime { get; set; }
        /// <summary>
        /// Enums are written with WriteEnum((int)value) and read back with a cast, so an integer
        /// with no named member still round-trips as that number.
        /// </summary>
        public CustomerType type { get; set; }
        public CustomerStatus status { get; set; }
        /// <summary>
        /// BsonIgnore keeps isRemoved out of MongoDB mapping, yet Encode still writes it as field 6
        /// and Decode reads it.
        /// </summary>
        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public bool isRemoved { get; set; }
        public CustomerChatState chatState { get; set; }
        public CustomerBuyData buyData { get; set; }
        /// <summary>
        /// Like isRemoved, this is ignored for BSON but still travels on the wire as nested field
        /// 9.
        /// </summary>
        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public CustomerVisitFurnitureData visitFurnitureData { get; set; }
        public int guideID { get; set; }
        public int specialEventCfgID { get; set; }
        public CustomerSellData sellData { get; set; }
        public CustomerDialogueData dialogueData { get; set; }
        public CustomerCreateSource createSource { get; set; }
        public int refuseChangeEnergy { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (ID != 0)
            {
                writer.WriteTag(1 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt64(ID);
            }
            if (cfgID != 0)
            {
                writer.WriteTag(2 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(cfgID);
            }
            if (createTime != 0)
            {
                writer.WriteTag(3 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt64(createTime);
            }
            // default(CustomerType) is the enum value 0. A type equal to it is omitted, and
            // Decode's reset restores it.
            if (this.type != default(CustomerType))
            {
                writer.WriteTag(4 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteEnum((int) type);
            }
            if (this.status != default(CustomerStatus))
            {
                writer.WriteTag(5 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteEnum((int) status);
            }
            // Only true is written, because false is what Decode's reset leaves when the tag is
            // absent.
            if (isRemoved)
            {
                writer.WriteTag(6 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteBool(isRemoved);
            }
            if (this.chatState != default(CustomerChatState))
            {
                writer.WriteTag(7 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteEnum((int) chatState);
            }
            // This writes tag 66 (8 << 3 | 2), then the nested CustomerBuyData encodes itself
            // between the markers. A null buyData writes nothing, and Decode then leaves it null.
            if (buyData != null)
            {
                writer.WriteTag(8 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                if (buyData != null)
                {
                    buyData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (visitFurnitureData != null)
            {
                writer.WriteTag(9 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                if (visitFurnitureData != null)
                {
                    visitFurnitureData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (guideID != 0)
            {
                writer.WriteTag(10 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(guideID);
            }
            if (specialEventCfgID != 0)
            {
                writer.WriteTag(11 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(specialEventCfgID);
            }
            if (sellData != null)
            {
                writer.WriteTag(12 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                if (sellData != null)
                {
                    sellData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (dialogueData != null)
            {
                writer.WriteTag(13 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                if (dialogueData != null)
                {
                    dialogueData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (this.createSource != default(CustomerCreateSource))
            {
                writer.WriteTag(14 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteEnum((int) createSource);
            }
            if (refuseChangeEnergy != 0)
            {
                writer.WriteTag(15 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(refuseChangeEnergy);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Every property is reset first, so a reused instance cannot keep a nested object or
            // enum from an earlier message when the stream omits that field.
            ID = default;
            cfgID = default;
            createTime = default;
            type = default;
            status = default;
            isRemoved = default;
            chatState = default;
            buyData = default;
            visitFurnitureData = default;
            guideID = default;
            specialEventCfgID = default;
            sellData = default;
            dialogueData = default;
            createSource = default;
            refuseChangeEnergy = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1 << 3 | (int) WireFormat.WireType.Varint:
                        ID = reader.ReadInt64();
                        break;
                    case 2 << 3 | (int) WireFormat.WireType.Varint:
                        cfgID = reader.ReadInt32();
                        break;
                    case 3 << 3 | (int) WireFormat.WireType.Varint:
                        createTime = reader.ReadInt64();
                        break;
                    // The tag here is 32: field 4 with varint wire type 0, the same encoding every
                    // enum field uses.
                    case 4 << 3 | (int) WireFormat.WireType.Varint:
                        type = (CustomerType) reader.ReadEnum();
                        break;
                    case 5 << 3 | (int) WireFormat.WireType.Varint:
                        status = (CustomerStatus) reader.ReadEnum();
                        break;
                    case 6 << 3 | (int) WireFormat.WireType.Varint:
                        isRemoved = reader.ReadBool();
                        break;
                    case 7 << 3 | (int) WireFormat.WireType.Varint:
                        chatState = (CustomerChatState) reader.ReadEnum();
                        break;
                    case 8 << 3 | (int) WireFormat.WireType.LengthDelimited:
                    {
                        // A fresh CustomerBuyData replaces any earlier one, so if field 8 appears
                        // twice the last occurrence wins rather than merging. The property is
                        // non-null even when ReadMessageStart returns false.
                        buyData = new CustomerBuyData();
                        if (reader.ReadMessageStart())
                        {
                            buyData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    case 9 << 3 | (int) WireFormat.WireType.LengthDelimited:
                    {
                        // The same replace-per-tag rule holds for field 9, as it does for fields
                        // 12 and 13 below.
                        visitFurnitureData = new CustomerVisitFurnitureData();
                        if (reader.ReadMessageStart())
                        {
                            visitFurnitureData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    case 10 << 3 | (int) WireFormat.WireType.Varint:
                        guideID = reader.ReadInt32();
                        break;
                    case 11 << 3 | (int) WireFormat.WireType.Varint:
                        specialEventCfgID = reader.ReadInt32();
                        break;
                    case 12 << 3 | (int) WireFormat.WireType.LengthDelimited:
                    {
                        sellData = new CustomerSellData();
                        if (reader.ReadMessageStart())
                        {
                            sellData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    case 13 << 3 | (int) WireFormat.WireType.LengthDelimited:
                    {
                        dialogueData = new CustomerDialogueData();
                        if (reader.ReadMessageStart())
                        {
                            dialogueData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    case 14 << 3 | (int) WireFormat.WireType.Varint:
                        createSource = (CustomerCreateSource) reader.ReadEnum();
                        break;
                    case 15 << 3 | (int) WireFormat.WireType.Varint:
                        refuseChangeEnergy = reader.ReadInt32();
                        break;
                    // This branch skips field numbers it does not handle, such as anything above
                    // 15, and any known field that arrives with an unexpected wire type.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            ID = default;
            cfgID = default;
            createTime = default;
            type = default;
            status = default;
            isRemoved = default;
            chatState = default;
            buyData = default;
            visitFurnitureData = default;
            guideID = default;
            specialEventCfgID = default;
            sellData = default;
            dialogueData = default;
            createSource = default;
            refuseChangeEnergy = default;
        }
    }
}
