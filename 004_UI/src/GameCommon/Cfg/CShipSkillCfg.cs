/*
 * Reads one ship skill record, putting varint field 1 into Id and field 2 into UpItem and skipping
 * anything else. Absent fields stay 0.
 */
using GameCommon;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipSkillCfg : ICfgProtoBase
	{
		public int Id { get; }

		public int UpItem { get; }


		public CShipSkillCfg(CodedInputStream reader)
		{
			Id = 0;
			UpItem = 0;

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						Id = reader.ReadInt32();
						break;
					case 16:
						UpItem = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
	}
}
