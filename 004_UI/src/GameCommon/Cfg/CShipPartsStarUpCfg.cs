/*
 * Reads one star-up row from an opened nested message: three int scalars and two int-to-int maps,
 * one for cost items and one for protect cost items. The two maps share the same entry layout and
 * differ only by tag.
 */
using System.Collections.Generic;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
	public sealed class CShipPartsStarUpCfg : ICfgProtoBase
	{
		public int Id { get; }
		public int Probability { get; }
		public int ProtectItem { get; }
		public int ProtectItemNum { get; }
		public IReadOnlyDictionary<int, int> CostItems { get; }
		public IReadOnlyDictionary<int, int> ProtectCostItems { get; }

		public CShipPartsStarUpCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			Id = 0;
			Probability = 0;
			ProtectItem = 0;
			ProtectItemNum = 0;
			var _costItems = new Dictionary<int, int>();
			var _protectCostItems = new Dictionary<int, int>();
			uint tag;
			// The loop ends at the limit of the message the caller opened. Unknown tags are
			// skipped, and absent scalars stay 0.
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						Id = reader.ReadInt32();
						break;
					case 16:
						Probability = reader.ReadInt32();
						break;
					case 24:
						ProtectItem = reader.ReadInt32();
						break;
					case 32:
						ProtectItemNum = reader.ReadInt32();
						break;
					// 42 is (5 << 3) | 2, field 5 length-delimited. Each occurrence is one entry,
					// with tag 8 as the key and tag 16 as the value.
					case 42:
					{
						if (reader.ReadMessageStart())
						{
							var costItemsKey = 0;
							var costItemsValue = 0;
							uint tag2;
							while ((tag2 = reader.ReadTag()) != 0)
							{
								switch (tag2)
								{
									case 8:
										costItemsKey = reader.ReadInt32();
										break;
										case 16:
											costItemsValue = reader.ReadInt32();
											break;
									default:
										reader.SkipLastField();
										break;
								}
							}

							// A repeated key makes Add throw, and an entry without a key is stored
							// under 0.
							_costItems.Add(costItemsKey, costItemsValue);
							reader.ReadMessageEnd (false);
						}

						break;
					}
					// 50 is field 6, holding protect cost entries in the same layout as field 5.
					case 50:
					{
						if (reader.ReadMessageStart())
						{
							var protectCostItemsKey = 0;
							var protectCostItemsValue = 0;
							uint tag2;
							while ((tag2 = reader.ReadTag()) != 0)
							{
								switch (tag2)
								{
									case 8:
										protectCostItemsKey = reader.ReadInt32();
										break;
										case 16:
											protectCostItemsValue = reader.ReadInt32();
											break;
									default:
										reader.SkipLastField();
										break;
								}
							}

							// Duplicate keys here also throw, and values missing from an entry are
							// stored as 0.
							_protectCostItems.Add(protectCostItemsKey, protectCostItemsValue);
							reader.ReadMessageEnd (false);
						}

						break;
					}
					default:
						reader.SkipLastField();
						break;
				}
			}

			CostItems = _costItems;
			ProtectCostItems = _protectCostItems;
		}
	}
}
