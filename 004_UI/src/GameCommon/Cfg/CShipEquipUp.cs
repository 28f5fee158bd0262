/*
 * Loads the equipment upgrade table: a declared row count, a map from ID to CShipEquipUpCfg rows,
 * and an int-to-int map exposed as GroupMaxLevels. Both maps arrive as repeated nested entry
 * messages. They are gathered into local dictionaries and published read-only when the stream
 * ends. Static Instance creates the shared table lazily from the asset path, I, Count and
 * ContainsKey query it, and Reload replaces it.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipEquipUp : ConfigBase<CShipEquipUp, CShipEquipUpCfg, int>, IConfig<CShipEquipUpCfg, int>, ICfgBase, ICfgProtoBase
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipEquipUp.bytes";

		public const string FileName = "ShipEquipUp.bytes";

		private static CShipEquipUp sInstance;

		public int CfgCount
		{
			get;
		}

		public IReadOnlyDictionary<int, CShipEquipUpCfg> Configs
		{
			get;
		}

		public IReadOnlyDictionary<int, int> GroupMaxLevels
		{
			get;
		}

		public CShipEquipUp(CodedInputStream reader)
		{
			CfgCount = 0;
			Dictionary<int, CShipEquipUpCfg> dictionary = new System.Collections.Generic.Dictionary<int, CShipEquipUpCfg>();
			Dictionary<int, int> dictionary2 = new System.Collections.Generic.Dictionary<int, int>();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					default:
					{
						reader.SkipLastField();
						continue;
					}
					case 8u:
					{
						CfgCount = reader.ReadInt32();
						// A count of 300 read before any row presizes the row dictionary to 300; a
						// later count keeps the dictionary already filled.
						if (CfgCount > 0 && dictionary.Count == 0)
						{
							dictionary = new System.Collections.Generic.Dictionary<int, CShipEquipUpCfg>(CfgCount);
						}
						continue;
					}
					case 18u:
					{
						if (!reader.ReadMessageStart())
						{
							continue;
						}
						int key = 0;
						CShipEquipUpCfg value = null;
						uint entryTag;
						while ((entryTag = reader.ReadTag()) != 0)
						{
							switch (entryTag)
							{
								default:
								{
									reader.SkipLastField();
									break;
								}
								case 8u:
								{
									key = reader.ReadInt32();
									break;
								}
								case 18u:
								{
									if (reader.ReadMessageStart())
									{
										value = new CShipEquipUpCfg(reader);
										reader.ReadMessageEnd();
									}
									break;
								}
							}
						}
						// Add throws on a duplicate ID; a missing row stays null.
						dictionary.Add(key, value);
						reader.ReadMessageEnd();
						continue;
					}
					// Tag 26 is field 3. Its entries hold an int key at tag 8 and an int value at
					// tag 16, so an entry with only a key maps it to 0.
					case 26u:
					{
						if (!reader.ReadMessageStart())
						{
							continue;
						}
						int key2 = 0;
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
									key2 = reader.ReadInt32();
									break;
								case 16u:
									new_Val = reader.ReadInt32();
									break;
							}
						}
						// Duplicate keys here also throw, aborting the whole table load.
						dictionary2.Add(key2, new_Val);
						reader.ReadMessageEnd();
						continue;
					}
				}
			}
			Configs = dictionary;
			GroupMaxLevels = dictionary2;
		}

		/// <summary>
		/// 单例
		/// </summary>
		public static CShipEquipUp Instance => sInstance ?? (sInstance = CreateInstance("Assets/Res/Config/ProtoGen/ShipEquipUp.bytes"));

		/// <summary>
		/// 根据ID获取对象。
		/// </summary>
		/// <param name="typeID"></param>
		/// <returns></returns>
		public static CShipEquipUpCfg I(int typeID)
		{
			// Unknown IDs give null, so callers must check the result before reading its fields.
			if (!Instance.Configs.TryGetValue(typeID, out CShipEquipUpCfg value))
			{
				return null;
			}
			return value;
		}

		/// <summary>
		/// 配置总个数。
		/// </summary>
		public static int Count => Instance.Configs.Count;

		/// <summary>
		/// 是否包含ID
		/// </summary>
		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}

		/// <summary>
		/// 重新加载数据
		/// </summary>
		public static void Reload()
		{
			sInstance = CreateInstance("Assets/Res/Config/ProtoGen/ShipEquipUp.bytes");
		}
	}
}
