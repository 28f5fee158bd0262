/*
 * Holds one production order and converts it to and from protobuf wire format. Encode writes only
 * non-default fields by number. Decode first resets every wire field and then fills them from the
 * stream, and Reset applies the same defaults without reading. finishTime is derived as startTime
 * plus durationTime, so startTime 1000 with durationTime 300 gives 1300. isOccupied is
 * runtime-only and is neither encoded nor changed by Decode or Reset.
 */
using MongoDB.Bson.Serialization.Attributes;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// IMessage implemented by hand. isCheckDouble carries the ClientOnly attribute but is still
    /// written as field 12 by Encode and read back by Decode.
    /// </summary>
    public sealed class ManufactureTaskData: IMessage 
    {
        /// <summary>订单id 通过服务器时间生成 </summary>
        public long orderID { get; set; }
        /// <summary>配置表id</summary>
        public int cfgID { get; set; }
        /// <summary>订单状态 (short)GameCommon.ManufactureTask.Prop.OrderState</summary>
        public OrderState orderState { get; set; }
        /// <summary>添加订单的时间 </summary>
        public long addOrderTime { get; set; }
        /// <summary>工坊生产开始执行命令的时间 </summary>
        public long startTime { get; set; }
        /// <summary>持续时间 </summary>
        public long durationTime { get; set; }
        /// <summary>生产工序耗时是否减半清0：走升级影响，默认true、炼金符文加速，false</summary>
        public bool isHalfTimeCost { get; set; }
        /// <summary>本次产品是否翻倍：随机翻倍概率影响，前端显示用，默认false并且在工坊生成涉及翻倍才算，活动影响翻倍的不算在里面，false</summary>
        public bool isDouble { get; set; }
        /// <summary>本次产品是否为引导产品</summary>
        public bool isGuide { get; set; }
        /// <summary>产品品质 ItemQualityType</summary>
        public ItemQualityType quality { get; set; }
        /// <summary>领取奖励所得资源</summary>
        public List<ManufactureRes> manufactureRes { get; private set; } = new List<ManufactureRes>();
        /// <summary>不保存数据库是否继续检测翻倍</summary>
        [ClientOnly]
        public bool isCheckDouble { get; set; }


        /// <summary>完成时间 是否已完成通过这个判断</summary>
        [BsonIgnore]
        public long finishTime => startTime + durationTime;
        /// <summary>
        /// Not part of the wire format; Decode and Reset leave it unchanged.
        /// </summary>
        [BsonIgnore]
        public bool isOccupied;

        /// <summary>
        /// Zero numbers, default enums and false bools are left out. Decode restores them to those
        /// same defaults, so an omitted field round-trips unchanged.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (orderID != 0)
            {
                writer.WriteTag((1 << 3) | 0);
                writer.WriteInt64(orderID);
            }
            if (cfgID != 0)
            {
                writer.WriteTag((2 << 3) | 0);
                writer.WriteInt32(cfgID);
            }
            // orderState is tested against its enum default and quality against 0. Both amount to
            // the zero value, and both are written with WriteEnum as an int.
            if (orderState != default)
            {
                writer.WriteTag((3 << 3) | 0);
                writer.WriteEnum((int)orderState);
            }
            if (addOrderTime != 0)
            {
                writer.WriteTag((4 << 3) | 0);
                writer.WriteInt64(addOrderTime);
            }
            if (startTime != 0)
            {
                writer.WriteTag((5 << 3) | 0);
                writer.WriteInt64(startTime);
            }
            if (durationTime != 0)
            {
                writer.WriteTag((6 << 3) | 0);
                writer.WriteInt64(durationTime);
            }
            if (isHalfTimeCost)
            {
                writer.WriteTag((7 << 3) | 0);
                writer.WriteBool(isHalfTimeCost);
            }
            if (isDouble)
            {
                writer.WriteTag((8 << 3) | 0);
                writer.WriteBool(isDouble);
            }
            if (isGuide)
            {
                writer.WriteTag((9 << 3) | 0);
                writer.WriteBool(isGuide);
            }
            if (quality != 0)
            {
                writer.WriteTag((10 << 3) | 0);
                writer.WriteEnum((int)quality);
            }
            // Each resource is its own field-11 record. A null entry is written as an empty
            // record, which Decode turns into a new default ManufactureRes rather than null.
            foreach (var item in manufactureRes)
            {
                writer.WriteTag((11 << 3) | 2);
                writer.WriteMessageStart();
                if (item != null) { item.Encode(writer); }
                writer.WriteMessageEnd();
            }
            if (isCheckDouble)
            {
                writer.WriteTag((12 << 3) | 0);
                writer.WriteBool(isCheckDouble);
            }
        }

        /// <summary>
        /// Resets all twelve wire fields before reading, so absent fields come back as defaults.
        /// Unknown tags are skipped.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            orderID = 0;
            cfgID = 0;
            orderState = default;
            addOrderTime = 0;
            startTime = 0;
            durationTime = 0;
            isHalfTimeCost = default;
            isDouble = default;
            isGuide = default;
            quality = default;
            manufactureRes.Clear();
            isCheckDouble = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)//VarInt=0 Fixed64=1 LengthDelimited=2 StartGroup=3 EndGroup=4 Fixed32=5
            {
                switch (tag)
                {
                    case (1 << 3) | 0:
                        {
                            orderID = reader.ReadInt64();
                            break;
                        }
                    case (2 << 3) | 0:
                        {
                            cfgID = reader.ReadInt32();
                            break;
                        }
                    case (3 << 3) | 0:
                        {
                            orderState = (OrderState)reader.ReadEnum();
                            break;
                        }
                    case (4 << 3) | 0:
                        {
                            addOrderTime = reader.ReadInt64();
                            break;
                        }
                    case (5 << 3) | 0:
                        {
                            startTime = reader.ReadInt64();
                            break;
                        }
                    case (6 << 3) | 0:
                        {
                            durationTime = reader.ReadInt64();
                            break;
                        }
                    case (7 << 3) | 0:
                        {
                            isHalfTimeCost = reader.ReadBool();
                            break;
                        }
                    case (8 << 3) | 0:
                        {
                            isDouble = reader.ReadBool();
                            break;
                        }
                    case (9 << 3) | 0:
                        {
                            isGuide = reader.ReadBool();
                            break;
                        }
                    case (10 << 3) | 0:
                        {
                            quality = (ItemQualityType)reader.ReadEnum();
                            break;
                        }
                    case (11 << 3) | 2:
                        {
                                // A new item is added for every field-11 record, even when
                                // ReadMessageStart returns false and nothing is decoded into it,
                                // so the list length matches the record count.
                                ManufactureRes item = null;
                                item = new ManufactureRes();
                                if (reader.ReadMessageStart())
                                {
                                    item.Decode(reader);
                                    reader.ReadMessageEnd(false);
                                }
                                this.manufactureRes.Add(item);
                            break;
                        }
                    case (12 << 3) | 0:
                        {
                            isCheckDouble = reader.ReadBool();
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Same defaults as the start of Decode. isOccupied is left as it was.
        /// </summary>
        public void Reset()
        {
            orderID = 0;
            cfgID = 0;
            orderState = default;
            addOrderTime = 0;
            startTime = 0;
            durationTime = 0;
            isHalfTimeCost = default;
            isDouble = default;
            isGuide = default;
            quality = default;
            manufactureRes.Clear();
            isCheckDouble = default;
        }
    }

}
