/*
 * Represents one stored item instance: an instance id, a config id, a count, a cap, a lock flag, a
 * quality and an expiry time, with small setters for count and lock and with protobuf encode and
 * decode. Encode skips default values, White quality included, and Decode resets every field
 * before reading tags. Through IIDVal it reports the count as Val and always reports the ITEM drop
 * type.
 */
using alteria;
using GameCommon;
using Logic;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ItemData : IMessage, IIDVal
    {
        public long ID { get; set; }
        public int cfgID { get; set; }
        public int itemNum { get; set; }
        public int maxNum { get; set; }
        public bool locked { get; set; }
        public ItemQualityType itemQuality { get; set; }
        public long expireTime { get; set; }

        /// <summary>
        /// Neither AddNum nor ReduceNum checks against maxNum or zero, and a negative argument
        /// moves the count the other way.
        /// </summary>
        public void AddNum(int num)
        {
            itemNum += num;
        }

        public void ReduceNum(int num)
        {
            itemNum -= num;
        }

        public void SetLock(bool isLock)
        {
            locked = isLock;
        }

        /// <summary>
        /// True for zero and also for negative counts; StorageData.ReduceItem uses it to decide
        /// whether the whole entry is dropped.
        /// </summary>
        public bool CanRemove()
        {
            return itemNum <= 0;
        }

        public void Encode(CodedOutputStream writer)
        {
            if (ID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(ID);
            }
            if (cfgID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(cfgID);
            }
            // Field 3 is not used: the count is field 4 (32 = 4 << 3), and then max, lock, quality
            // and expiry take fields 5 to 8.
            if (itemNum != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(itemNum);
            }
            if (maxNum != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(maxNum);
            }
            if (locked)
            {
                writer.WriteTag(48);
                writer.WriteBool(locked);
            }
            // White is the default because Reset sets it, so Encode leaves it out and Decode gets
            // it back through Reset; any other quality goes out as a varint enum.
            if (itemQuality != ItemQualityType.White)
            {
                writer.WriteTag(56);
                writer.WriteEnum((int)itemQuality);
            }
            if (expireTime != 0)
            {
                writer.WriteTag(64);
                writer.WriteInt64(expireTime);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt64();
                        break;
                    case 16:
                        cfgID = reader.ReadInt32();
                        break;
                    case 32:
                        itemNum = reader.ReadInt32();
                        break;
                    case 40:
                        maxNum = reader.ReadInt32();
                        break;
                    case 48:
                        locked = reader.ReadBool();
                        break;
                    case 56:
                        itemQuality = (ItemQualityType)reader.ReadEnum();
                        break;
                    case 64:
                        expireTime = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the defaults that Encode compares against. A field added to Encode needs its
        /// default here too, or a decode would keep a stale value for it.
        /// </summary>
        public void Reset()
        {
            ID = 0;
            cfgID = 0;
            itemNum = 0;
            maxNum = 0;
            locked = false;
            itemQuality = ItemQualityType.White;
            expireTime = 0;
        }

        [BsonIgnore]
        public long Val => itemNum;
        [BsonIgnore]
        public int Typ => (int)DropType.ITEM;
        [BsonIgnore]
        public long CfgID => cfgID;
    }
}
