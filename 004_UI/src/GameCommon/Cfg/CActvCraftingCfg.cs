/*
 * Holds one CActvCraftingCfg row read from an embedded protobuf message. Fields 1 to 7 are int
 * varints (tags 8 to 56), and fields 8 to 10 are strings (tags 66, 74 and 82, which are the field
 * number times 8 plus 2). Unknown tags are skipped.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CActvCraftingCfg : ICfgProtoBase
	{
		public int ID { get; }

		public int Consume { get; }

		public int ItemNum { get; }

		public int Product { get; }

		public int RewardGroup { get; }

		public int OtherRewardGroup { get; }

		public int ServerRank { get; }

		[GARBEZO.Google.Protobuf.ClientOnly]
		public string DKBoxImgClose { get; } = "";

		[GARBEZO.Google.Protobuf.ClientOnly]
		public string DKBoxImgOpen { get; } = "";

		[GARBEZO.Google.Protobuf.ClientOnly]
		public string DKBottomBg { get; } = "";

        public CActvCraftingCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
			ID = default;
			Consume = default;
			ItemNum = default;
			Product = default;
			RewardGroup = default;
			OtherRewardGroup = default;
			ServerRank = default;
			// The string fields start empty, so a row whose message omits them returns "" instead
			// of null.
			DKBoxImgClose = "";
			DKBoxImgOpen = "";
			DKBottomBg = "";
			uint _tag;
			while ((_tag = reader.ReadTag()) != 0)
            {
				switch (_tag)
				{
					case 8:
						ID = reader.ReadInt32();
						break;
					case 16:
						Consume = reader.ReadInt32();
						break;
					case 24:
						ItemNum = reader.ReadInt32();
						break;
					case 32:
						Product = reader.ReadInt32();
						break;
					case 40:
						RewardGroup = reader.ReadInt32();
						break;
					case 48:
						OtherRewardGroup = reader.ReadInt32();
						break;
					case 56:
						ServerRank = reader.ReadInt32();
						break;
					// Each string read is interned, so rows naming the same text share one string
					// instance.
					case 66:
						DKBoxImgClose = string.Intern(reader.ReadString());
						break;
					case 74:
						DKBoxImgOpen = string.Intern(reader.ReadString());
						break;
					case 82:
						DKBottomBg = string.Intern(reader.ReadString());
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
        }
	}
}
