/*
 * Loads the equipment type table: a declared row count plus a map from ID to CShipEquipTypeCfg
 * rows, published as a read-only dictionary once the stream is exhausted. Static Instance lazily
 * creates the shared table from the asset path on first access. I, Count and ContainsKey read
 * through it, and Reload builds a replacement without touching references already handed out.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipEquipType : ConfigBase<CShipEquipType, CShipEquipTypeCfg, int>, IConfig<CShipEquipTypeCfg, int>, ICfgBase, ICfgProtoBase
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipEquipType.bytes";

		public const string FileName = "ShipEquipType.bytes";

		private static CShipEquipType sInstance;

		public int CfgCount
		{
			get;
		}

		public IReadOnlyDictionary<int, CShipEquipTypeCfg> Configs
		{
			get;
		}

		public CShipEquipType(CodedInputStream reader)
		{
			CfgCount = 0;
			Dictionary<int, CShipEquipTypeCfg> dictionary = new System.Collections.Generic.Dictionary<int, CShipEquipTypeCfg>();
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
						// Presizes only when the count comes before any entry; a count of 8 yields
						// a dictionary with capacity 8.
						if (CfgCount > 0 && dictionary.Count == 0)
						{
							dictionary = new System.Collections.Generic.Dictionary<int, CShipEquipTypeCfg>(CfgCount);
						}
						continue;
					}
					case 18u:
					{
						// Entry layout is a key at tag 8 and a row at tag 18. A nested message
						// that fails to start adds nothing.
						if (!reader.ReadMessageStart())
						{
							continue;
						}
						int key = 0;
						CShipEquipTypeCfg value = null;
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
										value = new CShipEquipTypeCfg(reader);
										reader.ReadMessageEnd();
									}
									break;
								}
							}
						}
						dictionary.Add(key, value);
						reader.ReadMessageEnd();
						continue;
					}
				}
			}
			Configs = dictionary;
		}

		/// <summary>
		/// 单例
		/// </summary>
		public static CShipEquipType Instance => sInstance ?? (sInstance = CreateInstance("Assets/Res/Config/ProtoGen/ShipEquipType.bytes"));

		/// <summary>
		/// 根据ID获取对象。
		/// </summary>
		/// <param name="typeID"></param>
		/// <returns></returns>
		public static CShipEquipTypeCfg I(int typeID)
		{
			// Returns null both for unknown IDs and for entries stored with a null row.
			if (!Instance.Configs.TryGetValue(typeID, out CShipEquipTypeCfg value))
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
			sInstance = CreateInstance("Assets/Res/Config/ProtoGen/ShipEquipType.bytes");
		}
	}
}
