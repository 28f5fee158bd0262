/*
 * Reads three string fields (1 to 3, all length-delimited) and four int32 varint fields (4 to 7)
 * into the research properties. Each string passes through string.Intern, so equal texts share one
 * instance. An absent field keeps its starting value, a repeated field keeps the last value read,
 * and any other tag is skipped.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CResearchInfo : ICfgProtoBase
	{
		public string ResearchName { get; } = "";


		public string ResearchDesc { get; } = "";


		public string DisplayKey { get; } = "";


		public int Type { get; }


		public int Category { get; }


		public int Row { get; }


		public int Colum { get; }


		public CResearchInfo(CodedInputStream reader)
		{
			ResearchName = "";
			ResearchDesc = "";
			DisplayKey = "";
			Type = 0;
			Category = 0;
			Row = 0;
			Colum = 0;
			uint tmp;
			while ((tmp = reader.ReadTag()) != 0)
			{
				switch (tmp)
				{
					// String tags are the field number shifted left by 3 with wire type 2, giving
					// 10, 18 and 26. The varint tags use wire type 0, so field 7 is 7 << 3 = 56.
					case 10:
						ResearchName = string.Intern(reader.ReadString());
						break;
					case 18:
						ResearchDesc = string.Intern(reader.ReadString());
						break;
					case 26:
						DisplayKey = string.Intern(reader.ReadString());
						break;
					case 32:
						Type = reader.ReadInt32();
						break;
					case 40:
						Category = reader.ReadInt32();
						break;
					case 48:
						Row = reader.ReadInt32();
						break;
					case 56:
						Colum = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
	}
}
