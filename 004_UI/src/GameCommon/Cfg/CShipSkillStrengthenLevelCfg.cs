/*
 * Reads one strengthen level record, putting varint field 1 into Id and field 2 into ItemNum.
 * Other fields are skipped, and absent ones stay 0.
 */
using GameCommon;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipSkillStrengthenLevelCfg : ICfgProtoBase
	{
		public int Id { get; }

		public int ItemNum { get; }


		public CShipSkillStrengthenLevelCfg(CodedInputStream reader)
		{
			Id = 0;
			ItemNum = 0;

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						Id = reader.ReadInt32();
						break;
					case 16:
						ItemNum = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
	}
}
