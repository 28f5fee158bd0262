/*
 * Loads the ship term table from protobuf bytes into an id-keyed map of CShipTermCfg and shares it
 * through a lazily created static Instance. The constructor reads top-level tags until ReadTag
 * returns 0. Field 1 presizes the map, each field 2 message adds one key/value entry, and anything
 * else is skipped.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipTerm : ConfigBase<CShipTerm, CShipTermCfg, int>, IConfig<CShipTermCfg, int>, ICfgBase, ICfgProtoBase
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipTerm.bytes";
		public const string FileName = "ShipTerm.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CShipTermCfg> Configs { get; }

		public CShipTerm(CodedInputStream reader)
		{
			CfgCount = 0;

			var configMapTmp = new Dictionary<int, CShipTermCfg>();

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					{
						CfgCount = reader.ReadInt32();
						// A count of 20 read before any entry gives capacity 20. Read later, it
						// only sets CfgCount.
						if (CfgCount > 0 && configMapTmp.Count == 0)
						{
							configMapTmp = new Dictionary<int, CShipTermCfg>(CfgCount);
						}
						break;
					}
					case 18:
					{
						if (reader.ReadMessageStart())
						{
							int key = 0;
							CShipTermCfg value = null;
							uint entryTag;
							while ((entryTag = reader.ReadTag()) != 0)
							{
								switch (entryTag)
								{
									case 8:
									{
										key = reader.ReadInt32();
										break;
									}
									case 18:
									{
										if (reader.ReadMessageStart())
										{
											value = new CShipTermCfg(reader);
											reader.ReadMessageEnd();
										}
										break;
									}
									default:
									{
										reader.SkipLastField();
										break;
									}
								}
							}

							// Add throws on a duplicate id. An entry without a value stores null.
							configMapTmp.Add(key, value);

							reader.ReadMessageEnd();
						}
						break;
					}
					default:
					{
						reader.SkipLastField();
						break;
					}
				}
			}

			Configs = configMapTmp;
		}

		static CShipTerm sInstance;
		/// <summary>
		/// Loaded on first access from AssetPath and kept until Reload.
		/// </summary>
		public static CShipTerm Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

		public static CShipTermCfg I(int typeID)
		{
			return Instance.Configs.TryGetValue(typeID, out CShipTermCfg cfg) ? cfg : null;
		}

		/// <summary>
		/// Counts the loaded entries, not CfgCount.
		/// </summary>
		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}

		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}
}
