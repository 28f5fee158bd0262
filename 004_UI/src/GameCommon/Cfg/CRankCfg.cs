/*
 * Loads the protobuf-encoded ranking configuration from its bytes asset into two read-only
 * dictionaries on a lazy singleton. Configs holds CRankCfgCfg rows by ID. RankType2TypeIDs maps an
 * integer rank type to a CListInt32InnerMessage. Both maps use the same entry layout, with the key
 * in field 1 and the nested value in field 2, under outer fields 2 and 3. CRankCfgCfg decodes each
 * row's scalar settings and also exposes three localized text properties. Each text property
 * builds a lookup key from the row ID on first read and caches the result.
 */
#pragma warning disable 1591

#region Designer generated code

using pb = GARBEZO.Google.Protobuf;
using System.Collections.Generic;
namespace GameCommon.Cfg {
	public sealed class CRankCfg : ConfigBase<CRankCfg, CRankCfgCfg, int>, IConfig<CRankCfgCfg, int> {
		#region Constants
		public const string AssetPath = "Assets/Res/Config/ProtoGen/RankCfg.bytes";
		public const string FileName = "RankCfg.bytes";
		#endregion

		#region Singleton
		private static CRankCfg sInstance;
		public static CRankCfg Instance {
			// Created on first access through CreateInstance, which reads both dictionaries in one
			// pass.
			get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
		}
		/// <summary>
		/// Looks up Configs only; RankType2TypeIDs is read through the instance.
		/// </summary>
		public static CRankCfgCfg I(int typeID) {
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
			// Replaces the whole instance, so both dictionaries are refreshed together.
			sInstance = CreateInstance(AssetPath);
		}
		#endregion

		#region Properties
		public int              CfgCount { get; private set; }
		public IReadOnlyDictionary<int, CRankCfgCfg> Configs { get; private set; }
		public IReadOnlyDictionary<int, CListInt32InnerMessage> RankType2TypeIDs { get; private set; }
		#endregion

