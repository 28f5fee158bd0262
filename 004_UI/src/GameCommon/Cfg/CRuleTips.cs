/*
 * Loads the rule-tips table from its protobuf asset into an ID-to-CRuleTipsCfg dictionary and
 * caches one shared instance. The constructor reads the entry count on field 1 and one map entry
 * per field 2 occurrence, skipping other tags. I, Count and ContainsKey go through Instance, which
 * loads on first use, and Reload replaces it.
 */
using System;
using System.Collections.Generic;

namespace GameCommon.Cfg
{
	public sealed class CRuleTips : ConfigBase<CRuleTips, CRuleTipsCfg, System.Int32>, IConfig<CRuleTipsCfg, System.Int32>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/RuleTips.bytes";
		public const string FileName = "RuleTips.bytes";
		


		public int CfgCount { get; }
		public IReadOnlyDictionary<System.Int32, CRuleTipsCfg> Configs { get; }

		public CRuleTips(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.CfgCount = default;
			Dictionary<System.Int32, CRuleTipsCfg> tmp_Configs = new Dictionary<System.Int32, CRuleTipsCfg>();

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					default:
						reader.SkipLastField();
						break;

					case 8:
					{
						this.CfgCount = reader.ReadInt32();
						// A positive count read before any entry presizes the dictionary; a count
						// of 25 gives capacity 25.
						if (this.CfgCount > 0 && tmp_Configs.Count == 0)
						{
							tmp_Configs = new Dictionary<System.Int32, CRuleTipsCfg>(this.CfgCount);
						}
					}
					break;

					case 18:
					{
						if (reader.ReadMessageStart())
						{
							System.Int32 key = default;
							CRuleTipsCfg value = default;
							uint tagMap;
							while ((tagMap = reader.ReadTag()) != 0)
							{
								switch (tagMap)
								{
									default:
									reader.SkipLastField();
									break;

									case 8: key = reader.ReadInt32(); break;
									case 18:
									{
										if (reader.ReadMessageStart())
										{
											value = new CRuleTipsCfg(reader);
											reader.ReadMessageEnd(false);
										}
									}
									break;
								}
							}
							// Add throws on a repeated ID. An entry missing its value message is
							// kept as null.
							tmp_Configs.Add(key, value);
							reader.ReadMessageEnd(false);
						}
					}
					break;
				}
			}

			this.Configs = tmp_Configs;
		}
		


		private static CRuleTips sInstance;

		public static CRuleTips Instance
		{
			get => sInstance ?? (sInstance = CreateInstance(AssetPath));
		}

		public static CRuleTipsCfg I(System.Int32 typeID)
		{
			// Returns null for an unknown ID.
			if (!Instance.Configs.TryGetValue(typeID, out var config)) return default;
			return config;
		}

		public static int Count { get => Instance.Configs.Count; }

		public static bool ContainsKey(System.Int32 typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}

		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}
}
