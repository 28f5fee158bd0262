/*
 * Carries the state of one hero route challenge as a hand-coded protobuf message: a countdown, the
 * level, and reward ids for losing and winning. Encode, Decode and Reset touch only the six
 * properties. The BsonIgnore fields below are never written to the wire or cleared by these
 * methods. Encode omits zero values, and Decode zeroes all six before reading, so an omitted field
 * reads back as 0.
 */
using System.Collections.Generic;
using System;
namespace alteria
{
    public sealed class ActivityHeroUpRouteData : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 挑战倒计时（秒）
        /// </summary>
        public System.Int32 challengeTime
        {
            get; set;
        }

        /// <summary>
        /// 挑战的关卡
        /// </summary>
        public System.Int32 routeLevel
        {
            get; set;
        }

        /// <summary>
        /// 失败的奖励ID
        /// </summary>
        public System.Int64 loseGiftId
        {
            get; set;
        }

        /// <summary>
        /// 失败的章节奖励ID
        /// </summary>
        public System.Int32 loseGiftIdForChapter
        {
            get; set;
        }

        /// <summary>
        /// 胜利的奖励ID
        /// </summary>
        public System.Int64 giftId
        {
            get; set;
        }

        /// <summary>
        /// 胜利的章节奖励ID
        /// </summary>
        public System.Int32 giftIdForIndex
        {
            get; set;
        }

        /// <summary>
        /// Left out of BSON storage and out of Encode and Decode. Neither Decode nor Reset touches
        /// fightInfo, checkHasMainHero, heroIds or showLoseGift, so a reused instance keeps their
        /// previous values. heroIds stays null until it is assigned.
        /// </summary>
        [MongoDB.Bson.Serialization.Attributes.BsonIgnoreAttribute]
        public ReplayFightInfo fightInfo;
        
        [MongoDB.Bson.Serialization.Attributes.BsonIgnoreAttribute]
        public bool checkHasMainHero;

        [MongoDB.Bson.Serialization.Attributes.BsonIgnoreAttribute]
        public List<long> heroIds;

        [MongoDB.Bson.Serialization.Attributes.BsonIgnoreAttribute]
        public bool showLoseGift;
        
        /// <summary>
        /// Writes fields in ascending order from 1 to 6, each as a varint. loseGiftId and giftId go
        /// through WriteInt64 and the rest through WriteInt32, and Decode reads each one back with
        /// the same width.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (challengeTime != 0)
            {
                writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt32(challengeTime);
            }
            if (routeLevel != 0)
            {
                writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt32(routeLevel);
            }
            if (loseGiftId != 0)
            {
                writer.WriteTag(3, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt64(loseGiftId);
            }
            if (loseGiftIdForChapter != 0)
            {
                writer.WriteTag(4, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt32(loseGiftIdForChapter);
            }
            if (giftId != 0)
            {
                writer.WriteTag(5, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt64(giftId);
            }
            if (giftIdForIndex != 0)
            {
                writer.WriteTag(6, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
                writer.WriteInt32(giftIdForIndex);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            challengeTime = 0;
            routeLevel = 0;
            loseGiftId = 0L;
            loseGiftIdForChapter = 0;
            giftId = 0L;
            giftIdForIndex = 0;
        
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Tags are the field number shifted left three bits, plus wire type 0. Field
                    // 3, loseGiftId, therefore arrives as 24, and field 6, giftIdForIndex, as 48.
                    case 8:
                        challengeTime = reader.ReadInt32();
                        break;
                    case 16:
                        routeLevel = reader.ReadInt32();
                        break;
                    case 24:
                        loseGiftId = reader.ReadInt64();
                        break;
                    case 32:
                        loseGiftIdForChapter = reader.ReadInt32();
                        break;
                    case 40:
                        giftId = reader.ReadInt64();
                        break;
                    case 48:
                        giftIdForIndex = reader.ReadInt32();
                        break;
                    default:
                        // Tags this class doesn't know are skipped so the loop can continue. This
                        // includes one of its own fields sent with a wire type other than varint,
                        // because that changes the tag.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the same six properties as the start of Decode and leaves the BsonIgnore fields
        /// alone.
        /// </summary>
        public void Reset()
        {
            challengeTime = 0;
            routeLevel = 0;
            loseGiftId = 0L;
            loseGiftIdForChapter = 0;
            giftId = 0L;
            giftIdForIndex = 0;
        }
    }
}
