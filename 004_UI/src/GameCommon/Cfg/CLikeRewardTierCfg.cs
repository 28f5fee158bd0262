/*
 * Reads one tier record from protobuf data, taking the int ID from tag 8 (field 1, varint) and
 * skipping every other field. ID stays 0 when it is absent.
 */
using System.Collections.Concurrent;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// 喜爱道具品阶
    public sealed partial class CLikeRewardTierCfg : ICfgProtoBase
    {
        public int ID { get; }
    }
    public sealed partial class CLikeRewardTierCfg : ICfgProtoBase
    {
        public CLikeRewardTierCfg(CodedInputStream reader)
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
