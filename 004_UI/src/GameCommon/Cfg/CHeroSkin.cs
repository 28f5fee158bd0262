/*
 * Loads the whole hero-skin table as a lazily created singleton and offers row lookup by ID. The
 * constructor reads one protobuf message in which a row count, the row entries and four lookup
 * maps arrive as repeated entry messages, each decoded into a key and value and added to its
 * dictionary. Rows are built by handing the same reader to CHeroSkinCfg, which consumes the nested
 * message up to its limit. The static helpers I, Count and ContainsKey all go through Instance, so
 * whichever runs first triggers loading from AssetPath, and Reload swaps in a freshly created
 * instance.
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
	public sealed class CHeroSkin : ConfigBase<CHeroSkin, CHeroSkinCfg, int>, IConfig<CHeroSkinCfg, int>
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroSkin.bytes";
		public const string FileName = "HeroSkin.bytes";
		private static CHeroSkin sInstance;
		
		/// <summary>
		/// Created from AssetPath on first access and kept until Reload replaces it.
		/// </summary>
		public static CHeroSkin Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		
		/// <summary>
		/// Row count as written in the data; here it serves only to presize Configs and is not
		/// compared with the entries actually read.
		/// </summary>
		public int CfgCount { get; }
		
		public IReadOnlyDictionary<int, CHeroSkinCfg> Configs { get; }
		
		public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupInfos { get; }
		
		public IReadOnlyDictionary<int, CListInt32InnerMessage> HeroAllSkills { get; }
		
		public IReadOnlyDictionary<int, int> Skill2HeroSkinID { get; }
		
		public IReadOnlyDictionary<int, int> HeroGroup2MainSkillID { get; }
		
		/// <summary>
		/// Each map field arrives as one entry message per key, so the same tag repeats once for
		/// every pair.
		/// </summary>
		public CHeroSkin(CodedInputStream reader)
		{
			CfgCount = default;
			var dict_configs = new Dictionary<int, CHeroSkinCfg>();
			var dict_group_infos = new Dictionary<int, CListInt32InnerMessage>();
			var dict_hero_all_skills = new Dictionary<int, CListInt32InnerMessage>();
			var dict_skill_2_hero_skin_i_d = new Dictionary<int, int>();
			var dict_hero_group_2_main_skill_i_d = new Dictionary<int, int>();

			uint tag;
			while ((tag = reader.ReadTag()) != 0u)
			{
				switch (tag)
				{
					case 8U:
						CfgCount = reader.ReadInt32();
						// The dictionary is swapped for a presized one only while it is still
						// empty, so rows already added are never lost. A count of 300 arriving
						// first gives capacity 300; a count arriving after the first row leaves
						// the dictionary as is.
						if (CfgCount > 0 && dict_configs.Count == 0)
						{
							dict_configs = new Dictionary<int, CHeroSkinCfg>(CfgCount);
						}
						break;
					
					case 18U:
						if (reader.ReadMessageStart())
						{
							// An entry holds the key in field 1 (tag 8) and a nested value message
							// in field 2 (tag 18). A missing key stays 0 and a missing value stays
							// null, and the pair is still added.
							var key = 0;
							CHeroSkinCfg value = null;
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
											value = new CHeroSkinCfg(reader);
											reader.ReadMessageEnd();
										}
										break;
									
									default:
										reader.SkipLastField();
										break;
								}
							}
							// Dictionary.Add throws ArgumentException when two entries share a
							// key, which aborts the whole load.
							dict_configs.Add(key, value);
							reader.ReadMessageEnd();
						}
						break;
					
					case 26U:
						if (reader.ReadMessageStart())
						{
							var key = 0;
							CListInt32InnerMessage value = null;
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
											value = new CListInt32InnerMessage(reader);
											reader.ReadMessageEnd();
										}
										break;
									
									default:
										reader.SkipLastField();
										break;
								}
							}
							dict_group_infos.Add(key, value);
							reader.ReadMessageEnd();
						}
						break;
					
					case 34U:
						if (reader.ReadMessageStart())
						{
							var key = 0;
							CListInt32InnerMessage value = null;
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
											value = new CListInt32InnerMessage(reader);
											reader.ReadMessageEnd();
										}
										break;
									
									default:
										reader.SkipLastField();
										break;
								}
							}
							dict_hero_all_skills.Add(key, value);
							reader.ReadMessageEnd();
						}
						break;
					
					case 42U:
						if (reader.ReadMessageStart())
						{
							// These entries carry a plain int value as a field 2 varint (tag 16)
							// instead of a nested message; an absent value stays 0.
							int item_key = 0;
							int item_value = 0;
							uint entryTag;
							while ((entryTag = reader.ReadTag()) != 0u)
							{
								switch (entryTag)
								{
									case 8U:
										item_key = reader.ReadInt32();
										break;
									
									case 16U:
										item_value = reader.ReadInt32();
										break;
									
									default:
										reader.SkipLastField();
										break;
								}
							}
							dict_skill_2_hero_skin_i_d.Add(item_key, item_value);
							reader.ReadMessageEnd();
						}
						break;
					
					case 50U:
						if (reader.ReadMessageStart())
						{
							int item_key = 0;
							int item_value = 0;
							uint entryTag;
							while ((entryTag = reader.ReadTag()) != 0u)
							{
								switch (entryTag)
								{
									case 8U:
										item_key = reader.ReadInt32();
										break;
									
									case 16U:
										item_value = reader.ReadInt32();
										break;
									
									default:
										reader.SkipLastField();
										break;
								}
							}
							dict_hero_group_2_main_skill_i_d.Add(item_key, item_value);
							reader.ReadMessageEnd();
						}
						break;

					default:
						reader.SkipLastField();
						break;
				}
			}

			// The dictionaries are freshly allocated, not pooled, so they are exposed directly
			// through read-only interfaces without copying.
			Configs = dict_configs;
			GroupInfos = dict_group_infos;
			HeroAllSkills = dict_hero_all_skills;
			Skill2HeroSkinID = dict_skill_2_hero_skin_i_d;
			HeroGroup2MainSkillID = dict_hero_group_2_main_skill_i_d;
		}

		/// <summary>
		/// Returns the row for typeID, or null when the table has no such ID, so callers must check
		/// for null.
		/// </summary>
		public static CHeroSkinCfg I(int typeID)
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
		/// References obtained from Instance before this call still point at the old table; only
		/// later accesses see the new one.
		/// </summary>
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}
}
