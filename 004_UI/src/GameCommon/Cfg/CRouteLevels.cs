/*
 * Loads the route-levels table from its protobuf asset into an ID-to-CRouteLevelsCfg dictionary
 * and a Group2MaxLevel int-to-int dictionary, and shares one lazily created instance. The outer
 * message carries the entry count on field 1, one config map entry per field 2 occurrence and one
 * Group2MaxLevel entry per field 3 occurrence; other fields are skipped. The static accessors load
 * the asset on first use through Instance, and Reload replaces it.
 */
using System;
using System.Collections.Generic;

namespace GameCommon.Cfg
{
	public sealed class CRouteLevels : ConfigBase<CRouteLevels, CRouteLevelsCfg, System.Int32>, IConfig<CRouteLevelsCfg, System.Int32>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/RouteLevels.bytes";
		public const string FileName = "RouteLevels.bytes";
		


		public int CfgCount { get; }
		public IReadOnlyDictionary<System.Int32, CRouteLevelsCfg> Configs { get; }
		public IReadOnlyDictionary<System.Int32, System.Int32> Group2MaxLevel { get; }

		public CRouteLevels(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.CfgCount = default;
			Dictionary<System.Int32, CRouteLevelsCfg> tmp_Configs = new Dictionary<System.Int32, CRouteLevelsCfg>();
			Dictionary<System.Int32, System.Int32> tmp_Group2MaxLevel = new Dictionary<System.Int32, System.Int32>();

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
						// The dictionary is presized only when the count arrives before any entry.
						// A count of 0 or less keeps the default dictionary.
						if (this.CfgCount > 0 && tmp_Configs.Count == 0)
						{
							tmp_Configs = new Dictionary<System.Int32, CRouteLevelsCfg>(this.CfgCount);
						}
					}
					break;

					case 18:
					{
						if (reader.ReadMessageStart())
						{
							System.Int32 key = default;
							CRouteLevelsCfg value = default;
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
											// CRouteLevelsCfg decodes the value message inside the
											// entry's bounds, and it is closed before the next
											// entry tag is read.
											value = new CRouteLevelsCfg(reader);
											reader.ReadMessageEnd(false);
										}
									}
									break;
								}
							}
							tmp_Configs.Add(key, value);
							reader.ReadMessageEnd(false);
						}
					}
					break;

					case 26:
					{
						if (reader.ReadMessageStart())
						{
							System.Int32 key = default;
							System.Int32 value = default;
							uint tagMap;
							while ((tagMap = reader.ReadTag()) != 0)
							{
								switch (tagMap)
								{
									default:
									reader.SkipLastField();
									break;

									case 8: key = reader.ReadInt32(); break;
									case 16: value = reader.ReadInt32(); break;
								}
							}
							// Group2MaxLevel is stored exactly as read, not computed from Configs.
							// A repeated group key makes Add throw.
							tmp_Group2MaxLevel.Add(key, value);
							reader.ReadMessageEnd(false);
						}
					}
					break;
				}
			}

			this.Configs = tmp_Configs;
			this.Group2MaxLevel = tmp_Group2MaxLevel;
		}
		


		private static CRouteLevels sInstance;

		public static CRouteLevels Instance
		{
			get => sInstance ?? (sInstance = CreateInstance(AssetPath));
		}

		public static CRouteLevelsCfg I(System.Int32 typeID)
		{
			// Returns null when no level has this ID.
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
			// Rebuilds from AssetPath; references to the previous instance keep the old data.
			sInstance = CreateInstance(AssetPath);
		}
	}
}
