/*
 * Message classes that turn their properties into protobuf tag/value pairs through a
 * CodedOutputStream and read them back from a CodedInputStream. Encode writes scalar and nested
 * fields only when they are non-zero or non-null. Decode first sets every field to the same
 * starting values that Reset uses. It then reads tags until ReadTag yields 0, matches each full
 * tag and skips anything else with SkipLastField, so a field missing from the payload keeps its
 * starting value. Nested messages and map entries are written between WriteMessageStart and
 * WriteMessageEnd and read back after ReadMessageStart. Each request class carries a ResponseType
 * attribute naming a response class, and each response class here carries errCode under tag 8032.
 */
namespace alteria
{
    using System.Collections.Generic;
    using GARBEZO.Google.Protobuf;
    /// <summary>
    /// Repeated CustomerData under field number 1. Each element is a length-delimited entry with
    /// tag 10, which is (1 &lt;&lt; 3) | 2.
    /// </summary>
    public sealed class AddCustomerNtf : IMessage
    {
        /// <summary>
        /// The setter is private, so callers fill or empty this list in place. Decode and Reset
        /// clear this same instance rather than replacing it, so outside references to the list
        /// stay valid.
        /// </summary>
        public List<CustomerData> customerDatas { get; private set; } = new List<CustomerData>();

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            // Elements are written in list order with no zero or empty check. An empty list
            // produces no bytes and decodes back to an empty list.
            foreach (var t0 in this.customerDatas)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A null element still gets its tag and the start/end calls with no inner fields
                // between them. The receiver therefore decodes it as a new CustomerData with
                // default contents, not as null.
                if (t0 != null)
                {
                    t0.Encode(writer);
                }

                // WriteMessageEnd runs for every element, including null ones, so each
                // WriteMessageStart is always closed.
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            // Clearing first keeps a reused instance from mixing entries from an earlier payload
            // with the new ones.
            customerDatas.Clear();
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                if (tag == 10)
                {
                    CustomerData v1 = null;
                    v1 = new CustomerData();
                    // The new CustomerData is created before this check and added afterwards. If
                    // ReadMessageStart returns false, an undecoded object still ends up in the
                    // list.
                    if (reader.ReadMessageStart())
                    {
                        // CustomerData.Decode consumes the element's inner tags until its own
                        // ReadTag yields 0. Only then does this outer loop resume.
                        v1.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }

                    customerDatas.Add(v1);
                }
                else
                {
                    // Any other tag is skipped so the loop can move on to the next field. This
                    // includes field 1 arriving with a wire type other than 2.
                    reader.SkipLastField();
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            // Clears the list in place, leaving the same empty state that Decode starts from.
            this.customerDatas.Clear();
        }

    }
    /// <summary>
    /// Map from customer ID to CustomerStatus, sent as repeated entry messages under tag 10. Each
    /// entry holds the key as field 1 (tag 8, int64) and the status as field 2 (tag 16, enum).
    /// </summary>
    public sealed class DeleteCustomerNtf : IMessage
    {
        /// <summary>
        /// Keys are unique by construction, so at most one status per customer ID can be sent or
        /// received.
        /// </summary>
        public Dictionary<long, CustomerStatus> customers { get; private set; } = new Dictionary<long, CustomerStatus>();

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            // Entries come out in Dictionary enumeration order, which .NET leaves unspecified.
            // Receivers must not depend on entry order.
            foreach (var kv in this.customers)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A zero key or a zero-valued status is left out of its entry. For example, key 0
                // with status 0 writes tag 10 around an empty entry, which Decode turns back into
                // key 0 and CustomerStatus.GoToShop.
                if (kv.Key != 0L)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(kv.Key);
                }

