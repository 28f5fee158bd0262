/*
 * Holds one CActvCraftingOtherRewardCfg row with four int values, ID, Group, RewardID and
 * NeedTime, read from varint fields 1 to 4 (tags 8 to 32) of an embedded protobuf message. Any
 * other tag is skipped, and absent fields stay 0.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CActvCraftingOtherRewardCfg : ICfgProtoBase
	{
		public int ID { get; }

		public int Group { get; }

		public int RewardID { get; }

		public int NeedTime { get; }

        public CActvCraftingOtherRewardCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
			ID = default;
			Group = default;
			RewardID = default;
			NeedTime = default;
			uint _tag;
			while ((_tag = reader.ReadTag()) != 0)
            {
				switch (_tag)
				{
					case 8:
						ID = reader.ReadInt32();
						break;
					case 16:
						Group = reader.ReadInt32();
						break;
					case 24:
						RewardID = reader.ReadInt32();
						break;
					case 32:
						NeedTime = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
        }
	}
}
