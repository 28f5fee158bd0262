/*
 * Loads the equipment suit table: a declared row count, a map from ID to CShipEquipSuitCfg rows,
 * and a second map from int keys to CListInt32InnerMessage lists. The constructor fills local
 * dictionaries and publishes them as read-only views only after the stream ends. Static members
 * share one lazily created instance: Instance builds it from the asset path on first use, I, Count
 * and ContainsKey read through it, and Reload swaps in a fresh one, while references to the old
 * instance keep the old data.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipEquipSuit : ConfigBase<CShipEquipSuit, CShipEquipSuitCfg, int>, IConfig<CShipEquipSuitCfg, int>, ICfgBase, ICfgProtoBase
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipEquipSuit.bytes";

		public const string FileName = "ShipEquipSuit.bytes";

		/// <summary>
		/// Cached table; it stays null until Instance or Reload first assigns it.
		/// </summary>
		private static CShipEquipSuit sInstance;

		public int CfgCount
		{
			get;
		}

		public IReadOnlyDictionary<int, CShipEquipSuitCfg> Configs
		{
			get;
		}

		public IReadOnlyDictionary<int, CListInt32InnerMessage> SuitNum2IDs
		{
			get;
		}

		public CShipEquipSuit(CodedInputStream reader)
		{
			CfgCount = 0;
			Dictionary<int, CShipEquipSuitCfg> dictionary = new System.Collections.Generic.Dictionary<int, CShipEquipSuitCfg>();
			Dictionary<int, CListInt32InnerMessage> dictionary2 = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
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
						// A positive count seen before any entry replaces the empty dictionary
						// with a presized one, so 40 rows allocate capacity 40 up front; a count
						// that arrives after entries leaves them in place.
						if (CfgCount > 0 && dictionary.Count == 0)
						{
							dictionary = new System.Collections.Generic.Dictionary<int, CShipEquipSuitCfg>(CfgCount);
						}
						continue;
					}
					case 18u:
					{
						// Each map entry is a nested message: field 1 (tag 8) is the key and field
						// 2 (tag 18) is the row. A missing key stays 0 and a missing row stays
						// null.
						if (!reader.ReadMessageStart())
						{
							continue;
						}
						int key = 0;
						CShipEquipSuitCfg value = null;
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
										value = new CShipEquipSuitCfg(reader);
										reader.ReadMessageEnd();
									}
									break;
								}
							}
						}
						// Add throws on a repeated key, so two entries with the same ID fail the
						// whole load.
						dictionary.Add(key, value);
						reader.ReadMessageEnd();
						continue;
					}
					case 26u:
					{
						if (!reader.ReadMessageStart())
						{
							continue;
						}
						int key2 = 0;
						CListInt32InnerMessage value2 = null;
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
									key2 = reader.ReadInt32();
									break;
								}
								case 18u:
								{
									if (reader.ReadMessageStart())
									{
										value2 = new CListInt32InnerMessage(reader);
										reader.ReadMessageEnd();
									}
									break;
								}
							}
						}
						dictionary2.Add(key2, value2);
						reader.ReadMessageEnd();
						continue;
					}
				}
			}
			Configs = dictionary;
			SuitNum2IDs = dictionary2;
		}

		/// <summary>
		/// 单例
		/// </summary>
		public static CShipEquipSuit Instance => sInstance ?? (sInstance = CreateInstance("Assets/Res/Config/ProtoGen/ShipEquipSuit.bytes"));

		/// <summary>
		/// 根据ID获取对象。
		/// </summary>
		/// <param name="typeID"></param>
		/// <returns></returns>
		public static CShipEquipSuitCfg I(int typeID)
		{
			if (!Instance.Configs.TryGetValue(typeID, out CShipEquipSuitCfg value))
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
			sInstance = CreateInstance("Assets/Res/Config/ProtoGen/ShipEquipSuit.bytes");
		}
	}
}
