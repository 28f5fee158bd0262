/*
 * A ranking slot entry carried as a protobuf message. Encode writes each non-default field with
 * its tag and nests extraData as a sub-message. Decode clears all wire fields, reads them back and
 * skips unknown tags. The four properties in the custom region are not on the wire and are left
 * alone by Encode, Decode and Reset.
 */
using GameCommon;
using alteria;
using Logic;
using GARBEZO.Google.Protobuf;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;
using UnityEngine;

// 排行榜条目数据
namespace alteria
{
    public sealed class RankSlotItemData : IMessage
    {
        public long id { get; set; }
        public long score { get; set; }
        public int rank { get; set; }
        public int viewRank { get; set; }
        public int serverId { get; set; }
        public RankSlotItemExtraData extraData { get; set; }
        
		#region 自定义
        /// <summary>
        /// BsonIgnore and JsonIgnore keep these display properties out of BSON and JSON
        /// serialization as well.
        /// </summary>
        [BsonIgnore][JsonIgnore] public bool IsUnionRank { get; set; }
        [BsonIgnore][JsonIgnore] public string ShowName { get; set; }
        [BsonIgnore][JsonIgnore] public int Flag { get; set; }
        [BsonIgnore][JsonIgnore] public long CombatPower { get; set; }
		#endregion

		public void Encode(CodedOutputStream writer)
        {
            // id
            if (id != default)
            {
                // A tag is the field number shifted left 3 plus the wire type, so 8, 16, 24, 32
                // and 40 are fields 1 to 5 as varints. A field equal to 0 is omitted, and Decode
                // reads it back as 0.
                writer.WriteTag(8);
                writer.WriteInt64(id);
            }

            // score
            if (score != default)
            {
                writer.WriteTag(16);
                writer.WriteInt64(score);
            }

            // rank
            if (rank != default)
            {
                writer.WriteTag(24);
                writer.WriteInt32(rank);
            }

            // viewRank
            if (viewRank != default)
            {
                writer.WriteTag(32);
                writer.WriteInt32(viewRank);
            }

            // serverId
            if (serverId != default)
            {
                writer.WriteTag(40);
                writer.WriteInt32(serverId);
            }

            // extraData
            if (extraData != null)
            {
                // Tag 50 is field 6, length-delimited; WriteMessageStart and WriteMessageEnd frame
                // the body that extraData.Encode writes.
                writer.WriteTag(50);
                writer.WriteMessageStart();
                if (extraData != null)
                {
                    extraData.Encode(writer);
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Clearing first means fields absent from the stream end up as 0 or null instead of
            // keeping earlier values.
            id = default;
            score = default;
            rank = default;
            viewRank = default;
            serverId = default;
            extraData = null;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // case 8 : id
                    case 8: id = reader.ReadInt64(); break;
                    // case 16 : score
                    case 16: score = reader.ReadInt64(); break;
                    // case 24 : rank
                    case 24: rank = reader.ReadInt32(); break;
                    // case 32 : viewRank
                    case 32: viewRank = reader.ReadInt32(); break;
                    // case 40 : serverId
                    case 40: serverId = reader.ReadInt32(); break;
                    // case 50 : extraData
                    case 50:
                        // extraData is assigned before the start check, so any field 6 in the
                        // stream yields a non-null object, which is empty if ReadMessageStart
                        // returns false.
                        extraData = new RankSlotItemExtraData();
                        if (reader.ReadMessageStart())
                        {
                            extraData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    default:
                    {
                        // Unknown tags are skipped so that fields this class does not know do not
                        // stop decoding.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            id = 0;
            score = 0;
            rank = 0;
            viewRank = 0;
            serverId = 0;
            extraData = null;
        }
    }
}
