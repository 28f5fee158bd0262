/*
 * Decodes the GVG round-time table from a protobuf stream and serves it through a lazily created
 * static instance. The constructor reads top-level tags until ReadTag returns 0. It handles three
 * fields: a count that presizes the row map, map entries whose values are parsed by
 * CGVGRoundTimeCfg, and a packed list of IDs. The static lookups all go through Instance, so the
 * first of them triggers loading, and Reload swaps in a fresh instance.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameCommon.Cfg
{
	public sealed class CGVGRoundTime : ConfigBase<CGVGRoundTime, CGVGRoundTimeCfg, System.Int32>, IConfig<CGVGRoundTimeCfg, System.Int32>
	{
		// 配置文件路径
		public const string AssetPath = "Assets/Res/Config/ProtoGen/GVGRoundTime.bytes";
		// 配置文件名
		public new const string FileName = "GVGRoundTime.bytes";
		// 配置表数量
		public int CfgCount{ get; private set; }
		// 配置从ID到实体的映射词典
		public System.Collections.Generic.IReadOnlyDictionary<System.Int32, CGVGRoundTimeCfg> Configs{ get; private set; }
		//原始SortedIDs?
		public System.Collections.Generic.IReadOnlyList<System.Int32> SortedIDs{ get; private set; }

		public CGVGRoundTime(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			CfgCount = default;
			var configs = new System.Collections.Generic.Dictionary<System.Int32, CGVGRoundTimeCfg>();
			// The using declaration disposes this list when the constructor returns, which is why
			// SortedIDs takes a ToArray copy instead of keeping the list.
			using var _ = Pool.ListPool<int>.Get(out var TSortedIDs);

			uint t;
			while ((t = reader.ReadTag()) != 0)
			{
				switch (t)
				{
					case 8 /* Tag.CfgCount */:
						{
							CfgCount = reader.ReadInt32();
							// Presizes only while no row has been added. For example, CfgCount 12
							// read first gives capacity 12, while a count read after rows leaves
							// those rows in place and drops the hint.
							if(CfgCount > 0 && configs.Count == 0)
							{
								configs = new System.Collections.Generic.Dictionary<System.Int32, CGVGRoundTimeCfg>(CfgCount);
							}
							break;
						}
					case 18 /* Tag.Configs */:
						{
							if(reader.ReadMessageStart())
							{
								var TKey = default(System.Int32);	// key default = 
								CGVGRoundTimeCfg TValue = default;	// value default = {null}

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
												TValue = new CGVGRoundTimeCfg(reader);
												reader.ReadMessageEnd(false);
											}
											break;
										default:
											reader.SkipLastField();
											break;
									}
								}
								// A missing key tag leaves key 0 and a missing value leaves null.
								// A repeated key makes Dictionary.Add throw, which aborts the
								// whole load.
								configs.Add(TKey, TValue);

								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 26 /* Tag.SortedIDs */:
						{
							if(reader.ReadMessageStart())
							{
								// Tag 26 is field 3 with wire type 2 (3<<3 | 2), a packed int32
								// run read until the limit. IDs keep stream order, and nothing
								// here sorts them.
								while(!reader.ReachedLimit)
								{
									var TValue = default(System.Int32);		// default = 
									
									TValue = reader.ReadInt32();
									TSortedIDs.Add(TValue);
								}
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
			SortedIDs = TSortedIDs.ToArray();
		}

		static CGVGRoundTime sInstance;
		public static CGVGRoundTime Instance
		{
			get
			{
				return sInstance ??= CreateInstance(AssetPath);
			}
		}

		public static CGVGRoundTimeCfg I(System.Int32 typeID)
		{
			if(!Instance.Configs.TryGetValue(typeID, out var v))
			{
				return null;
			}
			return v;
		}

		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(System.Int32 typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}

		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}
}
