/*
 * Decodes the protobuf-encoded rally refresh data from its bytes asset. The result is an
 * integer-keyed dictionary of CRallyRefreshCfg rows plus six grid-wide integer settings stored on
 * the table object itself. The outer constructor dispatches on tag: field 1 gives the row count,
 * field 2 gives map entries, and fields 3 to 8 give the scalar settings. Each row's nested message
 * is read by CRallyRefreshCfg, which collects a packed float list into a pooled list and copies it
 * out before the pool takes the list back.
 */
#pragma warning disable 1591

#region Designer generated code

using pb = GARBEZO.Google.Protobuf;
using System.Collections.Generic;
namespace GameCommon.Cfg {
	public sealed class CRallyRefresh : ConfigBase<CRallyRefresh, CRallyRefreshCfg, int>, IConfig<CRallyRefreshCfg, int> {
		#region Constants
		public const string AssetPath = "Assets/Res/Config/ProtoGen/RallyRefresh.bytes";
		public const string FileName = "RallyRefresh.bytes";
		#endregion

		#region Singleton
		private static CRallyRefresh sInstance;
		public static CRallyRefresh Instance {
			// Lazy singleton. Its first access loads both the rows and the grid settings.
			get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
		}
		/// <summary>
		/// Null for an absent or value-less ID.
		/// </summary>
		public static CRallyRefreshCfg I(int typeID) {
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
			// Reloads rows and grid settings together into a new instance.
			sInstance = CreateInstance(AssetPath);
		}
		#endregion

		#region Properties
		public int              CfgCount { get; private set; }
		public IReadOnlyDictionary<int, CRallyRefreshCfg> Configs { get; private set; }
		/// <summary>
		/// Fields 3 to 8 of the top-level message, read as varints through tags 24, 32, 40, 48, 56
		/// and 64. Each stays 0 when absent.
		/// </summary>
		public int 				GridLength { get; private set; }
		public int 				Radius { get; private set; }
		public int 				XGridMin { get; private set; }
		public int 				XGridMax { get; private set; }
		public int 				ZGridMin { get; private set; }
		public int 				ZGridMax { get; private set; }
		#endregion

		#region Constructor
		public CRallyRefresh(pb::CodedInputStream reader) {
			CfgCount		= 0;
			Dictionary<int, CRallyRefreshCfg> __Configs = new Dictionary<int, CRallyRefreshCfg>();
			GridLength = 0;
			Radius = 0;
			XGridMin = 0;
			XGridMax = 0;
			ZGridMin = 0;
			ZGridMax = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						CfgCount = reader.ReadInt32();
						// Presizes only if no entry has been read yet, so entries are never lost
						// to a late count.
						if (CfgCount > 0 && __Configs.Count == 0) {
							__Configs = new Dictionary<int, CRallyRefreshCfg>(CfgCount);
						}
						break;
					}
					case 18: {
						if (reader.ReadMessageStart()) {
							int __Configs__ID			= 0;
							CRallyRefreshCfg __Configs__Sub		= null;
							uint __Configsfieldtag;
							while ((__Configsfieldtag = reader.ReadTag()) != 0) {
								switch (__Configsfieldtag) {
									case 8: {
										__Configs__ID = reader.ReadInt32();
										break;
									}
									case 18: {
										if (reader.ReadMessageStart()) {
											__Configs__Sub = new CRallyRefreshCfg(reader);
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
							// A duplicate ID throws. A missing key stores the row under 0.
							__Configs.Add(__Configs__ID, __Configs__Sub);
							reader.ReadMessageEnd();
						}
						break;
					}
					// Scalar settings may come before, between or after the row entries, because
					// each tag is handled on its own.
					case 24: {
						GridLength = reader.ReadInt32();
						break;
					}
					case 32: {
						Radius = reader.ReadInt32();
						break;
					}
					case 40: {
						XGridMin = reader.ReadInt32();
						break;
					}
					case 48: {
						XGridMax = reader.ReadInt32();
						break;
					}
					case 56: {
						ZGridMin = reader.ReadInt32();
						break;
					}
					case 64: {
						ZGridMax = reader.ReadInt32();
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


	public sealed class CRallyRefreshCfg : ICfgProtoBase {
		#region Properties
		public  int  			GridID { get; private set; }
		public  IReadOnlyList<float>  Center { get; private set; }
		#endregion

		#region Constructor
		public CRallyRefreshCfg(pb::CodedInputStream reader) {
			GridID	= 0;
			// The using declaration returns the pooled list when the constructor ends.
			using var __pooledObj = GameCommon.Pool.ListPool<float>.Get(out var __Center);
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 24: {
						GridID = reader.ReadInt32();
						break;
					}
					// Tag 34 is field 4, length-delimited, holding packed floats that are read
					// until the message limit. Each float takes 4 bytes, so a 12-byte payload
					// yields 3 values. Repeated occurrences append to the same list.
					case 34: {
						if (reader.ReadMessageStart()) {
							while (!reader.ReachedLimit) {
								float value = reader.ReadFloat();
								__Center.Add(value);
							}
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
			// Copies the values into an array so Center stays valid after the pooled list is
			// returned.
			Center = __Center.ToArray();
		}
		#endregion
	}

}

#endregion Designer generated code
