/*
 * Loads the equipment upgrade material table: a declared row count, a map from ID to
 * CShipEquipUpMaterialCfg rows, and an int-to-int map exposed as ResultMap. The constructor
 * collects both maps from repeated nested entry messages into local dictionaries, skipping unknown
 * tags, and publishes them read-only at the end. Static Instance creates the shared table lazily
 * from the asset path, I, Count and ContainsKey read through it, and Reload swaps in a freshly
 * loaded instance.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipEquipUpMaterial : ConfigBase<CShipEquipUpMaterial, CShipEquipUpMaterialCfg, int>, IConfig<CShipEquipUpMaterialCfg, int>, ICfgBase, ICfgProtoBase
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipEquipUpMaterial.bytes";

		public const string FileName = "ShipEquipUpMaterial.bytes";

		/// <summary>
		/// Shared table; it stays null until first access or Reload.
		/// </summary>
		private static CShipEquipUpMaterial sInstance;

		public int CfgCount
		{
			get;
		}

		public IReadOnlyDictionary<int, CShipEquipUpMaterialCfg> Configs
		{
			get;
		}

		public IReadOnlyDictionary<int, int> ResultMap
		{
			get;
		}

		public CShipEquipUpMaterial(CodedInputStream reader)
		{
			CfgCount = 0;
			Dictionary<int, CShipEquipUpMaterialCfg> dictionary = new System.Collections.Generic.Dictionary<int, CShipEquipUpMaterialCfg>();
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
						// Presizing happens only before the first row: with 60 declared rows, the
						// still-empty dictionary is rebuilt at capacity 60.
						if (CfgCount > 0 && dictionary.Count == 0)
						{
							dictionary = new System.Collections.Generic.Dictionary<int, CShipEquipUpMaterialCfg>(CfgCount);
						}
						continue;
					}
					case 18u:
					{
						// A nested entry that fails to start is dropped. Otherwise the key
						// defaults to 0 and the row to null if their tags are absent.
						if (!reader.ReadMessageStart())
						{
							continue;
						}
						int key = 0;
						CShipEquipUpMaterialCfg value = null;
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
										value = new CShipEquipUpMaterialCfg(reader);
										reader.ReadMessageEnd();
									}
									break;
								}
							}
						}
						// Duplicate IDs throw from Add.
						dictionary.Add(key, value);
						reader.ReadMessageEnd();
						continue;
					}
					// Tag 26 is field 3, the ResultMap entries: key at tag 8 and value at tag 16,
					// each defaulting to 0. Duplicate keys also throw.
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
						dictionary2.Add(key2, new_Val);
						reader.ReadMessageEnd();
						continue;
					}
				}
			}
			Configs = dictionary;
			ResultMap = dictionary2;
		}

		/// <summary>
		/// 单例
		/// </summary>
		public static CShipEquipUpMaterial Instance => sInstance ?? (sInstance = CreateInstance("Assets/Res/Config/ProtoGen/ShipEquipUpMaterial.bytes"));

		/// <summary>
		/// 根据ID获取对象。
		/// </summary>
		/// <param name="typeID"></param>
		/// <returns></returns>
		public static CShipEquipUpMaterialCfg I(int typeID)
		{
			if (!Instance.Configs.TryGetValue(typeID, out CShipEquipUpMaterialCfg value))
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
			// Replaces the cached table; objects already obtained from the old one keep their old
			// data.
			sInstance = CreateInstance("Assets/Res/Config/ProtoGen/ShipEquipUpMaterial.bytes");
		}
	}
}
