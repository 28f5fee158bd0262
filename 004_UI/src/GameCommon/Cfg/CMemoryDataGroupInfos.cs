/*
 * Reads MinLevel from varint field 1 (tag 8) and MaxLevel from varint field 2 (tag 16). An absent
 * field stays at 0, a repeated field keeps the last value, and every other tag is skipped.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CMemoryDataGroupInfos : ICfgProtoBase
    {
        public int MinLevel { get; }


        public int MaxLevel { get; }


        public CMemoryDataGroupInfos(CodedInputStream reader)
        {
            MinLevel = 0;
            MaxLevel = 0;
            uint tmp;
            while ((tmp = reader.ReadTag()) != 0)
            {
                switch (tmp)
                {
                    // Nothing here checks that MinLevel is at most MaxLevel.
                    case 8:
                        MinLevel = reader.ReadInt32();
                        break;
                    case 16:
                        MaxLevel = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