		#region Constructor
		public CRankCfg(pb::CodedInputStream reader) {
			CfgCount		= 0;
			Dictionary<int, CRankCfgCfg> __Configs = new Dictionary<int, CRankCfgCfg>();
			Dictionary<int, CListInt32InnerMessage> __RankType2TypeIDs = new Dictionary<int, CListInt32InnerMessage>();
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						CfgCount = reader.ReadInt32();
						// Presizing happens only while Configs is still empty. The count does not
						// size RankType2TypeIDs.
						if (CfgCount > 0 && __Configs.Count == 0) {
							__Configs = new Dictionary<int, CRankCfgCfg>(CfgCount);
						}
						break;
					}
					case 18: {
						if (reader.ReadMessageStart()) {
							int __Configs__ID			= 0;
							CRankCfgCfg __Configs__Sub		= null;
							uint __Configsfieldtag;
							while ((__Configsfieldtag = reader.ReadTag()) != 0) {
								switch (__Configsfieldtag) {
									case 8: {
										__Configs__ID = reader.ReadInt32();
										break;
									}
									case 18: {
										if (reader.ReadMessageStart()) {
											__Configs__Sub = new CRankCfgCfg(reader);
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
							// Throws on a duplicate ID. A row without field 1 is keyed 0.
							__Configs.Add(__Configs__ID, __Configs__Sub);
							reader.ReadMessageEnd();
						}
						break;
					}
					// Tag 26 is field 3, length-delimited. Each occurrence adds one rank-type
					// entry.
					case 26: {
						if (reader.ReadMessageStart()) {
							int __RankType2TypeIDs__ID			= 0;
							CListInt32InnerMessage __RankType2TypeIDs__Sub		= null;
							uint __RankType2TypeIDsfieldtag;
							while ((__RankType2TypeIDsfieldtag = reader.ReadTag()) != 0) {
								switch (__RankType2TypeIDsfieldtag) {
									case 8: {
										__RankType2TypeIDs__ID = reader.ReadInt32();
										break;
									}
									case 18: {
										if (reader.ReadMessageStart()) {
											__RankType2TypeIDs__Sub = new CListInt32InnerMessage(reader);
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
							// A repeated rank type throws. An entry without field 2 stores null.
							__RankType2TypeIDs.Add(__RankType2TypeIDs__ID, __RankType2TypeIDs__Sub);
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
			RankType2TypeIDs = __RankType2TypeIDs;
		}
		#endregion

	}


	public sealed class CRankCfgCfg : ICfgProtoBase {
		#region Properties
		/// <summary>
		/// The initializer and the constructor reset both leave an empty string, not null, when
		/// field 5 is absent.
		/// </summary>
		[GARBEZO.Google.Protobuf.ClientOnlyAttribute]public  string RankScoreIcon { get; private set; } = "";
		#endregion
		#region Properties
		public  int  ID { get; private set; }
		public  int  RankType { get; private set; }
		public  int  Sort { get; private set; }
		public  int  MaxRankSize { get; private set; }
		public  bool  NeedSendMailReward { get; private set; }
		public  int  MailID { get; private set; }
		public  int  MailMaxRankNum { get; private set; }
		[GARBEZO.Google.Protobuf.ClientOnlyAttribute]public  int  RuleTip { get; private set; }
		public  bool  Upvate { get; private set; }
		public  int  RankCondition { get; private set; }
		public  int  DailyRewardGroup { get; private set; }
		public  int  DailyMailID { get; private set; }
		public  int  WeekRewardGroup { get; private set; }
		public  int  WeekMailID { get; private set; }
		#endregion

		#region Constructor
		/// <summary>
		/// All fields start at their defaults. Tags then fill in whichever fields are present, in
		/// any order.
		/// </summary>
		public CRankCfgCfg(pb::CodedInputStream reader) {
			ID				= 0;
			RankType		= 0;
			Sort			= 0;
			RankScoreIcon	= "";
			MaxRankSize		= 0;
			NeedSendMailReward		= false;
			MailID			= 0;
			MailMaxRankNum	= 0;
			RuleTip			= 0;
			Upvate			= false;
			RankCondition	= 0;
			DailyRewardGroup		= 0;
			DailyMailID		= 0;
			WeekRewardGroup		= 0;
			WeekMailID		= 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						ID = reader.ReadInt32();
						break;
					}
					case 24: {
						RankType = reader.ReadInt32();
						break;
					}
					case 32: {
						Sort = reader.ReadInt32();
						break;
					}
					case 42: {
						// Tag 42 is field 5, length-delimited. Interning makes equal icon strings
						// across rows share one instance.
						RankScoreIcon = string.Intern(reader.ReadString());
						break;
					}
					case 48: {
						MaxRankSize = reader.ReadInt32();
						break;
					}
					case 72: {
						// Tags 72 and 104 are fields 9 and 13 as varints, read as bools.
						NeedSendMailReward = reader.ReadBool();
						break;
					}
					case 80: {
						MailID = reader.ReadInt32();
						break;
					}
					case 88: {
						MailMaxRankNum = reader.ReadInt32();
						break;
					}
					case 96: {
						RuleTip = reader.ReadInt32();
						break;
					}
					case 104: {
						Upvate = reader.ReadBool();
						break;
					}
					case 112: {
						RankCondition = reader.ReadInt32();
						break;
					}
					case 120: {
						DailyRewardGroup = reader.ReadInt32();
						break;
					}
					// Tag 128 is field 16 (16 × 8 + 0). Tags 136 and 144 follow the same pattern
					// for fields 17 and 18.
					case 128: {
						DailyMailID = reader.ReadInt32();
						break;
					}
					case 136: {
						WeekRewardGroup = reader.ReadInt32();
						break;
					}
					case 144: {
						WeekMailID = reader.ReadInt32();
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
		#region TextProperties
		private string mRankName;
		/// <summary>
		/// Resolved on first read and cached in mRankName. A null result is not cached, so the
		/// lookup repeats on the next read.
		/// </summary>
		public string RankName {
			get {
				if (mRankName == null) {
					// The key is built from the row ID. For example, ID 7 gives
					// "TXT_RankCfg_RankName_7", which is passed to
					// CfgHelper.CheckAndConvertCfgTxtToEmpty.
					mRankName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_RankCfg_RankName_{this.ID}"));
				}
				return mRankName;
			}
		}
		private string mRankRewardTitle;
		public string RankRewardTitle {
			get {
				if (mRankRewardTitle == null) {
					// Same lazy pattern with the RankRewardTitle key. For ID 7 the key is
					// "TXT_RankCfg_RankRewardTitle_7".
					mRankRewardTitle = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_RankCfg_RankRewardTitle_{this.ID}"));
				}
				return mRankRewardTitle;
			}
		}
		private string mRankRewardTab;
		public string RankRewardTab {
			get {
				if (mRankRewardTab == null) {
					// Same lazy pattern with the RankRewardTab key, built from the row ID.
					mRankRewardTab = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_RankCfg_RankRewardTab_{this.ID}"));
				}
				return mRankRewardTab;
			}
		}
		#endregion
	}
}

#endregion Designer generated code
