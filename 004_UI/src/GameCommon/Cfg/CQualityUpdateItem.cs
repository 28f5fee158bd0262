/*
 * Decodes the protobuf-encoded item quality-update table from its bytes asset into an ID-keyed
 * read-only dictionary, reached through static helpers on a lazy singleton. The outer constructor
 * reads an optional row count (field 1) and repeated map entries (field 2). Each entry holds a key
 * in field 1 and a nested message in field 2, which CQualityUpdateItemCfg decodes from the same
 * reader into three integers. Unknown fields at either level are skipped, so extra columns in the
 * data do not break loading.
 */
#pragma warning disable 1591

#region Designer generated code

using pb = GARBEZO.Google.Protobuf;
using System.Collections.Generic;
namespace GameCommon.Cfg {
	public sealed class CQualityUpdateItem : ConfigBase<CQualityUpdateItem, CQualityUpdateItemCfg, int>, IConfig<CQualityUpdateItemCfg, int> {
		#region Constants
		public const string AssetPath = "Assets/Res/Config/ProtoGen/QualityUpdateItem.bytes";
		public const string FileName = "QualityUpdateItem.bytes";
		#endregion

		#region Singleton
		private static CQualityUpdateItem sInstance;
		public static CQualityUpdateItem Instance {
			get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
		}
		/// <summary>
		/// Never throws for an absent ID; it returns null instead.
		/// </summary>
		public static CQualityUpdateItemCfg I(int typeID) {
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
			// Builds a fresh instance from the asset and replaces the cached one. References to
			// the earlier instance keep their old rows.
			sInstance = CreateInstance(AssetPath);
		}
		#endregion

		#region Properties
		public int              CfgCount { get; private set; }
		public IReadOnlyDictionary<int, CQualityUpdateItemCfg> Configs { get; private set; }
		#endregion

		#region Constructor
		public CQualityUpdateItem(pb::CodedInputStream reader) {
			CfgCount		= 0;
			Dictionary<int, CQualityUpdateItemCfg> __Configs = new Dictionary<int, CQualityUpdateItemCfg>();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						CfgCount = reader.ReadInt32();
						// The Count == 0 check keeps already-read entries from being discarded
						// when the count comes late in the stream.
						if (CfgCount > 0 && __Configs.Count == 0) {
							__Configs = new Dictionary<int, CQualityUpdateItemCfg>(CfgCount);
						}
						break;
					}
					case 18: {
						if (reader.ReadMessageStart()) {
							int __Configs__ID			= 0;
							CQualityUpdateItemCfg __Configs__Sub		= null;
							uint __Configsfieldtag;
							while ((__Configsfieldtag = reader.ReadTag()) != 0) {
								switch (__Configsfieldtag) {
									case 8: {
										__Configs__ID = reader.ReadInt32();
										break;
									}
									case 18: {
										// The row decoder runs only when ReadMessageStart returns
										// true, and ReadMessageEnd is paired with it. Otherwise
										// the entry keeps a null value.
										if (reader.ReadMessageStart()) {
											__Configs__Sub = new CQualityUpdateItemCfg(reader);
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
							// Throws if two entries share an ID. An entry with no key field lands
							// under ID 0.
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


	public sealed class CQualityUpdateItemCfg : ICfgProtoBase {
		#region Properties
		public  int  ID { get; private set; }
		public  int  ItemLevel { get; private set; }
		public  int  ItemQuality { get; private set; }
		#endregion

		#region Constructor
		/// <summary>
		/// Tags 8, 16 and 24 are fields 1, 2 and 3 as varints (field number × 8 + wire type 0).
		/// Each property stays 0 when its field is absent.
		/// </summary>
		public CQualityUpdateItemCfg(pb::CodedInputStream reader) {
			ID			= 0;
			ItemLevel	= 0;
			ItemQuality	= 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						ID = reader.ReadInt32();
						break;
					}
					case 16: {
						ItemLevel = reader.ReadInt32();
						break;
					}
					case 24: {
						ItemQuality = reader.ReadInt32();
						break;
					}
				default: {
						reader.SkipLastField();
						break;
				}
				}
			}
		}
		#endregion
	}

}

#endregion Designer generated code
