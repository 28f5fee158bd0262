/*
 * Loads the route-pack table from its protobuf asset into an ID-to-CRoutePackCfg dictionary and a
 * GroupPackIDs dictionary from an int to a CListInt32InnerMessage, and caches one shared instance.
 * The outer message holds the count on field 1, one config entry per field 2 occurrence and one
 * GroupPackIDs entry per field 3 occurrence; other tags are skipped. The static accessors load
 * through Instance on first use, and Reload swaps in a fresh load.
 */
using System;
using System.Collections.Generic;

namespace GameCommon.Cfg
{
	public sealed class CRoutePack : ConfigBase<CRoutePack, CRoutePackCfg, System.Int32>, IConfig<CRoutePackCfg, System.Int32>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/RoutePack.bytes";
		public const string FileName = "RoutePack.bytes";
		


		public int CfgCount { get; }
		public IReadOnlyDictionary<System.Int32, CRoutePackCfg> Configs { get; }
		public IReadOnlyDictionary<System.Int32, CListInt32InnerMessage> GroupPackIDs { get; }

		public CRoutePack(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.CfgCount = default;
			Dictionary<System.Int32, CRoutePackCfg> tmp_Configs = new Dictionary<System.Int32, CRoutePackCfg>();
			Dictionary<System.Int32, CListInt32InnerMessage> tmp_GroupPackIDs = new Dictionary<System.Int32, CListInt32InnerMessage>();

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
						// The dictionary is presized only if the count is positive and comes
						// before any entry.
						if (this.CfgCount > 0 && tmp_Configs.Count == 0)
						{
							tmp_Configs = new Dictionary<System.Int32, CRoutePackCfg>(this.CfgCount);
						}
					}
					break;

					case 18:
					{
						if (reader.ReadMessageStart())
						{
							System.Int32 key = default;
							CRoutePackCfg value = default;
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
											value = new CRoutePackCfg(reader);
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

					// Tag 26 is field 3 (3 << 3 | 2). Each entry pairs an int key on tag 8 with a
					// nested CListInt32InnerMessage on tag 18.
					case 26:
					{
						if (reader.ReadMessageStart())
						{
							System.Int32 key = default;
							CListInt32InnerMessage value = default;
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
											value = new CListInt32InnerMessage(reader);
											reader.ReadMessageEnd(false);
										}
									}
									break;
								}
							}
							// An entry without a nested list is stored as null, and a repeated key
							// makes Add throw.
							tmp_GroupPackIDs.Add(key, value);
							reader.ReadMessageEnd(false);
						}
					}
					break;
				}
			}

			this.Configs = tmp_Configs;
			this.GroupPackIDs = tmp_GroupPackIDs;
		}
		


		private static CRoutePack sInstance;

		public static CRoutePack Instance
		{
			get => sInstance ?? (sInstance = CreateInstance(AssetPath));
		}

		public static CRoutePackCfg I(System.Int32 typeID)
		{
			// Returns null when the ID is absent.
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
			// Rebuilds from AssetPath; objects fetched earlier keep the old data.
			sInstance = CreateInstance(AssetPath);
		}
	}
}
