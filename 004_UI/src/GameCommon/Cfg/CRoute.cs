/*
 * Loads the route table from a protobuf-encoded asset into read-only lookups and shares one lazily
 * created instance. The constructor walks the outer message tag by tag: field 1 gives the entry
 * count, each field 2 occurrence holds one ID-to-CRouteCfg map entry, fields 3 and 5 are packed
 * int32 lists, and field 4 maps an int to a CListInt32InnerMessage. The static accessors I, Count
 * and ContainsKey all go through Instance, so the first call to any of them loads the asset, and
 * Reload swaps in a freshly loaded copy.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
	public sealed class CRoute : ConfigBase<CRoute, CRouteCfg, System.Int32>, IConfig<CRouteCfg, System.Int32>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/Route.bytes";
		public const string FileName = "Route.bytes";
		


		public int CfgCount { get; }
		public IReadOnlyDictionary<System.Int32, CRouteCfg> Configs { get; }
		public IReadOnlyList<System.Int32> RankIds { get; }
		public IReadOnlyDictionary<System.Int32, CListInt32InnerMessage> TimeCycleIds { get; }
		public IReadOnlyList<System.Int32> Ids { get; }

		public CRoute(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.CfgCount = default;
			Dictionary<System.Int32, CRouteCfg> tmp_Configs = new Dictionary<System.Int32, CRouteCfg>();
			using var __Pool_RankIds = ListPool<System.Int32>.Get(out var tmp_RankIds);
			Dictionary<System.Int32, CListInt32InnerMessage> tmp_TimeCycleIds = new Dictionary<System.Int32, CListInt32InnerMessage>();
			using var __Pool_Ids = ListPool<System.Int32>.Get(out var tmp_Ids);

			uint tag;
			// ReadTag yields 0 at the end of the input, which ends the loop; tags not listed fall
			// to the default branch and are skipped rather than misread.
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
						// Tag 8 is field 1 as a varint (1 << 3 | 0). If the count arrives before
						// any entry, the dictionary is recreated with that capacity, so a count of
						// 120 presizes it for 120 routes. If entries were already added, the
						// existing dictionary is kept.
						if (this.CfgCount > 0 && tmp_Configs.Count == 0)
						{
							tmp_Configs = new Dictionary<System.Int32, CRouteCfg>(this.CfgCount);
						}
					}
					break;

					// Tag 18 is field 2, length-delimited (2 << 3 | 2). Each occurrence is one map
					// entry, and its key (tag 8) and value message (tag 18) are read until the
					// entry's own tags run out.
					case 18:
					{
						if (reader.ReadMessageStart())
						{
							System.Int32 key = default;
							CRouteCfg value = default;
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
											value = new CRouteCfg(reader);
											reader.ReadMessageEnd(false);
										}
									}
									break;
								}
							}
							// Dictionary.Add throws on a repeated ID. An entry lacking a key is
							// stored under 0, and one lacking a value is stored as null.
							tmp_Configs.Add(key, value);
							reader.ReadMessageEnd(false);
						}
					}
					break;

					case 26:
					{
						if (reader.ReadMessageStart())
						{
							// This is a packed list, so ints are read until the length-delimited
							// block's limit is reached.
							while (!reader.ReachedLimit)
							{
								var item = reader.ReadInt32();
								tmp_RankIds.Add(item);
							}
							reader.ReadMessageEnd(false);
						}
					}
					break;

					case 34:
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
							tmp_TimeCycleIds.Add(key, value);
							reader.ReadMessageEnd(false);
						}
					}
					break;

					case 42:
					{
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								var item = reader.ReadInt32();
								tmp_Ids.Add(item);
							}
							reader.ReadMessageEnd(false);
						}
					}
					break;
				}
			}

			this.Configs = tmp_Configs;
			// ToArray copies into new arrays, so the properties keep no reference to the pooled
			// lists released when the constructor's using scope ends.
			this.RankIds = tmp_RankIds.ToArray();
			this.TimeCycleIds = tmp_TimeCycleIds;
			this.Ids = tmp_Ids.ToArray();
		}
		


		private static CRoute sInstance;

		public static CRoute Instance
		{
			// The instance is built on first access, and later reads return the cached object
			// until Reload replaces it.
			get => sInstance ?? (sInstance = CreateInstance(AssetPath));
		}

		public static CRouteCfg I(System.Int32 typeID)
		{
			// Returns null for an unknown ID instead of throwing.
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
			// Code that still holds the old instance, or configs taken from it, keeps seeing the
			// old data.
			sInstance = CreateInstance(AssetPath);
		}
	}
}
