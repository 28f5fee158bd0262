/*
 * Holds one CActvCraftingRewardCfg row read from an embedded protobuf message. Fields 1 to 5, 7
 * and 8 are int varints, field 6 is a bool, and field 9 is an interned string. Fields absent from
 * the message keep their defaults: 0, false, or an empty string for WeighStr.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CActvCraftingRewardCfg : ICfgProtoBase
	{
		public int ID { get; }

		public int Group { get; }

		public int ItemID { get; }

		public int ItemNum { get; }

		public int Weight { get; }

		public string WeighStr { get; } = "";

		public bool SReward { get; }

		public int Order { get; }

		[GARBEZO.Google.Protobuf.ClientOnly]
		public int RewardColor { get; }
		

		public CActvCraftingRewardCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
			ID = default;
			Group = default;
			ItemID = default;
			ItemNum = default;
			Weight = default;
			SReward = default;
			Order = default;
			RewardColor = default;
			// The order of these default assignments has no effect, because every field is read by
			// tag and not by position.
			WeighStr = "";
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
						ItemID = reader.ReadInt32();
						break;
					case 32:
						ItemNum = reader.ReadInt32();
						break;
					case 40:
						Weight = reader.ReadInt32();
						break;
					// Tag 48 is field 6 as a varint, decoded as a bool.
					case 48:
						SReward = reader.ReadBool();
						break;
					case 56:
						Order = reader.ReadInt32();
						break;
					// Tag 64 is field 8 as a varint, while tag 74 is field 9 as length-delimited
					// data.
					case 64:
						RewardColor = reader.ReadInt32();
						break;
					case 74:
						WeighStr = string.Intern(reader.ReadString());
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
        }
	}
}
