/*
 * Decodes one equipment upgrade row: group, level, item, material and coin amounts, base and
 * special success values, the special item, and two int-to-int maps for cost and decompose items.
 * The constructor zeroes every scalar and reads tags until ReadTag returns 0. It assigns
 * recognized varint fields 1 to 12 and builds the maps from fields 13 and 14. Unrecognized tags
 * are skipped, so a row missing a field keeps 0 or an empty map.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipEquipUpCfg : ICfgProtoBase
	{
		public int ID
		{
			get;
		}

		public int GroupID
		{
			get;
		}

		public int Level
		{
			get;
		}

		public int ItemID
		{
			get;
		}

		public int UpMaterialNum
		{
			get;
		}

		public int UpCoinNum
		{
			get;
		}

		public int BasicSuccessRate
		{
			get;
		}

		public int SpecialCondition
		{
			get;
		}

		public int SpecialConditionParam
		{
			get;
		}

		public int SpecialSuccessRate
		{
			get;
		}

		public int SpecialItemID
		{
			get;
		}

		public int SpecialItemNum
		{
			get;
		}

		public IReadOnlyDictionary<int, int> CostItems
		{
			get;
		}

		public IReadOnlyDictionary<int, int> DecomposeItems
		{
			get;
		}

		public CShipEquipUpCfg(CodedInputStream reader)
		{
			ID = 0;
			GroupID = 0;
			Level = 0;
			ItemID = 0;
			UpMaterialNum = 0;
			UpCoinNum = 0;
			BasicSuccessRate = 0;
			SpecialCondition = 0;
			SpecialConditionParam = 0;
			SpecialSuccessRate = 0;
			SpecialItemID = 0;
			SpecialItemNum = 0;
			Dictionary<int, int> dictionary = new System.Collections.Generic.Dictionary<int, int>();
			Dictionary<int, int> dictionary2 = new System.Collections.Generic.Dictionary<int, int>();
			uint tag;
			// Each varint tag is field number times 8, so 96 is field 12 (SpecialItemNum). Tags
			// 106 and 114 add wire type 2 for fields 13 and 14.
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
						GroupID = reader.ReadInt32();
						break;
					case 24u:
						Level = reader.ReadInt32();
						break;
					case 32u:
						ItemID = reader.ReadInt32();
						break;
					case 40u:
						UpMaterialNum = reader.ReadInt32();
						break;
					case 48u:
						UpCoinNum = reader.ReadInt32();
						break;
					case 56u:
						BasicSuccessRate = reader.ReadInt32();
						break;
					case 64u:
						SpecialCondition = reader.ReadInt32();
						break;
					case 72u:
						SpecialConditionParam = reader.ReadInt32();
						break;
					case 80u:
						SpecialSuccessRate = reader.ReadInt32();
						break;
					case 88u:
						SpecialItemID = reader.ReadInt32();
						break;
					case 96u:
						SpecialItemNum = reader.ReadInt32();
						break;
					case 106u:
					{
						// Each entry holds an item key at tag 8 and an amount at tag 16. An
						// omitted amount becomes 0, and a repeated key makes Add throw.
						if (reader.ReadMessageStart())
						{
							int key = 0;
							int new_Val = 0;
							uint entryTag;
							while ((entryTag = reader.ReadTag()) != 0)
							{
								switch (entryTag)
								{
									default:
										reader.SkipLastField();
										break;
									case 8u:
										key = reader.ReadInt32();
										break;
									case 16u:
										new_Val = reader.ReadInt32();
										break;
								}
							}
							dictionary.Add(key, new_Val);
							reader.ReadMessageEnd();
						}
						break;
					}
					case 114u:
					{
						if (reader.ReadMessageStart())
						{
							int key2 = 0;
							int new_Val2 = 0;
							uint entryTag;
							while ((entryTag = reader.ReadTag()) != 0)
							{
								switch (entryTag)
								{
									default:
										reader.SkipLastField();
										break;
									case 8u:
										key2 = reader.ReadInt32();
										break;
									case 16u:
										new_Val2 = reader.ReadInt32();
										break;
								}
							}
							dictionary2.Add(key2, new_Val2);
							reader.ReadMessageEnd();
						}
						break;
					}
				}
			}
			// The maps are exposed only as IReadOnlyDictionary, and an empty map is published when
			// no entries arrived.
			CostItems = dictionary;
			DecomposeItems = dictionary2;
		}
	}
}
