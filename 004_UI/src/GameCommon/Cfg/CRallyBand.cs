/*
 * Reads the protobuf-encoded rally band table from its bytes asset into a read-only dictionary of
 * CRallyBandCfg rows keyed by integer, exposed through static lookups on a lazy singleton. The
 * outer constructor handles a row count (field 1) and repeated map entries (field 2). Each entry's
 * value is decoded by CRallyBandCfg, which itself contains a second map: repeated field 4 entries
 * whose values are CRallyMonsterLevelWeights objects built on the same reader. Data therefore
 * flows through three nested message levels, and each level stops reading when ReadTag returns 0.
 */
#pragma warning disable 1591

#region Designer generated code

using pb = GARBEZO.Google.Protobuf;
using System.Collections.Generic;
namespace GameCommon.Cfg {
	public sealed class CRallyBand : ConfigBase<CRallyBand, CRallyBandCfg, int>, IConfig<CRallyBandCfg, int> {
		#region Constants
		public const string AssetPath = "Assets/Res/Config/ProtoGen/RallyBand.bytes";
		public const string FileName = "RallyBand.bytes";
		#endregion

		#region Singleton
		private static CRallyBand sInstance;
		public static CRallyBand Instance {
			// Lazily loaded on first access. Every static member below depends on it.
			get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
		}
		/// <summary>
		/// Null for an unknown key, and also for an entry whose value part was absent.
		/// </summary>
		public static CRallyBandCfg I(int typeID) {
			if (!Instance.Configs.TryGetValue(typeID, out var cfg))
				return null;
			return cfg;
		}
		public static int Count {
			get { return Instance.Configs.Count; }
		}
		public static bool ContainsKey(int typeID) {
			return Instance.Configs.ContainsKey(typeID);
		}
		public static void Reload() {
			// Swaps in a newly loaded instance. Rows fetched earlier stay tied to the old one.
			sInstance = CreateInstance(AssetPath);
		}
		#endregion

		#region Properties
		public int              CfgCount { get; private set; }
		public IReadOnlyDictionary<int, CRallyBandCfg> Configs { get; private set; }
		#endregion

		#region Constructor
		public CRallyBand(pb::CodedInputStream reader) {
			CfgCount		= 0;
			Dictionary<int, CRallyBandCfg> __Configs = new Dictionary<int, CRallyBandCfg>();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						CfgCount = reader.ReadInt32();
						// Capacity is taken from the count only while the dictionary is still
						// empty. For example, a count of 40 read first presizes the dictionary for
						// 40 rows.
						if (CfgCount > 0 && __Configs.Count == 0) {
							__Configs = new Dictionary<int, CRallyBandCfg>(CfgCount);
						}
						break;
					}
					case 18: {
						if (reader.ReadMessageStart()) {
							int __Configs__ID			= 0;
							CRallyBandCfg __Configs__Sub		= null;
							uint __Configsfieldtag;
							while ((__Configsfieldtag = reader.ReadTag()) != 0) {
								switch (__Configsfieldtag) {
									case 8: {
										__Configs__ID = reader.ReadInt32();
										break;
									}
									case 18: {
										if (reader.ReadMessageStart()) {
											__Configs__Sub = new CRallyBandCfg(reader);
											reader.ReadMessageEnd();
										}
										break;
									}
								default: {
										reader.SkipLastField();
										break;
								}
								}
							}
							// A repeated key makes Dictionary.Add throw, and that aborts the whole
							// load.
							__Configs.Add(__Configs__ID, __Configs__Sub);
							reader.ReadMessageEnd();
						}
						break;
					}
				default: {
						reader.SkipLastField();
						break;
				}
				}
			}
			Configs = __Configs;
		}
		#endregion

	}


	/// <summary>
	/// Carries no ID of its own; a row's key exists only in the outer dictionary.
	/// </summary>
	public sealed class CRallyBandCfg : ICfgProtoBase {
		#region Properties
		public  int  MaxRallyMonsterLevel { get; private set; }
		public  IReadOnlyDictionary<int, CRallyMonsterLevelWeights> RallyMonsterLevelWeights { get; private set; }
		#endregion

		#region Constructor
		/// <summary>
		/// Only fields 3 (tag 24, varint) and 4 (tag 34, length-delimited) are read. Fields 1 and 2
		/// in a row, if present, fall to the skip branch.
		/// </summary>
		public CRallyBandCfg(pb::CodedInputStream reader) {
			MaxRallyMonsterLevel 					= 0;
			Dictionary<int, CRallyMonsterLevelWeights> __RallyMonsterLevelWeights = new Dictionary<int, CRallyMonsterLevelWeights>();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 24: {
						MaxRallyMonsterLevel = reader.ReadInt32();
						break;
					}
					case 34: {
						// Each occurrence of field 4 is one map entry, with its key in field 1 and
						// its nested value in field 2.
						if (reader.ReadMessageStart()) {
							int __RallyMonsterLevelWeights__ID			= 0;
							CRallyMonsterLevelWeights __RallyMonsterLevelWeights__Sub		= null;
							uint __RallyMonsterLevelWeightsfieldtag;
							while ((__RallyMonsterLevelWeightsfieldtag = reader.ReadTag()) != 0) {
								switch (__RallyMonsterLevelWeightsfieldtag) {
									case 8: {
										__RallyMonsterLevelWeights__ID = reader.ReadInt32();
										break;
									}
									case 18: {
										if (reader.ReadMessageStart()) {
											__RallyMonsterLevelWeights__Sub = new CRallyMonsterLevelWeights(reader);
											reader.ReadMessageEnd();
										}
										break;
									}
								default: {
										reader.SkipLastField();
										break;
								}
								}
							}
							// Entries accumulate across repeated field 4 occurrences. A duplicate
							// key throws, an absent key maps to 0, and an absent value maps to
							// null.
							__RallyMonsterLevelWeights.Add(__RallyMonsterLevelWeights__ID, __RallyMonsterLevelWeights__Sub);
							reader.ReadMessageEnd();
						}
						break;
					}
				default: {
						reader.SkipLastField();
						break;
				}
				}
			}
			// When no field 4 is present the property is an empty dictionary, not null.
			RallyMonsterLevelWeights = __RallyMonsterLevelWeights;
		}
		#endregion
	}

}

#endregion Designer generated code
