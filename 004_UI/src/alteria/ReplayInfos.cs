/*
 * A battle replay payload with a version string, a seed, a list of fight entries and round and
 * scene settings, carried as a protobuf message that omits default values. Decode resets every
 * wire field before reading and skips unknown tags. CanReplay is true only for one exact version
 * string. shipEquipSellMonsterCfgId sits in the custom region but is still written and read as
 * field 5.
 */
using System.Collections.Generic;
using GameCommon;
using alteria;
using GARBEZO.Google.Protobuf;
using MongoDB.Bson.Serialization.Attributes;
using Utils;

namespace alteria
{
    // 战斗复盘数据
    public sealed class ReplayInfos : IMessage
    {
        /// <summary>
        /// Defaults to "", so Encode's empty check skips it, and Decode and Reset restore "" rather
        /// than null.
        /// </summary>
        public string version { get; set; } = "";
        public int seed { get; set; }
        public List<ReplayFightInfo> fightInfos { get; private set; } = new List<ReplayFightInfo>();
        // 比武技能推荐场景类型
        public int skillRecommendSceneType { get; set; }
        // 最大回合数
        public int maxRoundCount { get; set; }
        public int roundCount { get; set; }
        public long seasonBattleDamageFactor { get; set; }

        #region 自定义
        /// <summary>
        /// Uses an exact string match, so "4.0", " 4" or an empty version all give false.
        /// </summary>
        [BsonIgnore]
        public bool CanReplay => version == "4";
        
        public int shipEquipSellMonsterCfgId { get; set; }
		#endregion

		public void Encode(CodedOutputStream writer)
        {
            // version
            if (!string.IsNullOrEmpty(version))
            {
                writer.WriteTag(10);
                writer.WriteString(version);
            }

            // seed
            if (seed != default)
            {
                writer.WriteTag(16);
                writer.WriteInt32(seed);
            }

            // fightInfos
            foreach (var elem in fightInfos)
            {
                // Tag 26 is field 3, length-delimited. Each fight entry is its own sub-message,
                // and a null element is written as an empty one.
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (elem != null)
                {
                    elem.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            // skillRecommendSceneType
            if (skillRecommendSceneType != default)
            {
                writer.WriteTag(32);
                writer.WriteInt32(skillRecommendSceneType);
            }

            // shipEquipSellMonsterCfgId
            if (shipEquipSellMonsterCfgId != default)
            {
                // Fields are written in field-number order, so field 5 (tag 40) sits between
                // fields 4 and 6 on the wire even though its property is declared later.
                writer.WriteTag(40);
                writer.WriteInt32(shipEquipSellMonsterCfgId);
            }

            // maxRoundCount
            if (maxRoundCount != default)
            {
                writer.WriteTag(48);
                writer.WriteInt32(maxRoundCount);
            }

            // roundCount
            if (roundCount != default)
            {
                writer.WriteTag(56);
                writer.WriteInt32(roundCount);
            }
        
            // seasonBattleDamageFactor
            if (seasonBattleDamageFactor != default)
            {
                // Tag 64 is field 8, written as a 64-bit varint.
                writer.WriteTag(64);
                writer.WriteInt64(seasonBattleDamageFactor);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Resetting first makes fields absent from the stream read as 0 or "".
            version = "";
            seed = default;
            fightInfos.Clear();
            skillRecommendSceneType = default;
            shipEquipSellMonsterCfgId = default;
            maxRoundCount = default;
            roundCount = default;
            seasonBattleDamageFactor = default;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // case 10 : version
                    case 10: version = reader.ReadString(); break;
                    // case 16 : seed
                    case 16: seed = reader.ReadInt32(); break;
                    // case 26 : fightInfos
                    case 26:
                        var elem_fightInfos = default(ReplayFightInfo);
                        // The element is added even when ReadMessageStart fails, which leaves a
                        // default ReplayFightInfo in the list.
                        elem_fightInfos = new ReplayFightInfo();
                        if (reader.ReadMessageStart())
                        {
                            elem_fightInfos.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        fightInfos.Add(elem_fightInfos);
                        break;
                    // case 32 : skillRecommendSceneType
                    case 32: skillRecommendSceneType = reader.ReadInt32(); break;
                    // case 40 : shipEquipSellMonsterCfgId
                    case 40: shipEquipSellMonsterCfgId = reader.ReadInt32(); break;
                    // case 48 : maxRoundCount
                    case 48: maxRoundCount = reader.ReadInt32(); break;
                    // case 56 : roundCount
                    case 56: roundCount = reader.ReadInt32(); break;
                    // case 64 : seasonBattleDamageFactor
                    case 64: seasonBattleDamageFactor = reader.ReadInt64(); break;
                    default:
                    {
                        // Unknown tags are skipped so that unrecognised fields do not stop
                        // decoding.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
        
        public void Reset()
        {
            version = "";
            seed = 0;
            fightInfos.Clear();
            skillRecommendSceneType = 0;
            shipEquipSellMonsterCfgId = 0;
            maxRoundCount = 0;
            roundCount = 0;
            seasonBattleDamageFactor = 0;
        }
    }
}
