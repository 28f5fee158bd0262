/*
 * Parses one payment record from varint fields 1, 2, 3 and 5, and lazily builds its display name
 * from ID.
 */
using GameCommon;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipPayCfg : ICfgProtoBase
	{
		public int ID { get; } = 0;

		public int Group { get; } = 0;

		public int HeroSlot { get; } = 0;

		public int Pack { get; } = 0;// 打包值


		public CShipPayCfg(CodedInputStream reader)
		{
			ID = 0;
			Group = 0;
			HeroSlot = 0;
			Pack = 0;

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						ID = reader.ReadInt32();
						break;
					case 16:
						Group = reader.ReadInt32();
						break;
					case 24:
						HeroSlot = reader.ReadInt32();
						break;
					// Tag 40 is field 5. Any field 4 has no case, falls to the default and is
					// skipped.
					case 40:
						Pack = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}

		string mName;
		public string Name
		{
			get
			{
				// The name is cached after the first call; ID 12, for example, looks up
				// TXT_ShipPay_Name_12. A null result from the helper is computed again on the next
				// call.
				if (null == mName) 
				{
					mName = (CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ShipPay_Name_{this.ID}")));
				}

				return mName;
			}
		}

	}
}
