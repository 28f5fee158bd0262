/*
 * Reads one parts level-up row from an opened nested message: four int scalars, one 64-bit value
 * and a map of cost entries.
 */
using System.Collections.Generic;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
	public sealed class CShipPartsLevelUpCfg : ICfgProtoBase
	{
		public int Id { get; }
		public int LevelUpGroup { get; }
		public int Level { get; }
		public int Power { get; }
		public long LevelUpAttrNum { get; }
		public IReadOnlyDictionary<int, int> CostItems { get; }

		public CShipPartsLevelUpCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			Id = 0;
			LevelUpGroup = 0;
			Level = 0;
			Power = 0;
			LevelUpAttrNum = 0;
			var _costItems = new Dictionary<int, int>();
			uint tag;
			// Reading stops when ReadTag returns 0 at the end of the opened message. Absent fields
			// keep the zeros set above.
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						Id = reader.ReadInt32();
						break;
					case 16:
						LevelUpGroup = reader.ReadInt32();
						break;
					case 24:
						Level = reader.ReadInt32();
						break;
					case 32:
						Power = reader.ReadInt32();
						break;
					// 40 is field 5 as a varint, read as 64-bit so that LevelUpAttrNum can hold
					// values outside the int range.
					case 40:
						LevelUpAttrNum = reader.ReadInt64();
						break;
					// 50 is field 6 length-delimited. Each occurrence is one cost entry with a key
					// (tag 8) and a value (tag 16), both defaulting to 0 when absent.
					case 50:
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

							// A repeated cost key makes Add throw.
							_costItems.Add(costItemsKey, costItemsValue);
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
		}
	}
}
