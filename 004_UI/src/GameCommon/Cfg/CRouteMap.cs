/*
 * Loads the route-map table from its protobuf asset into an ID-to-CRouteMapCfg dictionary plus a
 * Group2MaxCount int-to-int dictionary, and caches one shared instance. The constructor reads the
 * count on field 1, config entries on field 2 and Group2MaxCount entries on field 3, skipping
 * anything else. I, Count and ContainsKey all go through Instance, which loads on first use, and
 * Reload swaps in a fresh load.
 */
using System;
using System.Collections.Generic;

namespace GameCommon.Cfg
{
	public sealed class CRouteMap : ConfigBase<CRouteMap, CRouteMapCfg, System.Int32>, IConfig<CRouteMapCfg, System.Int32>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/RouteMap.bytes";
		public const string FileName = "RouteMap.bytes";
		


		public int CfgCount { get; }
		public IReadOnlyDictionary<System.Int32, CRouteMapCfg> Configs { get; }
		public IReadOnlyDictionary<System.Int32, System.Int32> Group2MaxCount { get; }

		public CRouteMap(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.CfgCount = default;
			Dictionary<System.Int32, CRouteMapCfg> tmp_Configs = new Dictionary<System.Int32, CRouteMapCfg>();
			Dictionary<System.Int32, System.Int32> tmp_Group2MaxCount = new Dictionary<System.Int32, System.Int32>();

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
						// If field 1 arrives before any entry, a count of 40 for example, the
						// dictionary is replaced by one with capacity 40. If entries were already
						// added, it is left as it is.
						if (this.CfgCount > 0 && tmp_Configs.Count == 0)
						{
							tmp_Configs = new Dictionary<System.Int32, CRouteMapCfg>(this.CfgCount);
						}
					}
					break;

					case 18:
					{
						if (reader.ReadMessageStart())
						{
							System.Int32 key = default;
							CRouteMapCfg value = default;
							uint tagMap;
							while ((tagMap = reader.ReadTag()) != 0)
							{
								switch (tagMap)
								{
									default:
									reader.SkipLastField();
									break;

									case 8: key = reader.ReadInt32(); break;
									// The nested value is bounded by its length prefix.
									// CRouteMapCfg's tag loop stops at that boundary, and
									// ReadMessageEnd then closes it.
									case 18:
									{
										if (reader.ReadMessageStart())
										{
											value = new CRouteMapCfg(reader);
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
							// Group2MaxCount holds the values as read. A repeated key makes Add
							// throw.
							tmp_Group2MaxCount.Add(key, value);
							reader.ReadMessageEnd(false);
						}
					}
					break;
				}
			}

			this.Configs = tmp_Configs;
			this.Group2MaxCount = tmp_Group2MaxCount;
		}
		


		private static CRouteMap sInstance;

		public static CRouteMap Instance
		{
			get => sInstance ?? (sInstance = CreateInstance(AssetPath));
		}

		public static CRouteMapCfg I(System.Int32 typeID)
		{
			// Returns null for an ID with no map entry.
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
			// References to the old instance keep its data.
			sInstance = CreateInstance(AssetPath);
		}
	}
}
