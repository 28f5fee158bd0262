/*
 * Holds one expedition tile's live state as a protobuf message and links it to a static tile
 * definition. Encode writes the eight wire fields only when they differ from zero or false. Decode
 * clears them all and then reads tags until the stream ends, so any field absent from the input
 * comes out as its default. The tile attributes are not stored on this object; they are read
 * through StaticExpdTile, which the caller must assign. Those attributes and the static reference
 * are also kept out of BSON and JSON.
 */
using Extend;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using System;

namespace alteria
{
    [Bson.BsonModel]
    public sealed class ExpdTileInfo : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// StaticExpdTile is never encoded, decoded or reset. A caller must assign it after Decode,
        /// and it keeps its value across Reset.
        /// </summary>
        [BsonIgnore]
        [JsonIgnore]
        public StaticExpdTile StaticExpdTile { get; set; }
        /// <summary>
        /// These attributes forward to StaticExpdTile on every read and hold nothing themselves.
        /// Reading any of them while StaticExpdTile is null throws NullReferenceException.
        /// </summary>
        [BsonIgnore]
        [JsonIgnore]
        public int OccupyCost { get => StaticExpdTile.OccupyCost; }
        [BsonIgnore]
        [JsonIgnore]
        public int TerritoryValue { get => StaticExpdTile.TerritoryValue; }
        [BsonIgnore]
        [JsonIgnore]
        public int MaxInfluence { get => StaticExpdTile.MaxInfluence; }
        [BsonIgnore]
        [JsonIgnore]
        public string Name { get => StaticExpdTile.Name; }
        [BsonIgnore]
        [JsonIgnore]
        public int Type { get => StaticExpdTile.Type; }
        [BsonIgnore]
        [JsonIgnore]
        public int RegionLevel { get => StaticExpdTile.RegionLevel; }
        /// <summary>
        /// IsNeutral and IsOccupied both read the wire field occupied, so they are always opposite.
        /// Unlike the attributes around them, they need no static tile.
        /// </summary>
        [BsonIgnore]
        [JsonIgnore]
        public bool IsNeutral { get => !occupied; }
        [BsonIgnore]
        [JsonIgnore]
        public bool IsOccupied { get => occupied; }
        [BsonIgnore]
        [JsonIgnore]
        public bool IsBigTile { get => StaticExpdTile.IsBigTile; }

        /// <summary>
        /// A tile is valid only when distance is positive. Both the 0 that Decode leaves when field
        /// 5 is absent and any negative value count as invalid.
        /// </summary>
        public bool IsValid()
        {
            return distance > 0;
        }

        /// <summary>
        /// Compares live influence with the static cap, so StaticExpdTile must be set. Influence
        /// 120 against MaxInfluence 100 is full; 99 is not.
        /// </summary>
        public bool IsInfluenceFull()
        {
            return influence >= MaxInfluence;
        }

        public int tileID { get; set; }
        public bool occupied { get; set; }
        public long unionID { get; set; }
        public int influence { get; set; }
        public int distance { get; set; }
        public bool underThreat { get; set; }
        public bool hasMonsterCrowd { get; set; }
        public bool beAttacked { get; set; }

        /// <summary>
        /// Each tag is the field number times eight plus the wire type. So 8 is field 1 as a varint
        /// and 64 is field 8; zero and false are left out.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.tileID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.tileID);
            }
            if (this.occupied)
            {
                writer.WriteTag(16);
                writer.WriteBool(this.occupied);
            }
            if (this.unionID != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.unionID);
            }
            if (this.influence != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.influence);
            }
            if (this.distance != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(this.distance);
            }
            if (this.underThreat)
            {
                writer.WriteTag(48);
                writer.WriteBool(this.underThreat);
            }
            if (this.hasMonsterCrowd)
            {
                writer.WriteTag(56);
                writer.WriteBool(this.hasMonsterCrowd);
            }
            if (this.beAttacked)
            {
                writer.WriteTag(64);
                writer.WriteBool(this.beAttacked);
            }
        }
        /// <summary>
        /// Fields are cleared first because an omitted field stands for its default. The loop stops
        /// when ReadTag returns 0 at the end of the message.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.tileID = 0;
            this.occupied = false;
            this.unionID = 0L;
            this.influence = 0;
            this.distance = 0;
            this.underThreat = false;
            this.hasMonsterCrowd = false;
            this.beAttacked = false;
            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                uint num2 = num;
                switch (num2)
                {
                    case 8u:
                        this.tileID = reader.ReadInt32();
                        continue;
                    case 16u:
                        this.occupied = reader.ReadBool();
                        continue;
                    case 24u:
                        this.unionID = reader.ReadInt64();
                        continue;
                    case 32u:
                        this.influence = reader.ReadInt32();
                        continue;
                    case 40u:
                        this.distance = reader.ReadInt32();
                        continue;
                    case 48u:
                        this.underThreat = reader.ReadBool();
                        continue;
                    case 56u:
                        this.hasMonsterCrowd = reader.ReadBool();
                        continue;
                    case 64u:
                        this.beAttacked = reader.ReadBool();
                        continue;
                }
                // Only tags that match no case reach this line, because every case continues the
                // loop. Skipping them lets the rest of the message still be read.
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
            this.tileID = 0;
            this.occupied = false;
            this.unionID = 0L;
            this.influence = 0;
            this.distance = 0;
            this.underThreat = false;
            this.hasMonsterCrowd = false;
            this.beAttacked = false;
        }
    }
}
