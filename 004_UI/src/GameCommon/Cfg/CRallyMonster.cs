/*
 * Loads the protobuf-encoded rally monster table from a bytes asset into an integer-keyed
 * read-only dictionary of CRallyMonsterCfg rows, accessed statically through a lazy singleton. The
 * outer loop reads a row count (field 1) and one map entry per field 2. Each entry's nested
 * message is handed to CRallyMonsterCfg's constructor, which reads three integers from the same
 * reader. A call to Reload rebuilds everything from the asset.
 */
#pragma warning disable 1591

#region Designer generated code

using pb = GARBEZO.Google.Protobuf;
using System.Collections.Generic;
namespace GameCommon.Cfg {
	public sealed class CRallyMonster : ConfigBase<CRallyMonster, CRallyMonsterCfg, int>, IConfig<CRallyMonsterCfg, int> {
		#region Constants
		public const string AssetPath = "Assets/Res/Config/ProtoGen/RallyMonster.bytes";
		public const string FileName = "RallyMonster.bytes";
		#endregion

		#region Singleton
		private static CRallyMonster sInstance;
		public static CRallyMonster Instance {
			// Loaded on the first call of any static accessor, then cached.
			get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
		}
		/// <summary>
		/// Returns null rather than throwing when the ID is absent.
		/// </summary>
		public static CRallyMonsterCfg I(int typeID) {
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
			// Replaces the cached instance. Earlier references are not updated.
			sInstance = CreateInstance(AssetPath);
		}
		#endregion

		#region Properties
		public int              CfgCount { get; private set; }
		public IReadOnlyDictionary<int, CRallyMonsterCfg> Configs { get; private set; }
		#endregion

		#region Constructor
		public CRallyMonster(pb::CodedInputStream reader) {
			CfgCount		= 0;
			Dictionary<int, CRallyMonsterCfg> __Configs = new Dictionary<int, CRallyMonsterCfg>();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						CfgCount = reader.ReadInt32();
						// If entries have already been read, keeps the current dictionary instead
						// of allocating a presized one, which would lose them.
						if (CfgCount > 0 && __Configs.Count == 0) {
							__Configs = new Dictionary<int, CRallyMonsterCfg>(CfgCount);
						}
						break;
					}
					case 18: {
						if (reader.ReadMessageStart()) {
							int __Configs__ID			= 0;
							CRallyMonsterCfg __Configs__Sub		= null;
							uint __Configsfieldtag;
							while ((__Configsfieldtag = reader.ReadTag()) != 0) {
								switch (__Configsfieldtag) {
									case 8: {
										__Configs__ID = reader.ReadInt32();
										break;
									}
									case 18: {
										if (reader.ReadMessageStart()) {
											__Configs__Sub = new CRallyMonsterCfg(reader);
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
							// Throws on a duplicate ID. A missing key field stores the row under
							// 0, and a missing value field stores null.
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


	public sealed class CRallyMonsterCfg : ICfgProtoBase {
		#region Properties
		public  int  ID { get; private set; }
		public  int  MonsterID { get; private set; }
		public  int  Group { get; private set; }
		#endregion

		#region Constructor
		/// <summary>
		/// Tags 8, 16 and 24 map to fields 1, 2 and 3, each a varint. Unread fields leave the
		/// defaults of 0.
		/// </summary>
		public CRallyMonsterCfg(pb::CodedInputStream reader) {
			ID		= 0;
			MonsterID	= 0;
			Group	= 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						ID = reader.ReadInt32();
						break;
					}
					case 16: {
						MonsterID = reader.ReadInt32();
						break;
					}
					case 24: {
						Group = reader.ReadInt32();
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
