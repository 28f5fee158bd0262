/*
 * Holds one item entry (a type, an id, a 64-bit amount, a boolean flag and a display string) and
 * writes or reads it in protobuf wire format. Encode writes only non-default fields, and Decode
 * resets those fields before filling them from the tags that arrive, so anything absent comes back
 * at its default. Three further properties stay out of the wire, BSON and JSON forms, and the
 * IIDVal getters expose the id, amount and type to generic code.
 */
using GARBEZO.Google.Protobuf;
using alteria;
using Logic;
using GameCommon;
using Newtonsoft.Json;
using MongoDB.Bson.Serialization.Attributes;

namespace alteria
{
    public sealed class EndowItemData : IMessage, IIDVal
    {
        /// <summary>
        /// Local-only value, like showNum and reason: Encode never writes it, and Reset and Decode
        /// leave it untouched.
        /// </summary>
        [BsonIgnore]
        [JsonIgnore]
        public int previewRewardID { get; set; }
        [BsonIgnore]
        [JsonIgnore]
        public long showNum { get; set; }
        [BsonIgnore]
        [JsonIgnore]
        public string reason { get; set; }

        public int itemType { get; set; }
        public int itemID { get; set; }
        public long num { get; set; }
        public bool repeatedGainHero { get; set; }
        /// <summary>
        /// Excluded from BSON only; it still travels on the wire as field 4 and resets to an empty
        /// string, not null.
        /// </summary>
        [BsonIgnore]
        public string previewNumStr { get; set; } = "";

        public EndowItemData clone()
        {
            return ProtoUtility.Clone<EndowItemData>(this);
        }

        public void Encode(CodedOutputStream writer)
        {
            // Tag 8 is field 1 with varint wire type ((1 << 3) | 0). Tags 16, 24 and 40 are fields
            // 2, 3 and 5 built the same way, and 34 is field 4 as a length-delimited string. An
            // all-default entry encodes to zero bytes.
            if (itemType != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(itemType);
            }
            if (itemID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(itemID);
            }
            if (num != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(num);
            }
            if (!string.IsNullOrEmpty(previewNumStr))
            {
                writer.WriteTag(34);
                writer.WriteString(previewNumStr);
            }
            if (repeatedGainHero)
            {
                writer.WriteTag(40);
                writer.WriteBool(repeatedGainHero);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Reset first so that fields missing from the stream end at their defaults instead of
            // keeping earlier values; a tag of 0 ends the loop.
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        itemType = reader.ReadInt32();
                        break;
                    case 16:
                        itemID = reader.ReadInt32();
                        break;
                    case 24:
                        num = reader.ReadInt64();
                        break;
                    case 34:
                        previewNumStr = reader.ReadString();
                        break;
                    case 40:
                        repeatedGainHero = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            itemType = 0;
            itemID = 0;
            num = 0;
            previewNumStr = "";
            repeatedGainHero = false;
        }

        /// <summary>
        /// CfgID and ID both map to itemID, so this entry exposes no separate instance id.
        /// </summary>
        public long CfgID { get { return itemID; } }
        public long Val { get { return num; } }
        public int Typ { get { return itemType; } }
        public long ID { get { return itemID; } }
    }
}
