/*
 * Loads a protobuf-encoded table of scene-prop rows from a bytes asset into a read-only dictionary
 * keyed by integer ID, and serves the rows through static lookups on a lazily created singleton.
 * The CPropScene constructor walks the top-level fields. Field 1 carries a row count that presizes
 * the dictionary. Each field 2 is one map entry whose value part is decoded by CPropSceneCfg's
 * constructor on the same reader. Every static accessor goes through Instance, so the first call
 * to any of them triggers the load.
 */
#pragma warning disable 1591

#region Designer generated code

using pb = GARBEZO.Google.Protobuf;
using System.Collections.Generic;
namespace GameCommon.Cfg {
	public sealed class CPropScene : ConfigBase<CPropScene, CPropSceneCfg, int>, IConfig<CPropSceneCfg, int> {
		#region Constants
		public const string AssetPath = "Assets/Res/Config/ProtoGen/PropScene.bytes";
		public const string FileName = "PropScene.bytes";
		#endregion

		#region Singleton
		private static CPropScene sInstance;
		public static CPropScene Instance {
			// Built on first access through the base class's CreateInstance. Later reads return
			// the same object until Reload replaces it.
			get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
		}
		/// <summary>
		/// Returns null both for an unknown ID and for an entry that was stored without a value
		/// part.
		/// </summary>
		public static CPropSceneCfg I(int typeID) {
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
			// Code that kept the previous instance, or rows taken from it, still sees the old data
			// after this swap.
			sInstance = CreateInstance(AssetPath);
		}
		#endregion

		#region Properties
		public int              CfgCount { get; private set; }
		public IReadOnlyDictionary<int, CPropSceneCfg> Configs { get; private set; }
		#endregion

		#region Constructor
		public CPropScene(pb::CodedInputStream reader) {
			CfgCount		= 0;
			Dictionary<int, CPropSceneCfg> __Configs = new Dictionary<int, CPropSceneCfg>();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						CfgCount = reader.ReadInt32();
						// Presizes only when the count arrives before any entry, because replacing
						// a filled dictionary would drop rows. A count of 120 seen first gives
						// capacity 120. A count seen after entries is recorded but changes
						// nothing.
						if (CfgCount > 0 && __Configs.Count == 0) {
							__Configs = new Dictionary<int, CPropSceneCfg>(CfgCount);
						}
						break;
					}
					case 18: {
						if (reader.ReadMessageStart()) {
							int __Configs__ID			= 0;
							CPropSceneCfg __Configs__Sub		= null;
							uint __Configsfieldtag;
							while ((__Configsfieldtag = reader.ReadTag()) != 0) {
								switch (__Configsfieldtag) {
									case 8: {
										__Configs__ID = reader.ReadInt32();
										break;
									}
									case 18: {
										if (reader.ReadMessageStart()) {
											__Configs__Sub = new CPropSceneCfg(reader);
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
							// Dictionary.Add throws on a repeated ID. An entry lacking field 1 is
							// stored under key 0, and one lacking field 2 stores null.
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


	public sealed class CPropSceneCfg : ICfgProtoBase {
		#region Properties
		public  int  ID { get; private set; }
		public  int  SceneType { get; private set; }
		#endregion

		#region Constructor
		/// <summary>
		/// Tag 8 is field 1 and tag 16 is field 2, both varints. Absent fields stay 0, and any
		/// other tag is skipped.
		/// </summary>
		public CPropSceneCfg(pb::CodedInputStream reader) {
			ID			= 0;
			SceneType	= 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						ID = reader.ReadInt32();
						break;
					}
					case 16: {
						SceneType = reader.ReadInt32();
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
