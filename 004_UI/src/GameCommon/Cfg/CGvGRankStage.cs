/*
 * Decodes the GvG rank-stage table from a protobuf stream and exposes it through a lazily loaded
 * static instance. Besides the ID-to-row map built with CGvGRankStageCfg, the constructor reads
 * two scalar star values and three per-group maps. Each map entry arrives as its own nested
 * message with the key in field 1 and the value in field 2. Everything is collected in local
 * dictionaries and assigned to the properties once ReadTag returns 0. Static lookups load the
 * table on first use through Instance, and Reload replaces it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameCommon.Cfg
{
	public sealed class CGvGRankStage : ConfigBase<CGvGRankStage, CGvGRankStageCfg, System.Int32>, IConfig<CGvGRankStageCfg, System.Int32>
	{
		// 配置文件路径
		public const string AssetPath = "Assets/Res/Config/ProtoGen/GvGRankStage.bytes";
		// 配置文件名
		public new const string FileName = "GvGRankStage.bytes";
		// 配置表数量
		public int CfgCount{ get; private set; }
		// 配置从ID到实体的映射词典
		public System.Collections.Generic.IReadOnlyDictionary<System.Int32, CGvGRankStageCfg> Configs{ get; private set; }
		// 最大星段
		public int MaxStar{ get; private set; }
		// 最大星段ID
		public int MaxStarID{ get; private set; }
		// 分组唯一Key
		public System.Collections.Generic.IReadOnlyDictionary<int, int> RankGroupMinStar{ get; private set; }
		// 分组唯一Key
		public System.Collections.Generic.IReadOnlyDictionary<int, int> RankGroupMaxStar{ get; private set; }
		// 各组对应的ID
		public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> RankGroupIDs{ get; private set; }

		public CGvGRankStage(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			CfgCount = default;
			var configs = new System.Collections.Generic.Dictionary<System.Int32, CGvGRankStageCfg>();
			MaxStar = default;
			MaxStarID = default;
			var TRankGroupMinStar = new System.Collections.Generic.Dictionary<int, int>();
			var TRankGroupMaxStar = new System.Collections.Generic.Dictionary<int, int>();
			var TRankGroupIDs = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();

			uint t;
			while ((t = reader.ReadTag()) != 0)
			{
				switch (t)
				{
					case 8 /* Tag.CfgCount */:
						{
							CfgCount = reader.ReadInt32();
							// The capacity hint applies only before any row is added; a count read
							// later leaves existing rows untouched and changes only CfgCount.
							if(CfgCount > 0 && configs.Count == 0)
							{
								configs = new System.Collections.Generic.Dictionary<System.Int32, CGvGRankStageCfg>(CfgCount);
							}
							break;
						}
					// Tag 18 is field 2 with wire type 2 (2<<3 | 2), so each occurrence is one
					// length-delimited map entry.
					case 18 /* Tag.Configs */:
						{
							if(reader.ReadMessageStart())
							{
								var TKey = default(System.Int32);	// key default = 
								CGvGRankStageCfg TValue = default;	// value default = {null}

								uint tag;
								while ((tag = reader.ReadTag()) != 0)
								{
									switch (tag)
									{
										case 8 /* Tag.Key*/:
											TKey = reader.ReadInt32();
											break;
										case 18 /* Tag.Value */:
											if(reader.ReadMessageStart())
											{
												TValue = new CGvGRankStageCfg(reader);
												reader.ReadMessageEnd(false);
											}
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								// Key defaults to 0 and value to null when their tags are absent,
								// and a repeated key makes Dictionary.Add throw.
								configs.Add(TKey, TValue);

								reader.ReadMessageEnd(false);
							}
							break;
						}
					// Tags 24 and 32 are fields 3 and 4 read as varints. If a field appears twice,
					// the later value overwrites the earlier one.
					case 24 /* Tag.MaxStar */:
						{
							MaxStar = reader.ReadInt32();
							break;
						}
					case 32 /* Tag.MaxStarID */:
						{
							MaxStarID = reader.ReadInt32();
							break;
						}
					case 42 /* Tag.RankGroupMinStar */:
						{
							// Int-valued map entries use value tag 16 (field 2, varint) rather
							// than the 18 used for nested messages.
							if(reader.ReadMessageStart())
							{
								var TKey = default(System.Int32);	// key default = 
								var TValue = default(System.Int32);	// value default = 

								uint tag;
								while ((tag = reader.ReadTag()) != 0)
								{
									switch (tag)
									{
										case 8 /* Tag.Key*/:
											TKey = reader.ReadInt32();
											break;
										case 16 /* Tag.Value */:
											TValue = reader.ReadInt32();
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								// A missing value tag stores 0 for the group, and a duplicate
								// group key throws like the row map does.
								TRankGroupMinStar.Add(TKey, TValue);

								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 50 /* Tag.RankGroupMaxStar */:
						{
							if(reader.ReadMessageStart())
							{
								var TKey = default(System.Int32);	// key default = 
								var TValue = default(System.Int32);	// value default = 

								uint tag;
								while ((tag = reader.ReadTag()) != 0)
								{
									switch (tag)
									{
										case 8 /* Tag.Key*/:
											TKey = reader.ReadInt32();
											break;
										case 16 /* Tag.Value */:
											TValue = reader.ReadInt32();
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								TRankGroupMaxStar.Add(TKey, TValue);

								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 58 /* Tag.RankGroupIDs */:
						{
							if(reader.ReadMessageStart())
							{
								var TKey = default(System.Int32);	// key default = 
								CListInt32InnerMessage TValue = default;	// value default = {null}

								uint tag;
								while ((tag = reader.ReadTag()) != 0)
								{
									switch (tag)
									{
										case 8 /* Tag.Key*/:
											TKey = reader.ReadInt32();
											break;
										case 18 /* Tag.Value */:
											if(reader.ReadMessageStart())
											{
												// CListInt32InnerMessage parses the nested int list
												// from the same reader, between this entry's
												// ReadMessageStart and ReadMessageEnd calls.
												TValue = new CListInt32InnerMessage(reader);
												reader.ReadMessageEnd(false);
											}
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								TRankGroupIDs.Add(TKey, TValue);

								reader.ReadMessageEnd(false);
							}
							break;
						}
					default:
						reader.SkipLastField();
						break;
				}
			}
			Configs = configs;
			RankGroupMinStar = TRankGroupMinStar;
			RankGroupMaxStar = TRankGroupMaxStar;
			RankGroupIDs = TRankGroupIDs;
		}

		static CGvGRankStage sInstance;
		public static CGvGRankStage Instance
		{
			get
			{
				// The first access calls CreateInstance with AssetPath and caches the result;
				// later calls reuse it until Reload.
				return sInstance ??= CreateInstance(AssetPath);
			}
		}

		public static CGvGRankStageCfg I(System.Int32 typeID)
		{
			// Unknown IDs return null rather than throwing, so callers need to check the result.
			if(!Instance.Configs.TryGetValue(typeID, out var v))
			{
				return null;
			}
			return v;
		}

		/// <summary>
		/// Counts the rows actually decoded, which can differ from the CfgCount value read from the
		/// stream.
		/// </summary>
		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(System.Int32 typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}

		public static void Reload()
		{
			// Callers that already hold the previous instance or its rows keep the old data; only
			// later Instance reads see the reloaded table.
			sInstance = CreateInstance(AssetPath);
		}
	}
}
