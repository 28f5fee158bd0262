/*
 * Parses one light condition row of seven integers. Fields 1 to 7 are read as varints with tags 8
 * through 56, one step of 8 per field. Any field the stream omits stays 0.
 */
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CLightConditionGroupCfg : ICfgProtoBase {

        public int ID { get; }
        public int GroupID { get; }
        public int ConditionType { get; }
        public int HeroUnlock { get; }
        public int HeroStarId { get; }
        public int HeroStar { get; }
        public int HeroSkinId { get; }
        /// <summary>
        /// Only a matching tag overwrites a field, so any field the stream omits keeps the zero set
        /// here.
        /// </summary>
        public CLightConditionGroupCfg(CodedInputStream reader) {
            ID = 0;
            GroupID = 0;
            ConditionType = 0;
            HeroUnlock = 0;
            HeroStarId = 0;
            HeroStar = 0;
            HeroSkinId = 0;
            uint mTag;
            while ((mTag = reader.ReadTag()) != 0) {
                switch (mTag) {
                    default:
                        // Unknown tags, and known fields with the wrong wire type, fall through to
                        // SkipLastField. If a field appears twice, the later value wins.
                        reader.SkipLastField();
                        break;
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        GroupID = reader.ReadInt32();
                        break;
                    case 24:
                        ConditionType = reader.ReadInt32();
                        break;
                    case 32:
                        HeroUnlock = reader.ReadInt32();
                        break;
                    case 40:
                        HeroStarId = reader.ReadInt32();
                        break;
                    case 48:
                        HeroStar = reader.ReadInt32();
                        break;
                    case 56:
                        HeroSkinId = reader.ReadInt32();
                        break;
                }
            }
        }
    }
}