                // The status is compared by its integer value, since the enum is written as its
                // int.
                if ((int)kv.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteEnum((int)kv.Value);
                }

                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            customers.Clear();
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                switch (tag)
                {
                    case 10:
                        {
                            // An entry is decoded and added only when ReadMessageStart returns
                            // true; otherwise nothing is added for this tag.
                            if (reader.ReadMessageStart())
                            {
                                // k and v start at the values an absent field stands for, so an
                                // entry missing either field still yields a pair.
                                long k = 0L;
                                CustomerStatus v = CustomerStatus.GoToShop;
                                // The inner loop reads the entry's own fields until ReadTag yields
                                // 0 for this nested message.
                                uint subTag = reader.ReadTag();
                                while (subTag != 0)
                                {
                                    switch (subTag)
                                    {
                                        case 8:
                                            k = reader.ReadInt64();
                                            break;
                                        case 16:
                                            // The int from ReadEnum is cast straight to
                                            // CustomerStatus, so a number with no named member
                                            // still becomes a CustomerStatus value.
                                            v = (CustomerStatus)reader.ReadEnum();
                                            break;
                                        default:
                                            // Unknown fields inside an entry are skipped here, and
                                            // the entry is still added with whatever key and
                                            // status were read.
                                            reader.SkipLastField();
                                            break;
                                    }

                                    subTag = reader.ReadTag();
                                }

                                // Dictionary.Add throws when the key is already present. A payload
                                // that repeats a customer ID therefore fails the decode rather
                                // than overwriting the first status.
                                customers.Add(k, v);
                                reader.ReadMessageEnd(false);
                            }
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            // Empties the map in place, the same state Decode starts from.
            this.customers.Clear();
        }

    }
    /// <summary>
    /// One customerID with a CustomerDataUpdateFlag and several optional parts. Fields 1 to 4 and 8
    /// are varints (tags 8, 16, 24, 32, 64), and fields 5 to 7 are nested messages (tags 42, 50,
    /// 58).
    /// </summary>
    public sealed class UpdateCustomerDataNtf : IMessage
    {
        public long customerID
        {
            get;
            set;
        }

        /// <summary>
        /// Encode and Decode handle flag like any other enum. They do not use it to decide which of
        /// the other fields are written or read.
        /// </summary>
        public CustomerDataUpdateFlag flag
        {
            get;
            set;
        }

        public CustomerStatus status
        {
            get;
            set;
        }

        public CustomerChatState chatState
        {
            get;
            set;
        }

        public CustomerBuyData buyData
        {
            get;
            set;
        }

        public CustomerVisitFurnitureData visitFurnitureData
        {
            get;
            set;
        }

        public CustomerDialogueData dialogueData
        {
            get;
            set;
        }

        public int refuseChangeEnergy
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            // Scalars are written only when non-zero, so a receiver cannot tell an explicit zero
            // from an absent field. For example, customerID 0 produces no bytes at all.
            if (customerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.customerID);
            }

