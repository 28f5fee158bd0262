/*
 * Decodes one equipment type row, its ID and interned icon string, and resolves its display name
 * on demand from a key built from the ID.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipEquipTypeCfg : ICfgProtoBase
	{
		private string mName;

		public int ID
		{
			get;
		}

		[ClientOnly]
		public string DKIcon
		{
			get;
		} = "";


		public CShipEquipTypeCfg(CodedInputStream reader)
		{
			ID = 0;
			DKIcon = "";
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					default:
						reader.SkipLastField();
						break;
					case 8u:
						ID = reader.ReadInt32();
						break;
					case 26u:
						DKIcon = string.Intern(reader.ReadString());
						break;
				}
			}
		}

		public string Name
		{
			get
			{
				if (mName == null)
				{
					// ID 4 gives the key TXT_ShipEquipType_Name_4; the result is cached after the
					// first read.
					mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ShipEquipType_Name_{ID}"));
				}
				return mName;
			}
		}
	}
}
