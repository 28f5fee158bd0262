/*
 * Decodes one route-map entry from protobuf. ID and Group come from varint fields 1 and 2, and UI
 * and UIBg from string fields 3 and 4. Any other tag is skipped, and absent fields stay 0 or an
 * empty string.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CRouteMapCfg : ICfgProtoBase
	{
		public System.Int32 ID { get; }
		public System.Int32 Group { get; }
		public System.String UI { get; } = "";
		public System.String UIBg { get; } = "";

		public CRouteMapCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.ID = default;
			this.Group = default;
			this.UI = "";
			this.UIBg = "";

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					default:
						reader.SkipLastField();
						break;

					case 8:
					{
						this.ID = reader.ReadInt32();
					}
					break;

					case 16:
					{
						this.Group = reader.ReadInt32();
					}
					break;

					case 26:
					{
						// Interning makes repeated UI names share one string instance.
						this.UI = string.Intern(reader.ReadString());
					}
					break;

					case 34:
					{
						this.UIBg = string.Intern(reader.ReadString());
					}
					break;
				}
			}
		}
	}
}
