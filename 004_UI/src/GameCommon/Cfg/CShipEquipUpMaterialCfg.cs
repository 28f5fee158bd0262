/*
 * Decodes one upgrade material row: ID, a new item ID, material and coin amounts, and a map of
 * cost items built from repeated key/value entries at field 5. Unknown tags are skipped, and
 * absent fields keep 0 or an empty map.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipEquipUpMaterialCfg : ICfgProtoBase
	{
		public int ID
		{
			get;
		}

		public int NewItemID
		{
			get;
		}

		public int ToUpMaterialNum
		{
			get;
		}

		public int ToUpCoinNum
		{
			get;
		}

		public IReadOnlyDictionary<int, int> CostItems
		{
			get;
		}

		public CShipEquipUpMaterialCfg(CodedInputStream reader)
		{
			ID = 0;
			NewItemID = 0;
			ToUpMaterialNum = 0;
			ToUpCoinNum = 0;
			Dictionary<int, int> dictionary = new System.Collections.Generic.Dictionary<int, int>();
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
					case 16u:
						NewItemID = reader.ReadInt32();
						break;
					case 24u:
						ToUpMaterialNum = reader.ReadInt32();
						break;
					case 32u:
						ToUpCoinNum = reader.ReadInt32();
						break;
					case 42u:
					{
						// The entry key is at tag 8 and the amount at tag 16, both 0 when absent.
						// A repeated key throws from Add, failing this row's decode.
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
				}
			}
			CostItems = dictionary;
		}
	}
}
