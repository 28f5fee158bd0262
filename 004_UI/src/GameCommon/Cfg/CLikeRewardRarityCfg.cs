/*
 * Reads a single rarity record from protobuf data, keeping only the int ID from tag 8 (field 1,
 * varint) and skipping every other field. An absent ID stays 0.
 */
using System.Collections.Concurrent;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// 消耗道具奖励品质
    public sealed partial class CLikeRewardRarityCfg : ICfgProtoBase
    {
        public int ID { get; }
    }
    public sealed partial class CLikeRewardRarityCfg : ICfgProtoBase
    {
        public CLikeRewardRarityCfg(CodedInputStream reader)
        {
            ID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                if (tag == 8)
                {
                    ID = reader.ReadInt32();
                }
                else
                {
                    reader.SkipLastField();
                }
            }
        }
    }
}
