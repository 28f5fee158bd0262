/*
 * Decodes one equipment quality row from a protobuf stream into read-only integer properties plus
 * a client-only background string. The constructor first resets every property to its default. It
 * then reads tags until ReadTag returns 0, assigning the value of each recognized tag and skipping
 * any other tag, so a field absent from the stream stays 0 or empty.
 */
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipEquipQualityCfg : ICfgProtoBase
	{
		public int ID
		{
			get;
		}

		public int TermCount
		{
			get;
		}

		public int ShipEquipUpData
		{
			get;
		}

		public int NeedCount
		{
			get;
		}

		public int RandomPro
		{
			get;
		}

		public int SuccessRate
		{
			get;
		}

		public int ReturnItem
		{
			get;
		}

		public int ReturnItemCount
		{
			get;
		}

		public int DurableLimitMin
		{
			get;
		}

		public int DurableLimitMax
		{
			get;
		}

		[ClientOnly]
		public string DKBackground
		{
			get;
		} = "";


		public int CollectPoints
		{
			get;
		}

		public int CompositeProduct
		{
			get;
		}

		public CShipEquipQualityCfg(CodedInputStream reader)
		{
			ID = 0;
			TermCount = 0;
			ShipEquipUpData = 0;
			NeedCount = 0;
			RandomPro = 0;
			SuccessRate = 0;
			ReturnItem = 0;
			ReturnItemCount = 0;
			DurableLimitMin = 0;
			DurableLimitMax = 0;
			DKBackground = "";
			CollectPoints = 0;
			CompositeProduct = 0;
			uint tag;
			// Each tag is (field number << 3) | wire type: 8 is field 1 as a varint, and 98 is
			// field 12 as a length-delimited string.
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
					case 16u:
						TermCount = reader.ReadInt32();
						break;
					case 24u:
						ShipEquipUpData = reader.ReadInt32();
						break;
					case 32u:
						NeedCount = reader.ReadInt32();
						break;
					case 48u:
						RandomPro = reader.ReadInt32();
						break;
					case 56u:
						SuccessRate = reader.ReadInt32();
						break;
					case 64u:
						ReturnItem = reader.ReadInt32();
						break;
					case 72u:
						ReturnItemCount = reader.ReadInt32();
						break;
					case 80u:
						DurableLimitMin = reader.ReadInt32();
						break;
					case 88u:
						DurableLimitMax = reader.ReadInt32();
						break;
					case 98u:
						// Interning lets equal background strings from many rows share one string
						// instance.
						DKBackground = string.Intern(reader.ReadString());
						break;
					case 104u:
						CollectPoints = reader.ReadInt32();
						break;
					case 112u:
						CompositeProduct = reader.ReadInt32();
						break;
				}
			}
		}
	}
}
