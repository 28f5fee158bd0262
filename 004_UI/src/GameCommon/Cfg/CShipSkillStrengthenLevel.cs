/*
 * Loads the ship skill strengthen level table from protobuf bytes into an id-keyed map of
 * CShipSkillStrengthenLevelCfg plus a single MaxLevel value, and shares both through a lazy static
 * instance. The constructor loops over top-level tags until ReadTag returns 0. It handles the
 * count, the map entries and MaxLevel, and skips the rest. Lookups through I, Count and
 * ContainsKey load the data on first use.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
	public sealed class CShipSkillStrengthenLevel : ConfigBase<CShipSkillStrengthenLevel, CShipSkillStrengthenLevelCfg, int>, IConfig<CShipSkillStrengthenLevelCfg, int>, ICfgBase, ICfgProtoBase
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipSkillStrengthenLevel.bytes";
		public const string FileName = "ShipSkillStrengthenLevel.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CShipSkillStrengthenLevelCfg> Configs { get; }
		public int MaxLevel { get; }

		public CShipSkillStrengthenLevel(CodedInputStream reader)
		{
			CfgCount = 0;

			var configMapTmp = new Dictionary<int, CShipSkillStrengthenLevelCfg>();
			// MaxLevel stays 0 when field 3 is absent. If the field occurs more than once, the
			// last value wins.
			MaxLevel = 0;

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					{
						CfgCount = reader.ReadInt32();
						// Presizes only if the count is positive and the map is still empty; a
						// count of 30, for example, gives capacity 30.
						if (CfgCount > 0 && configMapTmp.Count == 0)
						{
							configMapTmp = new Dictionary<int, CShipSkillStrengthenLevelCfg>(CfgCount);
						}
						break;
					}
					case 18:
					{
						if (reader.ReadMessageStart())
						{
							int key = 0;
							CShipSkillStrengthenLevelCfg value = null;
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
											value = new CShipSkillStrengthenLevelCfg(reader);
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

							// Throws on a duplicate key. A missing value stores null under its
							// key.
							configMapTmp.Add(key, value);

							reader.ReadMessageEnd();
						}
						break;
					}
					case 24:
					{
						MaxLevel = reader.ReadInt32();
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

		static CShipSkillStrengthenLevel sInstance;
		public static CShipSkillStrengthenLevel Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

		public static CShipSkillStrengthenLevelCfg I(int typeID)
		{
			return Instance.Configs.TryGetValue(typeID, out CShipSkillStrengthenLevelCfg cfg) ? cfg : null;
		}

		/// <summary>
		/// Counts the loaded entries rather than returning CfgCount.
		/// </summary>
		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}

		/// <summary>
		/// References fetched earlier from Instance keep the old data.
		/// </summary>
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}
}
