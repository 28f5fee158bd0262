/*
 * Reads one ship part row from an opened nested message and builds its localized name key on first
 * request.
 */
namespace GameCommon.Cfg
{
	public sealed class CShipPartCfg : ICfgProtoBase
	{
		private string mName;

		public int ID { get; }
		public string DKIcon { get; } = "";
		public int UnlockLevel { get; }

		public CShipPartCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			ID = 0;
			DKIcon = "";
			UnlockLevel = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						ID = reader.ReadInt32();
						break;
					case 26:
						// 26 is field 3 length-delimited. The string is interned so that equal
						// icon names share one instance.
						DKIcon = string.Intern(reader.ReadString());
						break;
					case 32:
						UnlockLevel = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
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
					// The key is built from ID; for example, ID 3 gives TXT_ShipPart_Name_3. The
					// helper's result is cached in mName, and the lookup repeats only while mName
					// is still null.
					mName	= CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ShipPart_Name_{ID}"));
				}

				return mName;
			}
		}
	}
}
