/*
 * Reads one record, putting varint field 1 into Id and field 2 into ShipStar. Other fields are
 * skipped, and absent ones stay 0.
 */
using GameCommon;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipStarGiveLevelCfg : ICfgProtoBase
	{
		public int Id { get; }

		public int ShipStar { get; }


		public CShipStarGiveLevelCfg(CodedInputStream reader)
		{
			Id = 0;
			ShipStar = 0;

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						Id = reader.ReadInt32();
						break;
					case 16:
						ShipStar = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
	}
}
