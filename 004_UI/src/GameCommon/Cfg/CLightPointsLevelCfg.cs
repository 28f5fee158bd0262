/*
 * Builds one light-points level record by reading protobuf fields from a CodedInputStream until
 * ReadTag returns 0. It keeps the last value seen for each field and skips any field it does not
 * recognise.
 */
using System.Collections.Concurrent;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    public sealed partial class CLightPointsLevelCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int LevelPoints { get; }
        public int LevelReward { get; }
        [ClientOnly]
        public int LevelShowCondition { get; }
        [ClientOnly]
        public string DKBG { get; } = string.Empty;
    }
    public sealed partial class CLightPointsLevelCfg : ICfgProtoBase
    {
        /// <summary>
        /// Each tag is the field number shifted left three bits plus the wire type. So 8, 16, 24
        /// and 32 are fields 1 to 4 as varints, and 42 is field 5 as a length-delimited string.
        /// </summary>
        public CLightPointsLevelCfg(CodedInputStream reader)
        {
            ID = 0;
            LevelPoints = 0;
            LevelReward = 0;
            LevelShowCondition = 0;
            DKBG = string.Empty;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        continue;
                    }
                    case 16:
                    {
                        LevelPoints = reader.ReadInt32();
                        continue;
                    }
                    case 24:
                    {
                        LevelReward = reader.ReadInt32();
                        continue;
                    }
                    case 32:
                    {
                        LevelShowCondition = reader.ReadInt32();
                        continue;
                    }
                    case 42:
                    {
// Interning lets equal DKBG strings across all records share one instance.
DKBG = string.Intern(reader.ReadString())
                        ;
                        continue;
                    }
                    default:
                    {
                        // Unknown tags are skipped rather than rejected, so data carrying extra
                        // fields still loads.
                        reader.SkipLastField();
                        continue;
                    }
                }
            }
        }
    }
}
