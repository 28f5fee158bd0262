/*
 * Decodes one building-discount row of seven int32 fields, numbered 1 to 7 and carried as varint
 * tags 8 to 56 (field × 8). Each field stays 0 when absent from the data, and unknown tags are
 * skipped.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CBuildingDiscountCfg: ICfgProtoBase
	{
		public int ID { get; }
		public int Discount1 { get; }
		public int Discount2 { get; }
		public int Discount3 { get; }
		public int RequireScore1 { get; }
		public int RequireScore2 { get; }
		public int RequireScore3 { get; }
		/// <summary>
		/// Reads until ReadTag returns 0 at the end of the embedded message entered by
		/// CBuildingDiscount. A field repeated in the data keeps its last value.
		/// </summary>
		public CBuildingDiscountCfg(CodedInputStream reader)
		{
			ID = 0;
			Discount1 = 0;
			Discount2 = 0;
			Discount3 = 0;
			RequireScore1 = 0;
			RequireScore2 = 0;
			RequireScore3 = 0;
			uint fieldNumber;
			while ((fieldNumber = reader.ReadTag()) != 0)
			{
				switch (fieldNumber)
				{
					case 8:
					{
						ID = reader.ReadInt32();
						break;
					}
					case 16:
					{
						Discount1 = reader.ReadInt32();
						break;
					}
					case 24:
					{
						Discount2 = reader.ReadInt32();
						break;
					}
					case 32:
					{
						Discount3 = reader.ReadInt32();
						break;
					}
					case 40:
					{
						RequireScore1 = reader.ReadInt32();
						break;
					}
					case 48:
					{
						RequireScore2 = reader.ReadInt32();
						break;
					}
					case 56:
					{
						RequireScore3 = reader.ReadInt32();
						break;
					}
					
					default: reader.SkipLastField(); break;
				}
			}
		}
	}
}
