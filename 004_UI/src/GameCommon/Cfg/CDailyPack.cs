/*
 * Decodes a daily-pack configuration table from a protobuf-style binary stream and exposes it as a
 * lazily loaded singleton. The constructor loops over top-level tags and fills local dictionaries
 * and a pooled list. It assigns the read-only properties only after the stream is exhausted, so
 * the finished object never changes. Map fields arrive as repeated key/value sub-messages with int
 * keys, the group list arrives as a packed run of int32s, and each value message is decoded by
 * CDailyPackCfg or CListInt32InnerMessage. The static accessors I, Count and ContainsKey all go
 * through Instance, so whichever is called first triggers loading from AssetPath.
 */
namespace GameCommon.Cfg
{
	using GameCommon.Pool;
	using System.Collections.Generic;
	using GARBEZO.Google.Protobuf;
	
	public sealed class CDailyPack : ConfigBase<CDailyPack, CDailyPackCfg, int>, IConfig<CDailyPackCfg, int>
	{
		public int CfgCount { get; } = 0;
		public IReadOnlyDictionary<int,CDailyPackCfg> Configs { get; }
		public IReadOnlyList<int> DailyGroups { get; }
		public IReadOnlyDictionary<int,CListInt32InnerMessage> DailyGroup2IDs { get; }
		public IReadOnlyDictionary<int,int> PackID2GroupID { get; }
		public IReadOnlyDictionary<int,CListInt32InnerMessage> DailyGroup2PackIDs { get; }
		
		
		/// <param name="reader">Binary Stream Reader.</param>
		public CDailyPack(CodedInputStream reader)
		{
			{
				this.CfgCount = 0;
				// Rows keyed by int; swapped for a presized dictionary if a positive count arrives
				// before any row.
				Dictionary<int,CDailyPackCfg> value12AsRawType = new Dictionary<int,CDailyPackCfg>();
				// Scratch list borrowed from the pool; its contents are copied out with ToArray
				// before the using scope disposes the handle.
				using var __dailyGroupsPool23 = ListPool<int>.Get(out List<int>value23AsList);
				Dictionary<int,CListInt32InnerMessage> value33AsRawType = new Dictionary<int,CListInt32InnerMessage>();
				Dictionary<int,int> value44AsRawType = new Dictionary<int,int>();
				Dictionary<int,CListInt32InnerMessage> value55AsRawType = new Dictionary<int,CListInt32InnerMessage>();
				// A tag is the field number times 8 plus the wire type, so 8 is field 1 as a
				// varint, and 18, 26, 34, 42 and 50 are fields 2 to 6 as length-delimited; a tag
				// of 0 ends the loop.
				while (reader.ReadTag() != 0)
				{
					switch ((int)reader.LastTag)
					{
					case 8 :
					{
						this.CfgCount = reader.ReadInt32();
						// Presizing happens only while the dictionary is still empty, so a count
						// that arrives after rows keeps them. Example: a count of 40 read first
						// gives a dictionary sized for 40 entries.
						if (this.CfgCount > 0 && value12AsRawType.Count == 0)
						{
							value12AsRawType = new Dictionary<int,CDailyPackCfg>(this.CfgCount);
						}
					}
					break;
					case 18 :
					{
						// When ReadMessageStart reports false, the whole entry is dropped and
						// nothing is added.
						if (reader.ReadMessageStart() == false) break;
						{
							int key17;
							CDailyPackCfg value17;
							// A missing key field leaves 0 and a missing value leaves null, and
							// the pair is still added with those defaults.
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
									value17 = new CDailyPackCfg(reader);
									reader.ReadMessageEnd(false);
								}
								break;
								default :
									reader.SkipLastField();
									break;
								}
							}
							// Dictionary.Add throws on a repeated key, so two rows with the same
							// ID abort the whole load.
							value12AsRawType.Add(key17, value17);
							reader.ReadMessageEnd(false);
						}
					}
					break;
					case 26 :
					{
						if (reader.ReadMessageStart() == false) break;
						// Packed ints are read until the sub-message limit, and a repeated
						// occurrence of this field appends to the same list.
						while (reader.ReachedLimit == false)
						{
							value23AsList.Add(reader.ReadInt32());
						}
						reader.ReadMessageEnd(false);
					}
					break;
					case 34 :
					{
						if (reader.ReadMessageStart() == false) break;
						{
							int key35;
							CListInt32InnerMessage value35;
							key35 = 0;
							value35 = null;
							while (reader.ReadTag() != 0)
							{
								switch ((int)reader.LastTag)
								{
								case 8 :
									key35 = reader.ReadInt32();
									break;
								case 18 :
								{
									if (reader.ReadMessageStart() == false) break;
									value35 = new CListInt32InnerMessage(reader);
									reader.ReadMessageEnd(false);
								}
								break;
								default :
									reader.SkipLastField();
									break;
								}
							}
							value33AsRawType.Add(key35, value35);
							reader.ReadMessageEnd(false);
						}
					}
					break;
					case 42 :
					{
						if (reader.ReadMessageStart() == false) break;
						{
							int key45;
							int value45;
							key45 = 0;
							value45 = 0;
							while (reader.ReadTag() != 0)
							{
								switch ((int)reader.LastTag)
								{
								case 8 :
									key45 = reader.ReadInt32();
									break;
								case 16 :
									value45 = reader.ReadInt32();
									break;
								default :
									reader.SkipLastField();
									break;
								}
							}
							// Key and value both default to 0 when omitted; a repeated key throws
							// here as well.
							value44AsRawType.Add(key45, value45);
							reader.ReadMessageEnd(false);
						}
					}
					break;
					case 50 :
					{
						if (reader.ReadMessageStart() == false) break;
						{
							int key56;
							CListInt32InnerMessage value56;
							key56 = 0;
							value56 = null;
							while (reader.ReadTag() != 0)
							{
								switch ((int)reader.LastTag)
								{
								case 8 :
									key56 = reader.ReadInt32();
									break;
								case 18 :
								{
									if (reader.ReadMessageStart() == false) break;
									value56 = new CListInt32InnerMessage(reader);
									reader.ReadMessageEnd(false);
								}
								break;
								default :
									reader.SkipLastField();
									break;
								}
							}
							value55AsRawType.Add(key56, value56);
							reader.ReadMessageEnd(false);
						}
					}
					break;
					default :
						reader.SkipLastField();
					break;
					}
				}
				// Assigned only after the last tag, so each collection reflects the whole input.
				this.Configs = value12AsRawType;
				// ToArray copies the pooled list, so DailyGroups stays valid after the pooled
				// handle is disposed.
				this.DailyGroups = value23AsList.ToArray();
				this.DailyGroup2IDs = value33AsRawType;
				this.PackID2GroupID = value44AsRawType;
				this.DailyGroup2PackIDs = value55AsRawType;
			}
		}
		
		public const string AssetPath = "Assets/Res/Config/ProtoGen/DailyPack.bytes";
		public const string FileName = "DailyPack.bytes";
		/// <summary>
		/// Cached table behind Instance, filled on first access by ??= and replaced wholesale by
		/// Reload.
		/// </summary>
		private static CDailyPack sInstance;
		
		/// <summary>Singleton</summary>
		public static CDailyPack Instance => sInstance ??= CreateInstance(AssetPath);
		
		/// <summary>
		/// Returns null for an unknown typeID instead of throwing.
		/// </summary>
		public static CDailyPackCfg I(int typeID)
		{
			if (Instance.Configs.TryGetValue(typeID, out CDailyPackCfg v) == false) return null;
			return v;
		}
		
		/// <summary>
		/// Count and ContainsKey both read through Instance, so either one can trigger the first
		/// load.
		/// </summary>
		public static int Count => Instance.Configs.Count;
		
		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}
		
		/// <summary>
		/// Reads a fresh table from AssetPath and swaps it in; rows already obtained from the
		/// previous instance keep their old values.
		/// </summary>
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}
}