            // Enums are compared by their integer value, and Encode writes them with WriteEnum as
            // that int.
            if ((int)flag != 0)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)this.flag);
            }

            // An omitted status leaves Decode's starting value, CustomerStatus.GoToShop. An
            // omitted chatState leaves CustomerChatState.None.
            if ((int)status != 0)
            {
                writer.WriteTag(24);
                writer.WriteEnum((int)this.status);
            }

            if ((int)chatState != 0)
            {
                writer.WriteTag(32);
                writer.WriteEnum((int)this.chatState);
            }

            // Each nested part is written as its tag followed by its own Encode output between
            // WriteMessageStart and WriteMessageEnd. A null part adds no bytes and decodes back as
            // null.
            if (buyData != null)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (this.buyData != null)
                {
                    this.buyData.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            // Tag 50 is (6 << 3) | 2, the same length-delimited form as buyData.
            if (visitFurnitureData != null)
            {
                writer.WriteTag(50);
                writer.WriteMessageStart();
                if (this.visitFurnitureData != null)
                {
                    this.visitFurnitureData.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            // Tag 58 is (7 << 3) | 2.
            if (dialogueData != null)
            {
                writer.WriteTag(58);
                writer.WriteMessageStart();
                if (this.dialogueData != null)
                {
                    this.dialogueData.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            // Tag 64 is (8 << 3) | 0. A negative refuseChangeEnergy is still written, and as with
            // standard protobuf int32 it takes a ten-byte varint.
            if (refuseChangeEnergy != 0)
            {
                writer.WriteTag(64);
                writer.WriteInt32(this.refuseChangeEnergy);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            // Every field is reset before reading, so whatever a previous decode left on a pooled
            // instance never leaks into this one.
            customerID = 0L;
            flag = CustomerDataUpdateFlag.None;
            status = CustomerStatus.GoToShop;
            chatState = CustomerChatState.None;
            buyData = null;
            visitFurnitureData = null;
            dialogueData = null;
            refuseChangeEnergy = 0;
            // Fields may arrive in any order. Matching on the full tag also fixes the wire type,
            // so a known field number with an unexpected wire type goes to SkipLastField.
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            // A repeated scalar tag overwrites the earlier value, so the last
                            // occurrence wins.
                            this.customerID = reader.ReadInt64();
                        }

                        break;
                    case 16:
                        {
                            // ReadEnum's int is cast directly, with no range check against the
                            // enum's members.
                            this.flag = (CustomerDataUpdateFlag)reader.ReadEnum();
                        }

                        break;
                    case 24:
                        {
                            this.status = (CustomerStatus)reader.ReadEnum();
                        }

                        break;
                    case 32:
                        {
                            this.chatState = (CustomerChatState)reader.ReadEnum();
                        }

                        break;
                    case 42:
                        {
                            // A fresh object is made on every tag 42, so a second occurrence
                            // replaces the first instead of merging into it. The object is
                            // assigned before ReadMessageStart is checked, so a false return
                            // leaves buyData non-null but undecoded.
                            buyData = new CustomerBuyData();
                            if (reader.ReadMessageStart())
                            {
                                buyData.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                        }

                        break;
                    case 50:
                        {
                            // Same replace-on-repeat rule as buyData: the last tag 50 wins.
                            visitFurnitureData = new CustomerVisitFurnitureData();
                            if (reader.ReadMessageStart())
                            {
                                visitFurnitureData.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                        }

                        break;
                    case 58:
                        {
                            // Same rule again: the last tag 58 wins.
                            dialogueData = new CustomerDialogueData();
                            if (reader.ReadMessageStart())
                            {
                                dialogueData.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                        }

                        break;
                    case 64:
                        {
                            this.refuseChangeEnergy = reader.ReadInt32();
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            // Reset assigns exactly the starting values Decode uses, so a reset instance and a
            // decode of an empty payload end in the same state.
            this.customerID = 0L;
            this.flag = CustomerDataUpdateFlag.None;
            this.status = CustomerStatus.GoToShop;
            this.chatState = CustomerChatState.None;
            this.buyData = null;
            this.visitFurnitureData = null;
            this.dialogueData = null;
            this.refuseChangeEnergy = 0;
        }

    }
    /// <summary>
    /// Sends only customerID as field 1. The attribute names the ServeCustomerAck class below. For
    /// example, customerID 5 encodes as the two bytes 0x08 0x05, and customerID 0 encodes as
    /// nothing.
    /// </summary>
    [ResponseType("ServeCustomerAck")]
    public sealed class ServeCustomerReq : IRequest, IMessage
    {
        public long customerID
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            // An empty request is valid on the wire and decodes back to customerID 0.
            if (customerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.customerID);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            // With a single field, an if replaces the switch. Any tag other than 8 is skipped.
            customerID = 0L;
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                if (tag == 8)
                {
                    customerID = reader.ReadInt64();
                }
                else
                {
                    reader.SkipLastField();
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            // Zeroes the only field, matching the start of Decode.
            this.customerID = 0L;
        }

    }
    /// <summary>
    /// Besides customerID, carries customerType (tag 16), saleGold (tag 24) and errCode under tag
    /// 8032, which is field 1004 as a varint: (1004 &lt;&lt; 3) | 0 = 8032.
    /// </summary>
    public sealed class ServeCustomerAck : IResponse, IMessage
    {
        public int errCode
        {
            get;
            set;
        }

        public long customerID
        {
            get;
            set;
        }

        public CustomerType customerType
        {
            get;
            set;
        }

        public long saleGold
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            // errCode is written first, but the decoder matches tags in any order, so its position
            // in the output carries no meaning.
            if (errCode != 0)
            {
                // Tag 8032 takes a two-byte varint, 0xE0 0x3E, so a non-zero errCode costs two tag
                // bytes plus its value.
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }

            if (customerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.customerID);
            }

            if ((int)customerType != 0)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)this.customerType);
            }

            // saleGold is an int64 varint, and a zero amount is omitted.
            if (saleGold != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.saleGold);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            // Fields start at 0, and customerType starts at CustomerType.Buyer, which remains
            // whenever tag 16 is absent.
            errCode = 0;
            customerID = 0L;
            customerType = CustomerType.Buyer;
            saleGold = 0L;
            uint tag = reader.ReadTag();
            while (tag != 0)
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
                            this.customerID = reader.ReadInt64();
                        }

                        break;
                    case 16:
                        {
                            this.customerType = (CustomerType)reader.ReadEnum();
                        }

                        break;
                    case 24:
                        {
                            this.saleGold = reader.ReadInt64();
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.customerID = 0L;
            this.customerType = CustomerType.Buyer;
            this.saleGold = 0L;
        }

    }
    /// <summary>
    /// Same layout as ServeCustomerReq, with only customerID as field 1. The attribute names
    /// RefuseCustomerAck.
    /// </summary>
    [ResponseType("RefuseCustomerAck")]
    public sealed class RefuseCustomerReq : IRequest, IMessage
    {
        public long customerID
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            if (customerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.customerID);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            // customerID is reset so a reused instance reads 0 when tag 8 is missing.
            customerID = 0L;
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                if (tag == 8)
                {
                    customerID = reader.ReadInt64();
                }
                else
                {
                    reader.SkipLastField();
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.customerID = 0L;
        }

    }
    /// <summary>
    /// Returns errCode under 8032 and customerID under tag 8, with nothing else.
    /// </summary>
    public sealed class RefuseCustomerAck : IResponse, IMessage
    {
        public int errCode
        {
            get;
            set;
        }

        public long customerID
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            // A zero errCode is omitted, so a reply with no error and customerID 0 encodes as no
            // bytes.
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }

            if (customerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.customerID);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            customerID = 0L;
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                // Nested ifs test tag 8 first, then 8032, and skip everything else. The result is
                // the same as a switch over both tags.
                if (tag == 8)
                {
                    customerID = reader.ReadInt64();
                }
                else
                {
                    if (tag == 8032)
                    {
                        errCode = reader.ReadInt32();
                    }
                    else
                    {
                        reader.SkipLastField();
                    }
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.customerID = 0L;
        }

    }
    /// <summary>
    /// customerID plus a CustomerChatState under tag 16 and an int32 randomIndex under tag 24. The
    /// attribute names ChatWithCustomerAck.
    /// </summary>
    [ResponseType("ChatWithCustomerAck")]
    public sealed class ChatWithCustomerReq : IRequest, IMessage
    {
        public long customerID
        {
            get;
            set;
        }

        public CustomerChatState state
        {
            get;
            set;
        }

        public int randomIndex
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            if (customerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.customerID);
            }

            if ((int)state != 0)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)this.state);
            }

            // randomIndex 0 is omitted and decodes as 0, so the receiver sees no difference
            // between index 0 and no index sent.
            if (randomIndex != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.randomIndex);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            // state starts at CustomerChatState.None and randomIndex at 0 when their tags are
            // absent.
            customerID = 0L;
            state = CustomerChatState.None;
            randomIndex = 0;
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.customerID = reader.ReadInt64();
                        }

                        break;
                    case 16:
                        {
                            this.state = (CustomerChatState)reader.ReadEnum();
                        }

                        break;
                    case 24:
                        {
                            this.randomIndex = reader.ReadInt32();
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.customerID = 0L;
            this.state = CustomerChatState.None;
            this.randomIndex = 0;
        }

    }
    /// <summary>
    /// Carries only errCode and customerID. Neither the request's state nor its randomIndex appears
    /// in this reply.
    /// </summary>
    public sealed class ChatWithCustomerAck : IResponse, IMessage
    {
        public int errCode
        {
            get;
            set;
        }

        public long customerID
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }

            if (customerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.customerID);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            // Both fields are reset before reading, so a missing errCode reads as 0.
            errCode = 0;
            customerID = 0L;
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                if (tag == 8)
                {
                    customerID = reader.ReadInt64();
                }
                else
                {
                    if (tag == 8032)
                    {
                        errCode = reader.ReadInt32();
                    }
                    else
                    {
                        reader.SkipLastField();
                    }
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.customerID = 0L;
        }

    }
    /// <summary>
    /// customerID and itemID, both int64 varints under tags 8 and 16. The attribute names
    /// SuggestCustomerAck.
    /// </summary>
    [ResponseType("SuggestCustomerAck")]
    public sealed class SuggestCustomerReq : IRequest, IMessage
    {
        public long customerID
        {
            get;
            set;
        }

        public long itemID
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            if (customerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.customerID);
            }

            // itemID 0 is omitted, the same as an absent item on the wire.
            if (itemID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.itemID);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            customerID = 0L;
            itemID = 0L;
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.customerID = reader.ReadInt64();
                        }

                        break;
                    case 16:
                        {
                            this.itemID = reader.ReadInt64();
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.customerID = 0L;
            this.itemID = 0L;
        }

    }
    /// <summary>
    /// Carries errCode together with both IDs from the request's layout, using the same tags 8 and
    /// 16.
    /// </summary>
    public sealed class SuggestCustomerAck : IResponse, IMessage
    {
        public int errCode
        {
            get;
            set;
        }

        public long customerID
        {
            get;
            set;
        }

        public long itemID
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }

            if (customerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.customerID);
            }

            if (itemID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.itemID);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            customerID = 0L;
            itemID = 0L;
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.customerID = reader.ReadInt64();
                        }

                        break;
                    case 16:
                        {
                            this.itemID = reader.ReadInt64();
                        }

                        break;
                    // errCode is recognised inside the default branch, so tag 8032 is read as an
                    // int32 before any other tag falls through to SkipLastField.
                    default:
                        if (tag == 8032)
                        {
                            errCode = reader.ReadInt32();
                        }
                        else
                        {
                            reader.SkipLastField();
                        }

                        break;
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.customerID = 0L;
            this.itemID = 0L;
        }

    }
    /// <summary>
    /// customerID plus a TradeCostOpState op under tag 16. The attribute names TradeCostOpAck.
    /// </summary>
    [ResponseType("TradeCostOpAck")]
    public sealed class TradeCostOpReq : IRequest, IMessage
    {
        public long customerID
        {
            get;
            set;
        }

        public TradeCostOpState op
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            if (customerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.customerID);
            }

            // An op whose integer value is 0 is not written, and Decode then leaves op at
            // TradeCostOpState.None.
            if ((int)op != 0)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)this.op);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            customerID = 0L;
            op = TradeCostOpState.None;
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.customerID = reader.ReadInt64();
                        }

                        break;
                    case 16:
                        {
                            this.op = (TradeCostOpState)reader.ReadEnum();
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.customerID = 0L;
            this.op = TradeCostOpState.None;
        }

    }
    /// <summary>
    /// Carries errCode, customerID and op under the same tags as the request.
    /// </summary>
    public sealed class TradeCostOpAck : IResponse, IMessage
    {
        public int errCode
        {
            get;
            set;
        }

        public long customerID
        {
            get;
            set;
        }

        public TradeCostOpState op
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }

            if (customerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.customerID);
            }

            if ((int)op != 0)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)this.op);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            customerID = 0L;
            op = TradeCostOpState.None;
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.customerID = reader.ReadInt64();
                        }

                        break;
                    case 16:
                        {
                            this.op = (TradeCostOpState)reader.ReadEnum();
                        }

                        break;
                    default:
                        // As in SuggestCustomerAck, the error tag is handled in the default branch
                        // before falling back to skipping.
                        if (tag == 8032)
                        {
                            errCode = reader.ReadInt32();
                        }
                        else
                        {
                            reader.SkipLastField();
                        }

                        break;
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.customerID = 0L;
            this.op = TradeCostOpState.None;
        }

    }
    /// <summary>
    /// customerID under tag 8 and an int32 furnitureCfgID under tag 16. The attribute names
    /// CustomerVisitFurnitureAck.
    /// </summary>
    [ResponseType("CustomerVisitFurnitureAck")]
    public sealed class CustomerVisitFurnitureReq : IRequest, IMessage
    {
        public long customerID
        {
            get;
            set;
        }

        public int furnitureCfgID
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            if (customerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.customerID);
            }

            // furnitureCfgID 0 is omitted, so a config ID of 0 cannot be told apart from none.
            if (furnitureCfgID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.furnitureCfgID);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            customerID = 0L;
            furnitureCfgID = 0;
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.customerID = reader.ReadInt64();
                        }

                        break;
                    case 16:
                        {
                            this.furnitureCfgID = reader.ReadInt32();
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.customerID = 0L;
            this.furnitureCfgID = 0;
        }

    }
    /// <summary>
    /// Carries errCode, customerID, furnitureCfgID and an int32 addEnergy under tag 24.
    /// </summary>
    public sealed class CustomerVisitFurnitureAck : IResponse, IMessage
    {
        public int errCode
        {
            get;
            set;
        }

        public long customerID
        {
            get;
            set;
        }

        public int furnitureCfgID
        {
            get;
            set;
        }

        public int addEnergy
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }

            if (customerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.customerID);
            }

            if (furnitureCfgID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.furnitureCfgID);
            }

            // addEnergy is written whenever it is non-zero, negative values included.
            if (addEnergy != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.addEnergy);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            // All four fields are reset before reading, matching Reset.
            errCode = 0;
            customerID = 0L;
            furnitureCfgID = 0;
            addEnergy = 0;
            uint tag = reader.ReadTag();
            while (tag != 0)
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
                            this.customerID = reader.ReadInt64();
                        }

                        break;
                    case 16:
                        {
                            this.furnitureCfgID = reader.ReadInt32();
                        }

                        break;
                    case 24:
                        {
                            this.addEnergy = reader.ReadInt32();
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.customerID = 0L;
            this.furnitureCfgID = 0;
            this.addEnergy = 0;
        }

    }
    /// <summary>
    /// Only customerID as field 1. The attribute names DeleteCustomerAck as its response type.
    /// </summary>
    [ResponseType("DeleteCustomerAck")]
    public sealed class DeleteCustomerReq : IRequest, IMessage
    {
        public long customerID
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            if (customerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.customerID);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            // Resetting first means a payload without tag 8 yields customerID 0.
            customerID = 0L;
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                if (tag == 8)
                {
                    customerID = reader.ReadInt64();
                }
                else
                {
                    reader.SkipLastField();
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.customerID = 0L;
        }

    }
}
