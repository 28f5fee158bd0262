/*
 * Holds a record with ids, power, a count and its cap, flags, a leader id, a creation time, level
 * values, a rank and four text fields, and reads and writes it in protobuf wire format. Encode
 * skips default values. Decode resets every serialized field and then fills those whose tags
 * appear, skipping unknown tags. The members, applies and invites collections are BSON-ignored and
 * are never encoded, reset or decoded, so they keep their contents across a Decode.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UnionInfo : IMessage
    {
        public long ID { get; set; }
        public long power { get; set; }
        /// <summary>
        /// num and maxNum are plain values; nothing in this type ties num to members.Count.
        /// </summary>
        public int num { get; set; }
        public int maxNum { get; set; }
        public bool needApply { get; set; }
        public int nationFlag { get; set; }
        public int flag { get; set; }
        public long leaderID { get; set; }
        public long createTime { get; set; }
        public int limitLv { get; set; }
        public int flagShipLv { get; set; }
        public int rankIndex { get; set; }

        /// <summary>
        /// These collections exist only in memory: they are not in BSON, are not on the wire and
        /// are not cleared by Reset.
        /// </summary>
        [BsonIgnore] public Dictionary<long, UnionPlayer> members { get; set; } = new Dictionary<long, UnionPlayer>();
        [BsonIgnore] public List<UnionPlayer> applies { get; set; } = new List<UnionPlayer>();
        [BsonIgnore] public List<UnionPlayer> invites { get; set; } = new List<UnionPlayer>();
        
        /// <summary>
        /// The strings default to empty, matching Reset, so Encode's IsNullOrEmpty check leaves
        /// them out until they are set.
        /// </summary>
        public string nickName { get; set; } = "";
        public string name { get; set; } = "";
        public string desc { get; set; } = "";
        public string manifesto { get; set; } = "";

        public void Encode(CodedOutputStream writer)
        {
            // Field numbers are tag >> 3: ID 1, nickName 2, name 3, power 4, num 5, maxNum 6, desc
            // 7, needApply 8, nationFlag 9, flag 10, leaderID 11. String tags add wire type 2, so
            // 18 = (2 << 3) | 2.
            if (ID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(ID);
            }
            if (!string.IsNullOrEmpty(nickName))
            {
                writer.WriteTag(18);
                writer.WriteString(nickName);
            }
            if (!string.IsNullOrEmpty(name))
            {
                writer.WriteTag(26);
                writer.WriteString(name);
            }
            if (power != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt64(power);
            }
            if (num != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(num);
            }
            if (maxNum != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt32(maxNum);
            }
            if (!string.IsNullOrEmpty(desc))
            {
                writer.WriteTag(58);
                writer.WriteString(desc);
            }
            if (needApply)
            {
                writer.WriteTag(64);
                writer.WriteBool(needApply);
            }
            if (nationFlag != 0)
            {
                writer.WriteTag(72);
                writer.WriteInt32(nationFlag);
            }
            if (flag != 0)
            {
                writer.WriteTag(80);
                writer.WriteInt32(flag);
            }
            if (leaderID != 0)
            {
                writer.WriteTag(88);
                writer.WriteInt64(leaderID);
            }
            // Fields 12 and 13 are never written; createTime is field 14 (112 = 14 << 3) and
            // limitLv is field 15.
            if (createTime != 0)
            {
                writer.WriteTag(112);
                writer.WriteInt64(createTime);
            }
            if (limitLv != 0)
            {
                writer.WriteTag(120);
                writer.WriteInt32(limitLv);
            }
            // Tag 138 is field 17 with wire type 2 ((17 << 3) | 2). Being above 127, it takes two
            // bytes as a varint, and field 16 is not used. flagShipLv and rankIndex follow as
            // fields 18 and 19.
            if (!string.IsNullOrEmpty(manifesto))
            {
                writer.WriteTag(138);
                writer.WriteString(manifesto);
            }
            if (flagShipLv != 0)
            {
                writer.WriteTag(144);
                writer.WriteInt32(flagShipLv);
            }
            if (rankIndex != 0)
            {
                writer.WriteTag(152);
                writer.WriteInt32(rankIndex);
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
                    case 18:
                        nickName = reader.ReadString();
                        break;
                    case 26:
                        name = reader.ReadString();
                        break;
                    case 32:
                        power = reader.ReadInt64();
                        break;
                    case 40:
                        num = reader.ReadInt32();
                        break;
                    case 48:
                        maxNum = reader.ReadInt32();
                        break;
                    case 58:
                        desc = reader.ReadString();
                        break;
                    case 64:
                        needApply = reader.ReadBool();
                        break;
                    case 72:
                        nationFlag = reader.ReadInt32();
                        break;
                    case 80:
                        flag = reader.ReadInt32();
                        break;
                    case 88:
                        leaderID = reader.ReadInt64();
                        break;
                    case 112:
                        createTime = reader.ReadInt64();
                        break;
                    case 120:
                        limitLv = reader.ReadInt32();
                        break;
                    case 138:
                        manifesto = reader.ReadString();
                        break;
                    case 144:
                        flagShipLv = reader.ReadInt32();
                        break;
                    case 152:
                        rankIndex = reader.ReadInt32();
                        break;
                    default:
                        // Unknown tags, including any for fields 12, 13 or 16, are skipped instead
                        // of stopping the decode.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Must cover every encoded field; a field missing here would keep its previous value when
        /// a message without that field is decoded.
        /// </summary>
        public void Reset()
        {
            ID = 0;
            nickName = "";
            name = "";
            power = 0;
            num = 0;
            maxNum = 0;
            desc = "";
            needApply = false;
            nationFlag = 0;
            flag = 0;
            leaderID = 0;
            createTime = 0;
            limitLv = 0;
            manifesto = "";
            flagShipLv = 0;
            rankIndex = 0;
        }
    }
}
