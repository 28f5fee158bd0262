/*
 * Decodes the protobuf-encoded rank reward slot table from its bytes asset into three read-only
 * dictionaries on a lazily created singleton. Configs maps IDs to CRankRewardSlotCfgCfg rows from
 * outer field 2. RankTypeRewardIds maps integers to CListInt32InnerMessage values from field 3.
 * RankTypeMaxRewardNum maps integers to plain integers from field 4. A single pass of the
 * constructor's tag loop fills all three maps. Entries of different maps may be interleaved in the
 * stream, because each tag selects its own branch.
 */
#pragma warning disable 1591

#region Designer generated code

using pb = GARBEZO.Google.Protobuf;
using System.Collections.Generic;
namespace GameCommon.Cfg {
	public sealed class CRankRewardSlotCfg : ConfigBase<CRankRewardSlotCfg, CRankRewardSlotCfgCfg, int>, IConfig<CRankRewardSlotCfgCfg, int> {
		#region Constants
		public const string AssetPath = "Assets/Res/Config/ProtoGen/RankRewardSlotCfg.bytes";
		public const string FileName = "RankRewardSlotCfg.bytes";
		#endregion

		#region Singleton
		private static CRankRewardSlotCfg sInstance;
		public static CRankRewardSlotCfg Instance {
			// Loaded once on first access and reused until Reload.
			get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
		}
		/// <summary>
		/// Searches Configs only. It returns null for an absent ID.
		/// </summary>
		public static CRankRewardSlotCfgCfg I(int typeID) {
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
			// Rebuilds all three dictionaries from the asset. Holders of the old instance keep the
			// old maps.
			sInstance = CreateInstance(AssetPath);
		}
		#endregion

		#region Properties
		public int              CfgCount { get; private set; }
		public IReadOnlyDictionary<int, CRankRewardSlotCfgCfg> Configs { get; private set; }
		public IReadOnlyDictionary<int, CListInt32InnerMessage> RankTypeRewardIds { get; private set; }
		public IReadOnlyDictionary<int, int> RankTypeMaxRewardNum { get; private set; }
		#endregion

		#region Constructor
		public CRankRewardSlotCfg(pb::CodedInputStream reader) {
			CfgCount		= 0;
			Dictionary<int, CRankRewardSlotCfgCfg> __Configs = new Dictionary<int, CRankRewardSlotCfgCfg>();
			Dictionary<int, CListInt32InnerMessage> __RankTypeRewardIds = new Dictionary<int, CListInt32InnerMessage>();
			Dictionary<int, int> __RankTypeMaxRewardNum = new Dictionary<int, int>();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						CfgCount = reader.ReadInt32();
						// Uses the count as capacity only for Configs, and only before its first
						// entry arrives.
						if (CfgCount > 0 && __Configs.Count == 0) {
							__Configs = new Dictionary<int, CRankRewardSlotCfgCfg>(CfgCount);
						}
						break;
					}
					case 18: {
						if (reader.ReadMessageStart()) {
							int __Configs__ID			= 0;
							CRankRewardSlotCfgCfg __Configs__Sub		= null;
							uint __Configsfieldtag;
							while ((__Configsfieldtag = reader.ReadTag()) != 0) {
								switch (__Configsfieldtag) {
									case 8: {
										__Configs__ID = reader.ReadInt32();
										break;
									}
									case 18: {
										if (reader.ReadMessageStart()) {
											__Configs__Sub = new CRankRewardSlotCfgCfg(reader);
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
							// A duplicate ID throws and stops the load. A row without a key is
							// stored under 0.
							__Configs.Add(__Configs__ID, __Configs__Sub);
							reader.ReadMessageEnd();
						}
						break;
					}
					// Tag 26 is field 3, length-delimited. Each occurrence is one entry with its
					// key in field 1 and its nested list message in field 2.
					case 26: {
						if (reader.ReadMessageStart()) {
							int __RankTypeRewardIds__ID			= 0;
							CListInt32InnerMessage __RankTypeRewardIds__Sub		= null;
							uint __RankTypeRewardIdsfieldtag;
							while ((__RankTypeRewardIdsfieldtag = reader.ReadTag()) != 0) {
								switch (__RankTypeRewardIdsfieldtag) {
									case 8: {
										__RankTypeRewardIds__ID = reader.ReadInt32();
										break;
									}
									case 18: {
										if (reader.ReadMessageStart()) {
											__RankTypeRewardIds__Sub = new CListInt32InnerMessage(reader);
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
							// Duplicate keys throw. An entry without field 2 maps to null.
							__RankTypeRewardIds.Add(__RankTypeRewardIds__ID, __RankTypeRewardIds__Sub);
							reader.ReadMessageEnd();
						}
						break;
					}
					// Tag 34 is field 4. Its entries hold two varints rather than a nested
					// message.
					case 34: {
						if (reader.ReadMessageStart()) {
							int __RankTypeMaxRewardNum__ID = 0;
							int __RankTypeMaxRewardNum__Value = 0;
							uint __RankTypeMaxRewardNumfieldtag;
							while ((__RankTypeMaxRewardNumfieldtag = reader.ReadTag()) != 0) {
								switch (__RankTypeMaxRewardNumfieldtag) {
									case 8: {
										__RankTypeMaxRewardNum__ID = reader.ReadInt32();
										break;
									}
									case 16: {
										// Tag 16 is field 2 as a varint. When it is absent the
										// value is 0.
										__RankTypeMaxRewardNum__Value = reader.ReadInt32();
										break;
									}
								default: {
										reader.SkipLastField();
										break;
								}
								}
							}
							// For example, an entry with key 3 and value 50 adds 3 → 50. A second
							// entry with key 3 would throw.
							__RankTypeMaxRewardNum.Add(__RankTypeMaxRewardNum__ID, __RankTypeMaxRewardNum__Value);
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
			RankTypeRewardIds = __RankTypeRewardIds;
			// Maps with no entries in the stream are published as empty dictionaries, not null.
			RankTypeMaxRewardNum = __RankTypeMaxRewardNum;
		}
		#endregion

	}
}

#endregion Designer generated code
