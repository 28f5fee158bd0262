/*
 * Loads three read-only configuration tables from protobuf-encoded assets and serves each one
 * through a static instance that is built on first use: an NPC display table, a price multiple
 * table and a speech table. Each table constructor walks the top-level fields by tag. It takes an
 * optional entry count from field 1 and reads map entries from field 2, where each entry pairs an
 * int key with a row that the matching Cfg constructor parses from the same reader. Some tables
 * also read group maps or packed int lists from higher field numbers. I, Count and ContainsKey all
 * go through Instance, so whichever of them is called first triggers the load, and Reload later
 * swaps in a freshly parsed table.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
    /// <summary>
    /// Table of NPC display rows keyed by int, plus a second map of int lists read from field 3.
    /// </summary>
    public sealed class CStarFishNPCShow : ConfigBase<CStarFishNPCShow, CStarFishNPCShowCfg, int>, IConfig<CStarFishNPCShowCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/StarFishNPCShow.bytes";
        public const string FileName = "StarFishNPCShow.bytes";
        /// <summary>
        /// Holds the loaded table between calls; it stays null until Instance or Reload first
        /// assigns it.
        /// </summary>
        private static CStarFishNPCShow sInstance;

        /// <summary>
        /// Holds the count exactly as read from field 1, or 0 when that field is absent. Nothing
        /// checks it against Configs.Count, so the two can differ.
        /// </summary>
        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CStarFishNPCShowCfg> Configs { get; }

		/// <summary>
		/// Built from the field 3 entries, each giving an int key from its field 1 and a list
		/// message from its field 2.
		/// </summary>
		public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupSortedIDs { get; }

		/// <summary>
		/// Reads top-level tags until ReadTag returns 0. A tag is the field number shifted left by
		/// 3 and OR'd with the wire type, so every case label below encodes both at once.
		/// </summary>
		public CStarFishNPCShow(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int, CStarFishNPCShowCfg>();
			var groupSortedIDsDic = new Dictionary<int, CListInt32InnerMessage>();
			uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Field 1 as a varint: 1 << 3 | 0 = 8.
                    case 1 << 3 | (uint)WireFormat.WireType.Varint:
                    {
                        CfgCount = reader.ReadInt32();
						// The dictionary is re-created with capacity only while it is still empty,
						// so no rows already added are dropped. If field 1 arrives after some
						// entries, the capacity hint is simply not applied.
						if (CfgCount > 0 && configs.Count == 0)
						{
							configs = new Dictionary<int, CStarFishNPCShowCfg>(CfgCount);
						}
                        break;
                    }
					// Field 2 length-delimited (2 << 3 | 2 = 18). Each occurrence carries one
					// key/row pair.
					case 2 << 3 | (uint)WireFormat.WireType.LengthDelimited:
                    {
                        if (reader.ReadMessageStart())
						{
							// An entry without a key field is stored under 0, and one without a
							// row field is stored with a null value.
							int key = 0;
							CStarFishNPCShowCfg value = null;

							// This inner loop reuses tag and stops when ReadTag returns 0.
							// ReadMessageEnd then closes the entry opened by ReadMessageStart, and
							// the same pairing wraps the row one level deeper.
							while ((tag = reader.ReadTag()) != 0)
							{
								switch (tag)
								{
									case 1 << 3 | (uint)WireFormat.WireType.Varint:
									{
										key = reader.ReadInt32();
										break;
									}
									case 2 << 3 | (uint)WireFormat.WireType.LengthDelimited:
									{
										if (reader.ReadMessageStart())
										{
											// The row constructor consumes the nested row's fields
											// straight from this reader, so it must run between
											// the ReadMessageStart and ReadMessageEnd that frame
											// it.
											value = new CStarFishNPCShowCfg(reader);
                                        					reader.ReadMessageEnd();
                                        				}
										break;
									}
                                    default:
                                    {
                                        // Entry fields with other numbers, or with the expected
                                        // number but a different wire type, are skipped here.
                                        reader.SkipLastField();
                                        break;
                                    }
								}
							}
							// Dictionary.Add throws on a key that is already present, so two
							// entries with the same key abort the whole constructor.
							configs.Add(key, value);
							reader.ReadMessageEnd();
						}
                        break;
                    }
					// Field 3 length-delimited (3 << 3 | 2 = 26) uses the same entry layout as
					// field 2, but holds a list message instead of a row.
					case 3 << 3 | (uint)WireFormat.WireType.LengthDelimited:
                    {
                        if (reader.ReadMessageStart())
						{
							int key = 0;
							CListInt32InnerMessage value = null;

							while ((tag = reader.ReadTag()) != 0)
							{
								switch (tag)
								{
									case 1 << 3 | (uint)WireFormat.WireType.Varint:
									{
										key = reader.ReadInt32();
										break;
									}
									case 2 << 3 | (uint)WireFormat.WireType.LengthDelimited:
									{
										if (reader.ReadMessageStart())
										{
											value = new CListInt32InnerMessage(reader);
                                        					reader.ReadMessageEnd();
                                        				}
										break;
									}
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
								}
							}
							// As with rows, a repeated group key makes Add throw, and an entry
							// with no key field lands under 0.
							groupSortedIDsDic.Add(key, value);
							reader.ReadMessageEnd();
						}
                        break;
                    }
                    default:
                    {
                        // Top-level fields with no case are skipped rather than failing, so data
                        // carrying extra fields still parses.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
			// The properties are set only after the loop, so they only ever point at fully read
			// dictionaries.
			Configs = configs;
			GroupSortedIDs = groupSortedIDsDic;
        }

        /// <summary>
        /// Builds the table from AssetPath on first access and returns the cached instance
        /// afterwards.
        /// </summary>
        public static CStarFishNPCShow Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null when no row has that key; for example, I(5) with no entry under key 5 gives
        /// null rather than throwing.
        /// </summary>
        public static CStarFishNPCShowCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var value) ? value : null;

        /// <summary>
        /// Counts the rows actually parsed, not the CfgCount value read from the data.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Replaces the cached instance. Code still holding the old instance or its rows keeps
        /// seeing the old data.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
    /// <summary>
    /// One NPC display row. Fields 1 to 4 are varint ints, field 5 is a string and field 6 is a
    /// packed int list.
    /// </summary>
    public sealed class CStarFishNPCShowCfg : ICfgProtoBase
    {
        public int ID { get; }

        public int Type { get; }

        public int PriceMin { get; }

        public int PriceMax { get; }

        public string RoleStand { get; }

        public IReadOnlyList<int> SpeechID { get; }

        /// <summary>
        /// Fields that are absent from the row keep their defaults of 0, or "" for RoleStand.
        /// SpeechID ends up as an empty array when field 6 is missing.
        /// </summary>
        public CStarFishNPCShowCfg(CodedInputStream reader)
        {
            RoleStand = "";
            ID = 0;
			Type = 0;
			PriceMin = 0;
			PriceMax = 0;
			RoleStand = "";
			// The temporary list exists only inside this using block, so its contents have to be
			// copied out before the block closes.
			using (ListPool<int>.Get(out var SpeechIDTmp_))
            {
                uint tag;
                while ((tag = reader.ReadTag()) != 0)
                {
                    switch (tag)
                    {
						case 1 << 3 | (uint)WireFormat.WireType.Varint:
						{
								ID = reader.ReadInt32();
								break;
						}					case 2 << 3 | (uint)WireFormat.WireType.Varint:
						{
								Type = reader.ReadInt32();
								break;
						}					case 3 << 3 | (uint)WireFormat.WireType.Varint:
						{
								PriceMin = reader.ReadInt32();
								break;
						}					case 4 << 3 | (uint)WireFormat.WireType.Varint:
						{
								PriceMax = reader.ReadInt32();
								break;
						}					case 5 << 3 | (uint)WireFormat.WireType.LengthDelimited:
						{
								// Interning makes rows that share the same RoleStand text share a
								// single string instance.
								RoleStand = String.Intern(reader.ReadString());
								break;
						}					case 6 << 3 | (uint)WireFormat.WireType.LengthDelimited:
                        {
                            // Field 6 is packed (6 << 3 | 2 = 50): varints are read until
                            // ReachedLimit. Bytes holding 3 and 7 give SpeechID {3, 7}, and
                            // several field 6 occurrences append in order. An element sent
                            // unpacked (tag 48) has no case and is skipped.
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
									int elem = reader.ReadInt32();
									SpeechIDTmp_.Add(elem);
                                }
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                        default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                    }
                }
                // ToArray copies the pooled list into a new array, so SpeechID does not share
                // storage with the list released at the end of the using block.
                SpeechID = SpeechIDTmp_.ToArray();
            }
        }
    }
    /// <summary>
    /// Table of price multiple rows keyed by int, plus two packed int lists, IDs and Weights, at
    /// the top level.
    /// </summary>
    public sealed class CStarFishPriceMultiple : ConfigBase<CStarFishPriceMultiple, CStarFishPriceMultipleCfg, int>, IConfig<CStarFishPriceMultipleCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/StarFishPriceMultiple.bytes";
        public const string FileName = "StarFishPriceMultiple.bytes";
        private static CStarFishPriceMultiple sInstance;

        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CStarFishPriceMultipleCfg> Configs { get; }

		/// <summary>
		/// Read from packed field 3, in the order the values appear.
		/// </summary>
		public IReadOnlyList<int> IDs { get; }

		/// <summary>
		/// Read from packed field 4, filled separately from IDs; nothing here compares the lengths
		/// of the two lists.
		/// </summary>
		public IReadOnlyList<int> Weights { get; }

		public CStarFishPriceMultiple(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int, CStarFishPriceMultipleCfg>();
// Two temporary lists collect IDs and Weights while the fields stream in. Like the dictionary,
// they are exposed only once the loop has finished.
using (ListPool<int>.Get(out var IDsTmp_))
using (ListPool<int>.Get(out var WeightsTmp_))
			{
				uint tag;
				while ((tag = reader.ReadTag()) != 0)
				{
					switch (tag)
					{
						case 1 << 3 | (uint)WireFormat.WireType.Varint:
						{
							CfgCount = reader.ReadInt32();
							if (CfgCount > 0 && configs.Count == 0)
							{
								configs = new Dictionary<int, CStarFishPriceMultipleCfg>(CfgCount);
							}
							break;
						}
						case 2 << 3 | (uint)WireFormat.WireType.LengthDelimited:
						{
							if (reader.ReadMessageStart())
							{
								int key = 0;
								CStarFishPriceMultipleCfg value = null;

								while ((tag = reader.ReadTag()) != 0)
								{
									switch (tag)
									{
										case 1 << 3 | (uint)WireFormat.WireType.Varint:
										{
											key = reader.ReadInt32();
											break;
										}
										case 2 << 3 | (uint)WireFormat.WireType.LengthDelimited:
										{
											if (reader.ReadMessageStart())
											{
												value = new CStarFishPriceMultipleCfg(reader);
												reader.ReadMessageEnd();
											}
											break;
										}
										default:
										{
											reader.SkipLastField();
											break;
										}
									}
								}
								configs.Add(key, value);
								reader.ReadMessageEnd();
							}
							break;
						}
					case 3 << 3 | (uint)WireFormat.WireType.LengthDelimited:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Field 3 packed (3 << 3 | 2 = 26): every varint up to the limit
                                // is added to IDs.
                                while (!reader.ReachedLimit)
                                {
									int elem = reader.ReadInt32();
									IDsTmp_.Add(elem);
                                }
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
					case 4 << 3 | (uint)WireFormat.WireType.LengthDelimited:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Field 4 packed (4 << 3 | 2 = 34) feeds Weights the same way.
                                while (!reader.ReachedLimit)
                                {
									int elem = reader.ReadInt32();
									WeightsTmp_.Add(elem);
                                }
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                        default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                    }
                }
			Configs = configs;
			// Both arrays are copied out inside the using block, before the temporary lists go out
			// of scope.
			IDs = IDsTmp_.ToArray();
			Weights = WeightsTmp_.ToArray();
			}
        }

        public static CStarFishPriceMultiple Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        public static CStarFishPriceMultipleCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var value) ? value : null;

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
    /// <summary>
    /// One price multiple row with four varint ints from fields 1 to 4. A missing field stays 0,
    /// and the code does not require MultipleMin to be at most MultipleMax.
    /// </summary>
    public sealed class CStarFishPriceMultipleCfg : ICfgProtoBase
    {
        public int ID { get; }

        public int Weights { get; }

        public int MultipleMin { get; }

        public int MultipleMax { get; }

        public CStarFishPriceMultipleCfg(CodedInputStream reader)
        {
            ID = 0;
			Weights = 0;
			MultipleMin = 0;
			MultipleMax = 0;
			uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
					case 1 << 3 | (uint)WireFormat.WireType.Varint:
					{
							ID = reader.ReadInt32();
							break;
					}					case 2 << 3 | (uint)WireFormat.WireType.Varint:
					{
							Weights = reader.ReadInt32();
							break;
					}					case 3 << 3 | (uint)WireFormat.WireType.Varint:
					{
							MultipleMin = reader.ReadInt32();
							break;
					}					case 4 << 3 | (uint)WireFormat.WireType.Varint:
					{
							MultipleMax = reader.ReadInt32();
							break;
					}                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Table of speech rows keyed by int, with only the count and entry fields at the top level.
    /// </summary>
    public sealed class CStarFishSpeech : ConfigBase<CStarFishSpeech, CStarFishSpeechCfg, int>, IConfig<CStarFishSpeechCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/StarFishSpeech.bytes";
        public const string FileName = "StarFishSpeech.bytes";
        private static CStarFishSpeech sInstance;

        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CStarFishSpeechCfg> Configs { get; }

		public CStarFishSpeech(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int, CStarFishSpeechCfg>();
			uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1 << 3 | (uint)WireFormat.WireType.Varint:
                    {
                        CfgCount = reader.ReadInt32();
						if (CfgCount > 0 && configs.Count == 0)
						{
							configs = new Dictionary<int, CStarFishSpeechCfg>(CfgCount);
						}
                        break;
                    }
					case 2 << 3 | (uint)WireFormat.WireType.LengthDelimited:
                    {
                        if (reader.ReadMessageStart())
						{
							int key = 0;
							CStarFishSpeechCfg value = null;

							while ((tag = reader.ReadTag()) != 0)
							{
								switch (tag)
								{
									case 1 << 3 | (uint)WireFormat.WireType.Varint:
									{
										key = reader.ReadInt32();
										break;
									}
									case 2 << 3 | (uint)WireFormat.WireType.LengthDelimited:
									{
										if (reader.ReadMessageStart())
										{
											value = new CStarFishSpeechCfg(reader);
                                        					reader.ReadMessageEnd();
                                        				}
										break;
									}
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
								}
							}
							configs.Add(key, value);
							reader.ReadMessageEnd();
						}
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
			Configs = configs;
        }

        public static CStarFishSpeech Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        public static CStarFishSpeechCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var value) ? value : null;

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
    /// <summary>
    /// A speech row where only ID comes from the data; the text is looked up lazily from ID.
    /// </summary>
    public sealed class CStarFishSpeechCfg : ICfgProtoBase
    {
        public int ID { get; }
        public CStarFishSpeechCfg(CodedInputStream reader)
        {
            ID = 0;
			uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
					case 1 << 3 | (uint)WireFormat.WireType.Varint:
					{
							ID = reader.ReadInt32();
							break;
					}                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Caches the looked-up text so the key string is built only once per row.
        /// </summary>
        private string mSpeechTxt;
        /// <summary>
        /// Builds the key from ID, so ID 12 gives "TXT_StarFishSpeech_SpeechTxt_12", and passes it
        /// to CfgHelper. ID never changes after construction, so the cached value always matches
        /// the row.
        /// </summary>
        public string SpeechTxt => mSpeechTxt ?? (mSpeechTxt = CfgHelper.CheckAndConvertCfgTxtToEmpty(String.Intern($"TXT_StarFishSpeech_SpeechTxt_{ID}")));
    }
}
