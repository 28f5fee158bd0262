/*
 * Loads the hero-star table as a lazily created singleton keyed by row ID. The constructor walks
 * one protobuf message containing: a row count that presizes Configs; map entries whose values are
 * CHeroStarCfg rows or CDictInt32Int32InnerMessage groups, both built from the same reader; and a
 * packed list of up-star item IDs gathered in a pooled list. The static lookups all read through
 * Instance, so the first call loads from AssetPath, and Reload replaces the table for later calls.
 */
#nullable enable
using System.Buffers;
using System.Buffers.Text;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameCommon;
using GARBEZO;
using Cysharp.Text;
using GameCommon.Cfg;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
	public sealed class CHeroStar : ConfigBase<CHeroStar, CHeroStarCfg, int>, IConfig<CHeroStarCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroStar.bytes";
		public const string FileName = "HeroStar.bytes";
		private static CHeroStar sInstance;
		
		public static CHeroStar Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		
		public int CfgCount { get; }
		
		public IReadOnlyDictionary<int, CHeroStarCfg> Configs { get; }
		
		public IReadOnlyDictionary<int, CDictInt32Int32InnerMessage> GroupIDs { get; }
		
		public IReadOnlyList<int> UpStarItemIDs { get; }
		
		public CHeroStar(CodedInputStream reader)
		{
			CfgCount = default;
			var dict_configs = new Dictionary<int, CHeroStarCfg>();
			var dict_group_i_ds = new Dictionary<int, CDictInt32Int32InnerMessage>();
			
			using ObjectPool<List<int>>.PooledObject __pooled_list_up_star_item_i_ds__ = ListPool<int>.Get(out List<int> list_up_star_item_i_ds);

			uint tag;
			while ((tag = reader.ReadTag()) != 0u)
			{
				switch (tag)
				{
					case 8U:
						CfgCount = reader.ReadInt32();
						// Presizes only while no row has been added yet, so a count that follows
						// rows keeps the existing entries. For example, a count of 50 read first
						// gives capacity 50.
						if (CfgCount > 0 && dict_configs.Count == 0)
						{
							dict_configs = new Dictionary<int, CHeroStarCfg>(CfgCount);
						}
						break;
					
					case 18U:
						if (reader.ReadMessageStart())
						{
							// A missing key stays 0 and a missing value stays null, but the entry
							// is still added; a duplicate key makes Dictionary.Add throw.
							var key = 0;
							CHeroStarCfg value = null;
							uint entryTag;
							while ((entryTag = reader.ReadTag()) != 0u)
							{
								switch (entryTag)
								{
									case 8U:
										key = reader.ReadInt32();
										break;
									
									case 18U:
										if (reader.ReadMessageStart())
										{
											value = new CHeroStarCfg(reader);
											reader.ReadMessageEnd();
										}
										break;
									
									default:
										reader.SkipLastField();
										break;
								}
							}
							dict_configs.Add(key, value);
							reader.ReadMessageEnd();
						}
						break;
					
					case 26U:
						if (reader.ReadMessageStart())
						{
							// Group entries follow the same layout, with the nested value handed
							// to CDictInt32Int32InnerMessage on the shared reader.
							var key = 0;
							CDictInt32Int32InnerMessage value = null;
							uint entryTag;
							while ((entryTag = reader.ReadTag()) != 0u)
							{
								switch (entryTag)
								{
									case 8U:
										key = reader.ReadInt32();
										break;
									
									case 18U:
										if (reader.ReadMessageStart())
										{
											value = new CDictInt32Int32InnerMessage(reader);
											reader.ReadMessageEnd();
										}
										break;
									
									default:
										reader.SkipLastField();
										break;
								}
							}
							dict_group_i_ds.Add(key, value);
							reader.ReadMessageEnd();
						}
						break;
					
					case 34U:
						if (reader.ReadMessageStart())
						{
							// Packed int block read until its limit; several blocks for field 4
							// append in stream order.
							while (!reader.ReachedLimit)
							{
								var item_up_star_item_i_ds = reader.ReadInt32();
								list_up_star_item_i_ds.Add(item_up_star_item_i_ds);
							}
							reader.ReadMessageEnd();
						}
						break;

					default:
						reader.SkipLastField();
						break;
				}
			}

			Configs = dict_configs;
			GroupIDs = dict_group_i_ds;
			// Copied to an array because the pooled list goes back to the pool when the
			// constructor returns.
			UpStarItemIDs = list_up_star_item_i_ds.ToArray();
		}

		/// <summary>
		/// Returns null for an unknown typeID rather than throwing.
		/// </summary>
		public static CHeroStarCfg I(int typeID)
		{
			if (!Instance.Configs.TryGetValue(typeID, out var value))
			{
				return null;
			}
			return value;
		}

		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}
		
		/// <summary>
		/// Later calls to Instance see the new table; references taken earlier keep the old one.
		/// </summary>
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}
}
