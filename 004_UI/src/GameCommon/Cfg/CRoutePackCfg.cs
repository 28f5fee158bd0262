/*
 * Decodes one route-pack entry from protobuf. ID, Group and PackID come from varint fields 1 to 3
 * (tags 8, 16 and 24), any other tag is skipped, and an absent field stays 0.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CRoutePackCfg : ICfgProtoBase
	{
		public System.Int32 ID { get; }
		public System.Int32 Group { get; }
		public System.Int32 PackID { get; }

		public CRoutePackCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.ID = default;
			this.Group = default;
			this.PackID = default;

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

					case 24:
					{
						this.PackID = reader.ReadInt32();
					}
					break;
				}
			}
		}
	}
}
