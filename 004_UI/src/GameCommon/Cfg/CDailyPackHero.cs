/*
 * Decodes the daily-pack hero table from a protobuf-style stream and serves it as a lazily loaded
 * singleton. The constructor reads a count hint, a map of rows decoded by CDailyPackHeroCfg, one
 * scalar int, two packed int lists and an int-to-int map. It assigns the read-only properties only
 * once the stream is exhausted. The static accessors I, Count and ContainsKey all go through
 * Instance, so whichever is called first loads the asset.
 */
namespace GameCommon.Cfg
{
	using GameCommon.Pool;
	using System.Collections.Generic;
	using GARBEZO.Google.Protobuf;
	
	public sealed class CDailyPackHero : ConfigBase<CDailyPackHero, CDailyPackHeroCfg, int>, IConfig<CDailyPackHeroCfg, int>
	{
		public int CfgCount { get; } = 0;
		public IReadOnlyDictionary<int,CDailyPackHeroCfg> Configs { get; }
		public int GrantedHeroID { get; } = 0;
		public IReadOnlyList<int> ObtainShowIDs { get; }
		public IReadOnlyList<int> InitedShowIDs { get; }
		public IReadOnlyDictionary<int,int> TimeCyclePackHeroMap { get; }
		
		
		/// <param name="reader">Binary Stream Reader.</param>
		public CDailyPackHero(CodedInputStream reader)
		{
			{
				this.CfgCount = 0;
				Dictionary<int,CDailyPackHeroCfg> value12AsRawType = new Dictionary<int,CDailyPackHeroCfg>();
				this.GrantedHeroID = 0;
				using var __obtainShowIDsPool23 = ListPool<int>.Get(out List<int>value23AsList);
				using var __initedShowIDsPool43 = ListPool<int>.Get(out List<int>value43AsList);
				Dictionary<int,int> value53AsRawType = new Dictionary<int,int>();
				while (reader.ReadTag() != 0)
				{
					switch ((int)reader.LastTag)
					{
					case 8 :
					{
						this.CfgCount = reader.ReadInt32();
						// Replaces the empty dictionary with one sized to the count; this is
						// skipped once any row exists, so a late count keeps rows already read.
						if (this.CfgCount > 0 && value12AsRawType.Count == 0)
						{
							value12AsRawType = new Dictionary<int,CDailyPackHeroCfg>(this.CfgCount);
						}
					}
					break;
					case 18 :
					{
						if (reader.ReadMessageStart() == false) break;
						{
							int key17;
							CDailyPackHeroCfg value17;
							// Absent key or value fields leave 0 and null, and the pair is still
							// added.
							key17 = 0;
							value17 = null;
							while (reader.ReadTag() != 0)
							{
								switch ((int)reader.LastTag)
								{
								case 8 :
									key17 = reader.ReadInt32();
									break;
								case 18 :
								{
									if (reader.ReadMessageStart() == false) break;
									value17 = new CDailyPackHeroCfg(reader);
									reader.ReadMessageEnd(false);
								}
								break;
								default :
									reader.SkipLastField();
									break;
								}
							}
							// Add throws on a repeated ID, ending the load.
							value12AsRawType.Add(key17, value17);
							reader.ReadMessageEnd(false);
						}
					}
					break;
					case 24 :
					{
						// Plain scalar: if the tag repeats, the last value wins.
						this.GrantedHeroID = reader.ReadInt32();
					}
					break;
					case 34 :
					{
						if (reader.ReadMessageStart() == false) break;
						// Reads packed int32s until the sub-message limit; both show-ID lists keep
						// the order found in the data.
						while (reader.ReachedLimit == false)
						{
							value23AsList.Add(reader.ReadInt32());
						}
						reader.ReadMessageEnd(false);
					}
					break;
					case 42 :
					{
						if (reader.ReadMessageStart() == false) break;
						while (reader.ReachedLimit == false)
						{
							value43AsList.Add(reader.ReadInt32());
						}
						reader.ReadMessageEnd(false);
					}
					break;
					case 50 :
					{
						if (reader.ReadMessageStart() == false) break;
						{
							int key54;
							int value54;
							key54 = 0;
							value54 = 0;
							while (reader.ReadTag() != 0)
							{
								switch ((int)reader.LastTag)
								{
								case 8 :
									key54 = reader.ReadInt32();
									break;
								case 16 :
									value54 = reader.ReadInt32();
									break;
								default :
									reader.SkipLastField();
									break;
								}
							}
							// A key or value that is left out becomes 0, and a repeated key throws
							// from Add.
							value53AsRawType.Add(key54, value54);
							reader.ReadMessageEnd(false);
						}
					}
					break;
					default :
						reader.SkipLastField();
					break;
					}
				}
				this.Configs = value12AsRawType;
				// ToArray copies the pooled lists before their handles are disposed at the end of
				// the scope.
				this.ObtainShowIDs = value23AsList.ToArray();
				this.InitedShowIDs = value43AsList.ToArray();
				this.TimeCyclePackHeroMap = value53AsRawType;
			}
		}
		
		public const string AssetPath = "Assets/Res/Config/ProtoGen/DailyPackHero.bytes";
		public const string FileName = "DailyPackHero.bytes";
		/// <summary>
		/// Stored table behind Instance, set lazily by ??= and overwritten by Reload; rows fetched
		/// earlier stay on the old object.
		/// </summary>
		private static CDailyPackHero sInstance;
		
		/// <summary>Singleton</summary>
		public static CDailyPackHero Instance => sInstance ??= CreateInstance(AssetPath);
		
		/// <summary>
		/// Null for an unknown typeID.
		/// </summary>
		public static CDailyPackHeroCfg I(int typeID)
		{
			if (Instance.Configs.TryGetValue(typeID, out CDailyPackHeroCfg v) == false) return null;
			return v;
		}
		
		public static int Count => Instance.Configs.Count;
		
		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}
		
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}
}
