/*
 * Loads the ship skin table from protobuf bytes into an id-keyed map of CShipSkinCfg and serves it
 * through a lazily created static Instance. Field 1 presizes the map. Each field 2 message is one
 * key/value entry whose value CShipSkinCfg parses. Other fields are skipped until ReadTag returns
 * 0.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipSkin : ConfigBase<CShipSkin, CShipSkinCfg, int>, IConfig<CShipSkinCfg, int>, ICfgBase, ICfgProtoBase
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipSkin.bytes";
		public const string FileName = "ShipSkin.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CShipSkinCfg> Configs { get; }

		public CShipSkin(CodedInputStream reader)
		{
			CfgCount = 0;

			var configMapTmp = new Dictionary<int, CShipSkinCfg>();

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					{
						CfgCount = reader.ReadInt32();
						// Capacity comes from the count only before any entry is added, so a count
						// arriving after entries does not discard them.
						if (CfgCount > 0 && configMapTmp.Count == 0)
						{
							configMapTmp = new Dictionary<int, CShipSkinCfg>(CfgCount);
						}
						break;
					}
					case 18:
					{
						if (reader.ReadMessageStart())
						{
							int key = 0;
							CShipSkinCfg value = null;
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
											value = new CShipSkinCfg(reader);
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

		static CShipSkin sInstance;
		public static CShipSkin Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

		public static CShipSkinCfg I(int typeID)
		{
			// Returns null for unknown ids.
			return Instance.Configs.TryGetValue(typeID, out CShipSkinCfg cfg) ? cfg : null;
		}

		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}

		public static void Reload()
		{
			// Objects taken from the previous Instance keep the old data.
			sInstance = CreateInstance(AssetPath);
		}
	}
}
