/*
 * Decodes the hero table from a protobuf stream: the ID-to-CHeroCfg map plus ten lookup
 * collections, one packed ID list and nine maps whose values are ints, bools or
 * CListInt32InnerMessage lists. The constructor loops over top-level tags, fills local
 * collections, and assigns them all to the read-only properties once ReadTag returns 0. Each map
 * entry is a nested message with the key as field 1 and the value as field 2, decoded in place
 * from the same reader. Static accessors go through Instance, which loads the table on first use,
 * and Reload builds a replacement.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameCommon.Cfg
{
	public sealed class CHero : ConfigBase<CHero, CHeroCfg, System.Int32>, IConfig<CHeroCfg, System.Int32>
	{
		// 配置文件路径
		public const string AssetPath = "Assets/Res/Config/ProtoGen/Hero.bytes";
		// 配置文件名
		public new const string FileName = "Hero.bytes";
		// 配置表数量
		public int CfgCount{ get; private set; }
		// 配置从ID到实体的映射词典
		public System.Collections.Generic.IReadOnlyDictionary<System.Int32, CHeroCfg> Configs{ get; private set; }
		// 英雄类别归组
		public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> TypeHeroesLookup{ get; private set; }
		// 配置表Key的列表，已经排过序了
		public System.Collections.Generic.IReadOnlyList<System.Int32> HeroPiecesIDs{ get; private set; }
		// 场景类型，推荐英雄ID列表
		public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> RecommendScene2HeroIDs{ get; private set; }
		// Key:英雄碎片表ID,Value:英雄表ID
		public System.Collections.Generic.IReadOnlyDictionary<int, int> Piece2Hero{ get; private set; }
		// Key:英雄阶级ID,Value:英雄表ID
		public System.Collections.Generic.IReadOnlyDictionary<int, int> Rank2Hero{ get; private set; }
		// 英雄分组ID集合
		public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> HeroGroupIDs{ get; private set; }
		// 礼包类型对应英雄集合
		public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> GiftTypeHeroIDs{ get; private set; }
		/// <summary>
		/// Filled from field 10 (tag 82). Each value is a CListInt32InnerMessage keyed by an int,
		/// the same shape as HeroGroupIDs.
		/// </summary>
		public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> MarchHeroIds{ get; private set; }
		// 是否需要检查客户端是否开启自动使用技能开关
		public System.Collections.Generic.IReadOnlyDictionary<int, bool> NeedCheckAutoUseSkillHeros{ get; private set; }
		// Key: 天赋TrailI值 , Value : 英雄组ID
		public System.Collections.Generic.IReadOnlyDictionary<int, int> TalentTrailI2HeroGroup{ get; private set; }

		public CHero(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			CfgCount = default;
			var configs = new System.Collections.Generic.Dictionary<System.Int32, CHeroCfg>();
			var typeHeroesLookup = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
			// The using declaration disposes this list when the constructor ends, so HeroPiecesIDs
			// receives a ToArray copy rather than the list itself.
			using var _ = Pool.ListPool<int>.Get(out var TheroPiecesIDs);
			var recommendScene2HeroIDs = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
			var piece2Hero = new System.Collections.Generic.Dictionary<int, int>();
			var rank2Hero = new System.Collections.Generic.Dictionary<int, int>();
			var heroGroupIDs = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
			var giftTypeHeroIDs = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
			var marchHeroIds = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
			var TneedCheckAutoUseSkillHeros = new System.Collections.Generic.Dictionary<int, bool>();
			var talentTrailI2HeroGroup = new System.Collections.Generic.Dictionary<int, int>();

			uint t;
			while ((t = reader.ReadTag()) != 0)
			{
				switch (t)
				{
					case 8 /* Tag.CfgCount */:
						{
							CfgCount = reader.ReadInt32();
							// Presizes configs only before the first row. For example, CfgCount
							// 300 read first gives capacity 300, while a count read after rows
							// changes nothing but CfgCount.
							if(CfgCount > 0 && configs.Count == 0)
							{
								configs = new System.Collections.Generic.Dictionary<System.Int32, CHeroCfg>(CfgCount);
							}
							break;
						}
					case 18 /* Tag.Configs */:
						{
							if(reader.ReadMessageStart())
							{
								var TKey = default(System.Int32);	// key default = 
								CHeroCfg TValue = default;	// value default = {null}

								uint tag;
								while ((tag = reader.ReadTag()) != 0)
								{
									switch (tag)
									{
										case 8 /* Tag.Key*/:
											TKey = reader.ReadInt32();
											break;
										case 18 /* Tag.Value */:
											if(reader.ReadMessageStart())
											{
												// CHeroCfg reads the row's own fields from the
												// shared reader; ReadMessageEnd then closes the
												// value message before the entry's remaining tags
												// are read.
												TValue = new CHeroCfg(reader);
												reader.ReadMessageEnd(false);
											}
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								// An absent key tag gives key 0 and an absent value gives a null
								// row. A duplicate ID makes Dictionary.Add throw and aborts the
								// whole load.
								configs.Add(TKey, TValue);

								reader.ReadMessageEnd(false);
							}
							break;
						}
					// Tag 26 is field 3 with wire type 2 (3<<3 | 2). Each occurrence is one map
					// entry whose value is a nested int list.
					case 26 /* Tag.TypeHeroesLookup */:
						{
							if(reader.ReadMessageStart())
							{
								var TKey = default(System.Int32);	// key default = 
								CListInt32InnerMessage TValue = default;	// value default = {null}

								uint tag;
								while ((tag = reader.ReadTag()) != 0)
								{
									switch (tag)
									{
										case 8 /* Tag.Key*/:
											TKey = reader.ReadInt32();
											break;
										case 18 /* Tag.Value */:
											if(reader.ReadMessageStart())
											{
												TValue = new CListInt32InnerMessage(reader);
												reader.ReadMessageEnd(false);
											}
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								typeHeroesLookup.Add(TKey, TValue);

								reader.ReadMessageEnd(false);
							}
							break;
						}
					// Tag 34 is field 4 with wire type 2 (4<<3 | 2): a packed int32 run read until
					// ReachedLimit. IDs keep stream order, and nothing here sorts them.
					case 34 /* Tag.HeroPiecesIDs */:
						{
							if(reader.ReadMessageStart())
							{
								while(!reader.ReachedLimit)
								{
									var TValue = default(System.Int32);		// default = 
									
									TValue = reader.ReadInt32();
									// If the run arrives in several field-4 chunks, each chunk
									// appends to the same list.
									TheroPiecesIDs.Add(TValue);
								}
								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 42 /* Tag.RecommendScene2HeroIDs */:
						{
							if(reader.ReadMessageStart())
							{
								var TKey = default(System.Int32);	// key default = 
								CListInt32InnerMessage TValue = default;	// value default = {null}

								uint tag;
								while ((tag = reader.ReadTag()) != 0)
								{
									switch (tag)
									{
										case 8 /* Tag.Key*/:
											TKey = reader.ReadInt32();
											break;
										case 18 /* Tag.Value */:
											if(reader.ReadMessageStart())
											{
												TValue = new CListInt32InnerMessage(reader);
												reader.ReadMessageEnd(false);
											}
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								// Every map here uses Dictionary.Add, so a repeated key throws
								// just as it does for configs.
								recommendScene2HeroIDs.Add(TKey, TValue);

								reader.ReadMessageEnd(false);
							}
							break;
						}
					// Tags 50, 58 and 98 carry int-to-int maps; their value tag is 16 (field 2,
					// varint) instead of the 18 used for nested lists.
					case 50 /* Tag.Piece2Hero */:
						{
							if(reader.ReadMessageStart())
							{
								var TKey = default(System.Int32);	// key default = 
								var TValue = default(System.Int32);	// value default = 

								uint tag;
								while ((tag = reader.ReadTag()) != 0)
								{
									switch (tag)
									{
										case 8 /* Tag.Key*/:
											TKey = reader.ReadInt32();
											break;
										case 16 /* Tag.Value */:
											TValue = reader.ReadInt32();
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								// An entry that lacks its value tag maps the piece ID to 0.
								piece2Hero.Add(TKey, TValue);

								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 58 /* Tag.Rank2Hero */:
						{
							if(reader.ReadMessageStart())
							{
								var TKey = default(System.Int32);	// key default = 
								var TValue = default(System.Int32);	// value default = 

								uint tag;
								while ((tag = reader.ReadTag()) != 0)
								{
									switch (tag)
									{
										case 8 /* Tag.Key*/:
											TKey = reader.ReadInt32();
											break;
										case 16 /* Tag.Value */:
											TValue = reader.ReadInt32();
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								// For an entry with key 5 and value 1001, Rank2Hero[5] becomes
								// 1001, and a missing key tag files the value under 0.
								rank2Hero.Add(TKey, TValue);

								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 66 /* Tag.HeroGroupIDs */:
						{
							if(reader.ReadMessageStart())
							{
								var TKey = default(System.Int32);	// key default = 
								CListInt32InnerMessage TValue = default;	// value default = {null}

								uint tag;
								while ((tag = reader.ReadTag()) != 0)
								{
									switch (tag)
									{
										case 8 /* Tag.Key*/:
											TKey = reader.ReadInt32();
											break;
										case 18 /* Tag.Value */:
											if(reader.ReadMessageStart())
											{
												TValue = new CListInt32InnerMessage(reader);
												reader.ReadMessageEnd(false);
											}
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								heroGroupIDs.Add(TKey, TValue);

								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 74 /* Tag.GiftTypeHeroIDs */:
						{
							if(reader.ReadMessageStart())
							{
								var TKey = default(System.Int32);	// key default = 
								CListInt32InnerMessage TValue = default;	// value default = {null}

								uint tag;
								while ((tag = reader.ReadTag()) != 0)
								{
									switch (tag)
									{
										case 8 /* Tag.Key*/:
											TKey = reader.ReadInt32();
											break;
										case 18 /* Tag.Value */:
											if(reader.ReadMessageStart())
											{
												TValue = new CListInt32InnerMessage(reader);
												reader.ReadMessageEnd(false);
											}
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								giftTypeHeroIDs.Add(TKey, TValue);

								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 82 /* Tag.MarchHeroIds */:
						{
							if(reader.ReadMessageStart())
							{
								var TKey = default(System.Int32);	// key default = 
								CListInt32InnerMessage TValue = default;	// value default = {null}

								uint tag;
								while ((tag = reader.ReadTag()) != 0)
								{
									switch (tag)
									{
										case 8 /* Tag.Key*/:
											TKey = reader.ReadInt32();
											break;
										case 18 /* Tag.Value */:
											if(reader.ReadMessageStart())
											{
												TValue = new CListInt32InnerMessage(reader);
												reader.ReadMessageEnd(false);
											}
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								marchHeroIds.Add(TKey, TValue);

								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 90 /* Tag.NeedCheckAutoUseSkillHeros */:
						{
							// In this bool-valued map, a missing value tag stores false and the
							// entry is still added.
							if(reader.ReadMessageStart())
							{
								var TKey = default(System.Int32);	// key default = 
								var TValue = default(System.Boolean);	// value default = false

								uint tag;
								while ((tag = reader.ReadTag()) != 0)
								{
									switch (tag)
									{
										case 8 /* Tag.Key*/:
											TKey = reader.ReadInt32();
											break;
										case 16 /* Tag.Value */:
											// ReadBool decodes field 2 as a varint (tag 16 = 2<<3
											// | 0).
											TValue = reader.ReadBool();
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								TneedCheckAutoUseSkillHeros.Add(TKey, TValue);

								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 98 /* Tag.TalentTrailI2HeroGroup */:
						{
							if(reader.ReadMessageStart())
							{
								var TKey = default(System.Int32);	// key default = 
								var TValue = default(System.Int32);	// value default = 

								uint tag;
								while ((tag = reader.ReadTag()) != 0)
								{
									switch (tag)
									{
										case 8 /* Tag.Key*/:
											TKey = reader.ReadInt32();
											break;
										case 16 /* Tag.Value */:
											TValue = reader.ReadInt32();
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								// A missing value tag maps the key to group 0.
								talentTrailI2HeroGroup.Add(TKey, TValue);

								reader.ReadMessageEnd(false);
							}
							break;
						}
					// Fields with unlisted tags are skipped rather than failing the load.
					default:
						reader.SkipLastField();
						break;
				}
			}
			// Configs and the dictionaries are published as built, without copying; HeroPiecesIDs
			// alone is copied to an array.
			Configs = configs;
			TypeHeroesLookup = typeHeroesLookup;
			HeroPiecesIDs = TheroPiecesIDs.ToArray();
			RecommendScene2HeroIDs = recommendScene2HeroIDs;
			Piece2Hero = piece2Hero;
			Rank2Hero = rank2Hero;
			HeroGroupIDs = heroGroupIDs;
			GiftTypeHeroIDs = giftTypeHeroIDs;
			MarchHeroIds = marchHeroIds;
			NeedCheckAutoUseSkillHeros = TneedCheckAutoUseSkillHeros;
			TalentTrailI2HeroGroup = talentTrailI2HeroGroup;
		}

		static CHero sInstance;
		public static CHero Instance
		{
			get
			{
				// The first access calls CreateInstance with AssetPath, and the result is cached
				// in sInstance until Reload.
				return sInstance ??= CreateInstance(AssetPath);
			}
		}

		public static CHeroCfg I(System.Int32 typeID)
		{
			// Unknown IDs return null instead of throwing.
			if(!Instance.Configs.TryGetValue(typeID, out var v))
			{
				return null;
			}
			return v;
		}

		/// <summary>
		/// Counts decoded rows, not the CfgCount value from the stream.
		/// </summary>
		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(System.Int32 typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}

		public static void Reload()
		{
			// Callers holding the old instance or its rows keep the old data; only later Instance
			// reads see the reload.
			sInstance = CreateInstance(AssetPath);
		}
	}
}
